using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fades the tutorial's CanvasGroup out over about ten frames, then deactivates it. Only the first
/// close request has any effect.
/// </summary>
public class TutorialUI : MonoBehaviour
{
    private CanvasGroup group;
    private bool hasClosed = false;

    private void Awake()
    {
        group = GetComponent<CanvasGroup>();
    }
        
    public void CloseTutorial()
    {
        if (hasClosed) return;
        hasClosed = true;
        StopAllCoroutines();
        StartCoroutine(IClose());
    }

    private IEnumerator IClose()
    {
        group.alpha = 1;
        // Alpha drops by 0.1 each frame. Float steps may not land exactly on 0, so alpha is set to
        // 0 after the loop.
        for (float i = 1; i >= 0; i -= 0.1f)
        {
            group.alpha = i;
            yield return null;
        }
        group.alpha = 0;
        gameObject.SetActive(false);
    }
}
