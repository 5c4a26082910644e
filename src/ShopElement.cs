/*
 * Shows a rewarded ad and adds 30 to the saved "Coins" total only when it reports success.
 */
using garlavio.ad;
using UnityEngine;
using UnityEngine.UI;

public class ShopElement : MonoBehaviour
{
    public void WatchVideo()
    {
        AdsMaster.ShowReward(succes =>
        {
            if (succes)
            {
                var coins = PlayerPrefs.GetInt("Coins");
                
                PlayerPrefs.SetInt("Coins",coins + 30);
            }
        });
    }
}
