/*
 * Displays the integer stored under the PlayerPrefs key Coins in this object's Text, refreshed
 * every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinsUI : MonoBehaviour
{
    [SerializeField]
    private Text textField;

    void Awake()
    {
        textField = GetComponent<Text>();
    }

    void Update()
    {
        textField.text = PlayerPrefs.GetInt("Coins") + string.Empty;
    }
}
