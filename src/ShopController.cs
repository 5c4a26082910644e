/*
 * Switches the shop between three tabs and refreshes the skin cards. Awake stores the static
 * instance, hooks each tab label's Button to its Open method and draws the tab shown at start.
 * Each Open method sets currentPanel and calls UpdateUI. UpdateUI makes the matching label white,
 * greys the other two and shows only the matching panel. It then marks as selected the skin whose
 * list index equals the saved "Skin" value.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopController : MonoBehaviour
{
    private enum ShopPanel
    {
        Coins,
        Boosters,
        Skins
    }
    
    /// <summary>
    /// Only the Open methods change this, and only UpdateUI reads it.
    /// </summary>
    private ShopPanel currentPanel = ShopPanel.Coins;
    
    [SerializeField] private Text buyCoinsTextButton;
    [SerializeField] private Text boostersTextButton;
    [SerializeField] private Text stickmanTextButton;
    
    [SerializeField] private GameObject buyCoinsPanel;
    [SerializeField] private GameObject boostersPanel;
    [SerializeField] private GameObject stickmanPanel;
    
    public static ShopController instance;

    public List<SkinElement> skins = new List<SkinElement>();

    void Awake()
    {
        instance = this;
        
        // The Button is looked up on the label's own GameObject, so each label must share its
        // object with a Button.
        buyCoinsTextButton.GetComponent<Button>().onClick.AddListener(() =>
        {
            this.OpenCoins();
        });
        
        boostersTextButton.GetComponent<Button>().onClick.AddListener(() =>
        {
            this.OpenBoosters();
        });
        
        stickmanTextButton.GetComponent<Button>().onClick.AddListener(() =>
        {
            OpenSkins();
        });

        // Draws the Coins tab before any click, since currentPanel starts as Coins.
        UpdateUI();
    }
    
    public void UpdateUI()
    {
        switch (currentPanel)
        {
            case ShopPanel.Coins:
            {
                buyCoinsTextButton.color = Color.white;
                boostersTextButton.color = Color.gray;
                stickmanTextButton.color = Color.gray;
                
                buyCoinsPanel.SetActive(true);
                boostersPanel.SetActive(false);
                stickmanPanel.SetActive(false);
                
                break;
            }
            
            case ShopPanel.Boosters:
            {
                buyCoinsTextButton.color = Color.gray;
                boostersTextButton.color = Color.white;
                stickmanTextButton.color = Color.gray;
                
                buyCoinsPanel.SetActive(false);
                boostersPanel.SetActive(true);
                stickmanPanel.SetActive(false);
                
                break;
            }
            
            case ShopPanel.Skins:
            {
                buyCoinsTextButton.color = Color.gray;
                boostersTextButton.color = Color.gray;
                stickmanTextButton.color = Color.white;
                
                buyCoinsPanel.SetActive(false);
                boostersPanel.SetActive(false);
                stickmanPanel.SetActive(true);
                
                break;
            }
        }

        // Selection goes by list position. With "Skin" saved as 2, skins[2] is selected and every
        // other card is cleared, and a value outside the list selects none. SkinElement saves its
        // skinID there, so each card's skinID must equal its index in this list. Each card then
        // redraws itself.
        for (int i = 0; i < skins.Count; i++)
        {
            var skin = skins[i];
            skin.isSelected = false;
            if (i == PlayerPrefs.GetInt("Skin"))
            {
                skin.isSelected = true;
            }
            skin.UpdateUI();
        }
    }

    public void OpenCoins()
    {
        currentPanel = ShopPanel.Coins;
        this.UpdateUI();
    }
    
    public void OpenBoosters()
    {
        currentPanel = ShopPanel.Boosters;
        this.UpdateUI();
    }

    public void OpenSkins()
    {
        currentPanel = ShopPanel.Skins;
        this.UpdateUI();
    }
}
