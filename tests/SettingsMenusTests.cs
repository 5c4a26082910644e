/*
 * Drives the menu scenes, the settings screens and small components end to end through the Engine
 * host. Each test boots with Boot.Start, reaches MainMenu_2, then clicks buttons, steps time and
 * checks scene objects, PlayerPrefs and static instances. Helpers find objects by name, read panel
 * visibility from the text Engine.Show renders, and build components whose fields are set before
 * they wake. PlayerPrefs written in one scene are read back after a reload in the same test, and
 * several checks depend on that. Most tests end by asserting Debug.Errors is empty, so any logged
 * error fails them.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ExitGames.Client.GUI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Settings, menus, screen pieces and small public pieces from the program's start.</summary>
public class SettingsMenusTests
{
    /// <summary>
    /// Last, not First, so that after a scene reload the newest object with the name is used rather
    /// than one left from the earlier load; Enumerable.Last throws if no object has the name.
    /// </summary>
    static GameObject Go(string name) => Engine.Objects.Last(g => g.name == name);
    static T Get<T>(string name) where T : Component => Go(name).GetComponent<T>();
    /// <summary>
    /// A panel counts as shown only when the rendered text contains "panel " followed by its name,
    /// so a hidden or faded-out panel must be left out of that text.
    /// </summary>
    static bool Visible(string panel) => Engine.Show().Contains("panel " + panel);

    /// <summary>
    /// Runs two seconds of game time after booting; the assert makes every caller stop early if the
    /// preloader did not reach MainMenu_2.
    /// </summary>
    static void StartMainMenu()
    {
        Boot.Start();
        Engine.Run(2);
        Assert.Equal("MainMenu_2", SceneManager.GetActiveScene().name);
    }

    /// <summary>An object whose component gets its fields before Awake, as a scene file would give them.</summary>
    static T Make<T>(System.Action<T> setup, params System.Type[] needs) where T : MonoBehaviour
    {
        var go = new GameObject(typeof(T).Name, needs);
        // Unity holds back Awake and OnEnable of a component added to an inactive object until the
        // object is activated, so setup runs first and the component wakes with its fields already
        // filled.
        go.SetActive(false);
        var c = go.AddComponent<T>();
        setup(c);
        go.SetActive(true);
        return c;
    }

    /// <summary>
    /// Reads the default settings, changes each control, then reloads the Menu scene to prove every
    /// value was saved; the defaults are blood on, bullet time off, difficulty index 2 and music
    /// volume 0.5.
    /// </summary>
    [Fact]
    public void OldMenuSettingsSaveReloadAndSwitchLanguageBlurAndTabs()
    {
        StartMainMenu();
        Engine.LoadScene("Menu");
        Engine.Step(2);
        var s = GameSettings.Instance;
        Assert.Equal((true, false, 2, 0.5f), (s.bloodUI.isOn, s.bulletTimeUI.isOn, s.difficultUI.value, s.musicVolumeUI.value));
        Assert.Equal("SETTINGS", Get<Text>("SettingsTitle").text);
        var blur = Get<Image>("BlurSprite");
        // The blur image starts with the default sprite shader; turning BlurToggle on later swaps
        // it for a different shader.
        Assert.Equal("Sprites/Default", blur.material.shader.name);

        Engine.Click("BloodToggle");
        Engine.Click("BulletTimeToggle");
        // Setting value on a dropdown raises its onValueChanged listener as a user pick would, so
        // the title switches at once to the language at index 0.
        s.difficultUI.value = 0;
        s.languageUI.value = 0;
        Assert.Equal("НАСТРОЙКИ", Get<Text>("SettingsTitle").text);
        // Opening the graphics tab hides GameTab and sets the game tab button's normal colour back
        // to the default colour block.
        Engine.Click("GraphicsTabButton");
        Assert.False(Go("GameTab").activeSelf);
        Assert.Equal(ColorBlock.defaultColorBlock.normalColor, Get<Button>("GameTabButton").colors.normalColor);
        Engine.Click("BlurToggle");
        Assert.NotEqual("Sprites/Default", blur.material.shader.name);
        Engine.Click("EffectsToggle");
        Engine.Click("FullScreenToggle");
        // Resolution index 12 must give a width of 1920, with full screen on because
        // FullScreenToggle was clicked just before.
        s.resolutionUI.value = 12;
        Assert.Equal((1920, true), (Screen.width, Screen.fullScreen));

        // The music volume is written straight into PlayerPrefs before the reload, so the slider
        // reading 0.2 afterwards shows the screen takes its values from PlayerPrefs when it loads.
        PlayerPrefs.SetFloat("musicVolume", 0.2f);
        Engine.LoadScene("Menu");
        Engine.Step(2);
        var r = GameSettings.Instance;
        // After the reload every changed control holds its saved value: blood off, bullet time on,
        // difficulty and language 0, blur on, effects off, full screen on and resolution 12.
        Assert.Equal(new object[] { false, true, 0, 0, true, false, true, 12, 0.2f },
            new object[] { r.bloodUI.isOn, r.bulletTimeUI.isOn, r.difficultUI.value, r.languageUI.value, r.blurUI.isOn,
                r.effectsUI.isOn, r.fullScreenUI.isOn, r.resolutionUI.value, r.musicVolumeUI.value });
        Assert.Equal("НАСТРОЙКИ", Get<Text>("SettingsTitle").text);
        Assert.Empty(Debug.Errors);
    }

    /// <summary>
    /// The three flags are saved before the first frame runs; with them in place the launch loads
    /// the ru-RU culture and goes full screen.
    /// </summary>
    [Fact]
    public void SettingsEditorToggleDrivesTheGameEffectsSettingAndEscapeCloses()
    {
        Boot.Start();
        foreach (var saved in new[] { "firstStart", "effects", "fullscreen" }) PlayerPrefs.SetInt(saved, 1);
        Engine.Run(2);
        Assert.Equal(("ru-RU", true), (SmartLocalization.LanguageManager.Instance.CurrentlyLoadedCulture.languageCode, Screen.fullScreen));
        Engine.Click("SettingsButton");
        Engine.Run(0.5f);
        Assert.True(Get<Toggle>("EffectsToggle").isOn);
        // The toggle writes through to GameSettings.Instance.effects and to the effects key in
        // PlayerPrefs, which stores 0 for off.
        Engine.Click("EffectsToggle");
        Assert.False(GameSettings.Instance.effects);
        Assert.Equal(0, PlayerPrefs.GetInt("effects"));
        // Escape closes the settings editor; the half second covers its fade.
        Engine.PressKey(KeyCode.Escape);
        Engine.Run(0.5f);
        Assert.False(Visible("SettingsEditor"));

        // Reloading MainMenu_2 builds a new toggle, which reads the saved 0 and starts off.
        Engine.LoadScene("MainMenu_2");
        Engine.Step(2);
        Assert.False(Get<Toggle>("EffectsToggle").isOn);
    }

    /// <summary>
    /// Each tuple holds a start button, the panel it opens and the button that closes it; the
    /// roulette has no close button, so its FadeGroup is faded out directly with an argument of
    /// 0.1.
    /// </summary>
    [Fact]
    public void NewMainMenuButtonsOpenAndCloseTheirPanels()
    {
        StartMainMenu();
        foreach (var (button, panel, close) in new[] { ("ShopButton", "ShopPanel", "CloseShopButton"),
            ("RouletteButton", "RoulettePanel", null), ("QuestsButton", "QuestsPanel", "CloseQuestsButton"),
            ("LevelsButton", "LevelSelector", "LevelsCloseButton"), ("SettingsButton", "SettingsEditor", "SettingsCloseButton") })
        {
            Assert.False(Visible(panel));
            Assert.True(Engine.Click(button));
            Engine.Run(0.5f);
            Assert.True(Visible(panel), panel);
            if (close == null) Get<FadeGroup>(panel).Fade(0.1f); else Assert.True(Engine.Click(close));
            Engine.Run(0.5f);
            Assert.False(Visible(panel), panel);
        }
        // The nickname editor is dismissed with its OK button, then reopened through the settings
        // editor's EditNicknameButton.
        Engine.Click("NicknameOkButton");
        Engine.Run(1);
        Assert.False(Visible("NicknameEditor"));
        Engine.Click("SettingsButton");
        Engine.Run(0.5f);
        Engine.Click("EditNicknameButton");
        Engine.Run(1);
        Assert.True(Visible("NicknameEditor"));

        // BackButton replaces the player object with a new one and clears the camera's moveToPos
        // flag, which the test sets first so that the clearing can be seen.
        var player = GameController.instance.player;
        GameCamera.instance.moveToPos = true;
        Engine.Click("BackButton");
        Assert.NotSame(player, GameController.instance.player);
        Assert.False(GameCamera.instance.moveToPos);

        // PlayButton shows the search panel. EliteButton then shows EliteModeStart, and two
        // seconds later elite mode is on and the game has left the Starting state.
        Engine.Click("PlayButton");
        Engine.Run(0.5f);
        Assert.True(Visible("SearchGamePanel"));
        Engine.Click("EliteButton");
        Engine.Run(0.5f);
        Assert.True(Visible("EliteModeStart"));
        Engine.Run(2);
        Assert.True(GameController.instance.eliteMode);
        Assert.NotEqual(GameController.GameState.Starting, GameController.instance.currentState);
        Assert.Empty(Debug.Errors);
    }

    /// <summary>
    /// With OpenedLevels 2, buttons Level1 to Level3 are usable while Level4 and HalloweenLevel2
    /// stay locked, one more level than the saved count.
    /// </summary>
    [Fact]
    public void OldMenuPanelsGarderobeExitNicknameLevelsOurGamesAndArena()
    {
        StartMainMenu();
        PlayerPrefs.SetInt("OpenedLevels", 2);
        Engine.LoadScene("Menu");
        Engine.Step(2);
        Assert.Equal(new[] { true, true, true, false, false }, Enumerable.Range(1, 4).Select(i => Get<Button>("Level" + i).interactable)
            .Append(Get<Button>("HalloweenLevel2").interactable));
        Assert.True(Go("OurGamesPanel").activeSelf);
        Assert.False(Go("OurGamesRusPanel").activeSelf);
        // The host records the opened address in Application.LastOpenedURL.
        Engine.Click("OurGamesLink");
        Assert.Contains("play.google.com", Application.LastOpenedURL);

        var input = Get<InputField>("NicknameInput");
        Assert.Equal("Player", input.text);
        input.text = "Zed";
        // Setting text does not raise onEndEdit, so the test invokes it by hand; that listener
        // stores the name under the Nickname key.
        input.onEndEdit.Invoke("Zed");
        Assert.Equal("Zed", PlayerPrefs.GetString("Nickname"));

        // The garderobe and main panels swap places: opening one hides the other and closing
        // reverses it, each after about a second of transition.
        Engine.Click("GarderobeButton");
        Engine.Run(1);
        Assert.True(Visible("GarderobePanel"));
        Assert.False(Visible("MainPanel"));
        Engine.Click("GarderobeCloseButton");
        Engine.Run(1);
        Assert.True(Visible("MainPanel"));
        Assert.False(Visible("GarderobePanel"));

        // The exit panel is checked with activeSelf, not through the rendered text, and its
        // Animator is in the Show state 1.2 seconds after the click; MainButton brings the main
        // panel back.
        Engine.Click("ExitButton");
        Engine.Run(1.2f);
        Assert.True(Go("ExitPanel").activeSelf);
        Assert.Equal("Show", Get<Animator>("ExitPanel").CurrentState);
        Assert.False(Go("MainPanel").activeSelf);
        Engine.Click("MainButton");
        Engine.Run(1.2f);
        Assert.True(Go("MainPanel").activeSelf);
        Assert.False(Go("ExitPanel").activeSelf);

        // The arena visit is timed: GameLevel is active after 1.5 s and still active 4 s later,
        // and the Menu is back after another 1.5 s, so the return comes between 5.5 and 7 seconds
        // after the click.
        Engine.Click("ArenaButton");
        Engine.Run(1.5f);
        Assert.Equal("GameLevel", SceneManager.GetActiveScene().name);
        Engine.Run(4);
        Assert.Equal("GameLevel", SceneManager.GetActiveScene().name);
        Engine.Run(1.5f);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);

        // The UI culture is changed only around LoadScene and restored in finally, so a failing
        // load cannot leave ru-RU in place. It is already restored before Step, so the panel
        // choice must be made while the scene loads.
        var culture = CultureInfo.CurrentUICulture;
        try
        {
            CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
            Engine.LoadScene("Menu");
        }
        finally { CultureInfo.CurrentUICulture = culture; }
        Engine.Step();
        Assert.True(Go("OurGamesRusPanel").activeSelf);
        Assert.False(Go("OurGamesPanel").activeSelf);
        Assert.Empty(Debug.Errors);

        // ExitButton followed by ConfirmExitButton asks to quit, and the host records the request
        // in Engine.QuitRequested.
        Engine.Click("ExitButton");
        Engine.Run(1.2f);
        Engine.Click("ConfirmExitButton");
        Assert.True(Engine.QuitRequested);
    }

    /// <summary>
    /// The Coins and Diamonds labels pick up PlayerPrefs changed after the scene started within one
    /// step, so they reread the prefs while running and not only at start.
    /// </summary>
    [Fact]
    public void UiWidgetsShowPrefsCountDownFadeAndAnimate()
    {
        StartMainMenu();
        PlayerPrefs.SetInt("Coins", 42);
        PlayerPrefs.SetInt("Diamonds", 7);
        Engine.Step();
        Assert.Equal(("42", "7"), (Get<Text>("Coins").text, Get<Text>("Diamonds").text));

        // The timer is read from GameController through the Get helper under the name timer.
        // Play(2, 0.1f) shows "2" at once, "1" after 0.25 s and a green "GO" after a further 0.5
        // s.
        var timer = (Timer)GameController.instance.Get("timer");
        var label = Get<Text>("TimerText");
        timer.Play(2, 0.1f);
        Assert.Equal("2", label.text);
        Engine.Run(0.25f);
        Assert.Equal("1", label.text);
        Engine.Run(0.5f);
        Assert.Equal(("GO", Color.green), (label.text, label.color));

        // Loading.Show needs two steps before its Animator reports the Show state.
        Loading.instance.Show();
        Engine.Step(2);
        Assert.Equal("Show", Get<Animator>("Loading").CurrentState);

        // WinText is visible one second after Show with a non-blank label and is hidden by 4.5
        // seconds.
        WinText.instance.Show();
        Engine.Run(1);
        Assert.True(Visible("WinText"));
        Assert.False(string.IsNullOrWhiteSpace(Get<Text>("WinLabel").text));
        Engine.Run(3.5f);
        Assert.False(Visible("WinText"));

        // CloseTutorial deactivates the tutorial object within half a second.
        var tutorial = Get<TutorialUI>("Tutorial");
        tutorial.CloseTutorial();
        Engine.Run(0.5f);
        Assert.False(tutorial.gameObject.activeSelf);

        // The lamps start inactive and reach LampActiver through Make before it wakes. With delay
        // 0.5 and waitForNext 0.5, only the first lamp is on at 0.25 s and only the second at 0.75
        // s, and by 1.25 s onEnded has fired exactly once.
        var lamps = new List<GameObject> { new GameObject("Lamp0", typeof(Image)), new GameObject("Lamp1", typeof(Image)) };
        lamps.ForEach(l => l.SetActive(false));
        int ended = 0;
        var ev = new UnityEvent();
        ev.AddListener(() => ended++);
        var lamp = Make<LampActiver>(c => c.Set("lamps", lamps).Set("delay", 0.5f).Set("waitForNext", 0.5f).Set("onEnded", ev));
        Engine.Run(0.25f);
        Assert.Equal(new[] { true, false }, lamps.Select(l => l.activeSelf));
        Engine.Run(0.5f);
        Assert.Equal(new[] { false, true }, lamps.Select(l => l.activeSelf));
        Engine.Run(0.5f);
        Assert.Equal(1, ended);

        // With autoStart on and a 0.5 s startDelay, PlayAnim holds its Animator in Hide with the
        // button disabled, then after 0.6 s plays Bubble and enables the button.
        var anim = Make<PlayAnim>(c => c.Set("autoStart", true).Set("startDelay", 0.5f).Set("animName", "Bubble"), typeof(Animator), typeof(Button));
        Assert.Equal(("Hide", false), (anim.GetComponent<Animator>().CurrentState, anim.GetComponent<Button>().interactable));
        Engine.Run(0.6f);
        Assert.Equal(("Bubble", true), (anim.GetComponent<Animator>().CurrentState, anim.GetComponent<Button>().interactable));

        // OutlineBlink sets the outline alpha to |sin(time × speed)| with speed 2, so at Time.time
        // 0.3 the alpha would be |sin 0.6| ≈ 0.565. HSVColor gives the sprite a fully saturated,
        // full-value colour whose hue ping-pongs between 0 and 1 over time.
        var outline = new GameObject("Outlined", typeof(Outline)).GetComponent<Outline>();
        outline.effectColor = Color.red;
        outline.gameObject.AddComponent<OutlineBlink>().Set("speed", 2f);
        var hsv = new GameObject("Rainbow", typeof(SpriteRenderer), typeof(HSVColor)).GetComponent<SpriteRenderer>();
        Engine.Run(0.3f);
        Assert.Equal(Mathf.Abs(Mathf.Sin(Time.time * 2f)), outline.effectColor.a, 3);
        Assert.Equal(Color.HSVToRGB(Mathf.PingPong(Time.time, 1f), 1, 1), hsv.color);
        Assert.Empty(Debug.Errors);
    }

    [Fact]
    public void CameraAndTransformFollowersTrackTheirTargets()
    {
        StartMainMenu();
        var cam = GameCamera.instance.transform;
        // With moveToPos set, the camera eases toward movePos, and two seconds bring it within 0.1
        // of (5, 5, -30).
        GameCamera.instance.moveToPos = true;
        GameCamera.instance.movePos = new Vector3(5, 5, -30);
        Engine.Run(2);
        Assert.True(Vector3.Distance(cam.position, new Vector3(5, 5, -30)) < 0.1f);
        GameCamera.instance.moveToPos = false;
        // BackButton respawns the player. Forcing InGame makes the camera follow that player's
        // head 20 units back on z, and Starting is restored afterwards.
        Engine.Click("BackButton");
        GameController.instance.currentState = GameController.GameState.InGame;
        var head = GameController.instance.player.GetComponent<CharacterParts>().head.transform;
        Engine.Run(2);
        Assert.True(Vector3.Distance(cam.position, head.position + new Vector3(0, 0, -20)) < 0.1f);
        GameController.instance.currentState = GameController.GameState.Starting;

        // On level 2 the laser's x scale is 100000 while nothing is in front of it. A 1-unit box
        // centred 10.5 units to the right has its near face at 10, so the scale becomes 10.
        LevelChanger.instance.ChangeLevel(2);
        Engine.Run(1);
        var laser = Object.FindObjectOfType<Laser>().transform;
        laser.position = new Vector3(-20, 50);
        Engine.Step();
        Assert.Equal(100000f, laser.localScale.x);
        new GameObject("Wall", typeof(BoxCollider2D)).transform.position = laser.position + new Vector3(10.5f, 0);
        Engine.Step();
        Assert.Equal(10f, laser.localScale.x, 2);
        Engine.Step();
        // Within a step the saw's Rigidbody2D has an angular velocity of 20000.
        Assert.Equal(20000f, Object.FindObjectOfType<Saw>().GetComponent<Rigidbody2D>().angularVelocity);

        // CameraRotator turns toward rotationAngles[currentAngle], here 90° on z, and reaches it
        // within the three seconds run below at rotationSpeed 5.
        var rotator = new GameObject("Rotator").AddComponent<CameraRotator>().Set("rotationSpeed", 5f);
        rotator.rotationAngles = new[] { Vector3.zero, new Vector3(0, 0, 90) };
        rotator.currentAngle = 1;
        var target = new GameObject("Target");
        target.transform.position = new Vector3(3, 4);
        // ObjectFollow snaps to its target as it wakes, then reaches the target's new position
        // during the later steps.
        var follower = Make<ObjectFollow>(c => c.Set("target", target));
        Assert.Equal(new Vector3(3, 4), follower.transform.position);
        target.transform.position = new Vector3(-3, 1);
        // RotateObject with its default settings turns 50° over ten steps, 5° per step; with
        // Time.timeScale at 0 five more steps add nothing, so the turn scales with delta time.
        var spinner = new GameObject("Spinner").AddComponent<RotateObject>();
        Engine.Step(10);
        Assert.Equal(50f, spinner.transform.eulerAngles.z, 2);
        Time.timeScale = 0;
        Engine.Step(5);
        Time.timeScale = 1;
        Assert.Equal(50f, spinner.transform.eulerAngles.z, 2);
        Engine.Run(3);
        Assert.Equal(90f, rotator.transform.eulerAngles.z, 0);
        Assert.True(Vector3.Distance(follower.transform.position, new Vector3(-3, 1)) < 0.01f);
        Assert.Empty(Debug.Errors);
    }

    /// <summary>
    /// The pool holds ten spark objects from the start, and spawning one on level 2 reuses a pooled
    /// object instead of adding an eleventh.
    /// </summary>
    [Fact]
    public void FighterPiecesEffectsAndPlayersCount()
    {
        StartMainMenu();
        var sparks = (GameObject)Resources.Load("Effects/Sparks");
        int Pooled() => Engine.Objects.Count(g => g.GetComponent<SparkEffect>() != null);
        Assert.Equal(10, Pooled());
        LevelChanger.instance.ChangeLevel(2);
        Engine.Run(1);
        var spark = PoolManager.SpawnObject(sparks);
        Engine.Step();
        Assert.Equal(10, Pooled());
        // A spawned spark takes its trail colour from the current level's levelColor, deactivates
        // itself within 2.1 s and is handed out again by the next spawn.
        Assert.Equal(LevelChanger.instance.currentLevel.levelColor, spark.GetComponent<ParticleSystem>().trails.colorOverLifetime.color);
        Engine.Run(2.1f);
        Assert.False(spark.activeSelf);
        Assert.Same(spark, PoolManager.SpawnObject(sparks));
        // With destroy set, Return destroys the spark instead of pooling it; Unity's overloaded ==
        // makes the destroyed object compare equal to null.
        spark.GetComponent<GameEffect>().destroy = true;
        spark.GetComponent<GameEffect>().Return();
        Engine.Step();
        Assert.True(spark == null);

        // When the head enters the bush trigger, an active Leaves object appears at the head's
        // position.
        var bush = Object.FindObjectOfType<Bush>();
        Assert.NotNull(bush.GetComponent<SpriteRenderer>().sprite);
        var player = GameController.instance.player;
        var head = player.GetComponent<CharacterParts>().head.transform;
        bush.OnTriggerEnter2D(head.GetComponent<Collider2D>());
        Assert.Contains(Engine.Objects, g => g.name.StartsWith("Leaves") && g.activeSelf && g.transform.position == head.position);

        // One fighter's own colliders ignore each other, but not the colliders of another
        // character.
        var cols = player.GetComponentsInChildren<Collider2D>();
        Assert.True(Physics2D.GetIgnoreCollision(cols[0], cols[cols.Length - 1]));
        Assert.False(Physics2D.GetIgnoreCollision(cols[0], GameController.instance.characters[0].GetComponentInChildren<Collider2D>()));

        // The rounder's upper object is its child, takes the renderer's colour for the lower
        // sprite and ignores collisions with the rounder's own collider.
        var rounder = player.GetComponentInChildren<PartRounder>();
        var upper = (GameObject)rounder.Get("upper");
        Assert.Same(rounder.transform, upper.transform.parent);
        Assert.Equal(rounder.GetComponent<SpriteRenderer>().color, ((SpriteRenderer)rounder.Get("lowerSprite")).color);
        Assert.True(Physics2D.GetIgnoreCollision(upper.GetComponent<Collider2D>(), rounder.GetComponent<Collider2D>()));

        // A spare fighter placed far away with its controller off tests HeadForcer alone. In the
        // air inGround stays false; a ground box on B.WorldLayer half a unit below makes it report
        // ground and push upward.
        var fighter = Object.Instantiate(Prefabs.Skins[0]);
        fighter.GetComponent<CharacterController>().enabled = false;
        fighter.transform.position = new Vector3(200, 0);
        var headForcer = fighter.GetComponentInChildren<HeadForcer>();
        Engine.Step();
        Assert.False(headForcer.inGround);
        new GameObject("Ground", typeof(BoxCollider2D)) { layer = B.WorldLayer }.transform.position = new Vector3(200, -0.5f);
        Engine.Step();
        Assert.True(headForcer.inGround && headForcer.GetComponent<Rigidbody2D>().velocity.y > 0);

        // The first StickIKHand is used as the hand and the first with isLeg as the leg. Setting
        // attack and walking drives the Animator bools, and the hand body gains velocity toward
        // the IK object's position, shown by a positive dot product.
        var ik = fighter.GetComponentsInChildren<StickIKHand>();
        var hand = ik[0];
        var legIK = ik.First(i => i.isLeg);
        var handRb = (Rigidbody2D)hand.Get("ikHand");
        hand.attack = true;
        legIK.walking = true;
        var v = handRb.velocity;
        Engine.Step();
        Assert.True(hand.GetComponent<Animator>().GetBool("Attack") && legIK.GetComponent<Animator>().GetBool("Walking"));
        Assert.True(Vector2.Dot(handRb.velocity - v, hand.transform.position - handRb.transform.position) > 0);

        // IgnoreCollision wakes with col already set and marks its own collider and col as
        // ignoring each other.
        var a = new GameObject("A", typeof(BoxCollider2D)).GetComponent<Collider2D>();
        var ignorer = Make<IgnoreCollision>(c => c.col = a, typeof(BoxCollider2D));
        Assert.True(Physics2D.GetIgnoreCollision(a, ignorer.GetComponent<Collider2D>()));

        // The same target is given twice. The y velocity then grows by 60 × 5/√34 × fixedDeltaTime
        // per step, where 5/√34 is the y share of the unit vector along (0, 5, 3). Angular
        // velocity stays below 20 with dampenAngularForce 1.
        var part = new GameObject("Part", typeof(Rigidbody2D)).AddComponent<PartAnimation>();
        part.force = 10;
        part.dampenAngularForce = 1;
        part.toVector(new Vector3(0, 5, 3));
        part.toVector(new Vector3(0, 5, 3));
        Engine.Step();
        v = part.rigidbody.velocity;
        Engine.Step();
        Assert.Equal(60 * 5 / Mathf.Sqrt(34) * Time.fixedDeltaTime, part.rigidbody.velocity.y - v.y, 3);
        Assert.True(part.rigidbody.angularVelocity < 20f);

        // While enabled, SpriteOutline writes _Outline 1 and _OutlineColor into the renderer's
        // property block; when disabled it writes _Outline 0.
        var outlined = new GameObject("Outlined", typeof(SpriteRenderer)).AddComponent<SpriteOutline>();
        outlined.color = Color.cyan;
        Engine.Step();
        var mpb = new MaterialPropertyBlock();
        outlined.GetComponent<SpriteRenderer>().GetPropertyBlock(mpb);
        Assert.Equal((1f, Color.cyan), (mpb.GetFloat("_Outline"), mpb.GetColor("_OutlineColor")));
        outlined.enabled = false;
        outlined.GetComponent<SpriteRenderer>().GetPropertyBlock(mpb);
        Assert.Equal(0f, mpb.GetFloat("_Outline"));
        Assert.Empty(Debug.Errors);

        // After 2.6 s PlayersCount shows "Players: " followed by the network player count.
        var count = new GameObject("PlayersCount", typeof(Text)).AddComponent<PlayersCount>().GetComponent<Text>();
        Engine.Run(2.6f);
        Assert.Equal("Players: " + PhotonNetwork.countOfPlayers, count.text);
    }

    /// <summary>
    /// FriendInfo properties are set through reflection. ToString reports offline when not online,
    /// "on master" when online with an empty room and "playing" when online in a named room;
    /// IsInRoom needs both online and a non-empty room.
    /// </summary>
    [Fact]
    public void FriendInfoGizmosActiveFlagAndExplosionForce()
    {
        var friend = new FriendInfo();
        void Set(string p, object v) => typeof(FriendInfo).GetProperty(p).SetValue(friend, v);
        Set("UserId", "id42");
        Set("Room", "r1");
        Assert.False(friend.IsInRoom);
        Assert.Equal("id42\t is: offline", friend.ToString());
        Set("IsOnline", true);
        Set("Room", "");
        Assert.False(friend.IsInRoom);
        Assert.Equal("id42\t is: on master", friend.ToString());
        Set("Room", "r1");
        Assert.True(friend.IsInRoom);
        Assert.Equal("id42\t is: playing", friend.ToString());

        // Every gizmo kind, including the undefined value 9, leaves Gizmos.color at the colour
        // passed in.
        foreach (var (type, color) in new[] { (GizmoType.Cube, Color.red), (GizmoType.Sphere, Color.green),
            (GizmoType.WireCube, Color.blue), (GizmoType.WireSphere, Color.yellow), ((GizmoType)9, Color.cyan) })
        {
            GizmoTypeDrawer.Draw(Vector3.zero, type, color, 1);
            Assert.Equal(color, Gizmos.color);
        }

        // GetActive follows the hierarchy: a child under an inactive parent reports false even
        // though its own flag is unchanged.
        Engine.Reset();
        var parent = new GameObject("Parent");
        var child = new GameObject("Child");
        child.transform.SetParent(parent.transform);
        Assert.True(child.GetActive());
        parent.SetActive(false);
        Assert.False(child.GetActive());

        // AddExplosionForce changes velocity within the call. A body 3 units from the centre, with
        // radius 4 and force 100, gets 25 × fixedDeltaTime on x, matching 100 × (1 − 3/4) over one
        // step at mass 1. The call with a fifth argument of 1 keeps that x and adds 75 ×
        // fixedDeltaTime on y.
        var body = new GameObject("Body", typeof(Rigidbody2D)).GetComponent<Rigidbody2D>();
        body.transform.position = new Vector3(3, 0);
        body.AddExplosionForce(100, Vector3.zero, 4);
        float step = Time.fixedDeltaTime;
        Assert.Equal(25 * step, body.velocity.x, 3);
        body.velocity = Vector2.zero;
        body.AddExplosionForce(100, Vector3.zero, 4, 1);
        Assert.Equal(25 * step, body.velocity.x, 3);
        Assert.Equal(75 * step, body.velocity.y, 3);
    }
}
