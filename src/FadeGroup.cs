/*
 * Fades a CanvasGroup in or out by stepping alpha a fixed amount per frame, so the duration
 * depends on frame rate: the default step of 0.02 takes about 50 frames. Starting either fade
 * stops any running one first, and isUnFaded fires only when a fade-in completes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class FadeGroup : MonoBehaviour
{
    public CanvasGroup canvasGroup;

    public UnityEvent isUnFaded;
    
    private void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
    }

    public void UnFade(float speed = 2 * 0.01f )
    {
        StopAllCoroutines();
        StartCoroutine(IUnFade(speed));
    }

    public void Fade(float speed = 2 * 0.01f )
    {
        StopAllCoroutines();
        StartCoroutine(IFade(speed));
    }

    IEnumerator IUnFade(float speed)
    {
        // Raycasts are blocked from the start of a fade-in, but interaction is enabled only at
        // full alpha; a fade-out reverses this order.
        canvasGroup.blocksRaycasts = true;
        for (float i = 0; i < 1.0f; i += speed)
        {
            canvasGroup.alpha = i;
            yield return null;
        }
        canvasGroup.alpha = 1;
        canvasGroup.interactable = true;
        isUnFaded.Invoke();
    }

    IEnumerator IFade(float speed)
    {
        canvasGroup.interactable = false;
        for (float i = 1; i > 0f; i -= speed)
        {
            canvasGroup.alpha = i;
            yield return null;
        }
        canvasGroup.alpha = 0;
        canvasGroup.blocksRaycasts = false;
    }
}
