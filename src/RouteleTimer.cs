/*
 * Each frame, reads LastCaseDate and Cases from PlayerPrefs and shows a countdown, or zeros once
 * at least one case is stored.
 */
using UnityEngine;
using UnityEngine.UI;

public class RouteleTimer : MonoBehaviour
{
    [SerializeField] private Text timerText;

    void Update()
    {
        var time = System.DateTime.Now;

        var lastTime = System.DateTime.Parse(PlayerPrefs.GetString("LastCaseDate"));

        var cases = PlayerPrefs.GetInt("Cases");

        var timespan = (time - lastTime);

        if (cases < 1)
        {
            // Counts down from 5:59:59; e.g. 1h 20m 5s elapsed shows 4:39:54.
            timerText.text =  "" + (5 - timespan.Hours) + ":" + (59 - timespan.Minutes) + ":" + (59 - timespan.Seconds);
        }
        else
        {
            timerText.text = "00:00:00";
        }
    }
}
