/*
 * Starts a UI element's Animator in a hidden state and optionally plays the chosen animation after
 * a delay, keeping its Button disabled until then.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayAnim : MonoBehaviour
{
    private Animator anim;
    [SerializeField] private float startDelay;
    [SerializeField] private bool autoStart;
    [SerializeField] private string animName;

    private Button button;

    private void Awake()
    {
        anim = GetComponent<Animator>();
        button = GetComponent<Button>();
        anim.Play("Hide");
        if(button != null)
        {
            button.interactable = false;
        }

        if (autoStart)
        {
            // Invoke finds these methods by name, so renaming them stops the calls. BubbleEnd
            // enables the button again one second after the animation starts. Without autoStart,
            // nothing here shows the element or enables the button.
            Invoke("PlayAnimation", startDelay);
            Invoke("BubbleEnd", startDelay + 1);
        }
    }
    private void PlayAnimation()
    {
        anim.Play(animName);
        if (button != null)
        {
            button.interactable = true;
        }
    }

    private void BubbleEnd()
    {
        if (button != null)
        {
            button.interactable = true;
        }
    }
}
