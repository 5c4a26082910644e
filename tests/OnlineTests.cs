/*
 * Plays online matches end to end against PhotonServer, which creates rooms, adds and removes
 * remote players, sends their RPCs and serialized state, and records what this client sends. Start
 * boots to the main menu, ToLobby goes on through matchmaking into MPLobby, and ToRound has the
 * master press L to reach MPLevel_1, so each helper builds on the one before. Checks read scene
 * objects and PlayerPrefs as well as PhotonServer's logs: SentRpcs through Sent, BufferedRpcs and
 * BufferedInstantiations. Most tests end with NoErrors.
 */
using System.Linq;
using ExitGames.Client.Photon;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Ads = cdi.ad.AdsMaster;

/// <summary>Online play from the program's start on the Photon stand-in; PhotonServer plays the other player.</summary>
public class OnlineTests
{
    static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>
    /// Finds the first live object with that name and returns its component of type T, or null if
    /// the object has none.
    /// </summary>
    static T Find<T>(string name) where T : Component => Engine.Objects.First(g => g != null && g.name == name).GetComponent<T>();

    static string Text(string name) => Find<Text>(name).text;

    /// <summary>
    /// Joins every logged error into the failure message.
    /// </summary>
    static void NoErrors() => Assert.True(Debug.Errors.Count == 0, string.Join(" | ", Debug.Errors));

    /// <summary>The program's start up to the main menu, its start banner (downloaded over HTTP) marked as shown already.</summary>
    static void Start()
    {
        Boot.Start();
        Debug.Echo = false;
        Engine.Step();
        PlayerPrefs.SetInt("Banner", 1);
        Engine.Run(2);
        Assert.Equal("MainMenu_2", Scene);
    }

    /// <summary>
    /// Fails the test if cond is not true within the given number of seconds.
    /// </summary>
    static void Until(System.Func<bool> cond, float seconds) => Assert.True(Engine.RunUntil(cond, seconds));

    /// <summary>Main menu -> Multiplayer -> MPMenu -> MPLobby; with a host, the server's room "Match" is there to join.</summary>
    static PhotonPlayer ToLobby(bool joinHost = false, System.Action setup = null)
    {
        Start();
        setup?.Invoke();
        // The host room is made before the Multiplayer click so matchmaking can find it. Its game
        // property matches the one this client's own rooms carry, and the first test shows that
        // this property decides the join.
        PhotonPlayer host = joinHost ? PhotonServer.CreateRoom("Match", new Hashtable { { "game", "stickman3" } }, "Host", 4) : null;
        Assert.True(Engine.Click("MultiplayerButton"));
        Until(() => Scene == "MPMenu", 2);
        Until(() => Scene == "MPLobby", 2);
        Engine.Step(2);
        return host;
    }

    /// <summary>Master in the lobby, optionally with a guest, presses L and reaches the round scene.</summary>
    static PhotonPlayer ToRound(bool guest)
    {
        ToLobby();
        // The guest is added while still in the lobby, so the round starts with two humans.
        PhotonPlayer remote = guest ? PhotonServer.AddRemotePlayer("Guest") : null;
        Engine.Step();
        // L is the master's key to start the round.
        Engine.PressKey(KeyCode.L);
        Until(() => Scene == "MPLevel_1", 4);
        Engine.Step(2);
        return remote;
    }

    static GameObject Fighter(PhotonPlayer owner, string prefab, params object[] data) =>
        PhotonServer.InstantiateAs(owner, prefab, new Vector3(0, 20), Quaternion.identity, data.Length == 0 ? null : data);

    /// <summary>
    /// Returns the latest RPC with that method name, or null if none was sent. It therefore serves
    /// both as an existence check and as a way to read the last arguments.
    /// </summary>
    static PhotonServer.SentRpc Sent(string method) => PhotonServer.SentRpcs.LastOrDefault(r => r.method == method);

    /// <summary>
    /// Waits up to five seconds for the round to start.
    /// </summary>
    static void InGame() => Until(() => MPGame.instance.gameState == MPGame.GameState.InGame, 5);

    static void Collide(GameObject part, GameObject other) =>
        part.SendMessage("OnCollisionEnter2D", new Collision2D(other.GetComponent<Collider2D>(), new[] { new ContactPoint2D(other.transform.position, Vector2.up) }));

    [Fact]
    public void MatchmakingJoinsTheGamesRoomElseCreatesOne()
    {
        Start();
        // A room whose game property differs is present but must be ignored, so this client
        // creates its own room.
        PhotonServer.CreateRoom("Other", new Hashtable { { "game", "another" } }, "Stranger", 4);
        Assert.True(Engine.Click("MultiplayerButton"));
        Until(() => Scene == "MPMenu", 2);
        Assert.True(Ads.BannerShown);
        Until(() => Scene == "MPLobby", 2);
        var room = PhotonNetwork.room;
        Assert.StartsWith("Room", room.Name);
        Assert.Equal("stickman3", room.CustomProperties["game"]);
        Assert.Equal(4, room.MaxPlayers);
        Assert.True(PhotonNetwork.isMasterClient);

        // A second boot joins the host's room instead, as a non-master with two players in the
        // room.
        ToLobby(joinHost: true);
        Assert.Equal("Match", PhotonNetwork.room.Name);
        Assert.False(PhotonNetwork.isMasterClient);
        Assert.Equal(2, PhotonNetwork.playerList.Length);
        NoErrors();
    }

    [Fact]
    public void LobbyCountsDownAloneToSinglePlayerElseMasterStartsTheRound()
    {
        ToLobby();
        var lobby = MPLobby.instance;
        Assert.True(lobby.player.GetComponent<PhotonView>().isMine);
        Assert.StartsWith("MPSkin0", lobby.player.name);
        // The lobby spawns the local player as MPSkin0 at height 15.
        Assert.Equal(15f, lobby.player.transform.position.y);
        Engine.Run(4.6f);
        // After 4.6 s the countdown reads 10s, which fits a count of about 15 seconds shown
        // truncated.
        Assert.Equal("WAITING PLAYERS \n10s", Text("WaitingPlayers"));
        // When the count runs out, a master left alone leaves the room, returns to the menu and
        // sets AutoStartSingle to 1.
        Until(() => Scene == "MainMenu_2", 13);
        Assert.False(PhotonNetwork.inRoom);
        Assert.Equal(1, PlayerPrefs.GetInt("AutoStartSingle"));

        ToLobby();
        var guest = PhotonServer.AddRemotePlayer("Guest");
        Engine.Step(2);
        // A joining guest is sent the master's countdown time directly.
        Assert.Same(guest, Sent("RPCSendTime").target);
        Engine.PressKey(KeyCode.L);
        Engine.Step();
        // RPCStartGame is buffered, so players who join later also receive it. The room closes
        // once the round starts.
        Assert.Contains(PhotonServer.BufferedRpcs, r => r.method == "RPCStartGame");
        Until(() => Scene == "MPLevel_1", 3);
        Assert.False(PhotonNetwork.room.IsOpen);

        var host = ToLobby(joinHost: true);
        var view = MPLobby.instance.photonView;
        // As a guest, the host's 12 is taken as time already passed. Under 3 of about 15 seconds
        // remain, shown as 2s.
        PhotonServer.Rpc(host, view, "RPCSendTime", 12f);
        Engine.Step();
        Assert.Equal("WAITING PLAYERS \n2s", Text("WaitingPlayers"));
        // A guest does not fall back to single play; it stays in the lobby until the master starts
        // the round.
        Engine.Run(5);
        Assert.Equal("MPLobby", Scene);
        PhotonServer.Rpc(host, MPLobby.instance.photonView, "RPCStartGame");
        Until(() => Scene == "MPLevel_1", 3);
        NoErrors();
    }

    [Fact]
    public void RoundWaitsForEveryPlayerAddsBotsAndEndsOnTime()
    {
        var guest = ToRound(guest: true);
        var game = MPGame.instance;
        var bots = game.characters;
        // With two humans in a four-player room, two bots fill the rest. They are named Bot 4 and
        // Bot 3 and coloured blue and green.
        Assert.Equal(new[] { "Bot 4", "Bot 3" }, bots.Select(b => b.GetComponentInChildren<TextMesh>().text));
        Assert.Equal(new[] { Color.blue, Color.green }, bots.Select(b => b.GetComponent<CharacterColor>().characterColor));
        Fighter(guest, "MPSkin1");
        Engine.Run(10);
        // The round does not start while the guest has no team, even after its fighter exists.
        Assert.Equal(MPGame.GameState.WaitingPlayers, game.gameState);
        // Setting the guest's team lets the master send RPCMakeGame and start a 3-second
        // countdown.
        PhotonServer.SetProperties(guest, new Hashtable { { "team", (byte)PunTeams.Team.blue } });
        Engine.Step(2);
        Assert.NotNull(Sent("RPCMakeGame"));
        Assert.Equal("3", Text("TimerText"));
        InGame();
        Assert.Equal(4, game.characters.Count);
        Engine.Run(12.4f);
        // 12.4 s into play the timer shows 0:17, which fits a 30-second round with seconds
        // truncated.
        Assert.Equal("0:17", Text("GameTimer"));
        Assert.True(Engine.Click("PauseButton"));
        Assert.True(Find<Transform>("PausePanel").gameObject.activeSelf);
        Assert.True(Engine.Click("ResumePauseButton"));
        Assert.False(Find<Transform>("PausePanel").gameObject.activeSelf);

        Until(() => game.gameState == MPGame.GameState.EndLevel, 20);
        // At the end of the round the guest's team is cleared to none.
        Assert.Equal(PunTeams.Team.none, guest.GetTeam());
        Until(() => Scene == "MPLeaderboard", 6);
        Assert.Equal(1, PlayerPrefs.GetInt("Rounds"));
        // After one round, Rounds and AD both count 1. Only the first-battle achievement is
        // earned, not the fast one.
        Assert.Equal(1, PlayerPrefs.GetInt("AD"));
        Assert.True(PlayGamesPlatform.Achievements.ContainsKey("ACHIEVEMENT_FIRST_BATTLE_ID"));
        Assert.False(PlayGamesPlatform.Achievements.ContainsKey("ACHIEVEMENT_FAST_ID"));
        NoErrors();
    }

    [Fact]
    public void FightersMoveJumpPunchAndDieOnEveryClient()
    {
        var guest = ToRound(guest: true);
        var rival = Fighter(guest, "MPSkin1");
        PhotonServer.SetProperties(guest, new Hashtable { { "team", (byte)PunTeams.Team.blue } });
        InGame();
        var me = MPGame.instance.player;
        var parts = me.GetComponent<CharacterParts>();
        var ctrl = me.GetComponent<MPCharacterController>();
        Engine.SetAxis("Horizontal", 1);
        Engine.Step(3);
        Engine.SetAxis("Horizontal", 0);
        Assert.True(ctrl.inMove);
        Assert.True(parts.head.velocity.x > 0);
        Engine.Run(0.5f);
        // The press is retried up to three times until an RPCJump appears.
        for (int i = 0; i < 3 && Sent("RPCJump") == null; i++)
        {
            Engine.PressKey(KeyCode.Space);
            Engine.Step();
        }
        Assert.NotNull(Sent("RPCJump"));
        Assert.False(ctrl.allowJump);
        // A lower leg touching Ground makes jumping possible again.
        Collide(parts.leftLegLower.gameObject, MPGame.instance.currentLevel.transform.Find("Ground").gameObject);
        Assert.True(ctrl.allowJump);
        Engine.Run(0.5f);
        float vy = parts.head.velocity.y;
        Assert.True(Engine.Click("JumpButton"));
        // The jump button must raise the head's vertical speed.
        Assert.True(parts.head.velocity.y > vy);
        ctrl.joyStick.delta = Vector2.right;
        Engine.Run(1.5f);
        // Push with the stick held right moves the upper spine to the right.
        ctrl.Push();
        Assert.True(parts.spineUpper.velocity.x > 0);
        // A jump received from the guest's client also clears allowJump on the rival's copy here.
        PhotonServer.Rpc(guest, rival.GetComponent<PhotonView>(), "RPCJump");
        Assert.False(rival.GetComponent<MPCharacterController>().allowJump);
        var bot = MPGame.instance.characters.First(c => c.GetComponent<MPCharacterController>().isAI);
        Assert.True(bot.GetComponent<MPCharacterController>().inMove);
        Assert.NotNull(me.GetComponent<MPCharacterWeapons>().target);

        var rivalParams = rival.GetComponent<MPCharacterParams>();
        Collide(parts.rightHandLower.gameObject, rival.GetComponent<CharacterParts>().head.gameObject);
        // A punch from the lower right hand to the head leaves the rival at 190 health and counts
        // no kill.
        Assert.Equal(190, rivalParams.health);
        Assert.Equal(0, PlayerPrefs.GetInt("Kills"));
        rivalParams.Damage(9999, PhotonNetwork.player.ID);
        // The second hit lands on a dead fighter. The kill is still counted once, so Kills and
        // score are both 1.
        rivalParams.Damage(10, PhotonNetwork.player.ID);
        Assert.True(rivalParams.isDeath);
        Assert.Equal(1, PlayerPrefs.GetInt("Kills"));
        // A dead fighter's label reads dead.
        Assert.Equal("dead", rival.GetComponentInChildren<TextMesh>().text);
        Assert.Equal(1, PhotonNetwork.player.GetScore());
        Assert.NotNull(Sent("RPCDeath"));
        Engine.Step(2);
        Assert.Equal("Player | 1 Kill", Find<Text>("LeaderboardText(Clone)").text);
        Engine.Step(2);
        // After death the rival is no longer the weapon target.
        Assert.NotSame(rival.transform, me.GetComponent<MPCharacterWeapons>().targetParams?.transform);

        var zone = MPGame.instance.currentLevel.transform.Find("KillZone").GetComponent<MPKillerTrigger>();
        // A bot that falls into the kill zone dies but gives this player no point.
        Engine.Call(zone, "OnTriggerEnter2D", bot.GetComponent<CharacterParts>().head.GetComponent<Collider2D>());
        Assert.True(bot.GetComponent<MPCharacterParams>().isDeath);
        Assert.Equal(1, PhotonNetwork.player.GetScore());
        NoErrors();
    }

    [Fact]
    public void WeaponIsPickedOnTheMasterShootsAndFollowsOnClients()
    {
        var guest = ToRound(guest: true);
        var rival = Fighter(guest, "MPSkin1");
        PhotonServer.SetProperties(guest, new Hashtable { { "team", (byte)PunTeams.Team.blue } });
        InGame();
        var level = MPGame.instance.currentLevel.transform;
        var gun = level.Find("MPAK47").GetComponent<MPAutomatic>();
        var trigger = gun.pickUpTrigger;
        var rivalParams = rival.GetComponent<MPCharacterParams>();
        // A dead fighter cannot take the gun.
        rivalParams.isDeath = true;
        Engine.Call(trigger.GetComponent<MPPickupTrigger>(), "OnTriggerEnter2D", rival.GetComponent<CharacterParts>().head.GetComponent<Collider2D>());
        Assert.False(gun.isUsed);
        rivalParams.isDeath = false;
        var me = MPGame.instance.player;
        Engine.Call(trigger.GetComponent<MPPickupTrigger>(), "OnTriggerEnter2D", me.GetComponent<CharacterParts>().head.GetComponent<Collider2D>());
        // The master parents the gun to the picker's upper right arm and announces the holder's
        // view id.
        Assert.Same(me.GetComponent<CharacterParts>().rightHandUpper.transform, gun.transform.parent);
        Assert.Same(gun, me.GetComponent<MPCharacterWeapons>().weapon);
        Assert.Equal(me.GetComponent<PhotonView>().viewID, Sent("RPCWeaponSelected").args[0]);
        // The gun fires by itself; the test waits up to 1 s for two bullets.
        Until(() => Engine.Objects.Count(g => g != null && g.GetComponent<MPBullet>() != null) >= 2, 1);
        var bullets = Engine.Objects.Where(g => g != null && g.GetComponent<MPBullet>() != null).ToList();
        var bullet = bullets[0].GetComponent<MPBullet>();
        Assert.Equal(PhotonNetwork.player.ID, bullet.idOwner);
        int bulletView = bullet.photonView.viewID;
        // Each bullet is a buffered network instantiation owned by this player.
        Assert.Contains(bulletView, PhotonServer.BufferedInstantiations);

        int health = rivalParams.health;
        Collide(bullet.gameObject, rival.GetComponent<CharacterParts>().spineUpper.gameObject);
        // A bullet deals 25 damage, sends a hit effect and is removed from the instantiation
        // buffer.
        Assert.Equal(health - 25, rivalParams.health);
        Assert.NotNull(Sent("RPCSpawnHitEffect"));
        Assert.DoesNotContain(bulletView, PhotonServer.BufferedInstantiations);
        var hit = Engine.Objects.Last(g => g != null && g.name.StartsWith("PlayerHit"));
        // The hit effect takes the rival's colour.
        Assert.Equal(rival.GetComponent<CharacterColor>().characterColor, hit.GetComponent<ParticleSystem>().main.startColor.color);
        // An Explodable barrel with a collider is placed at the ground. The second bullet's ground
        // hit is then expected to send RPCDestroy and leave pieces behind.
        var barrel = B.Add<Explodable>("Barrel");
        barrel.gameObject.AddComponent<BoxCollider2D>();
        barrel.transform.position = level.Find("Ground").position;
        var other = bullets[1];
        Collide(other, level.Find("Ground").gameObject);
        Assert.NotNull(Sent("RPCDestroy"));
        Assert.Contains(Engine.Objects, g => g != null && g.name.Contains("piece"));
        Engine.Step();
        // Both bullets are gone one step later, and Unity's equality makes destroyed objects
        // compare equal to null.
        Assert.True(bullet == null && other == null);
        NoErrors();

        // The second half runs as a guest in the host's room.
        var host = ToLobby(joinHost: true);
        PhotonServer.Rpc(host, MPLobby.instance.photonView, "RPCStartGame");
        Until(() => Scene == "MPLevel_1", 3);
        Engine.Step(2);
        var hostFighter = Fighter(host, "MPSkin0");
        level = MPGame.instance.currentLevel.transform;
        gun = level.Find("MPAK47").GetComponent<MPAutomatic>();
        // On a guest, the gun body is kinematic. The gun follows the host's RPCWeaponSelected to
        // the host fighter's arm.
        Assert.True(gun.rb.isKinematic);
        PhotonServer.Rpc(host, gun.photonView, "RPCWeaponSelected", hostFighter.GetComponent<PhotonView>().viewID);
        Assert.Same(hostFighter.GetComponent<CharacterParts>().rightHandUpper.transform, gun.transform.parent);
        var sync = level.Find("Crate").GetComponent<MPSyncObject>();
        PhotonServer.Serialize(sync.photonView, new Vector2(10, 5), 0f);
        Engine.Step(30);
        // The crate's serialized position of (10, 5) is reached to within 0.5 after 30 steps.
        Assert.True(Vector2.Distance(sync.transform.position, new Vector2(10, 5)) < 0.5f);
        NoErrors();
    }

    [Fact]
    public void NamesOutfitsSpawnPointsAndPositionsSyncForANonMasterClient()
    {
        // G_Mask 2 is set before the lobby, so the local fighter announces masks 2, 0, 0.
        var host = ToLobby(true, () => PlayerPrefs.SetInt("G_Mask", 2));
        var mine = MPLobby.instance.player;
        Assert.Equal("Player", mine.GetComponentInChildren<TextMesh>().text);
        var set = Sent("RPCSetNickname");
        // Player number 1 is red; the copy told number 2 below turns green.
        Assert.Equal(new object[] { "Player", 1 }, set.args);
        Assert.Equal(Color.red, mine.GetComponent<CharacterColor>().characterColor);
        Assert.Equal(new object[] { 2, 0, 0 }, Sent("SyncMasks").args);

        var copy = Fighter(host, "MPSkin0");
        Engine.Step();
        var nick = copy.GetComponentInChildren<TextMesh>();
        Assert.Equal(Color.red, nick.color);
        PhotonServer.Rpc(host, copy.GetComponent<PhotonView>(), "RPCSetNickname", "Host", 2);
        Assert.Equal("Host", nick.text);
        Assert.Equal(Color.green, copy.GetComponent<CharacterColor>().characterColor);
        var masks = copy.transform.Find("Head");
        PhotonServer.Rpc(host, copy.GetComponent<PhotonView>(), "SyncMasks", 1, 2, 0);
        PhotonServer.Rpc(host, copy.GetComponent<PhotonView>(), "SyncMasks", 7, 0, 0);
        Assert.True(masks.Find("Mask1").gameObject.activeSelf);
        Assert.False(masks.Find("Mask0").gameObject.activeSelf);
        // Received positions are approached over several frames: after 30 steps the head is within
        // 0.5 of (3, 7).
        PhotonServer.Serialize(copy.GetComponent<PhotonView>(), new Vector2(3, 7));
        Engine.Step(30);
        Assert.True(Vector2.Distance(copy.GetComponent<CharacterParts>().head.position, new Vector2(3, 7)) < 0.5f);
        Engine.Run(0.2f);
        // The local view writes its head position as the first serialized value.
        Assert.Equal((Vector2)mine.GetComponent<CharacterParts>().head.position, (Vector2)PhotonServer.LastWritten(mine.GetComponent<PhotonView>().viewID)[0]);

        PhotonServer.Rpc(host, MPLobby.instance.photonView, "RPCStartGame");
        Until(() => Scene == "MPLevel_1", 3);
        Engine.Step(2);
        // A guest keeps no list of characters, and the master has assigned it the blue team.
        Assert.Empty(MPGame.instance.characters);
        Assert.Equal(PunTeams.Team.blue, PhotonNetwork.player.GetTeam());
        var bot = Fighter(host, "MPBot", 4);
        Engine.Step();
        Assert.Equal("Bot 4", bot.GetComponentInChildren<TextMesh>().text);
        // Reset keeps the bot's number from its instantiation data.
        bot.GetComponent<MPNickname>().Reset();
        Assert.Equal("Bot 4", bot.GetComponentInChildren<TextMesh>().text);
        mine = MPGame.instance.player;
        // Two players join and leave before Late arrives, so Late's expected spawn point 2 shows
        // that players who left keep no place. This client is expected at 1 and the bot at 3.
        foreach (var gone in new[] { "Left1", "Left2" }) PhotonServer.RemovePlayer(PhotonServer.AddRemotePlayer(gone));
        var late = PhotonServer.AddRemotePlayer("Late");
        var lateFighter = Fighter(late, "MPSkin2");
        Engine.Run(2);
        var spawn = MPGame.instance.currentLevel.spawnPoints;
        Assert.True(Vector3.Distance(mine.transform.position, spawn[1].position) < 0.5f);
        Assert.True(Vector3.Distance(lateFighter.transform.position, spawn[2].position) < 0.5f);
        Assert.True(Vector3.Distance(bot.transform.position, spawn[3].position) < 0.5f);
        // Before play, the local controller is off.
        Assert.False(mine.GetComponent<MPCharacterController>().enabled);

        PhotonServer.RemovePlayer(late);
        PhotonServer.RemovePlayer(host);
        // When the host leaves, the guest is taken back to the menu and out of the room.
        Until(() => Scene == "MainMenu_2", 3);
        Assert.False(PhotonNetwork.inRoom);
        NoErrors();
    }

    [Fact]
    public void ResultsPayKillsDoubleWithAnAdAndReturnToTheMenu()
    {
        ToRound(guest: false);
        InGame();
        int money = PlayerPrefs.GetInt("Money");
        var changer = MPLevelChanger.instance;
        var oldLevel = changer.currentLevel;
        // Switches to level 1 with view id 50; the next level after 1 is 0.
        changer.ChangeLevel(1, 50);
        Assert.Equal(0, changer.GetNextLevel());
        Engine.Run(1.5f);
        // The old level is destroyed within 1.5 s.
        Assert.True(oldLevel == null);
        Assert.Equal(50, changer.currentLevel.photonView.viewID);
        Assert.Equal(1, changer.currentLevel.levelID);
        foreach (var bot in MPGame.instance.characters.Where(c => c.GetComponent<MPCharacterController>().isAI))
            bot.GetComponent<MPCharacterParams>().Damage(9999, PhotonNetwork.player.ID);
        Until(() => Scene == "MPLeaderboard", 8);
        Assert.True(PlayGamesPlatform.Achievements.ContainsKey("ACHIEVEMENT_FAST_ID"));
        // The local row is padded and shown in yellow. Three kills pay 15 coins, 5 each.
        Assert.Equal("Player                     | 3 Kill", Text("LeaderboardText(Clone)"));
        Assert.Equal(Color.yellow, Find<Text>("LeaderboardText(Clone)").color);
        Assert.Equal("15", Text("Money"));
        Assert.Equal(money + 15, PlayerPrefs.GetInt("Money"));
        Assert.True(Engine.Click("DoubleMoneyButton"));
        // The ad doubles the reward to 30 in all, and the button cannot be used a second time.
        Assert.Equal("30", Text("Money"));
        Assert.Equal(money + 30, PlayerPrefs.GetInt("Money"));
        Assert.False(Engine.Click("DoubleMoneyButton"));
        Assert.True(Engine.Click("MainMenuButton"));
        Until(() => Scene == "MainMenu_2", 2);
        Engine.Step();
        Assert.False(PhotonNetwork.inRoom);
        NoErrors();
    }
}
