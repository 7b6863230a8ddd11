/*
 * Plays the pause countdown animation from its start at double speed. It also offers methods to
 * set the displayed number, resume play and remove itself. ResumeAfterPause sets time scale back
 * to one and clears the static pause flag, which undoes the pause button's freeze.
 */
using UnityEngine;

public class PauseCountdown : MonoBehaviour 
{
    public TextMesh cdText;
    public GameObject player;

    Animator animator;

    // Use this for initialization
    void Start () 
    {
        animator = GetComponent<Animator>();
        animator.speed = 2f;
        animator.Play("PauseCD", -1, 0f);

        Debug.Log ("CD FEEDBACK >> Starting - animator speed = " + animator.speed);
    }
    
    public void ChangeNumber(string text)
    {
        cdText.text = text;
    }
    
    public void ResumeAfterPause()
    {
        Time.timeScale = 1.0f;

        // Restart physics engine
        Player.fingerWasReleased = true;
        Player.paused = false;
    }
    
    public void SelfDestroy ()
    {
        Destroy(gameObject);
    }
}
