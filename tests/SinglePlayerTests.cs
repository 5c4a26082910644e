// Single player (MainMenu_2): each test starts the program and plays through the host's scenes.
using System.Linq;
using SmartLocalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SinglePlayerTests
{
    static GameController GC => GameController.instance;
    /// <summary>
    /// The tests treat character indices 0 to 2 as the three bots, apart from GC.player.
    /// </summary>
    static GameObject Bot(int i) => GC.characters[i];
    static CharacterParams Params(GameObject f) => f.GetComponent<CharacterParams>();
    static CharacterParts Parts(GameObject f) => f.GetComponent<CharacterParts>();
    /// <summary>
    /// Fist is the right upper arm's BodyPart and Body is the upper spine collider; Punch feeds one
    /// to the other's collision handler.
    /// </summary>
    static BodyPart Fist(GameObject f) => Parts(f).rightHandUpper.GetComponent<BodyPart>();
    static Collider2D Body(GameObject f) => Parts(f).spineUpper.GetComponent<Collider2D>();
    /// <summary>
    /// Builds a collision against the given component's collider with a single contact at its
    /// position and an upward normal, which is enough for the OnCollisionEnter2D handlers called
    /// through Engine.Call.
    /// </summary>
    static Collision2D Hit(Component c) => new Collision2D(c.GetComponent<Collider2D>(), new[] { new ContactPoint2D(c.transform.position, Vector2.up) });
    static bool Visible(string panel) => Engine.Show().Contains("panel " + panel);
    static string Label(string name) => GameObject.Find(name).GetComponent<Text>().text;
    /// <summary>
    /// FindObjectsOfType leaves out inactive objects, so a pooled bullet that has been turned off
    /// is not counted.
    /// </summary>
    static int Active<T>() where T : Object => Object.FindObjectsOfType<T>().Length;

    /// <summary>Lets the Preloader load MainMenu_2 with these prefs set first. The start banner has no server here
    /// (its download has its own test), so it is marked as already shown.</summary>
    static void Launch(params (string key, int value)[] prefs)
    {
        // The prefs are written before the first step so that the preloader reads them when it
        // starts.
        foreach (var p in prefs) PlayerPrefs.SetInt(p.key, p.value);
        Engine.Step(1);
        PlayerPrefs.SetInt("Banner", 1);
        Engine.Run(1);
    }

    /// <summary>Clicks a start button and waits until the fighters are let loose and the in-game UI is usable.</summary>
    static void Play(string button = "PlayButton")
    {
        Assert.True(Engine.Click(button));
        WaitInGame();
    }

    static void WaitInGame()
    {
        // Six seconds cover the search panel and the countdown; the round counts as started only
        // when the state is InGame and the player's controller is enabled.
        Assert.True(Engine.RunUntil(() => GC.currentState == GameController.GameState.InGame && GC.player.GetComponent<CharacterController>().enabled, 6));
        Engine.Run(0.3f);
    }

    static void EndByClock()
    {
        // Setting the clock to 29.9 ends the round by time within a few steps; the round test sees
        // EndLevel ten steps after the same setting.
        GC.gameTime = 29.9f;
        WaitEndPanel();
    }

    /// <summary>
    /// The end panel is ready once its CanvasGroup turns interactable, which must happen within
    /// five seconds.
    /// </summary>
    static void WaitEndPanel() => Assert.True(Engine.RunUntil(() => GC.gameEndUI.GetComponent<CanvasGroup>().interactable, 5));

    /// <summary>
    /// The failure message lists every logged error, one per line.
    /// </summary>
    static void NoErrors() => Assert.True(Debug.Errors.Count == 0, string.Join("\n", Debug.Errors));

    static void Punch(GameObject attacker, GameObject victim, int times)
    {
        // One punch takes 10 health (200 to 190 in the fighting test), so 20 punches bring a
        // fighter at full health of 200 to 0.
        for (int i = 0; i < times; i++) Engine.Call(Fist(attacker), "OnCollisionEnter2D", Hit(Body(victim)));
    }

    /// <summary>
    /// With fresh prefs the first launch picks English, writes the defaults, grants 300 coins and
    /// opens the nickname editor and the coin panel; four characters are present, the player and
    /// three bots.
    /// </summary>
    [Fact]
    public void FirstLaunchSetsDefaultsOpensNicknameAndGrantsCoins_LaterLaunchRespawns()
    {
        Boot.Start(); Debug.Echo = false;
        Launch();
        Assert.Equal("MainMenu_2", SceneManager.GetActiveScene().name);
        Assert.Equal("en", LanguageManager.Instance.CurrentlyLoadedCulture.languageCode);
        Assert.Equal(("Player", 1, 0, 0, 1), (PlayerPrefs.GetString("Nickname"), PlayerPrefs.GetInt("Cases"), PlayerPrefs.GetInt("Skin"), PlayerPrefs.GetInt("AD"), PlayerPrefs.GetInt("IsUpdate_5")));
        Assert.Equal(300, PlayerPrefs.GetInt("Money"));
        Assert.True(Visible("NicknameEditor") && Visible("GetCoinsPanel"));
        Assert.Contains("300", Label("GetMoneyText"));
        Assert.Equal(4, GC.characters.Count);

        // On the second launch an empty saved nickname is reset to Player and the 300 coins are
        // not granted again. Neither first-launch panel opens, and the player spawns from saved
        // skin index 2 as Skin2(Clone).
        PlayerPrefs.SetString("Nickname", "");
        PlayerPrefs.SetInt("Skin", 2);
        Engine.LoadScene("Preloader");
        Launch();
        Assert.Equal(("Player", 300), (PlayerPrefs.GetString("Nickname"), PlayerPrefs.GetInt("Money")));
        Assert.False(Visible("NicknameEditor") || Visible("GetCoinsPanel"));
        Assert.Equal("Skin2(Clone)", GC.player.name);
        Assert.Equal(4, GC.characters.Count);
        NoErrors();
    }

    [Fact]
    public void NicknameEditorSavesNameAndRespawnsUnderIt_EmptyNameShowsPlayer()
    {
        Boot.Start(); Debug.Echo = false;
        Launch();
        var field = GameObject.Find("NicknameField").GetComponent<InputField>();
        Assert.Equal("Player", field.text);
        field.text = "Neo";
        Assert.True(Engine.Click("NicknameOkButton"));
        Engine.Run(1);
        Assert.Equal("Neo", PlayerPrefs.GetString("Nickname"));
        Assert.Equal("Neo", GC.player.GetComponent<Nickname>().nickName);
        Assert.False(Visible("NicknameEditor"));

        Assert.True(Engine.Click("SettingsButton"));
        Engine.Run(0.5f);
        Assert.True(Engine.Click("EditNicknameButton"));
        Engine.Run(1);
        field.text = "";
        var before = GC.player;
        Assert.True(Engine.Click("NicknameOkButton"));
        Engine.Step(1);
        Assert.NotSame(before, GC.player);
        Assert.Equal("Player", GC.player.GetComponent<Nickname>().nickName);
        NoErrors();
    }

    [Fact]
    public void RoundAgainstBots_SearchCountdownClockThenWinnerAndEndPanel()
    {
        Boot.Start(); Debug.Echo = false;
        Launch();
        // The skin is saved after launch but before PlayButton, and the player is still
        // Skin1(Clone), so the fighter is respawned when the round starts.
        PlayerPrefs.SetInt("Skin", 1);
        Assert.True(Engine.Click("PlayButton"));
        Engine.Step(5);
        Assert.True(Visible("SearchGamePanel"));
        var timer = GameObject.Find("TimerText").GetComponent<Text>();
        var seen = new System.Collections.Generic.List<string>();
        // Each distinct timer text is recorded once, in order of first appearance, so the
        // countdown reads blank, 3, 2, 1, GO.
        Assert.True(Engine.RunUntil(() => { if (!seen.Contains(timer.text)) seen.Add(timer.text); return timer.text == "GO"; }, 6));
        Assert.Equal(new[] { "", "3", "2", "1", "GO" }, seen);
        Assert.Equal("Skin1(Clone)", GC.player.name);
        Assert.Equal(0, LevelChanger.instance.currentLevel.levelID);
        Engine.Run(1.5f);
        Assert.True(Visible("GameUI"));
        Assert.Equal(GameController.GameState.InGame, GC.currentState);
        Assert.True(GC.characters.All(c => c.GetComponent<CharacterController>().enabled));
        // Shortly after GO the clock label shows 0:27 or 0:28 as it counts down.
        Assert.Matches("^0:2[78]$", Label("GameTimer"));

        // Ten steps after the clock is set to 29.9 the state is EndLevel, one round is stored in
        // Rounds, time runs slower than 1 and the label shows a word from the WinWords text asset.
        GC.gameTime = 29.9f;
        Engine.Step(10);
        Assert.Equal(GameController.GameState.EndLevel, GC.currentState);
        Assert.Equal(1, PlayerPrefs.GetInt("Rounds"));
        Assert.True(Time.timeScale < 1);
        Assert.True(Visible("WinText"));
        Assert.Contains(Label("WinLabel"), Resources.Load<TextAsset>("WinWords").text);
        WaitEndPanel();
        Assert.Equal("Player", Label("WhoWin"));
        Assert.False(Visible("GameUI"));
        NoErrors();
    }

    [Fact]
    public void RoundResult_WinPaysKillsStarsUnlocksQuests_AdMultiplies_NextLevelAndMenu()
    {
        Boot.Start(); Debug.Echo = false;
        Launch(("MutlMoney", 3));
        Play();
        // Aiming arms the player's fist, which the fighting test shows through endlessDamage,
        // before the player knocks out all three bots.
        GC.androidJoystickAim.delta = Vector2.right;
        Engine.Step(2);
        for (int i = 0; i < 3; i++) Punch(GC.player, Bot(i), 20);
        WaitEndPanel();
        var show = Engine.Show();
        Assert.Contains("text YouWin: YouWin", show);
        Assert.DoesNotContain("text Draw: Draw", show);
        Assert.Equal(3, GC.player.GetComponent<Nickname>().kills);
        // The score follows 12 × (winner's kills + 1): three kills give 48 here, two give 36 and
        // one gives 24 in the next test, and the score is added to Money. A clean win fills the
        // stars, marks Level0 won with a fill of 1 and completes quests 1, 5 and 7.
        Assert.Equal("48", Label("Score"));
        Assert.Equal(300 + 48, PlayerPrefs.GetInt("Money"));
        Assert.Equal(1f, GameObject.Find("Stars").GetComponent<Image>().fillAmount);
        Assert.Equal((1, 1f), (PlayerPrefs.GetInt("Level0"), PlayerPrefs.GetFloat("LevelFilled0")));
        Assert.Equal((1, 1, 1), (PlayerPrefs.GetInt("Quest1"), PlayerPrefs.GetInt("Quest5"), PlayerPrefs.GetInt("Quest7")));
        Assert.Null(GameObject.Find("RestartButton"));
        Assert.Null(GameObject.Find("DoubleMoneyX2"));

        // Because MutlMoney was saved as 3, the end panel offers the ×4 button and not ×2.
        // Clicking it turns 48 into 192 and leaves Money at 300 + 4 × 48, raises MutlMoney to 4
        // and removes the button.
        Assert.True(Engine.Click("DoubleMoneyX4"));
        Assert.Equal("192", Label("Score"));
        Assert.Equal(300 + 48 * 4, PlayerPrefs.GetInt("Money"));
        Assert.Equal(4, PlayerPrefs.GetInt("MutlMoney"));
        Assert.Null(GameObject.Find("DoubleMoneyX4"));

        // NextLevelButton moves to level ID 1 with every fighter revived at 200 health; MenuButton
        // then goes back to Starting on the menu level, ID 4.
        Assert.True(Engine.Click("NextLevelButton"));
        WaitInGame();
        Assert.Equal((1, 1), (GC.currentLevelID, LevelChanger.instance.currentLevel.levelID));
        Assert.True(GC.charParams.All(p => !p.isDeath && p.health == 200));
        EndByClock();
        Assert.True(Engine.Click("MenuButton"));
        Engine.Run(1.5f);
        Assert.Equal(GameController.GameState.Starting, GC.currentState);
        Assert.Equal(4, LevelChanger.instance.currentLevel.levelID);
        Assert.False(Visible("GameEndUI"));
        NoErrors();
    }

    /// <summary>
    /// Bot 2 kills the player and bot 0. At time-out the bot with two kills is named winner,
    /// although bot 1 is still alive. A loss still adds the score to Money, but Level0 and Quest5
    /// stay at 0 and there is no NextLevelButton.
    /// </summary>
    [Fact]
    public void WhoWins_AtTimeOutWithThePlayerDeadTheLastLivingBotWinsAndIsPaid_WithThePlayerAliveItIsADraw_KillsCountPerRound()
    {
        Boot.Start(); Debug.Echo = false;
        Launch();
        Play();
        Punch(Bot(2), GC.player, 20);
        Punch(Bot(2), Bot(0), 20);
        EndByClock();
        string winner = Bot(2).GetComponent<Nickname>().nickName;
        Assert.Equal(winner, GC.winName);
        Assert.Equal(winner, Label("WhoWin"));
        Assert.Contains("text YouLose: YouLose", Engine.Show());
        Assert.Equal("36", Label("Score"));
        Assert.Equal(300 + 36, PlayerPrefs.GetInt("Money"));
        Assert.Equal((0, 0), (PlayerPrefs.GetInt("Level0"), PlayerPrefs.GetInt("Quest5")));
        Assert.Null(GameObject.Find("NextLevelButton"));

        // RestartButton replays the same level. With the player alive at time-out the round is a
        // draw: WhoWin shows Player, no stars are filled, Level0 stays 0, and Rounds has counted
        // both rounds.
        Assert.True(Engine.Click("RestartButton"));
        WaitInGame();
        Assert.Equal(0, LevelChanger.instance.currentLevel.levelID);
        Punch(Bot(0), Bot(1), 20);
        EndByClock();
        var show = Engine.Show();
        Assert.Contains("text Draw: Draw", show);
        Assert.DoesNotContain("text YouWin: YouWin", show);
        Assert.Equal("Player", Label("WhoWin"));
        Assert.Equal(0f, GameObject.Find("Stars").GetComponent<Image>().fillAmount);
        Assert.Equal(0, PlayerPrefs.GetInt("Level0"));
        Assert.Equal(2, PlayerPrefs.GetInt("Rounds"));

        // Kills are counted per round: bot 2's two earlier kills do not carry over, so its one
        // kill here scores 24.
        Assert.True(Engine.Click("RestartButton"));
        WaitInGame();
        Punch(Bot(2), GC.player, 20);
        EndByClock();
        Assert.Equal("24", Label("Score"));
        NoErrors();
    }

    [Fact]
    public void LevelButtonsUnlockAfterTheLevelBeforeIsWon_ClickStartsThatLevel_OldListOpensOpenedLevels()
    {
        Boot.Start(); Debug.Echo = false;
        Launch();
        // Engine.Click returns false when the named button cannot be clicked: here the selector is
        // still closed, and next Level2Button is locked until Level0 is 1.
        Assert.False(Engine.Click("Level1Button"));
        Assert.True(Engine.Click("LevelsButton"));
        Engine.Run(0.5f);
        Assert.False(Engine.Click("Level2Button"));
        Assert.True(Engine.Click("LevelsCloseButton"));
        PlayerPrefs.SetInt("Level0", 1);
        PlayerPrefs.SetFloat("LevelFilled0", 0.66f);
        Assert.True(Engine.Click("LevelsButton"));
        Engine.Run(0.5f);
        Assert.True(Visible("LevelSelector"));
        // The button's second child holds its title, and Level1Button's Stars image shows the
        // saved LevelFilled0 fill of 0.66.
        Assert.Equal("Level 2", GameObject.Find("Level2Button").transform.GetChild(1).GetComponent<Text>().text);
        Assert.Equal(0.66f, GameObject.Find("Level1Button").transform.Find("Stars").GetComponent<Image>().fillAmount);
        Assert.False(Engine.Click("Level3Button"));
        // Level2Button starts level ID 1 and closes the selector.
        Assert.True(Engine.Click("Level2Button"));
        Assert.True(Engine.RunUntil(() => GC.currentState == GameController.GameState.InGame, 4));
        Engine.Step(1);
        Assert.Equal((1, 1), (GC.currentLevelID, LevelChanger.instance.currentLevel.levelID));
        Assert.False(Visible("LevelSelector"));

        // In the older Menu scene, OpenedLevels 1 enables the first two entries of LevelsContent,
        // one more than the saved count.
        PlayerPrefs.SetInt("OpenedLevels", 1);
        Engine.LoadScene("Menu");
        var content = GameObject.Find("LevelsContent").transform;
        Assert.Equal(new[] { true, true, false }, Enumerable.Range(0, 3).Select(i => content.GetChild(i).GetComponent<Button>().interactable));
        NoErrors();
    }

    /// <summary>
    /// Every round is ended by time soon after it starts. The level ID cycles 0, 1, 2 and wraps
    /// around, and the end panel stays hidden until the tenth round is over. It then shows 12
    /// diamonds and neither a next-level nor a restart button.
    /// </summary>
    [Fact]
    public void EliteModePlaysTenRoundsThroughEveryLevelThenPaysDiamonds()
    {
        Boot.Start(); Debug.Echo = false;
        Launch();
        Assert.True(Engine.Click("EliteButton"));
        Engine.Step(5);
        Assert.True(Visible("EliteModeStart"));
        var levels = new System.Collections.Generic.List<int>();
        for (int round = 0; round < 10; round++)
        {
            Assert.True(Engine.RunUntil(() => GC.currentState == GameController.GameState.InGame, 5));
            Engine.Step(1);
            levels.Add(LevelChanger.instance.currentLevel.levelID);
            Assert.False(Visible("GameEndUI"));
            GC.gameTime = 29.9f;
            // Leaving InGame within one second shows that the 29.9 setting ended the round.
            Assert.True(Engine.RunUntil(() => GC.currentState != GameController.GameState.InGame, 1));
        }
        WaitEndPanel();
        Assert.Equal(new[] { 0, 1, 2, 0, 1, 2, 0, 1, 2, 0 }, levels);
        Assert.Equal(10, PlayerPrefs.GetInt("Rounds"));
        Assert.Equal(12, PlayerPrefs.GetInt("Diamonds"));
        Assert.Equal("12", Label("Diamonds"));
        Assert.NotNull(GameObject.Find("Diamond"));
        Assert.Null(GameObject.Find("NextLevelButton"));
        Assert.Null(GameObject.Find("RestartButton"));
        NoErrors();
    }

    [Fact]
    public void EscapePausesAndResumes_StopReturnsToMenuLevel_KeyORespawns()
    {
        Boot.Start(); Debug.Echo = false;
        Launch();
        Play();
        // Escape pauses with timeScale 0 and freezes gameTime; a second Escape resumes the game
        // and the clock moves on.
        Engine.PressKey(KeyCode.Escape);
        Engine.Step(1);
        Assert.Equal((GameController.GameState.Paused, 0f), (GC.currentState, Time.timeScale));
        float clock = GC.gameTime;
        Engine.Run(1);
        Assert.Equal(clock, GC.gameTime);
        Assert.NotNull(GameObject.Find("PausePanel"));
        Engine.PressKey(KeyCode.Escape);
        Engine.Step(1);
        Assert.Equal((GameController.GameState.InGame, 1f), (GC.currentState, Time.timeScale));
        Assert.Null(GameObject.Find("PausePanel"));
        Engine.Run(0.5f);
        Assert.True(GC.gameTime > clock);

        // Stopping from the pause panel returns to Starting on menu level 4 with timeScale back at
        // 1, removes the pause button and empties the clock label.
        Assert.True(Engine.Click("PauseButton"));
        Assert.True(Engine.Click("StopButton"));
        Engine.Run(1.5f);
        Assert.Equal((GameController.GameState.Starting, 1f), (GC.currentState, Time.timeScale));
        Assert.Equal(4, LevelChanger.instance.currentLevel.levelID);
        Assert.Null(GameObject.Find("PauseButton"));
        Assert.False(Visible("GameUI"));
        Assert.Equal("", Label("GameTimer"));

        // Key O destroys the current player and spawns a new one; there are still four characters,
        // and the new player is among them.
        var old = GC.player;
        Engine.PressKey(KeyCode.O);
        Engine.Step(1);
        Assert.True(old == null);
        Assert.Equal(4, GC.characters.Count);
        Assert.Contains(GC.player, GC.characters);
        NoErrors();
    }

    [Fact]
    public void Fighting_BotsTargetNearestLiving_JoysticksMoveAndAim_JumpAfterLanding_FistsHurtAndKill()
    {
        Boot.Start(); Debug.Echo = false;
        Launch();
        Play();
        // Bot 0 is placed 3 units from the player, with the other bots at 20 and -40 on x. Once
        // its target is cleared it picks the player's head and arms its fist.
        GameObject me = GC.player, bot = Bot(0);
        bot.transform.position = Vector3.zero;
        me.transform.position = new Vector3(3, 0);
        Bot(1).transform.position = new Vector3(20, 0);
        Bot(2).transform.position = new Vector3(-40, 0);
        bot.GetComponent<CharacterWeapons>().target = null;
        Engine.Step(2);
        Assert.Same(Parts(me).head.transform, bot.GetComponent<CharacterWeapons>().target);
        Assert.True(Fist(bot).endlessDamage);

        var body = Parts(me).spineLower;
        float vx = body.velocity.x;
        GC.androidJoystick.delta = Vector2.right;
        Engine.Step(2);
        Assert.True(body.velocity.x > vx);
        GC.androidJoystick.delta = Vector2.zero;

        // A jump adds 4 to the head's vertical velocity and clears allowJump. A second press in
        // the air does nothing until a lower-leg collision with the level's Ground sets allowJump
        // again.
        var head = Parts(me).head;
        var controller = me.GetComponent<CharacterController>();
        Engine.Run(0.5f);
        float vy = head.velocity.y;
        Assert.True(Engine.Click("JumpButton"));
        Assert.Equal(vy + 4, head.velocity.y, 3);
        Assert.False(controller.allowJump);
        Engine.Run(0.5f);
        vy = head.velocity.y;
        Engine.Click("JumpButton");
        Assert.Equal(vy, head.velocity.y);
        var ground = LevelChanger.instance.currentLevel.transform.Find("Ground");
        Engine.Call(Parts(me).leftLegLower.GetComponent<BodyPart>(), "OnCollisionEnter2D", Hit(ground));
        Assert.True(controller.allowJump);
        Engine.Click("JumpButton");
        Assert.Equal(vy + 4, head.velocity.y, 3);

        // The player's fist is armed only after the aim joystick moves. One punch takes the bot
        // from 200 to 190 while a punch at oneself does nothing, and the bot's tag shows 95, that
        // is 190 of 200 as a percentage.
        Assert.False(Fist(me).endlessDamage);
        GC.androidJoystickAim.delta = Vector2.left;
        Engine.Step(2);
        Assert.True(Fist(me).endlessDamage);
        Punch(me, bot, 1);
        Punch(me, me, 1);
        Engine.Step(1);
        Assert.Equal((190, 200), (Params(bot).health, Params(me).health));
        Assert.Contains("95", bot.transform.Find("Nickname").GetComponent<TextMesh>().text);

        // Twenty punches kill the player, disable its controller and count one kill for the bot
        // and in the Kills pref. The bot then targets the next living fighter, and the dead
        // player's punches do no damage.
        Punch(bot, me, 20);
        Assert.True(Params(me).isDeath);
        Assert.False(controller.enabled);
        Assert.Equal((1, 1), (bot.GetComponent<Nickname>().kills, PlayerPrefs.GetInt("Kills")));
        Engine.Step(2);
        Assert.Same(Parts(Bot(1)).head.transform, bot.GetComponent<CharacterWeapons>().target);
        Punch(me, bot, 5);
        Assert.Equal(190, Params(bot).health);
        Punch(bot, Bot(1), 20);
        Punch(bot, Bot(2), 20);
        Engine.Step(3);
        NoErrors();
    }

    [Fact]
    public void GunPickedUpShootsBulletsThatHitFor25InTargetColour_HitFighterDropsIt_PropsBreak()
    {
        Boot.Start(); Debug.Echo = false;
        Launch();
        PlayerPrefs.SetInt("Skin", 1);
        Play();
        GameObject me = GC.player, bot = Bot(0);
        var gun = LevelChanger.instance.currentLevel.GetComponentInChildren<Automatic>();
        // Calling the pickup trigger with the bot's arm collider gives the gun to that bot and
        // parents it to the arm; within half a second it has fired a bullet owned by the bot.
        Engine.Call(gun.pickUpTrigger.GetComponent<PickupTrigger>(), "OnTriggerEnter2D", Parts(bot).rightHandUpper.GetComponent<Collider2D>());
        Assert.Same(gun, bot.GetComponent<CharacterWeapons>().weapon);
        Assert.Same(Parts(bot).rightHandUpper.transform, gun.transform.parent);
        Engine.Run(0.5f);
        var bullet = Object.FindObjectsOfType<Bullet>().FirstOrDefault();
        Assert.Same(bot.GetComponent<Nickname>(), bullet.owner);

        // A bullet takes 25 health, 200 to 175, deactivates on hit and spawns a PlayerHit effect
        // in the victim's character colour, which is not white.
        Engine.Call(bullet, "OnCollisionEnter2D", Hit(Body(me)));
        Assert.Equal(175, Params(me).health);
        Assert.False(bullet.gameObject.activeSelf);
        var hit = Object.FindObjectsOfType<ParticleSystem>().Single(p => p.name == "PlayerHit(Clone)");
        Assert.Equal(me.GetComponent<CharacterColor>().characterColor, hit.main.startColor.color);
        Assert.NotEqual(Color.white, hit.main.startColor.color);

        // With effects off, a bullet hitting the armed bot still takes 25 and makes it drop the
        // gun, which is marked unused and parented back to the level.
        GameSettings.Instance.OnEffects(false);
        Engine.Call(Object.FindObjectsOfType<Bullet>().First(), "OnCollisionEnter2D", Hit(Body(bot)));
        Assert.Equal(175, Params(bot).health);
        Assert.Null(bot.GetComponent<CharacterWeapons>().weapon);
        Assert.False(gun.used);
        Assert.Same(LevelChanger.instance.currentLevel.transform, gun.transform.parent);

        // A bullet hitting the Explodable crate deactivates it and leaves rigidbody pieces behind.
        var crate = LevelChanger.instance.currentLevel.GetComponentInChildren<Explodable>();
        Engine.Call(Object.FindObjectsOfType<Bullet>().First(), "OnCollisionEnter2D", Hit(crate));
        Assert.False(crate.gameObject.activeSelf);
        Assert.Contains(Object.FindObjectsOfType<Rigidbody2D>(), rb => rb.name.Contains("piece"));
        NoErrors();
    }

    [Fact]
    public void DropAndPickup_DroppedGunFallsSilent_OnlyALivingFighterTakesAFreeGun()
    {
        Boot.Start(); Debug.Echo = false;
        Launch();
        Play();
        var gun = LevelChanger.instance.currentLevel.GetComponentInChildren<Automatic>();
        var trigger = gun.pickUpTrigger.GetComponent<PickupTrigger>();
        // Bot 0 is killed first and then fails to take the gun; bot 1 takes it, and bot 2 finds it
        // already held.
        Punch(Bot(1), Bot(0), 20);
        Engine.Call(trigger, "OnTriggerEnter2D", Body(Bot(0)));
        Assert.False(gun.used);
        Engine.Call(trigger, "OnTriggerEnter2D", Body(Bot(1)));
        Engine.Call(trigger, "OnTriggerEnter2D", Body(Bot(2)));
        Assert.Same(gun, Bot(1).GetComponent<CharacterWeapons>().weapon);
        Assert.Null(Bot(2).GetComponent<CharacterWeapons>().weapon);
        Engine.Run(0.3f);
        Assert.True(Active<Bullet>() > 0);

        // One punch on the holder makes it drop the gun, and the active bullet count is the same a
        // second later, so the dropped gun fires no more.
        Punch(Bot(2), Bot(1), 1);
        Assert.False(gun.used);
        int shots = Active<Bullet>();
        Engine.Run(1);
        Assert.Equal(shots, Active<Bullet>());
        NoErrors();
    }

    [Fact]
    public void Hazards_TurretKillerTriggerSpikesRocketAndSplashHurt_KillsWithoutOwnerAreFine()
    {
        Boot.Start(); Debug.Echo = false;
        // Saving Level0 as 1 unlocks the second level button, which starts level ID 1.
        Launch(("Level0", 1));
        Assert.True(Engine.Click("LevelsButton"));
        Engine.Run(0.5f);
        Play("Level2Button");
        var level = LevelChanger.instance.currentLevel.transform;
        Assert.Equal(1, LevelChanger.instance.currentLevel.levelID);
        GameObject me = GC.player, b0 = Bot(0), b1 = Bot(1), b2 = Bot(2);
        me.transform.position = new Vector3(20, 0);
        b0.transform.position = new Vector3(0, 5);
        b1.transform.position = new Vector3(-30, 0);
        b2.transform.position = new Vector3(-60, 0);

        // With its target cleared, the turret picks bot 0; once bot 0 dies in KillZone it switches
        // to the player.
        var turret = level.GetComponentInChildren<Turret>().Set("target", null);
        Engine.Step(2);
        Assert.Same(Parts(b0).head.transform, turret.Get("target"));
        Engine.Call(level.Find("KillZone").GetComponent<KillerTrigger>(), "OnTriggerEnter2D", Body(b0));
        Assert.True(Params(b0).isDeath);
        Engine.Step(2);
        Assert.Same(Parts(me).head.transform, turret.Get("target"));
        Engine.Run(1.1f);
        // The turret's bullet flies along its own right axis, and at 20 health one 25-point hit
        // kills the player.
        var shot = Object.FindObjectsOfType<Bullet>().First();
        Assert.True(Vector2.Dot(shot.transform.right, shot.GetComponent<Rigidbody2D>().velocity.normalized) > 0.99f);
        Params(me).health = 20;
        Engine.Call(shot, "OnCollisionEnter2D", Hit(Body(me)));
        Assert.True(Params(me).isDeath);

        // Spikes take 40 health and push the upper spine upward.
        int h1 = Params(b1).health;
        float vy = Parts(b1).spineUpper.velocity.y;
        Engine.Call(level.Find("Spikes").GetComponent<KillerTrigger>(), "OnTriggerEnter2D", Body(b1));
        Assert.Equal(h1 - 40, Params(b1).health);
        Assert.True(Parts(b1).spineUpper.velocity.y > vy);

        // A rocket fired by bot 2's launcher and moved onto bot 1 takes 10 from bot 1, none from
        // bot 2, and leaves an Explosion effect. An MPRocket hitting the same spot takes another
        // 10.
        var launcher = Object.Instantiate(Resources.Load<GameObject>("SingleWeapons/RocketLauncher")).GetComponent<RocketLauncher>();
        Engine.Call(launcher.pickUpTrigger.GetComponent<PickupTrigger>(), "OnTriggerEnter2D", Parts(b2).rightHandUpper.GetComponent<Collider2D>());
        Assert.True(Engine.RunUntil(() => Active<Rocket>() > 0, 1.5f));
        var rocket = Object.FindObjectOfType<Rocket>();
        rocket.transform.position = Parts(b1).spineUpper.position;
        h1 = Params(b1).health;
        int h2 = Params(b2).health;
        Engine.Call(rocket, "OnCollisionEnter2D", Hit(Body(b1)));
        Assert.Equal(h1 - 10, Params(b1).health);
        Assert.Equal(h2, Params(b2).health);
        Assert.Contains(Object.FindObjectsOfType<ParticleSystem>(), p => p.name == "Explosion(Clone)");
        var mpRocket = new GameObject("MPRocket").AddComponent<MPRocket>();
        mpRocket.transform.position = Parts(b1).spineUpper.position;
        Engine.Call(mpRocket, "OnCollisionEnter2D", Hit(Body(b1)));
        Assert.Equal(h1 - 20, Params(b1).health);

        // The launcher is built by hand with its shooting point on itself, recoil 800 and a
        // trigger object. After OnTrigger gives it to bot 1 and its x scale is flipped to -1,
        // Shoot pushes bot 1's arm along the launcher's right axis.
        var mpLauncher = new GameObject("MPLauncher", typeof(Rigidbody2D), typeof(BoxCollider2D)).AddComponent<MPRocketLauncher>();
        mpLauncher.shootingPos = mpLauncher.transform;
        mpLauncher.recoil = 800;
        mpLauncher.pickUpTrigger = new GameObject("MPLauncherTrigger");
        mpLauncher.OnTrigger(b1);
        mpLauncher.transform.localScale = new Vector3(-1, 1, 1);
        var arm = Parts(b1).rightHandUpper;
        var armVelocity = arm.velocity;
        mpLauncher.Shoot();
        Assert.True(Vector2.Dot(arm.velocity - armVelocity, mpLauncher.transform.right) > 0);

        // The splash sits on bot 2 and is owned by bot 1, who is moved onto the same spot. In one
        // step bot 2 drops from 500 to 470, 30 damage, while the owner is not hurt.
        var splash = new GameObject("Splash");
        splash.transform.position = Parts(b2).spineUpper.position;
        splash.AddComponent<SplashDamage>().owner = b1.GetComponent<Nickname>();
        b1.transform.position = splash.transform.position;
        h1 = Params(b1).health;
        Params(b2).health = 500;
        Engine.Step(1);
        Assert.Equal(470, Params(b2).health);
        Assert.Equal(h1, Params(b1).health);

        // With effects off, a Repulsor copied from the third level prefab still takes 25 health on
        // contact.
        GameSettings.Instance.OnEffects(false);
        h2 = Params(b2).health;
        var repulsor = Object.Instantiate(Prefabs.Levels[2].transform.Find("Repulsor").gameObject).GetComponent<Repulsor>();
        Engine.Call(repulsor, "OnCollisionEnter2D", Hit(Body(b2)));
        Assert.Equal(h2 - 25, Params(b2).health);
        NoErrors();
    }

    [Fact]
    public void PerksSpendBoosterCountsOncePerRound_ShieldHealWeapon_CountedByQuests()
    {
        Boot.Start(); Debug.Echo = false;
        // A booster is spent once per round: the second PerkBubble click leaves Shield at 1 and
        // the label at "1".
        Launch(("Booster_Shield", 2), ("Booster_Health", 1), ("Booster_RandomWeapon", 1));
        Play();
        var bubble = Params(GC.player).Get("bubble") as GameObject;
        Assert.True(Engine.Click("PerkBubble"));
        Assert.True(bubble.activeSelf);
        Engine.Click("PerkBubble");
        Assert.Equal(1, PlayerPrefs.GetInt("Booster_Shield"));
        Assert.Equal("1", Label("PerkBubbleLabel"));

        // Heal restores 200 from 50 and the weapon perk adds one weapon. The three perks used
        // bring Quest3 and Quest4 to 3, and the shield bubble is gone after 15.1 s.
        Params(GC.player).health = 50;
        Engine.Click("PerkHeal");
        Assert.Equal(200, Params(GC.player).health);
        int weapons = Active<Weapon>();
        Engine.Click("PerkWeapon");
        Engine.Step(1);
        Assert.Equal(weapons + 1, Active<Weapon>());
        Assert.Equal((0, 0), (PlayerPrefs.GetInt("Booster_Health"), PlayerPrefs.GetInt("Booster_RandomWeapon")));
        Assert.Equal((3, 3), (PlayerPrefs.GetInt("Quest3"), PlayerPrefs.GetInt("Quest4")));
        Engine.Run(15.1f);
        Assert.False(bubble.activeSelf);

        // In the restarted round the boosters work again. The weapon perk with none left adds
        // nothing, so Quest3 rises by the two perks used, from 3 to 5.
        EndByClock();
        PlayerPrefs.SetInt("Booster_Health", 1);
        Assert.True(Engine.Click("RestartButton"));
        WaitInGame();
        Assert.Equal(1, PlayerPrefs.GetInt("Booster_Shield"));
        Assert.True(Engine.Click("PerkBubble"));
        Params(GC.player).health = 50;
        Engine.Click("PerkHeal");
        Assert.Equal(200, Params(GC.player).health);
        weapons = Active<Weapon>();
        Engine.Click("PerkWeapon");
        Engine.Step(1);
        Assert.Equal(weapons, Active<Weapon>());
        Assert.Equal((0, 0, 5), (PlayerPrefs.GetInt("Booster_Shield"), PlayerPrefs.GetInt("Booster_Health"), PlayerPrefs.GetInt("Quest3")));
        NoErrors();
    }
}
