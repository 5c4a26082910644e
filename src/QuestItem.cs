/*
 * Tracks one quest's progress stored under questID and pays its reward once. When progress reaches
 * needCollect and the questID_collect flag is 0, UpdateUI calls Collect, which adds revard to
 * Diamonds or Money and sets the flag. Revoke clears both the progress and the flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestItem : MonoBehaviour {

    [SerializeField] private Text collectText;
    [SerializeField] private Text priceText;

    [SerializeField] private int collected;
    [SerializeField] private int needCollect;

    [SerializeField] private string questID = string.Empty;
    [SerializeField] private bool isDiamond;

    [SerializeField] public int revard;
    [SerializeField] private Button collectButton;

    void Awake()
    {
        collectButton.onClick.AddListener(UpdateUI);
        priceText.text = revard + string.Empty;
        UpdateUI();
    }

    public void UpdateUI()
    {
        collected = PlayerPrefs.GetInt(questID);
        collectText.text = collected + "/" + needCollect;
        // Example: needCollect 5 and progress 5 with the flag at 0 pays once; the flag then blocks
        // repeats until Revoke.
        if (collected >= needCollect && PlayerPrefs.GetInt(questID + "_collect") == 0)
        {
            Collect();
        }
    }

    public void Collect()
    {
        var coins = PlayerPrefs.GetInt("Money");
        var diamonds = PlayerPrefs.GetInt("Diamonds");
        if (isDiamond)
        {
            PlayerPrefs.SetInt("Diamonds", diamonds + revard);
        }
        else
        {
            PlayerPrefs.SetInt("Money", coins + revard);
        }
        PlayerPrefs.SetInt(questID + "_collect", 1);
        // The refresh that follows sees the flag at 1 and does not pay again.
        UpdateUI();
    }

    public void Revoke()
    {
        PlayerPrefs.SetInt(questID, 0);
        PlayerPrefs.SetInt(questID + "_collect", 0);
        UpdateUI();
    }
}
