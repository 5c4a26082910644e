/*
 * Runs a shop where the player browses skins and head, body and pants parts, previews them on the
 * selected skin model, and buys them with money or diamonds. Ownership flags, equipped indices and
 * per-category scroll positions live in PlayerPrefs. Tab handlers reload saved state and call
 * UpdateUI. MoveNext and MovePrev change the browsed index and scroll, then also call UpdateUI.
 * UpdateUI refreshes panels, preview, lock overlays and the buy button, then saves, so each change
 * persists at once. Update eases the selector and panels toward positions derived from selectorID
 * and selection.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIShop : MonoBehaviour
{
    /// <summary>
    /// Category currently shown; it decides which list, index and PlayerPrefs keys each method
    /// uses.
    /// </summary>
    public Items selectedItem = Items.Skins;

    [SerializeField] private GameObject skins;
    [SerializeField] private GameObject heads;
    [SerializeField] private GameObject bodys;
    [SerializeField] private GameObject pants;

    [SerializeField] private Image buttonSkins;
    [SerializeField] private Image buttonHeads;
    [SerializeField] private Image buttonBodys;
    [SerializeField] private Image buttonPants;

    /// <summary>
    /// listSkins holds preview models whose children 0, 1 and 2 hold the head, body and pants
    /// variants; the other three lists hold shop entries whose child 0 is a price label, hidden
    /// once the entry is owned.
    /// </summary>
    [SerializeField] private List<GameObject> listSkins = new List<GameObject>();
    [SerializeField] private List<GameObject> listheads = new List<GameObject>();
    [SerializeField] private List<GameObject> listbodys = new List<GameObject>();
    [SerializeField] private List<GameObject> listpants = new List<GameObject>();

    /// <summary>
    /// Indices being browsed in each category; they pick the preview parts and the item that is
    /// priced or bought.
    /// </summary>
    private int selectedSkin = 0;
    private int selectedHead = 0;
    private int selectedBody = 0;
    private int selectedPant = 0;

    /// <summary>
    /// Values written as equipped: the browsed index when it is owned, otherwise 0, so an unowned
    /// item is only previewed.
    /// </summary>
    private int saveSelectedSkin = 0;
    private int saveSelectedHead = 0;
    private int saveSelectedBody = 0;
    private int saveSelectedPant = 0;

    /// <summary>
    /// Scroll state to save for the current category; it is reset to 0 with the item when the
    /// browsed item is not owned.
    /// </summary>
    private int saveSelectorID = 0;
    private int saveSelection = 0;

    /// <summary>
    /// selectorID is the highlight slot, 0 to 2, inside the visible window; selection is how many
    /// entries the panel is scrolled by.
    /// </summary>
    private int selectorID = 0;
    private int selection = 0;

    [SerializeField] private GameObject selector;
    [SerializeField] private GameObject buyButton;

    /// <summary>
    /// Set in Start to this component.
    /// </summary>
    public static UIShop instance;

    public enum Items
    {
        Skins,
        Head,
        Body,
        Pants
    }

    void Start()
    {
        instance = this;

        // Index 0 of every category is marked owned on each start, so the fallback value 0 written
        // for unowned items is always owned.
        PlayerPrefs.SetInt("Skin" + 0, 1);
        PlayerPrefs.SetInt("Head" + 0, 1);
        PlayerPrefs.SetInt("Body" + 0, 1);
        PlayerPrefs.SetInt("Pants" + 0, 1);
        // LoadShop must run before UpdateUI, because UpdateUI ends by writing the save fields back
        // to PlayerPrefs.
        LoadShop();
        UpdateUI();
    }

    public void LoadShop()
    {
        // Missing keys read as 0, the default owned item.
        selectedSkin = PlayerPrefs.GetInt("Skin");
        selectedHead = PlayerPrefs.GetInt("G_Mask");
        selectedBody = PlayerPrefs.GetInt("G_Body");
        selectedPant = PlayerPrefs.GetInt("G_Pant");

        // Browsed and saved copies start equal, so saving before any move writes back the same
        // values.
        saveSelectedSkin = PlayerPrefs.GetInt("Skin");
        saveSelectedHead = PlayerPrefs.GetInt("G_Mask");
        saveSelectedBody = PlayerPrefs.GetInt("G_Body");
        saveSelectedPant = PlayerPrefs.GetInt("G_Pant");

        // Only the current category's scroll keys are loaded; switching category goes through
        // LoadShop again in the tab handlers.
        switch (selectedItem)
        {
            case Items.Skins:
                selectorID = PlayerPrefs.GetInt("G_Skin_SelectorID");
                selection = PlayerPrefs.GetInt("G_Skin_Selection");
                break;
            case Items.Head:
                selectorID = PlayerPrefs.GetInt("G_Head_SelectorID");
                selection = PlayerPrefs.GetInt("G_Head_Selection");
                break;
            case Items.Body:
                selectorID = PlayerPrefs.GetInt("G_Body_SelectorID");
                selection = PlayerPrefs.GetInt("G_Body_Selection");
                break;
            case Items.Pants:
                selectorID = PlayerPrefs.GetInt("G_Pant_SelectorID");
                selection = PlayerPrefs.GetInt("G_Pant_Selection");
                break;
        }
    }

    /// <summary>
    /// Writes all four equipped indices but only the current category's scroll keys, matching what
    /// LoadShop reads.
    /// </summary>
    public void SaveShop()
    {
        PlayerPrefs.SetInt("Skin", saveSelectedSkin);
        PlayerPrefs.SetInt("G_Mask", saveSelectedHead);
        PlayerPrefs.SetInt("G_Body", saveSelectedBody);
        PlayerPrefs.SetInt("G_Pant", saveSelectedPant);

        if (selectedItem == Items.Skins)
        {
            PlayerPrefs.SetInt("G_Skin_SelectorID", saveSelectorID);
            PlayerPrefs.SetInt("G_Skin_Selection", saveSelection);
        }
        if (selectedItem == Items.Head)
        {
            PlayerPrefs.SetInt("G_Head_SelectorID", saveSelectorID);
            PlayerPrefs.SetInt("G_Head_Selection", saveSelection);
        }
        if (selectedItem == Items.Body)
        {
            PlayerPrefs.SetInt("G_Body_SelectorID", saveSelectorID);
            PlayerPrefs.SetInt("G_Body_Selection", saveSelection);
        }
        if (selectedItem == Items.Pants)
        {
            PlayerPrefs.SetInt("G_Pant_SelectorID", saveSelectorID);
            PlayerPrefs.SetInt("G_Pant_Selection", saveSelection);
        }
    }

    public void UpdateUI()
    {
        // Hides all four panels, then shows only the current category's panel.
        skins.SetActive(false);
        heads.SetActive(false);
        bodys.SetActive(false);
        pants.SetActive(false);
        switch (selectedItem)
        {
            case Items.Skins:
                skins.SetActive(true);
                break;
            case Items.Head:
                heads.SetActive(true);
                break;
            case Items.Body:
                bodys.SetActive(true);
                break;
            case Items.Pants:
                pants.SetActive(true);
                break;
        }

        // Only the model at selectedSkin stays active in the preview, so selectedSkin must be a
        // valid listSkins index.
        for (int i = 0; i < listSkins.Count; i++)
        {
            listSkins[i].SetActive(false);
        }

        GameObject skin = listSkins[selectedSkin];
        skin.SetActive(true);

        // Clears every variant under children 0 to 2, then enables the browsed head, body and
        // pants; each browsed index must be below that child's count.
        for (int i = 0; i < 3; i++)
        {
            for (int k = 0; k < skin.transform.GetChild(i).childCount; k++)
            {
                skin.transform.GetChild(i).GetChild(k).gameObject.SetActive(false);
            }
        }

        skin.transform.GetChild(0).GetChild(selectedHead).gameObject.SetActive(true);
        skin.transform.GetChild(1).GetChild(selectedBody).gameObject.SetActive(true);
        skin.transform.GetChild(2).GetChild(selectedPant).gameObject.SetActive(true);

        // The loops start at 1 because index 0 is always owned; an owned entry has its child 0
        // price label hidden, and skins are read from the panel's children rather than listSkins.
        for (int i = 1; i < skins.transform.childCount; i++)
        {
            if (PlayerPrefs.GetInt("Skin" + i) == 1)
                skins.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
        }

        for (int i = 1; i < listheads.Count; i++)
        {
            if (PlayerPrefs.GetInt("Head" + i) == 1)
                listheads[i].transform.GetChild(0).gameObject.SetActive(false);
        }

        for (int i = 1; i < listbodys.Count; i++)
        {
            if (PlayerPrefs.GetInt("Body" + i) == 1)
                listbodys[i].transform.GetChild(0).gameObject.SetActive(false);
        }

        for (int i = 1; i < listpants.Count; i++)
        {
            if (PlayerPrefs.GetInt("Pants" + i) == 1)
                listpants[i].transform.GetChild(0).gameObject.SetActive(false);
        }

        // Clears all tab highlights before one is set below; the buy button starts hidden and is
        // shown only when the browsed item is unowned.
        ResetButtons();
        buyButton.SetActive(false);
        switch (selectedItem)
        {
            case Items.Skins:
                {
                    buttonSkins.color = Color.yellow;

                    // Halo is fetched by its type name and cast to Behaviour so it can be toggled.
                    Behaviour halo = (Behaviour)buttonSkins.GetComponent("Halo");
                    halo.enabled = true;

                    // Unowned means show Buy and save 0 for both item and scroll; owned means save
                    // the browsed index and scroll. E.g. browsing unowned skin 3 still previews it
                    // but saves Skin as 0.
                    if (PlayerPrefs.GetInt("Skin" + selectedSkin) == 0)
                    {
                        buyButton.SetActive(true);

                        saveSelectedSkin = 0;

                        saveSelectorID = 0;
                        saveSelection = 0;
                    }
                    else
                    {
                        saveSelectedSkin = selectedSkin;

                        saveSelectorID = selectorID;
                        saveSelection = selection;
                    }
                    break;
                }
            case Items.Head:
                {
                    buttonHeads.color = Color.yellow;

                    Behaviour halo = (Behaviour)buttonHeads.GetComponent("Halo");
                    halo.enabled = true;

                    if (PlayerPrefs.GetInt("Head" + selectedHead) == 0)
                    {
                        buyButton.SetActive(true);

                        saveSelectedHead = 0;

                        saveSelectorID = 0;
                        saveSelection = 0;
                    }
                    else
                    {
                        saveSelectedHead = selectedHead;

                        saveSelectorID = selectorID;
                        saveSelection = selection;
                    }
                    break;
                }
            case Items.Body:
                {
                    buttonBodys.color = Color.yellow;

                    Behaviour halo = (Behaviour)buttonBodys.GetComponent("Halo");
                    halo.enabled = true;

                    if (PlayerPrefs.GetInt("Body" + selectedBody) == 0)
                    {
                        buyButton.SetActive(true);

                        saveSelectedBody = 0;

                        saveSelectorID = 0;
                        saveSelection = 0;
                    }
                    else
                    {
                        saveSelectedBody = selectedBody;

                        saveSelectorID = selectorID;
                        saveSelection = selection;
                    }
                    break;
                }
            case Items.Pants:
                {
                    buttonPants.color = Color.yellow;

                    Behaviour halo = (Behaviour)buttonPants.GetComponent("Halo");
                    halo.enabled = true;

                    if (PlayerPrefs.GetInt("Pants" + selectedPant) == 0)
                    {
                        buyButton.SetActive(true);

                        saveSelectedPant = 0;

                        saveSelectorID = 0;
                        saveSelection = 0;
                    }
                    else
                    {
                        saveSelectedPant = selectedPant;

                        saveSelectorID = selectorID;
                        saveSelection = selection;
                    }
                    break;
                }
        }

        // Greys the buy button when the price exceeds the matching currency; e.g. a 500-diamond
        // item with 300 diamonds shows grey, and any price of 0 shows white.
        var money = PlayerPrefs.GetInt("Money");
        var diamonds = PlayerPrefs.GetInt("Diamonds");

        var colors = buyButton.GetComponent<Button>().colors;

        var selectedItemPrice = GetSelectedItemPrice();

        if (selectedItemPrice.isDiamond)
        {
            if (selectedItemPrice.price > diamonds)
                colors.normalColor = Color.gray;
            else
                colors.normalColor = Color.white;
        }
        else
        {
            if (selectedItemPrice.price > money)
                colors.normalColor = Color.gray;
            else
                colors.normalColor = Color.white;
        }

        Debug.Log(selectedItemPrice.price + "  " + selectedItemPrice.isDiamond);

        buyButton.GetComponent<Button>().colors = colors;

        // Saving here means every browse step persists the equipped choice at once.
        SaveShop();

        GameController.instance.UpdateStats();
    }

    /// <summary>
    /// Sets every tab to white with its Halo off; UpdateUI then highlights the active tab.
    /// </summary>
    public void ResetButtons()
    {
        buttonSkins.color = Color.white;
        Behaviour halo = (Behaviour)buttonSkins.GetComponent("Halo");
        halo.enabled = false;

        buttonHeads.color = Color.white;
        halo = (Behaviour)buttonHeads.GetComponent("Halo");
        halo.enabled = false;

        buttonBodys.color = Color.white;
        halo = (Behaviour)buttonBodys.GetComponent("Halo");
        halo.enabled = false;

        buttonPants.color = Color.white;
        halo = (Behaviour)buttonPants.GetComponent("Halo");
        halo.enabled = false;
    }

    /// <summary>
    /// Advances the browsed index, clamped to the last entry. The highlight moves right until slot
    /// 2; after that the panel scrolls instead.
    /// </summary>
    public void MoveNext()
    {
        switch (selectedItem)
        {
            case Items.Skins:
                selectedSkin++;
                if (selectedSkin >= listSkins.Count - 1)
                {
                    selectedSkin = listSkins.Count - 1;
                }
                break;
            case Items.Head:
                selectedHead++;
                if (selectedHead >= listheads.Count - 1)
                {
                    selectedHead = listheads.Count - 1;
                }
                break;
            case Items.Body:
                selectedBody++;
                if (selectedBody >= listbodys.Count - 1)
                {
                    selectedBody = listbodys.Count - 1;
                }
                break;
            case Items.Pants:
                selectedPant++;
                if (selectedPant >= listpants.Count - 1)
                {
                    selectedPant = listpants.Count - 1;
                }
                break;
        }

        selectorID++;

        if (selectorID > 2)
        {
            selectorID = 2;

            selection++;

            // Scrolling stops at count minus 3, so the last three entries fill the window; e.g.
            // with 6 heads, selection stops at 3.
            if (selection >= GetMaxSelectedItem() - 3)
            {
                selection = GetMaxSelectedItem() - 3;
            }
        }

        UpdateUI();
    }

    /// <summary>
    /// Item count for the current category, used as the scroll limit; it is 0 only for a value
    /// outside the four cases.
    /// </summary>
    public int GetMaxSelectedItem()
    {
        switch (selectedItem)
        {
            case Items.Skins:
                return listSkins.Count;
            case Items.Head:
                return listheads.Count;
            case Items.Body:
                return listbodys.Count;
            case Items.Pants:
                return listpants.Count;
        }
        return 0;
    }

    /// <summary>
    /// Mirror of MoveNext: the index stops at 0, and the highlight moves left until slot 0. After
    /// that the panel scrolls back, never below 0.
    /// </summary>
    public void MovePrev()
    {
        switch (selectedItem)
        {
            case Items.Skins:
                selectedSkin--;
                if (selectedSkin < 0)
                {
                    selectedSkin = 0;
                }
                break;
            case Items.Head:
                selectedHead--;
                if (selectedHead < 0)
                {
                    selectedHead = 0;
                }
                break;
            case Items.Body:
                selectedBody--;
                if (selectedBody < 0)
                {
                    selectedBody = 0;
                }
                break;
            case Items.Pants:
                selectedPant--;
                if (selectedPant < 0)
                {
                    selectedPant = 0;
                }
                break;
        }

        selectorID--;

        if (selectorID < 0)
        {
            selectorID = 0;

            selection--;

            if (selection < 0)
            {
                selection = 0;
            }
        }

        UpdateUI();
    }

    /// <summary>
    /// Price and currency of the browsed item; the default is a price of 0 in money.
    /// </summary>
    public struct ItemPrice
    {
        public int price;
        public bool isDiamond;
    }

    /// <summary>
    /// Prices come from the entry's child 0 Text; an entry with one child or fewer yields price 0.
    /// </summary>
    public ItemPrice GetSelectedItemPrice()
    {
        ItemPrice itemPrice = new ItemPrice();

        switch (selectedItem)
        {
            case Items.Skins:
                {
                    // Skins are priced from the panel's children, while the other categories use
                    // their lists.
                    Transform skin = skins.transform.GetChild(selectedSkin);

                    if (skin.childCount > 1)
                    {
                        // The label text must parse as an integer.
                        itemPrice.price = int.Parse(skin.GetChild(0).GetComponent<Text>().text);

                        // Any child under the price label marks the price as diamonds.
                        if (skin.GetChild(0).childCount > 0)
                            itemPrice.isDiamond = true;
                    }
                    
                    break;
                }
            case Items.Head:
                {
                    Transform head = listheads[selectedHead].transform;

                    if (head.childCount > 1)
                    {
                        itemPrice.price = int.Parse(head.GetChild(0).GetComponent<Text>().text);

                        if (head.GetChild(0).childCount > 0)
                            itemPrice.isDiamond = true;
                    }

                    break;
                }
            case Items.Body:
                {
                    Transform body = listbodys[selectedBody].transform;

                    if (body.childCount > 1)
                    {
                        itemPrice.price = int.Parse(body.GetChild(0).GetComponent<Text>().text);

                        if (body.GetChild(0).childCount > 0)
                            itemPrice.isDiamond = true;
                    }

                    break;
                }
            case Items.Pants:
                {
                    Transform pants = listpants[selectedPant].transform;

                    if (pants.childCount > 1)
                    {
                        itemPrice.price = int.Parse(pants.GetChild(0).GetComponent<Text>().text);

                        if (pants.GetChild(0).childCount > 0)
                            itemPrice.isDiamond = true;
                    }

                    break;
                }
        }

        return itemPrice;
    }

    public void Update()
    {
        selector.transform.localPosition = Vector3.Lerp(selector.transform.localPosition, new Vector3(-38 + 247 * selectorID, 230, 0), Time.deltaTime * 10f);

        // Panels slide 247 units left per scroll step, so selection 2 puts skins at x 609. The
        // selector moves to x = -38 + 247 × slot, e.g. 456 for slot 2. The factor deltaTime × 10
        // closes most of the gap within a few frames.
        skins.transform.localPosition = Vector3.Lerp(skins.transform.localPosition, new Vector3(1103 + (-247 * selection), 0, 0), Time.deltaTime * 10);
        heads.transform.localPosition = Vector3.Lerp(heads.transform.localPosition, new Vector3(1103 + (-247 * selection), 0, 0), Time.deltaTime * 10);
        bodys.transform.localPosition = Vector3.Lerp(bodys.transform.localPosition, new Vector3(984.5f + (-247 * selection), 0, 0), Time.deltaTime * 10);
        pants.transform.localPosition = Vector3.Lerp(pants.transform.localPosition, new Vector3(810 + (-247 * selection), 0, 0), Time.deltaTime * 10);
    }

    /// <summary>
    /// Tab handlers switch the category, reload its saved scroll state, then refresh.
    /// </summary>
    public void SetSkin()
    {
        selectedItem = Items.Skins;
        LoadShop();
        UpdateUI();
    }
    public void SetHead()
    {
        selectedItem = Items.Head;
        LoadShop();
        UpdateUI();
    }
    public void SetBody()
    {
        selectedItem = Items.Body;
        LoadShop();
        UpdateUI();
    }
    public void SetPant()
    {
        selectedItem = Items.Pants;
        LoadShop();
        UpdateUI();
    }

    /// <summary>
    /// Charges the matching currency, marks the browsed item owned and refreshes; the refresh also
    /// saves the item as equipped. Too few diamonds does nothing, and too little money calls
    /// GetCoins.instance.ShowVideoGet instead.
    /// </summary>
    public void Buy()
    {
        var money = PlayerPrefs.GetInt("Money");
        var diamonds = PlayerPrefs.GetInt("Diamonds");

        var selectedItemPrice = GetSelectedItemPrice();

        if (selectedItemPrice.isDiamond)
        {
            if (selectedItemPrice.price > diamonds)
            {
                return;
            }
            else
            {
                PlayerPrefs.SetInt("Diamonds", diamonds - selectedItemPrice.price);

                switch (selectedItem)
                {
                    case Items.Skins:
                        PlayerPrefs.SetInt("Skin" + selectedSkin, 1);
                        break;
                    case Items.Head:
                        PlayerPrefs.SetInt("Head" + selectedHead, 1);
                        break;
                    case Items.Body:
                        PlayerPrefs.SetInt("Body" + selectedBody, 1);
                        break;
                    case Items.Pants:
                        PlayerPrefs.SetInt("Pants" + selectedPant, 1);
                        break;
                }

                UpdateUI();
            }
        }
        else
        {
            if (selectedItemPrice.price > money)
            {
                GetCoins.instance.ShowVideoGet();
            }
            else
            {
                // E.g. with money 1000 and a price of 300, Money becomes 700 and the category's
                // flag for the browsed index becomes 1.
                PlayerPrefs.SetInt("Money", money - selectedItemPrice.price);

                switch (selectedItem)
                {
                    case Items.Skins:
                        PlayerPrefs.SetInt("Skin" + selectedSkin, 1);
                        break;
                    case Items.Head:
                        PlayerPrefs.SetInt("Head" + selectedHead, 1);
                        break;
                    case Items.Body:
                        PlayerPrefs.SetInt("Body" + selectedBody, 1);
                        break;
                    case Items.Pants:
                        PlayerPrefs.SetInt("Pants" + selectedPant, 1);
                        break;
                }

                UpdateUI();
            }
        }
    }
}
