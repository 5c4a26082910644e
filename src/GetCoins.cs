/*
 * Coin-reward popup with two states: an offer to watch a video and a confirmation of coins
 * received. A successful rewarded ad grants 300 coins through ShowGeted, which credits Money in
 * PlayerPrefs and shows the amount. A static instance, set in Awake, lets other code reach the
 * popup.
 */
using cdi.ad;
using UnityEngine;
using UnityEngine.UI;

public class GetCoins : MonoBehaviour
{
    private FadeGroup fadeGroup;

    [SerializeField] private GameObject videoGet;
    [SerializeField] private GameObject geted;
    [SerializeField] private Text getMoneyText;

    public static GetCoins instance;

    private void Awake()
    {
        instance = this;
        fadeGroup = GetComponent<FadeGroup>();
    }

    public void ShowVideoGet()
    {
        fadeGroup.UnFade(0.1f);
        geted.SetActive(false);
        videoGet.SetActive(true);
    }

    public void GetVideo()
    {
        UIShop.instance.UpdateUI();
        AdsMaster.ShowReward(
            delegate(bool success)
            {
                if (success)
                {
                    ShowGeted(300, false);
                    UIShop.instance.UpdateUI();
                }
            }
        );
    }

    public void Close()
    {
        fadeGroup.Fade(0.1f);
    }

    /// <summary>
    /// Callers that reach this while the popup is already open pass false to skip the fade-in.
    /// </summary>
    public void ShowGeted(int money, bool needFade)
    {
        if (needFade)
        {
            fadeGroup.UnFade(0.1f);
        }
        geted.SetActive(true);
        videoGet.SetActive(false);

        getMoneyText.text = "You got <color=#FFAE00FF><i>" + money + "</i></color> coins!";
        PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + money);
    }
}
