/*
 * Drives the single-player economy from boot through UI clicks, then checks the results in
 * PlayerPrefs and UI state. It covers skin shop purchases and video unlocks, wardrobe items priced
 * in coins or diamonds, the garderobe, the roulette prize sequence, the six-hour free case and
 * daily quests. Each test boots, runs two seconds, and then writes prefs such as Money or Diamonds
 * directly to fix the starting balance before the click under test. The small helpers find objects
 * by name, click and step, and turn date prefs into offsets from now, so timers can be tested
 * without waiting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Shop, wardrobe shop, garderobe, roulette, cases and quests from the program's start.</summary>
public class EconomyTests
{
    /// <summary>
    /// Takes the first live object with that name; First throws when there is none, which fails the
    /// test.
    /// </summary>
    static GameObject Go(string name) => Engine.Objects.First(o => o != null && o.name == name);

    static void Click(string name)
    {
        // A false return means the named control could not be clicked, and the message names it.
        Assert.True(Engine.Click(name), "could not click " + name);
        Engine.Step();
    }

    static void Open(string button)
    {
        Click(button);
        // Used where the check comes after 0.3 seconds of running rather than the single step
        // Click takes.
        Engine.Run(0.3f);
    }

    static int Pref(string key) => PlayerPrefs.GetInt(key);

    static string Text(string name) => Go(name).GetComponent<Text>().text;

    /// <summary>
    /// Only an alpha of exactly 1 counts, so a panel at partial alpha reads as not shown.
    /// </summary>
    static bool Shown(string panel) => Go(panel).GetComponent<CanvasGroup>().alpha == 1;

    /// <summary>
    /// Passes when the stored date string parses to less than one minute before now, meaning the
    /// code has just written the current time.
    /// </summary>
    static void AssertNow(string dateKey) => Assert.True((DateTime.Now - DateTime.Parse(PlayerPrefs.GetString(dateKey))).TotalMinutes < 1);

    /// <summary>
    /// Writes the date in the same DateTime.ToString form that AssertNow parses back, moved into
    /// the past, so an elapsed-time check sees that many hours.
    /// </summary>
    static void SetHoursAgo(string dateKey, double hours) => PlayerPrefs.SetString(dateKey, DateTime.Now.AddHours(-hours).ToString());

    [Fact]
    public void SkinShopBuysWithMoneyUnlocksAfterVideosAndSelects()
    {
        Boot.Start(); Debug.Echo = false; Engine.Run(2);
        Open("ShopButton");
        Click("SkinsTab");
        Assert.True(Go("SkinsShop").activeSelf);
        Assert.False(Go("CoinsShop").activeSelf);
        PlayerPrefs.SetInt("Money", 600);
        Click("BuySkin2");
        // 600 is not enough for skin 2, so the money and that skin's buy button stay. The drop
        // from 600 to 100 on skin 1 below gives skin 1 a price of 500.
        Assert.Equal(600, Pref("Money"));
        Assert.True(Go("BuySkin2").activeSelf);
        Click("BuySkin1");
        Assert.Equal(100, Pref("Money"));
        Assert.False(Go("BuySkin1").activeSelf);
        Click("SelectSkin1");
        Assert.Equal(1, Pref("Skin"));
        // Child 6 of each card is expected to be active only on the card of the selected skin.
        Assert.True(Go("SkinCard1").transform.GetChild(6).gameObject.activeSelf);
        Assert.False(Go("SkinCard0").transform.GetChild(6).gameObject.activeSelf);
        // When the reward is not watched, the click must not count, so the counter stays at 3.
        cdi.ad.AdsMaster.RewardWatched = false;
        Click("WatchSkin3");
        Assert.Equal("3", Text("WatchCount3"));
        cdi.ad.AdsMaster.RewardWatched = true;
        Click("WatchSkin3");
        Click("WatchSkin3");
        // Two watched videos take the counter from 3 to 1. The third unlocks selection and leaves
        // the money untouched.
        Assert.Equal("1", Text("WatchCount3"));
        Assert.False(Go("SelectSkin3").activeSelf);
        Click("WatchSkin3");
        Assert.True(Go("SelectSkin3").activeSelf);
        Assert.Equal(100, Pref("Money"));
        // Reloading the menu must keep the selected skin from the pref.
        Engine.LoadScene("MainMenu_2");
        Engine.Step(2);
        Assert.Equal(1, Pref("Skin"));
    }

    [Fact]
    public void WatchAndTestPlaysOneRoundInThatSkinThenReturnsToShopWithSkin0()
    {
        Boot.Start(); Debug.Echo = false; Engine.Run(2);
        Click("NicknameOkButton");
        Open("ShopButton");
        Click("SkinsTab");
        // Test skin 2 plays one round in that skin without buying it. The end of the test checks
        // that Skin2 is still 0 and that the selection falls back to 0.
        Click("TestSkin2");
        Engine.Run(4);
        var gc = GameController.instance;
        Assert.Equal(GameController.GameState.InGame, gc.currentState);
        Assert.Equal(gc.skins[2].name + "(Clone)", gc.player.name);
        Assert.False(Shown("ShopPanel"));
        // 1000 damage to the first character ends the round, so the return path runs.
        gc.characters[0].GetComponent<CharacterParams>().Damage(1000, null);
        Engine.Run(3);
        Assert.Equal(0, Pref("Skin"));
        Assert.False(NewMainMenu.instance.isOneGame);
        Assert.True(Shown("ShopPanel"));
        // Once the shop is back, the end-of-game UI must not block input.
        Assert.False(Go("GameEndUI").GetComponent<CanvasGroup>().blocksRaycasts);
        Assert.Equal(0, Pref("Skin2"));
    }

    [Fact]
    public void WardrobeBuyWithTooFewCoinsOpensGetCoinsWhoseVideoGives300()
    {
        Boot.Start(); Debug.Echo = false; Engine.Run(2);
        Open("GetCoinsClose");
        Open("ShopButton");
        Click("WardrobeHeads");
        Click("WardrobeNext");
        PlayerPrefs.SetInt("Money", 100);
        // One Next from the first head selects head 1. With 100 coins, the buy opens the GetCoins
        // panel instead of buying.
        Click("WardrobeBuy");
        Engine.Run(0.3f);
        Assert.True(Shown("GetCoinsPanel"));
        Assert.True(Go("VideoGet").activeSelf);
        Assert.Equal(0, Pref("Head1"));
        Click("GetCoinsVideo");
        // The video adds 300, from 100 to 400. The buy then costs 300, back to 100, and the bought
        // head is also worn (G_Mask 1).
        Assert.Equal(400, Pref("Money"));
        Click("GetCoinsClose");
        Click("WardrobeBuy");
        Assert.Equal(100, Pref("Money"));
        Assert.Equal(1, Pref("Head1"));
        Assert.Equal(1, Pref("G_Mask"));
        Assert.False(Go("WardrobeBuy").activeSelf);
    }

    [Fact]
    public void WardrobePricesInDiamondsTakeOnlyDiamondsAndNeedEnough()
    {
        Boot.Start(); Debug.Echo = false; Engine.Run(2);
        Open("GetCoinsClose");
        Open("ShopButton");
        Click("WardrobePants");
        Click("WardrobeNext");
        Click("WardrobeNext");
        PlayerPrefs.SetInt("Money", 5000);
        PlayerPrefs.SetInt("Diamonds", 9);
        // Two Nexts reach pants 2, which are priced in diamonds. Nine diamonds fail silently
        // without the coin panel, and the 5000 coins do not help.
        Click("WardrobeBuy");
        Assert.Equal(0, Pref("Pants2"));
        Assert.Equal(9, Pref("Diamonds"));
        Assert.False(Shown("GetCoinsPanel"));
        PlayerPrefs.SetInt("Diamonds", 25);
        Click("WardrobeBuy");
        Assert.Equal(1, Pref("Pants2"));
        // Going from 25 to 15 gives a price of 10 diamonds. Coins stay at 5000 and the pants
        // become worn (G_Pant 2).
        Assert.Equal(15, Pref("Diamonds"));
        Assert.Equal(5000, Pref("Money"));
        Assert.Equal(2, Pref("G_Pant"));
    }

    [Fact]
    public void GarderobeChoicesAreSavedAndShownOnThePlayer()
    {
        Boot.Start(); Debug.Echo = false; Engine.Run(2);
        Click("NicknameOkButton");
        Assert.False(Go("GarderobePanel").activeSelf);
        Click("GarderobeButton");
        // Starting from 0, the pants go from 0 to 1 to 0 and stay at 0 on the second Prev. The
        // expected triple therefore relies on Prev not wrapping below the first entry.
        foreach (var b in new[] { "MaskNext", "MaskNext", "MaskNext", "BodyNext", "PantsNext", "PantsPrev", "PantsPrev" }) Click(b);
        Assert.Equal((2, 1, 0), (Pref("G_Mask"), Pref("G_Body"), Pref("G_Pant")));
        var worn = GameController.instance.player.GetComponent<CharacterGarderobe>();
        void AssertWorn()
        {
            foreach (var (list, key) in new[] { ("masks", "G_Mask"), ("bodys", "G_Body"), ("pants", "G_Pant") })
            {
                var parts = (List<GameObject>)worn.Get(list);
                // For each list, only the entry whose index equals the saved pref may be active.
                // With G_Mask 2 the masks read false, false, true, then false for any further
                // entries.
                Assert.Equal(Enumerable.Range(0, parts.Count).Select(i => i == Pref(key)), parts.Select(p => p.activeSelf));
            }
        }
        AssertWorn();
        // A random outfit must still match what is saved.
        Click("RandomGarderobe");
        AssertWorn();
        Click("GarderobeClose");
        Assert.False(Go("GarderobePanel").activeSelf);
    }

    [Fact]
    public void RouletteSpinsWithFreeCaseForCoinsOrAfterAdGivingPrizesInTurn()
    {
        Boot.Start(); Debug.Echo = false; Engine.Run(2);
        Open("RouletteButton");
        PlayerPrefs.SetInt("Money", 0);
        Click("SpinButton");
        Engine.Run(4.5f);
        // Prize 0 is 100 coins. The spin uses up the one case and moves RouteleID to 1, and with
        // no case left the spin button hides.
        Assert.Equal((100, 0, 1), (Pref("Money"), Pref("Cases"), Pref("RouteleID")));
        Assert.False(Go("SpinButton").activeSelf);
        PlayerPrefs.SetInt("Money", 999);
        Click("BuySpinButton");
        Engine.Run(4.5f);
        // 999 coins are one short of the 1000 price, so nothing changes. At 1000 the coins drop to
        // 0 before the spin ends, and prize 1 pays 5 diamonds.
        Assert.Equal((999, 0, 1), (Pref("Money"), Pref("Diamonds"), Pref("RouteleID")));
        PlayerPrefs.SetInt("Money", 1000);
        Click("BuySpinButton");
        Assert.Equal(0, Pref("Money"));
        Engine.Run(4.5f);
        Assert.Equal((5, 2), (Pref("Diamonds"), Pref("RouteleID")));
        cdi.ad.AdsMaster.RewardWatched = false;
        Click("FreeSpinButton");
        // Without a watched ad, the animator stays in the Item2 state and no spin starts.
        Assert.Equal("Item2", UnityEngine.Object.FindObjectOfType<RouleteController>().GetComponent<Animator>().CurrentState);
        cdi.ad.AdsMaster.RewardWatched = true;
        Click("FreeSpinButton");
        Engine.Run(4.5f);
        // Prize 2 is a booster, so exactly one of the three booster prefs rises to 1.
        Assert.Equal(1, Pref("Booster_Health") + Pref("Booster_Shield") + Pref("Booster_RandomWeapon"));
        Assert.Equal(3, Pref("RouteleID"));
    }

    [Fact]
    public void RoulettePrizeOrderWrapsToTheFirstAfterTheEighth()
    {
        Boot.Start(); Debug.Echo = false; Engine.Run(2);
        Open("RouletteButton");
        // From RouteleID 7, the eighth prize pays 25 diamonds and the index wraps to 0.
        PlayerPrefs.SetInt("RouteleID", 7);
        Click("SpinButton");
        Engine.Run(4.5f);
        Assert.Equal((25, 0), (Pref("Diamonds"), Pref("RouteleID")));
    }

    [Fact]
    public void FreeCaseSpinsTheRouletteAndTheNextComesSixHoursLater()
    {
        Boot.Start(); Debug.Echo = false; Engine.Run(2);
        PlayerPrefs.SetInt("Money", 0);
        Assert.True(Go("Case0").GetComponent<Button>().interactable);
        Click("Case0");
        Engine.Run(6);
        Assert.True(Shown("RoulettePanel"));
        Assert.False(Shown("CasesPanel"));
        Assert.Equal((100, 0), (Pref("Money"), Pref("Cases")));
        // The case is spent: its button is disabled and the time is stored as LastCaseDate.
        Assert.False(Go("Case0").GetComponent<Button>().interactable);
        AssertNow("LastCaseDate");
        // 6.02 hours leaves a margin past the six-hour limit. Two steps then let the timer grant a
        // case and set both countdown labels to zero.
        SetHoursAgo("LastCaseDate", 6.02);
        Engine.Step(2);
        Assert.Equal(1, Pref("Cases"));
        Assert.True(Go("Case0").GetComponent<Button>().interactable);
        Assert.True(Go("SpinButton").activeSelf);
        Assert.Equal("00:00:00", Text("NextBonusLabel"));
        Assert.Equal("00:00:00", Text("RouletteTimer"));
        Open("RouletteCloseButton");
        Engine.Run(1);
        // Closing the roulette leads back to the case panel.
        Assert.True(Shown("CasesPanel"));
    }

    [Fact]
    public void CaseCountdownRunsAndNoCaseComesBeforeSixHours()
    {
        Boot.Start(); Debug.Echo = false; Engine.Run(2);
        PlayerPrefs.SetInt("Cases", 0);
        // 5.5 hours ago leaves 30 minutes, which reads 0:29:ss once any time has passed. The
        // pattern allows one or two second digits.
        SetHoursAgo("LastCaseDate", 5.5);
        Engine.Step(2);
        Assert.Equal(0, Pref("Cases"));
        Assert.Matches(@"^\d:29:\d\d?$", Text("NextBonusLabel"));
        Assert.Matches(@"^\d:29:\d\d?$", Text("RouletteTimer"));
    }

    [Fact]
    public void QuestsShowProgressAndPayCoinsOrDiamondsOnceWhenDone()
    {
        Boot.Start(); Debug.Echo = false; Engine.Run(2);
        PlayerPrefs.SetInt("Money", 0);
        PlayerPrefs.SetInt("Quest1", 2);
        PlayerPrefs.SetInt("Quest2", 10);
        Open("QuestsButton");
        Assert.True(Shown("QuestsPanel"));
        // Quest1 at 2 of 3 is not done, so Collect leaves the coins at 0.
        Assert.Equal("2/3", Text("Quest1Progress"));
        Click("Quest1Collect");
        Assert.Equal((0, 5), (Pref("Money"), Pref("Diamonds")));
        PlayerPrefs.SetInt("Quest1", 3);
        Open("QuestsButton");
        Open("QuestsButton");
        Assert.Equal("3/3", Text("Quest1Progress"));
        Click("Quest1Collect");
        Click("Quest2Collect");
        // The completed Quest1 and Quest2 together add 100 coins and no diamonds.
        Assert.Equal((100, 5), (Pref("Money"), Pref("Diamonds")));
        // Just under 24 hours remain until the next quests.
        Assert.StartsWith("Next after 23:59:", Text("NextQuestLabel"));
    }

    [Fact]
    public void QuestsResetAfterADayNotBefore()
    {
        Boot.Start(); Debug.Echo = false; Engine.Run(2);
        PlayerPrefs.SetInt("Quest5", 1);
        Open("QuestsButton");
        // Opening the panel with Quest5 at its goal of 1 marks it as collected.
        Assert.Equal(1, Pref("Quest5_collect"));
        // 23.5 hours is short of a day, so progress and the collect flag stay. At 24.5 hours both
        // reset and LastQuestsDate is stamped anew.
        SetHoursAgo("LastQuestsDate", 23.5);
        Engine.Step(2);
        Assert.Equal((1, 1), (Pref("Quest5"), Pref("Quest5_collect")));
        SetHoursAgo("LastQuestsDate", 24.5);
        Engine.Step(2);
        Assert.Equal((0, 0), (Pref("Quest5"), Pref("Quest5_collect")));
        Assert.Equal("0/1", Text("Quest5Progress"));
        AssertNow("LastQuestsDate");
    }
}
