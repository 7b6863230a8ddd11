/*
 * Plays the 3-2-1 countdown animation at a speed taken from the player's Player component. It also
 * offers methods to set the shown number, re-enable that Player component and hide itself.
 */
using UnityEngine;

public class CountdownFeedback : MonoBehaviour
{
    public TextMesh cdText;
    public GameObject player;

    Animator animator;

    void Start()
    {
        animator = GetComponent<Animator>();
        animator.speed = player.GetComponent<Player>().animSpeedForCD;
        animator.Play("Countdown_321", -1, 0);
        Debug.Log("CD FEEDBACK >> Starting - animator speed = " + animator.speed);
    }

    public void ChangeNumber(string text)
    {
        cdText.text = text;
    }

    public void RevivePlayer()
    {
        player.GetComponent<Player>().enabled = true;
    }

    public void DeActivateMe()
    {
        gameObject.SetActive(false);
    }
}
