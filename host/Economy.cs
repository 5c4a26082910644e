// The MainMenu_2 economy UI in code (shop, wardrobe shop, GetCoins, roulette and cases, quests, garderobe), as the scene file would hold it.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class EconomyUI
{
    public static void Build(Transform canvas, out FadeGroup shopPanel, out FadeGroup rouletePanel, out FadeGroup questsPanel)
    {
        shopPanel = BuildShop(canvas);
        BuildGetCoins(canvas);
        rouletePanel = BuildRoulette(canvas);
        BuildCases(canvas, rouletePanel);
        questsPanel = BuildQuests(canvas);
        BuildGarderobe(canvas);
    }

    static Text Tab(string name, Transform parent)
    {
        var t = B.Text(name, parent, name);
        t.gameObject.AddComponent<Button>();
        return t;
    }

    static FadeGroup BuildShop(Transform canvas)
    {
        var shop = B.Panel("ShopPanel", canvas, false);
        var sc = shop.gameObject.AddComponent<ShopController>();
        GameObject coins = B.Go("CoinsShop", shop.transform), boosters = B.Go("BoostersShop", shop.transform), skins = B.Go("SkinsShop", shop.transform);
        sc.Set("buyCoinsTextButton", Tab("CoinsTab", shop.transform)).Set("boostersTextButton", Tab("BoostersTab", shop.transform)).Set("stickmanTextButton", Tab("SkinsTab", shop.transform));
        sc.Set("buyCoinsPanel", coins).Set("boostersPanel", boosters).Set("stickmanPanel", skins);
        B.Text("ShopCoins", coins.transform).gameObject.AddComponent<CoinsUI>();
        var video = B.Button("WatchCoinsVideo", boosters.transform, null, "+30");
        video.onClick.AddListener(video.gameObject.AddComponent<ShopElement>().WatchVideo);
        int[] prices = { 0, 500, 1000, 2000 };
        for (int i = 0; i < 4; i++)
        {
            var card = B.Go("SkinCard" + i, skins.transform);
            var se = card.AddComponent<SkinElement>();
            var buy = B.Button("BuySkin" + i, card.transform, se.BuySkin, "");
            var select = B.Button("SelectSkin" + i, card.transform, se.SelectSkin, "Select");
            var watch = B.Button("WatchSkin" + i, card.transform, se.WatchVideo, "");
            B.Text("Text", watch.transform, "Watch");
            B.Image("Icon", watch.transform);
            var count = B.Text("WatchCount" + i, card.transform);
            var test = B.Button("TestSkin" + i, card.transform, se.WatchAndTest, "");
            B.Text("Text", test.transform, "Test");
            B.Image("Icon", test.transform);
            B.Text("Name", card.transform, "Skin " + i);
            B.Image("Selected", card.transform);
            se.Set("buyButton", buy.gameObject).Set("selectButton", select.gameObject).Set("watchVideoButton", watch.gameObject)
              .Set("watchVideoCount", count).Set("watchAndTestButton", test.gameObject)
              .Set("skinID", i).Set("price", prices[i]).Set("needWatchVideo", 3);
            se.isFree = i == 0;
            sc.skins.Add(se);
        }
        B.Text("MoneyLabel", shop.transform).gameObject.AddComponent<PrefsLabel>().Set("prefsName", "Money");
        B.Text("DiamondsLabel", shop.transform).gameObject.AddComponent<PrefsLabel>().Set("prefsName", "Diamonds");
        B.Button("CloseShopButton", shop.transform, () => NewMainMenu.instance.CloseShop(), "Close");
        BuildWardrobe(shop.transform);
        return shop;
    }

    // Items of one wardrobe row: child 0 the price (a child Text marks diamonds), child 1 the icon; item 0 is free.
    static List<GameObject> Items(GameObject row, string kind, params int[] prices)
    {
        var list = new List<GameObject>();
        for (int i = 0; i < prices.Length; i++)
        {
            var item = B.Go(kind + i, row.transform);
            if (i > 0)
            {
                var price = B.Text("Price", item.transform, "" + System.Math.Abs(prices[i]));
                if (prices[i] < 0) B.Text("Diamond", price.transform, "D");
            }
            B.Image("Icon", item.transform);
            list.Add(item);
        }
        return list;
    }

    static Image WardrobeTab(string name, Transform parent, UnityEngine.Events.UnityAction onClick)
    {
        var b = B.Button(name, parent, onClick, name);
        b.gameObject.AddComponent<Halo>();
        return b.GetComponent<Image>();
    }

    static void BuildWardrobe(Transform shop)
    {
        var w = B.Go("Wardrobe", shop);
        var ui = w.AddComponent<UIShop>();
        GameObject skins = B.Go("WardrobeSkinItems", w.transform), heads = B.Go("WardrobeHeadItems", w.transform),
            bodys = B.Go("WardrobeBodyItems", w.transform), pants = B.Go("WardrobePantItems", w.transform);
        Items(skins, "SkinItem", 0, 500, 1000, -50);
        ui.Set("skins", skins).Set("heads", heads).Set("bodys", bodys).Set("pants", pants);
        ui.Set("listheads", Items(heads, "HeadItem", 0, 300, -20)).Set("listbodys", Items(bodys, "BodyItem", 0, 400, -30))
          .Set("listpants", Items(pants, "PantItem", 0, 200, -10));
        ui.Set("buttonSkins", WardrobeTab("WardrobeSkins", w.transform, ui.SetSkin)).Set("buttonHeads", WardrobeTab("WardrobeHeads", w.transform, ui.SetHead))
          .Set("buttonBodys", WardrobeTab("WardrobeBodys", w.transform, ui.SetBody)).Set("buttonPants", WardrobeTab("WardrobePants", w.transform, ui.SetPant));
        var preview = B.Go("WardrobePreview", w.transform);
        var list = new List<GameObject>();
        for (int s = 0; s < 4; s++)
        {
            var skin = B.Go("PreviewSkin" + s, preview.transform);
            foreach (string part in new[] { "Head", "Body", "Pant" })
            {
                var group = B.Go(part + "s", skin.transform);
                for (int k = 0; k < 3; k++) B.Image(part + k, group.transform);
            }
            list.Add(skin);
        }
        ui.Set("listSkins", list).Set("selector", B.Go("Selector", w.transform));
        ui.Set("buyButton", B.Button("WardrobeBuy", w.transform, ui.Buy, "Buy").gameObject);
        B.Button("WardrobeNext", w.transform, ui.MoveNext, ">");
        B.Button("WardrobePrev", w.transform, ui.MovePrev, "<");
    }

    static void BuildGetCoins(Transform canvas)
    {
        var panel = B.Panel("GetCoinsPanel", canvas, false);
        var gc = panel.gameObject.AddComponent<GetCoins>();
        var videoGet = B.Go("VideoGet", panel.transform);
        B.Button("GetCoinsVideo", videoGet.transform, gc.GetVideo, "Watch a video for 300 coins");
        var geted = B.Go("Geted", panel.transform);
        gc.Set("videoGet", videoGet).Set("geted", geted).Set("getMoneyText", B.Text("GetMoneyText", geted.transform));
        B.Button("GetCoinsClose", panel.transform, gc.Close, "OK");
    }

    static FadeGroup BuildRoulette(Transform canvas)
    {
        var panel = B.Panel("RoulettePanel", canvas, false);
        B.Animator(panel.gameObject);
        var rc = panel.gameObject.AddComponent<RouleteController>();
        var wheel = B.Go("Wheel", panel.transform);
        var buyButtons = B.Panel("SpinBuyButtons", panel.transform, true);
        B.Button("BuySpinButton", buyButtons.transform, rc.BuyRoulete, "1000");
        B.Button("FreeSpinButton", buyButtons.transform, rc.FreeWatch, "Watch");
        rc.Set("roulete", wheel).Set("checkObject", B.Go("Check", panel.transform)).Set("buyButtons", buyButtons)
          .Set("spinButton", B.Button("SpinButton", panel.transform, rc.StartRoulete, "Spin").gameObject).Set("spinArrow", B.Go("SpinArrow", panel.transform));
        var types = new[] { RouleteItem.RouleteItemType.Coins, RouleteItem.RouleteItemType.Diamond, RouleteItem.RouleteItemType.Booster };
        int[] kinds = { 0, 1, 2, 0, 1, 2, 0, 1 }, revards = { 100, 5, 0, 250, 10, 0, 500, 25 };
        var items = new List<RouleteItem>();
        for (int i = 0; i < 8; i++)
        {
            var item = B.Add<RouleteItem>("RouletteItem" + i, wheel.transform);
            item.type = types[kinds[i]];
            item.revard = revards[i];
            item.Set("sprite", B.Image("Icon", item.transform)).Set("boosters", new List<Sprite> { new Sprite(), new Sprite(), new Sprite() });
            items.Add(item);
        }
        rc.Set("items", items);
        var timer = B.Text("RouletteTimer", panel.transform);
        timer.gameObject.AddComponent<RouteleTimer>().Set("timerText", timer);
        return panel;
    }

    static void BuildCases(Transform canvas, FadeGroup roulette)
    {
        var panel = B.Panel("CasesPanel", canvas, true);
        var cc = panel.gameObject.AddComponent<CaseController>();
        var cases = new List<GameObject>();
        for (int i = 0; i < 3; i++)
        {
            var b = B.Button("Case" + i, panel.transform, cc.OpenCase);
            B.Image("Icon", b.transform);
            cases.Add(b.gameObject);
        }
        var next = B.Go("NextBonusTimer", roulette.transform);
        cc.Set("cases", cases).Set("rouletePanel", roulette).Set("casesPanel", panel)
          .Set("nextBonusTimerInRoulete", next).Set("nextBonusLabel", B.Text("NextBonusLabel", next.transform));
        B.Button("RouletteCloseButton", roulette.transform, cc.CloseCase, "Close");
    }

    static FadeGroup BuildQuests(Transform canvas)
    {
        var panel = B.Panel("QuestsPanel", canvas, false);
        var qc = panel.gameObject.AddComponent<QuestController>();
        // Quest1/2 count rounds played, Quest3/4 boosters used, Quest5-7 rounds won.
        int[] need = { 3, 10, 2, 5, 1, 5, 10 }, revard = { 100, 5, 150, 3, 100, 300, 10 };
        bool[] diamond = { false, true, false, true, false, false, true };
        var items = new List<QuestItem>();
        for (int i = 0; i < 7; i++)
        {
            string id = "Quest" + (i + 1);
            var q = B.Add<QuestItem>(id, panel.transform);
            q.Set("collectText", B.Text(id + "Progress", q.transform)).Set("priceText", B.Text(id + "Reward", q.transform))
             .Set("collectButton", B.Button(id + "Collect", q.transform, null, "Collect"))
             .Set("needCollect", need[i]).Set("questID", id).Set("isDiamond", diamond[i]);
            q.revard = revard[i];
            items.Add(q);
        }
        qc.Set("questsItems", items).Set("nextQuestLabel", B.Text("NextQuestLabel", panel.transform));
        B.Button("CloseQuestsButton", panel.transform, () => NewMainMenu.instance.CloseQuests(), "Close");
        return panel;
    }

    static void BuildGarderobe(Transform canvas)
    {
        var panel = B.Go("GarderobePanel", canvas);
        var ui = panel.AddComponent<GarderobeUI>();
        ui.Set("nickName", B.Text("GarderobeNick", panel.transform));
        foreach (string part in new[] { "masks", "bodys", "pants" })
        {
            var list = new List<GameObject>();
            for (int i = 0; i < 3; i++) list.Add(B.Image("Preview_" + part + i, panel.transform).gameObject);
            ui.Set(part, list);
        }
        B.Button("MaskNext", panel.transform, ui.NextMask, ">");
        B.Button("MaskPrev", panel.transform, ui.PrevMask, "<");
        B.Button("BodyNext", panel.transform, ui.NextBody, ">");
        B.Button("BodyPrev", panel.transform, ui.PrevBody, "<");
        B.Button("PantsNext", panel.transform, ui.NextPants, ">");
        B.Button("PantsPrev", panel.transform, ui.PrevPants, "<");
        B.Button("RandomGarderobe", panel.transform, ui.Randomize, "?");
        B.Button("GarderobeClose", panel.transform, () => panel.SetActive(false), "Close");
        B.Button("GarderobeButton", canvas, () => panel.SetActive(true), "Garderobe");
        panel.SetActive(false);
    }
}
