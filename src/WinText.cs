/*
 * Shows a random line from the WinWords text resource. Show cancels any running display, picks a
 * line, plays the Show animation and fades in, then fades out after three unscaled seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WinText : MonoBehaviour
{
    public static WinText instance;

    private FadeGroup fadeGroup;

    [SerializeField] private Text textField;

    private Animator anim;

    public void Awake()
    {
        instance = this;
        fadeGroup = GetComponent<FadeGroup>();
        anim = textField.GetComponent<Animator>();
    }

    public void Show()
    {
        // Stopping first restarts the three-second timer when Show is called repeatedly.
        StopAllCoroutines();

        StartCoroutine(IShow());
    }

    IEnumerator IShow()
    {
        var winWords = (TextAsset)Resources.Load("WinWords");
        string[] winWordsSplit = winWords.text.Split('\n');

        textField.text = winWordsSplit[Random.Range(0, winWordsSplit.Length)];

        anim.Play("Show");
        fadeGroup.UnFade(0.02f);

        yield return new WaitForSecondsRealtime(3f);

        fadeGroup.Fade(0.02f);
    }
}
