/*
 * Drives a list of UI lamps. In Lamp mode, Start runs an endless chain that lights each lamp for
 * delay seconds in turn, raises onEnded after a full pass and begins again after waitForNext. Fade
 * instead fades one lamp in and out per call, stepping through the list with currentLamp.
 * IActiveFade is a fading form of the endless chain. Lamps used for fading need an Image
 * component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class LampActiver : MonoBehaviour
{
    public enum Mode { Lamp, Fade }

    [SerializeField] private Mode mode;

    [SerializeField] private List<GameObject> lamps = new List<GameObject>();
    [SerializeField] private float delay = 0.2f;
    [SerializeField] private float waitForNext = 0.2f;
    [SerializeField] private UnityEvent onEnded;

    /// <summary>
    /// Index of the lamp the next Fade call animates; it wraps to 0 after the last lamp.
    /// </summary>
    private int currentLamp;

    private void Start()
    {
        if (mode == Mode.Lamp)
        {
            StartCoroutine(IActiveLamp());
        }
    }

    private IEnumerator IActiveLamp()
    {
        for (int i = 0; i < lamps.Count; i++)
        {
            lamps[i].SetActive(true);
            yield return new WaitForSeconds(delay);
            lamps[i].SetActive(false);
            
        }
        onEnded.Invoke();
        yield return new WaitForSeconds(waitForNext);
        // Each pass starts a fresh coroutine and lets the current one end, so the cycle keeps
        // going while the object is active.
        StartCoroutine(IActiveLamp());
    }

    private IEnumerator IActiveFade()
    {
        for (int i = 0; i < lamps.Count; i++)
        {
            lamps[i].SetActive(true);
            Image lampImage = lamps[i].GetComponent<Image>();
            Color lampColor = lampImage.color;
            // Alpha rises by 0.01 per frame, about 100 frames to full, and after the hold it falls
            // the same way.
            for (float a = 0f; a < 1f; a += 0.01f)
            {
                lampColor.a = a;
                lampImage.color = lampColor;
                yield return null;
            }
            yield return new WaitForSeconds(delay);
            for (float a = 1f; a >= 0f; a -= 0.01f)
            {
                lampColor.a = a;
                lampImage.color = lampColor;
                yield return null;
            }
            lamps[i].SetActive(false);
            yield return new WaitForSeconds(waitForNext);
        }
        StartCoroutine(IActiveFade());
    }

    public void Fade()
    {
        Debug.Log("Start Fade");
        StartCoroutine(IFade());
    }

    private IEnumerator IFade()
    {
        lamps[currentLamp].SetActive(true);
        Image lampImage = lamps[currentLamp].GetComponent<Image>();
        Color lampColor = lampImage.color;
        // Steps of 0.04 take about 25 frames each way.
        for (float a = 0f; a < 1f; a += 0.04f)
        {
            lampColor.a = a;
            lampImage.color = lampColor;
            yield return null;
        }
        yield return new WaitForSeconds(delay);
        for (float a = 1f; a >= 0f; a -= 0.04f)
        {
            lampColor.a = a;
            lampImage.color = lampColor;
            yield return null;
        }
        lamps[currentLamp].SetActive(false);
        // The index advances only at the end, so a call made while a fade is running animates the
        // same lamp again.
        currentLamp++;
        if(currentLamp >= lamps.Count)
        {
            currentLamp = 0;
        }
    }
}
