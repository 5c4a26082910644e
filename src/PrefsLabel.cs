/*
 * Shows the integer stored under a configurable PlayerPrefs key in this object's Text every frame;
 * an unset key shows 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrefsLabel : MonoBehaviour {
    Text text;

    [SerializeField] private string prefsName = string.Empty;

    void Awake()
    {
        text = GetComponent<Text>();
    }

    void Update()
    {
        text.text = PlayerPrefs.GetInt(prefsName) + string.Empty;
    }
}
