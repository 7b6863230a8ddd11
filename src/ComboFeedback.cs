/*
 * Shows the current combo as "+N" on the text and its shadow, then restarts the fly-up animation
 * from its first frame.
 */
using UnityEngine;

public class ComboFeedback : MonoBehaviour
{
    public TextMesh comboText;
    public TextMesh shadowText;
    Animator animator;

    public void Start()
    {
        animator = GetComponent<Animator>();
    }

    public void PlayFeedback()
    {
        comboText.text = "+" + GameManager.combo;
        shadowText.text = "+" + GameManager.combo;
        animator.Play("FlyUp", -1, 0);
    }
}
