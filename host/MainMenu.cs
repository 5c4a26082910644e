// The single-player scene MainMenu_2 (menu, arena, in-game and end-of-round UI), built in code as its scene file would hold it.
using System.Collections.Generic;
using CnControls;
using UnityEngine;
using UnityEngine.UI;

public static partial class Boot
{
    static partial void RegisterMainMenu() => Engine.RegisterScene("MainMenu_2", BuildMainMenu);

    static GameObject Res(string path) => (GameObject)Resources.Load(path);

    static T Btn<T>(string name, Transform parent, System.Func<T, UnityEngine.Events.UnityAction> handler) where T : MonoBehaviour
    {
        var b = B.Button(name, parent, null, name);
        var c = b.gameObject.AddComponent<T>();
        b.onClick.AddListener(handler(c));
        return c;
    }

    static void BuildMainMenu()
    {
        var cam = B.Go("Main Camera");
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -30);
        cam.AddComponent<Camera>();
        cam.AddComponent<GameCamera>();
        B.Add<GPServices>("GPServices");
        B.Add<GameEffects>("GameEffects").Set("jumpEffect", Res("Effects/Jump")).Set("bloodEffect", Res("Effects/PlayerHit"))
            .Set("sparkEffect", Res("Effects/Sparks")).Set("bullet", Res("SingleWeapons/Bullet"))
            .Set("touchEffect", Res("Effects/Explosion")).Set("hitEffect", Res("Effects/PlayerHit"));
        B.Add<ScreenShoot>("ScreenShoot");

        var levelChanger = B.Add<LevelChanger>("LevelChanger").Set("testLevel", Prefabs.TestLevel).Set("mainMenuLevel", Prefabs.MenuLevel)
            .Set("levels", new List<LevelInfo>(Prefabs.Levels)).Set("backgroundSprite", B.Add<SpriteRenderer>("Background"));

        var gc = B.Add<GameController>("GameController");
        Color[] botColors = { Color.red, Color.green, Color.blue };
        for (int i = 0; i < 3; i++)
        {
            var bot = Prefabs.Fighter("Bot" + (i + 1), true, botColors[i]);
            bot.transform.position = new Vector3(-9 + 6 * i, 30);
            gc.characters.Add(bot);
        }
        gc.player = Prefabs.Fighter("Player", false, Color.white);
        gc.player.transform.position = new Vector3(0, 30);
        gc.characters.Add(gc.player);
        gc.skins = new List<GameObject>(Prefabs.Skins);
        gc.currentLevelID = -1;

        var canvas = B.Go("Canvas").transform;
        var nm = B.Add<NewMainMenu>("NewMainMenu");

        var gameUI = B.Panel("GameUI", canvas, false);
        var ui = gameUI.transform;
        gc.androidJoystick = B.Add<SimpleJoystick>("MoveJoystick", ui);
        gc.androidJoystickAim = B.Add<SimpleJoystick>("AimJoystick", ui);
        B.Add<JumpButton>("JumpButton", ui);
        var perks = new List<Peark>();
        foreach (var (type, id) in new[] { (Peark.PearkType.Bubble, "Booster_Shield"), (Peark.PearkType.Heal, "Booster_Health"), (Peark.PearkType.Weapon, "Booster_RandomWeapon") })
        {
            var p = Btn<Peark>("Perk" + type, ui, c => c.UsePeark).Set("pearkID", id);
            p.peark = type;
            perks.Add(p);
        }
        B.Add<PearkController>("PearkController", ui).Set("pearks", perks);
        var tutorial = B.Go("Tutorial", ui);
        tutorial.AddComponent<CanvasGroup>();
        B.Button("TutorialCloseButton", tutorial.transform, tutorial.AddComponent<TutorialUI>().CloseTutorial, "OK");

        var timer = B.Timer(canvas);
        var pauseButton = B.Button("PauseButton", ui, gc.Pause, "II").gameObject;
        pauseButton.SetActive(false);
        var pausePanel = B.Go("PausePanel", canvas);
        B.Button("ResumeButton", pausePanel.transform, gc.UnPause, "Resume");
        B.Button("StopButton", pausePanel.transform, nm.StopGame, "Stop");
        pausePanel.SetActive(false);

        var end = B.Panel("GameEndUI", canvas, false);
        var e = end.transform;
        var geu = end.gameObject.AddComponent<GameEndUI>();
        GameObject Mark(string n) => B.Text(n, e, n).gameObject;
        geu.Set("nextLevelButton", B.Button("NextLevelButton", e, geu.LoadNextLevel, "Next").gameObject)
            .Set("restartLevelButton", B.Button("RestartButton", e, geu.RestartRound, "Restart").gameObject)
            .Set("gameTime", B.Text("RoundTime", e)).Set("score", B.Text("Score", e)).Set("whoWin", B.Text("WhoWin", e))
            .Set("youWin", Mark("YouWin")).Set("youLose", Mark("YouLose")).Set("draw", Mark("Draw"))
            .Set("nickNameBackground", B.Image("NicknameBackground", e)).Set("starsFilled", B.Image("Stars", e)).Set("diamond", B.Image("Diamond", e))
            .Set("xxButton", B.Button("DoubleMoneyX2", e, geu.MultMoney, "x2").gameObject)
            .Set("xxxButton", B.Button("DoubleMoneyX3", e, geu.MultMoney, "x3").gameObject)
            .Set("xxxxButton", B.Button("DoubleMoneyX4", e, geu.MultMoney, "x4").gameObject)
            .Set("winColor", Color.green).Set("loseColor", Color.red).Set("drawColor", Color.yellow);
        B.Button("MenuButton", e, geu.MainMenu, "Menu");

        B.WinText(canvas);
        B.Loading(canvas);

        gc.Set("levelChanger", levelChanger).Set("GameUI", gameUI).Set("pauseButton", pauseButton).Set("pausePanel", pausePanel)
            .Set("timer", timer)
            .Set("gameTimer", B.Text("GameTimer", canvas)).Set("roundsText", B.Text("RoundsText", canvas)).Set("moneyText", B.Text("MoneyText", canvas));
        gc.gameEndUI = geu;

        var menu = B.Panel("MainPanel", canvas, true).transform;
        Btn<StartGameButton>("PlayButton", menu, c => c.OnClickButton);
        Btn<StartGameButton>("EliteButton", menu, c => c.OnClickButton).Set("isDiamond", true);
        Btn<OpenShop>("ShopButton", menu, c => c.OnClick);
        Btn<OpenSettings>("SettingsButton", menu, c => c.OnClick);
        Btn<RouleteButton>("RouletteButton", menu, c => c.Open);
        Btn<QuestsButton>("QuestsButton", menu, c => c.OnClick);
        Btn<BackToMainMenu>("BackButton", menu, c => c.OnClick);
        B.Button("LevelsButton", menu, nm.OpenLevelSelector, "Levels");
        B.Button("NicknameButton", menu, nm.OpenNicknameEditor, "Nickname");
        B.Button("MultiplayerButton", menu, gc.StartMultiplayer, "Multiplayer");
        B.Text("Coins", menu).gameObject.AddComponent<CoinsUI>();
        foreach (var key in new[] { "Money", "Diamonds", "Rounds" })
            B.Text(key, menu).gameObject.AddComponent<PrefsLabel>().Set("prefsName", key);

        var nick = B.Panel("NicknameEditor", canvas, true);
        var editor = nick.gameObject.AddComponent<NicknameEditor>().Set("field", B.Add<InputField>("NicknameField", nick.transform));
        B.Button("NicknameOkButton", nick.transform, editor.NicknameConfirmed, "OK");
        nick.gameObject.SetActive(false);

        var settings = B.Panel("SettingsEditor", canvas, false);
        var se = settings.gameObject.AddComponent<SettingsEditor>();
        se.Set("effectToogle", B.Toggle("EffectsToggle", settings.transform, _ => se.ChangeEffects()));
        B.Button("SettingsCloseButton", settings.transform, se.CloseSettings, "Close");
        B.Button("EditNicknameButton", settings.transform, se.EditNickname, "Nickname");

        var levels = B.Panel("LevelSelector", canvas, false);
        for (int i = 0; i < Prefabs.Levels.Count; i++)
        {
            var b = B.Button("Level" + (i + 1) + "Button", levels.transform);
            B.Image("Icon", b.transform);
            B.Text("Label", b.transform);
            b.gameObject.AddComponent<LevelButton>().Set("id", i).Set("stars", B.Image("Stars", b.transform));
        }
        B.Button("LevelsCloseButton", levels.transform, nm.CloseLevelSelector, "Close");

        EconomyUI.Build(canvas, out var shop, out var roulette, out var quests);

        var banner = B.Add<StartBanner>("StartBanner", canvas);
        var bannerGo = B.Go("Banner", banner.transform);
        banner.Set("banner", bannerGo).Set("bannerImage", B.Add<RawImage>("BannerImage", bannerGo.transform));
        B.Button("BannerButton", bannerGo.transform, banner.ClickBanner);
        B.Button("BannerCloseButton", bannerGo.transform, banner.CloseBanner, "X");
        bannerGo.SetActive(false);

        nm.Set("selectGamePos", new Vector3(0, 0, -30)).Set("mainCamera", cam).Set("nickNameEditor", nick).Set("settingsEditor", settings)
            .Set("levelSelector", levels).Set("shopPanel", shop).Set("rouletePanel", roulette).Set("quests", quests)
            .Set("searchGamePanel", B.Panel("SearchGamePanel", canvas, false)).Set("eliteModeStart", B.Panel("EliteModeStart", canvas, false))
            .Set("gameUI", gameUI);
    }
}
