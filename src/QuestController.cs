/*
 * Resets daily quests. A stored LastQuestsDate is checked every frame, and once a full day has
 * passed it is moved to now and every QuestItem is revoked. The label counts down to the next
 * reset.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QuestController : MonoBehaviour
{
    public static QuestController instance;

    [SerializeField] private List<QuestItem> questsItems = new List<QuestItem>();
    [SerializeField] private Text nextQuestLabel;

    void Awake()
    {
        instance = this;
        if (string.IsNullOrEmpty(PlayerPrefs.GetString("LastQuestsDate")))
        {
            PlayerPrefs.SetString("LastQuestsDate", System.DateTime.Now.ToString());
        }
        UpdateUI();
    }

    public void UpdateUI()
    {
        foreach (var item in questsItems)
        {
            item.UpdateUI();
        }
    }

    private void Update()
    {
        var currentTime = System.DateTime.Now;
        var lastTime = System.DateTime.Parse(PlayerPrefs.GetString("LastQuestsDate"));
        var elapsed = currentTime - lastTime;
        // Days counts whole days, so the reset fires at 24 hours or more.
        if (elapsed.Days >= 1)
        {
            PlayerPrefs.SetString("LastQuestsDate", currentTime.ToString());
            for (int i = 0; i < questsItems.Count; i++)
			{
                questsItems[i].Revoke();
			}
        }
        // Example: 2h 15m 10s elapsed shows Next after 21:44:49, unpadded.
        nextQuestLabel.text = "Next after " + (23 - elapsed.Hours) + ":" + (59 - elapsed.Minutes) + ":" + (59 - elapsed.Seconds);
    }
}
