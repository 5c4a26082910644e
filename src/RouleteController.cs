/*
 * Runs the reward roulette. A spin starts free from a case, for 1000 Money, or after a successful
 * rewarded ad. It zeroes Cases, plays the animation for the item at the stored RouteleID, waits
 * four seconds, pays that item's reward into PlayerPrefs, and advances RouteleID, so results cycle
 * through the items in order. Update shows the spin controls only while Cases is above zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using garlavio.ad;

public class RouleteController : MonoBehaviour
{

    public static RouleteController instance;

    [SerializeField] private GameObject roulete;
    [SerializeField] private GameObject checkObject;
    [SerializeField] private GameObject spinButton;
    [SerializeField] private GameObject spinArrow;

    [SerializeField] private FadeGroup buyButtons;

    [SerializeField] private List<RouleteItem> items = new List<RouleteItem>();
    private int coint = 8;

    Animator anim;

    void Awake()
    {
        instance = this;
        anim = GetComponent<Animator>();
        UpdateItems();
    }

    /// <summary>
    /// Rerolls each booster item's icon and reward before the next spin.
    /// </summary>
    public void UpdateItems()
    {
        for (int i = 0; i < items.Count; i++)
        {
            items[i].SetType();
        }
    }

    [ContextMenu("Test")]
    public void StartRoulete()
    {
        StopAllCoroutines();
        StartCoroutine(IRoutele());
    }

    private void Update()
    {
        if (PlayerPrefs.GetInt("Cases") > 0)
        {
            spinButton.SetActive(true);
            spinArrow.SetActive(true);
        }
        else
        {
            spinButton.SetActive(false);
            spinArrow.SetActive(false);
        }
    }

    /// <summary>
    /// With less than 1000 Money, nothing happens.
    /// </summary>
    public void BuyRoulete()
    {
        var coins = PlayerPrefs.GetInt("Money");
        if (coins >= 1000)
        {
            PlayerPrefs.SetInt("Money", coins - 1000);
            StartRoulete();
        }
    }

    public void FreeWatch()
    {
        if (AdsMaster.HasReward())
        {
            // The spin starts only if the ad callback reports success.
            AdsMaster.ShowReward(success =>
            {
                if (!success) return;
                StartRoulete();
            });
        }
    }

    IEnumerator IRoutele()
    {
        buyButtons.Fade(0.1f);
        PlayerPrefs.SetInt("Cases", 0);
        // RouteleID indexes items and names the animation state, so items needs an entry for each
        // index and states from Item1 onward must exist. Example: ID 2 plays Item3.
        int id = PlayerPrefs.GetInt("RouteleID");
        var item = items[id];
        anim.Play("Item" + (id + 1));

        spinButton.SetActive(false);
        // The reward is paid four seconds after the animation starts.
        yield return new WaitForSeconds(4);
        Debug.Log(item.type + " revard: " + item.revard);
        switch (item.type)
        {

            case RouleteItem.RouleteItemType.Coins:
                {
                    var coins = PlayerPrefs.GetInt("Money");
                    PlayerPrefs.SetInt("Money", coins + item.revard);
                }
                break;
            case RouleteItem.RouleteItemType.Diamond:
                {
                    var diamonds = PlayerPrefs.GetInt("Diamonds");
                    PlayerPrefs.SetInt("Diamonds", diamonds + item.revard);
                }
                break;
            case RouleteItem.RouleteItemType.Booster:
                {
                    // A booster's revard comes from RouleteItem.SetType as its icon index plus
                    // one: 1 is health, 2 is shield, 3 is random weapon, and any other value
                    // grants nothing.
                    switch (item.revard)
                    {
                        case 1:
                            PlayerPrefs.SetInt("Booster_Health", PlayerPrefs.GetInt("Booster_Health") + 1);
                            break;
                        case 2:
                            PlayerPrefs.SetInt("Booster_Shield", PlayerPrefs.GetInt("Booster_Shield") + 1);
                            break;
                        case 3:
                            PlayerPrefs.SetInt("Booster_RandomWeapon", PlayerPrefs.GetInt("Booster_RandomWeapon") + 1);
                            break;
                        default:
                            break;
                    }
                }
                break;
            default:
                break;
        }
        PlayerPrefs.SetInt("RouteleID", id + 1);
        // IDs run from 0 to 7 and wrap. Example: after ID 7, 8 is stored and then replaced by 0.
        if (id + 1 > 7)
        {
            PlayerPrefs.SetInt("RouteleID", 0);
        }

        buyButtons.UnFade(0.1f);
        ShopController.instance.UpdateUI();
    }
}
