/*
 * Drives one skin card: buying with "Money", unlocking through rewarded ads, trying with an ad,
 * and selecting. UpdateUI picks the buttons from the owned flag or isFree, shows how many ads
 * remain and marks the card when ShopController has set isSelected. Update tints the ad buttons by
 * whether an ad is ready. Unlocking, buying and selecting call ShopController.UpdateUI so every
 * card's selection is redrawn.
 */
using System;
using garlavio.ad;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One skin card in the shop. The skin counts as owned once "Skin&lt;skinID&gt;" is 1, the key the wardrobe
/// (UIShop) reads too. Ads watched for it are counted under "Skin_&lt;object name&gt;_videoWatch".
/// </summary>
public class SkinElement : MonoBehaviour
{
    [Header("Buttons")] 
    [SerializeField] private GameObject buyButton;
    [SerializeField] private GameObject selectButton;
    [SerializeField] private GameObject watchVideoButton;
    [SerializeField] private Text watchVideoCount;
    [SerializeField] private GameObject watchAndTestButton;
    
    [Header("Data")]
    [SerializeField] private int skinID;
    [SerializeField] private int price;
    [SerializeField] private int needWatchVideo;
    public bool isSelected = false;
    public bool isFree = false;
    
    private void Awake()
    {
        // The price label is the buy button's first child.
        buyButton.transform.GetChild(0).GetComponent<Text>().text = price + String.Empty;
    }

    private void Update()
    {
        // Checked every frame, so the ad buttons turn white once an ad is ready and gray while
        // none is; children 1 and 2 of each button hold its Text and Image.
        if (AdsMaster.HasReward())
        {
            watchVideoButton.transform.GetChild(1).GetComponent<Text>().color = Color.white;
            watchVideoButton.transform.GetChild(2).GetComponent<Image>().color = Color.white;
            
            watchAndTestButton.transform.GetChild(1).GetComponent<Text>().color = Color.white;
            watchAndTestButton.transform.GetChild(2).GetComponent<Image>().color = Color.white;
        }
        else
        {
            watchVideoButton.transform.GetChild(1).GetComponent<Text>().color = Color.gray;
            watchVideoButton.transform.GetChild(2).GetComponent<Image>().color = Color.gray;
            
            watchAndTestButton.transform.GetChild(1).GetComponent<Text>().color = Color.gray;
            watchAndTestButton.transform.GetChild(2).GetComponent<Image>().color = Color.gray;
        }

    }

    public void UpdateUI()
    {
        var owned = PlayerPrefs.GetInt("Skin" + skinID);
        
        // isFree shows the select button without any saved purchase.
        if (owned == 1 || isFree)
        {
            buyButton.SetActive(false);
            watchAndTestButton.SetActive(false);
            selectButton.SetActive(true);
            watchVideoButton.SetActive(false);
        }
        else
        {
            buyButton.SetActive(true);
            watchAndTestButton.SetActive(true);
            selectButton.SetActive(false);
            watchVideoButton.SetActive(true);

            // The ad count is keyed by the GameObject name, not by skinID, so renaming the object
            // starts it over. With 5 needed and 2 watched, the label shows 3.
            var videoWatched = PlayerPrefs.GetInt("Skin_" + this.transform.name + "_videoWatch");
            watchVideoCount.text = (needWatchVideo - videoWatched) + String.Empty;
        }

        if (isSelected)
        {
            selectButton.transform.GetChild(0).GetComponent<Text>().color = Color.green;
            // Child 6 of the card is shown only while the card is selected.
            this.transform.GetChild(6).gameObject.SetActive(true);
        }
        else
        {
            selectButton.transform.GetChild(0).GetComponent<Text>().color = Color.white;
            this.transform.GetChild(6).gameObject.SetActive(false);
        }
    }

    public void WatchVideo()
    {
        // Nothing happens when no ad is ready, and a failed ad adds nothing to the count.
        if (AdsMaster.HasReward())
        {
            AdsMaster.ShowReward((succes =>
            {
                if (!succes) return;
                var watched = PlayerPrefs.GetInt("Skin_" + this.transform.name + "_videoWatch");
                
                PlayerPrefs.SetInt("Skin_" + this.transform.name + "_videoWatch", watched + 1);

                // With 3 needed, the third successful ad saves the skin as owned and refreshes all
                // cards; the UpdateUI below then runs again.
                if (watched + 1 >= needWatchVideo)
                {
                    PlayerPrefs.SetInt("Skin" + skinID, 1);
                    this.UpdateUI();
                    ShopController.instance.UpdateUI();
                }
                UpdateUI();
            }));
        }
    }

    public void WatchAndTest()
    {
        if (AdsMaster.HasReward())
        {
            AdsMaster.ShowReward((succes =>
            {
                if (!succes) return;
                // Saves this skinID as the current skin without setting the owned key, so the skin
                // stays unowned, then hands over to NewMainMenu.TestSkin.
                PlayerPrefs.SetInt("Skin",skinID);
                NewMainMenu.instance.TestSkin();
                this.UpdateUI();
            }));
        }
    }

    public void SelectSkin()
    {
        // ShopController compares this stored skinID with each card's list index to mark the
        // selection.
        PlayerPrefs.SetInt("Skin",skinID);
        ShopController.instance.UpdateUI();
    }
    
    public void BuySkin()
    {
        var money = PlayerPrefs.GetInt("Money");
        // Buying at exactly the price leaves 0 money; with less, nothing changes. Ownership is
        // saved before the money is taken.
        if (money >= price)
        {
            PlayerPrefs.SetInt("Skin" + skinID, 1);
            PlayerPrefs.SetInt("Money",money - price);
            this.UpdateUI();
            ShopController.instance.UpdateUI();
        }
    }
}
