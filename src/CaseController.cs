/*
 * Grants a free case at most once per six-hour window and drives the switch between the case
 * screen and the roulette screen. The count lives in the PlayerPrefs key Cases, and the last grant
 * or open time lives in LastCaseDate. Update reads both every frame, refills one case once more
 * than six hours have passed, and shows a countdown; UpdateUI greys out buttons beyond the count.
 * OpenCase runs a coroutine that zeroes the count, restarts the timer, fades the cases panel out
 * and the roulette panel in, then starts the RouleteController spin; CloseCase fades back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CaseController : MonoBehaviour
{
    public static CaseController instance;

    [SerializeField] private List<GameObject> cases = new List<GameObject>();

    public int availableCases;
    [SerializeField] private FadeGroup rouletePanel;
    [SerializeField] private FadeGroup casesPanel;
    [SerializeField] private GameObject nextBonusTimerInRoulete;
    [SerializeField] private UnityEngine.UI.Text nextBonusLabel;

    void Awake()
    {
        // Awake seeds LastCaseDate on first run so the DateTime.Parse in Update has a stored
        // string to read.
        instance = this;
        availableCases = PlayerPrefs.GetInt("Cases");
        if (string.IsNullOrEmpty(PlayerPrefs.GetString("LastCaseDate")))
        {
            PlayerPrefs.SetString("LastCaseDate", System.DateTime.Now.ToString());
        }
        UpdateUI();
    }

    private void Update()
    {
        var currentTime = System.DateTime.Now;
        var lastTime = System.DateTime.Parse(PlayerPrefs.GetString("LastCaseDate"));
        // Reread every frame, so a change made elsewhere, such as the roulette zeroing Cases,
        // shows here on the next frame.
        availableCases = PlayerPrefs.GetInt("Cases");
        if (availableCases < 1)
        {

            var dif = currentTime - lastTime;
            // Refill rule: the count rises by one and is capped at one. Example: last date 10:00
            // and now 16:01 gives 6.02 hours, so Cases becomes 1 and the timer restarts from now.
            if ((currentTime - lastTime).TotalHours > 6)
            {
                PlayerPrefs.SetString("LastCaseDate", currentTime.ToString());
                availableCases++;
                if (availableCases > 1)
                {
                    availableCases = 1;
                }
                PlayerPrefs.SetInt("Cases", availableCases);
                UpdateUI();
            }
            nextBonusTimerInRoulete.SetActive(true);
            // Unpadded countdown to the six-hour mark. Example: 1h 30m 0s elapsed shows 4:29:59.
            nextBonusLabel.text = string.Empty + (5 - dif.Hours) + ":" + (59 - dif.Minutes) + ":" + (59 - dif.Seconds);
        }
        else
        {
            nextBonusLabel.text = "00:00:00";
        }
    }

    public void UpdateUI()
    {
        availableCases = PlayerPrefs.GetInt("Cases");
        // The first availableCases buttons are enabled with a white first-child image, and the
        // rest are disabled and grey; each case object needs a Button with an Image on its first
        // child.
        for (int i = 0; i < cases.Count; i++)
        {
            var button = cases[i].GetComponent<UnityEngine.UI.Button>();
            if (i < availableCases)
            {
                button.interactable = true;
                button.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().color = Color.white;
            }
            else
            {
                button.interactable = false;
                button.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().color = Color.gray;
            }
        }
    }

    public void OpenCase()
    {
        // Stopping any running open or close sequence keeps the two fade sequences from
        // interleaving.
        StopAllCoroutines();
        StartCoroutine(IOpenCase());
    }

    IEnumerator IOpenCase()
    {
        // Zeroing the count and restarting the timer before the fades hides the roulette spin
        // button and starts the six-hour countdown.
        PlayerPrefs.SetInt("Cases", 0);
        PlayerPrefs.SetString("LastCaseDate", System.DateTime.Now.ToString());
        rouletePanel.GetComponent<RouleteController>().UpdateItems();
        casesPanel.Fade(0.1f);
        yield return new WaitForSeconds(0.5f);
        rouletePanel.UnFade(0.1f);
        yield return new WaitForSeconds(0.5f);
        rouletePanel.GetComponent<RouleteController>().StartRoulete();

        // During the waits, Update has been reassigning availableCases from Cases each frame, so
        // this writes back the value it held at that point.
        PlayerPrefs.SetInt("Cases", availableCases);
        UpdateUI();
    }

    public void CloseCase()
    {
        StopAllCoroutines();
        StartCoroutine(ICloseCase());
    }

    IEnumerator ICloseCase()
    {
        rouletePanel.Fade(0.1f);
        yield return new WaitForSeconds(0.5f);
        casesPanel.UnFade(0.1f);
        yield return new WaitForSeconds(0.5f);
    }
}
