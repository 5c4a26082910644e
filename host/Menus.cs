// The Preloader, the old Menu scene (MainMenu, levels list, our games, settings) and its GameLevel placeholder.
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.UI;

public static partial class Boot
{
    static partial void RegisterMenus()
    {
        Engine.RegisterScene("Preloader", () => B.Add<Preloader>("Preloader"));
        Engine.RegisterScene("Menu", BuildOldMenu);
        Engine.RegisterScene("GameLevel", () =>
        {
            B.Add<Loader>("Loader");
            B.Loading(B.Go("Canvas").transform);
        });
    }

    static void BuildOldMenu()
    {
        var ui = B.Go("Canvas").transform;
        var menu = B.Add<MainMenu>("MainMenu");
        var main = B.Panel("MainPanel", ui, true);
        B.Animator(main.gameObject);
        var exit = OldPanel("ExitPanel", ui);
        var levels = OldPanel("LevelsPanel", ui);
        var garderobe = B.Panel("GarderobePanel", ui, false);
        var input = B.Add<InputField>("NicknameInput", main.transform);
        input.onEndEdit.AddListener(menu.SaveNickName);
        menu.Set("mainPanel", main.gameObject).Set("exitPanel", exit).Set("levelsPanel", levels).Set("garderobePanel", garderobe.gameObject)
            .Set("inputField", input).Set("coins", B.Text("Coins", main.transform)).Set("rounds", B.Text("Rounds", main.transform));
        B.Button("SettingsButton", main.transform, menu.OpenSettings, "SETTINGS");
        B.Button("GarderobeButton", main.transform, menu.OpenGarderobe, "GARDEROBE");
        B.Button("ExitButton", main.transform, menu.OpenExit, "EXIT");
        B.Button("ArenaButton", main.transform, menu.LoadArena, "ARENA");
        B.Button("GarderobeCloseButton", garderobe.transform, menu.CloseGarderobe, "CLOSE");
        B.Button("ConfirmExitButton", exit.transform, menu.ConfirmExit, "YES");
        B.Button("MainButton", exit.transform, menu.OpenMainMenu, "NO");

        var list = B.Add<Levels>("Levels", ui);
        var content = B.Go("LevelsContent", list.transform);
        var halloween = B.Go("HalloweenLevels", list.transform);
        for (int i = 1; i <= 10; i++) B.Button("Level" + i, content.transform, null, "" + i);
        for (int i = 1; i <= 5; i++) B.Button("HalloweenLevel" + i, halloween.transform, null, "" + i);
        list.Set("levelsContent", content).Set("halloweenLevels", halloween);

        B.Loading(ui);
        var ours = B.Add<OurGames>("OurGames", ui);
        ours.ourGames = B.Go("OurGamesPanel", ours.transform);
        ours.ourGamesRus = B.Go("OurGamesRusPanel", ours.transform);
        ours.ourGames.SetActive(false);
        ours.ourGamesRus.SetActive(false);
        B.Button("OurGamesLink", ours.transform, ours.OpenUrl, "OUR GAMES");

        var panel = B.Go("SettingsPanel", ui).transform;
        var s = B.Add<GameSettings>("GameSettings");
        var tabs = panel.gameObject.AddComponent<Settings>();
        var game = SettingsTab(tabs, "Game", panel, true);
        var controll = SettingsTab(tabs, "Controll", panel, false);
        var graphics = SettingsTab(tabs, "Graphics", panel, false);
        var sound = SettingsTab(tabs, "Sound", panel, false);
        s.bloodUI = B.Toggle("BloodToggle", game, s.OnBlood);
        s.bulletTimeUI = B.Toggle("BulletTimeToggle", game, s.OnBulletTime);
        s.rainUI = B.Toggle("RainToggle", game);
        s.xRayUI = B.Toggle("XRayToggle", game, s.OnXRay);
        s.difficultUI = OldDropdown("DifficultDropdown", game, s.OnDifficult);
        s.languageUI = OldDropdown("LanguageDropdown", game, s.OnLanguage);
        s.hqBloodUI = B.Toggle("HQBloodToggle", graphics, s.OnHQBlood);
        s.hqWaterUI = B.Toggle("HQWaterToggle", graphics);
        s.postProcessingUI = B.Toggle("PostProcessingToggle", graphics, s.OnPostProcessing);
        s.volumetricLightUI = B.Toggle("VolumetricLightToggle", graphics, s.OnVolume);
        s.effectsUI = B.Toggle("EffectsToggle", graphics, s.OnEffects);
        s.blurUI = B.Toggle("BlurToggle", graphics, s.OnBlur);
        s.fullScreenUI = B.Toggle("FullScreenToggle", graphics, s.OnFullScreen);
        s.resolutionUI = OldDropdown("ResolutionDropdown", graphics, s.OnResolution);
        s.masterVolumeUI = B.Add<Slider>("MasterVolumeSlider", sound);
        s.musicVolumeUI = B.Add<Slider>("MusicVolumeSlider", sound);
        B.Image("BlurSprite", panel).gameObject.AddComponent<BlurSprite>();
        var title = B.Text("SettingsTitle", panel).gameObject.AddComponent<EaseLocalizeText>();
        title.rus = "НАСТРОЙКИ";
        title.eng = "SETTINGS";
    }

    static GameObject OldPanel(string name, Transform ui)
    {
        var panel = B.Go(name, ui);
        B.Animator(panel);
        panel.SetActive(false);
        return panel;
    }

    static Transform SettingsTab(Settings tabs, string name, Transform parent, bool active)
    {
        var key = name.ToLowerInvariant();
        tabs.Set(key + "Button", B.Button(name + "TabButton", parent, null, name.ToUpperInvariant()));
        var panel = B.Go(name + "Tab", parent);
        panel.SetActive(active);
        tabs.Set(key + "Panel", panel);
        return panel.transform;
    }

    static Dropdown OldDropdown(string name, Transform parent, UnityEngine.Events.UnityAction<int> onChange)
    {
        var d = B.Add<Dropdown>(name, parent);
        d.onValueChanged.AddListener(onChange);
        return d;
    }
}
