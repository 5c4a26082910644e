/*
 * Runs one networked round. Start spawns the local character, the master client adds bots up to
 * four fighters, and each client marks itself ready by joining the blue team. Once every player is
 * blue, the master broadcasts RPCMakeGame. Its coroutine counts down, fills the parallel
 * characters and charParams lists from objects tagged Player, and switches to InGame. During play
 * the master broadcasts RPCEndLevel when the 30 second clock runs out or at most one fighter is
 * alive. IEndLevel then slows time, reports progress and has the master load the next scene, while
 * losing players or the connection sends the client back to the menu scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;


[AddComponentMenu("Game Specific/MPGame")]
public class MPGame : Photon.MonoBehaviour
{
    /// <summary>
    /// Picks Update's branch. RPCMakeGame moves it to Starting, IStartGame to InGame and
    /// RPCEndLevel to EndLevel.
    /// </summary>
    public GameState gameState = GameState.WaitingPlayers;
    /// <summary>
    /// Set in Start. MPJumpButton and MPLevelChanger reach the local player through it.
    /// </summary>
    public static MPGame instance;
    /// <summary>
    /// Once IStartGame refills it, entries line up by index with charParams, and its Count bounds
    /// the dead-player loop in Update.
    /// </summary>
    public List<GameObject> characters = new List<GameObject>();
    public GameObject player;
    /// <summary>
    /// Set by the master in Update to the last fighter, in list order, that is not dead.
    /// </summary>
    [HideInInspector]
    public MPCharacterParams lastAlived;
    /// <summary>
    /// Seconds spent in InGame. It drives the 30 second clock and the fast-round achievement.
    /// </summary>
    [HideInInspector]
    public float gameTime;



    [Header("UI")]
    [SerializeField]
    private Timer timer;
    [SerializeField]
    private Text gameTimer;
    [SerializeField]
    private FadeGroup gameUI;
    [SerializeField]
    private GameObject pausePanel;
    [SerializeField]
    private GameObject loadingPlayers;
    [SerializeField]
    public LevelInfo currentLevel;

    [SerializeField]
    public GameObject leaderBoard;

    [SerializeField]
    public GameObject leaderBoardText;


    /// <summary>
    /// Scene name that RPCLoadNextLevel loads after a round.
    /// </summary>
    [SerializeField]
    private string nextLevelName;

    [SerializeField]
    private CnControls.SimpleJoystick joyStick;

    /// <summary>
    /// Highest dead count already announced, so the leaderboard RPC goes out only when the count
    /// rises.
    /// </summary>
    private int lastDeadPlayers;

    /// <summary>
    /// Grows while the state is WaitingPlayers, Starting or EndLevel; reaching 15 sends the client
    /// to the menu.
    /// </summary>
    private float disconectTimer;

    private List<MPCharacterParams> charParams = new List<MPCharacterParams>();


    /// <summary>
    /// Prefabs whose names PhotonNetwork.Instantiate resolves; the index comes from the saved Skin
    /// preference.
    /// </summary>
    public List<GameObject> skins = new List<GameObject>();




    private void Start()
    {
        // Time.timeScale persists across scene loads, so it is forced back to normal speed here.
        Time.timeScale = 1f;
        instance = this;
        // Spawn height rises by 5 per player counted by PhotonNetwork.countOfPlayers: a count of 2
        // gives y = 20.
        player = PhotonNetwork.Instantiate(skins[PlayerPrefs.GetInt("Skin")].name, new Vector3(0f, 10 + PhotonNetwork.countOfPlayers * 5), Quaternion.identity, 0);

        if (PhotonNetwork.isMasterClient)
        {
            // Only the master adds bots, topping the match up to four fighters. With four or more
            // players the loop runs zero times.
            var count = PhotonNetwork.playerList.Length;
            for (int i = 0; i < 4 - count; i++)
            {
                object[] pars = new object[1];
                // The bot parameter counts down from 4. With 2 players, two bots get 4 and 3, and
                // colour indices 3 and 2.
                pars[0] = 4 - i;
                var bot = PhotonNetwork.Instantiate("MPBot", new Vector3(0f, 10 + PhotonNetwork.countOfPlayers * 5), Quaternion.identity, 0, pars);
                characters.Add(bot);
                var characterColor = bot.GetComponent<CharacterColor>();
                if (characterColor != null)
                {
                    characterColor.SetColor(((int)pars[0]) - 1);
                }
            }
        }



        // Builds the local leaderboard once at scene start; later refreshes arrive by RPC from
        // Update.
        UpdateLeaderboard();
        player.GetComponent<MPCharacterController>().joyStick = joyStick;
        // Blue marks this client as ready for the master's WaitingPlayers check in Update;
        // IEndLevel resets it to none.
        PhotonNetwork.player.SetTeam(PunTeams.Team.blue);
    }




    #region UI

    /// <summary>
    /// Rebuilds the kill list from the Photon player list and highlights the top scorer. It is
    /// called locally from Start and through a buffered RPC when deaths increase.
    /// </summary>
    [PunRPC]
    public void UpdateLeaderboard()
    {
        // Destroy removes objects at the end of the frame, so the child count stays fixed while
        // this loop walks it.
        for (int i = 0; i < leaderBoard.transform.childCount; i++)
        {
            Destroy(leaderBoard.transform.GetChild(i).gameObject);
        }
        var players = PhotonNetwork.playerList;
        var maxId = 0;
        var max = 0;
        // Strict greater-than keeps the first player on ties: scores 2, 5, 5 give maxId 1. If
        // every score is 0, max stays 0 and nobody is highlighted.
        for (int i = 0; i < players.Length; i++)
        {
            if (players[i].GetScore() > max)
            {
                maxId = i;
                max = players[i].GetScore();
            }
        }
        for (int i = 0; i < players.Length; i++)
        {
            var tmp = Instantiate<GameObject>(leaderBoardText);
            tmp.transform.SetParent(leaderBoard.transform, false);
            tmp.transform.localScale = Vector3.one;
            tmp.GetComponent<Text>().text = players[i].NickName + " | " + players[i].GetScore() + " Kill";
            if (maxId == i && max != 0)
                tmp.GetComponent<Text>().color = Color.yellow;
        }
        // Applies the grid's horizontal layout to the new rows immediately.
        leaderBoard.GetComponent<GridLayoutGroup>().SetLayoutHorizontal();
    }

    #endregion


    public void Update()
    {
        // Resetting this counter whenever RPCMakeGame or RPCEndLevel changes phase gives each
        // phase a fresh limit.
        if (gameState == GameState.WaitingPlayers || gameState == GameState.Starting || gameState == GameState.EndLevel)
        {
            // Adds the fixed physics step once per rendered frame, so the 15 limit is a frame
            // count times that step rather than measured seconds.
            disconectTimer += Time.fixedDeltaTime;
            if (disconectTimer >= 15f)
            {
                disconectTimer = 0f;
                StartCoroutine(IDisconect());
            }
        }
        if (PhotonNetwork.isMasterClient)
        {
            // Master-only key that ends the round at once for every client.
            if (Input.GetKeyDown(KeyCode.L))
            {
                photonView.RPC("RPCEndLevel", PhotonTargets.AllBuffered);
            }

            if (gameState == GameState.WaitingPlayers)
            {
                var ready = 0;
                var players = PhotonNetwork.playerList;
                for (int i = 0; i < players.Length; i++)
                {
                    // Ready means being on the blue team, which each client sets at the end of its
                    // Start.
                    if (players[i].GetTeam() == PunTeams.Team.blue)
                    {
                        ready++;
                    }
                }
                Debug.Log("Players: " + players.Length + "            Ready: " + ready );
                // The buffered RPC starts the countdown on every client, including ones that join
                // later.
                if (ready == players.Length)
                {
                    photonView.RPC("RPCMakeGame", PhotonTargets.AllBuffered);
                }
            }
        }
        if (gameState == GameState.InGame)
        {
            gameTime += Time.deltaTime;
            // Shows the time left of a 30 second round as minutes and two-digit seconds: gameTime
            // 12.4 leaves 17.6, truncated to 17 and shown as 0:17.
            gameTimer.text = string.Format("{0}:{1:00}", (int)(30f - gameTime) / 60, (int)(30f - gameTime) % 60);
            // Every client counts time, but only the master broadcasts the end.
            if (gameTime >= 30f)
            {
                if (PhotonNetwork.isMasterClient)
                {
                    photonView.RPC("RPCEndLevel", PhotonTargets.AllBuffered);
                }
            }
            // With fewer than two fighters collected, the client leaves for the menu.
            if (characters.Count < 2)
            {
                StartCoroutine(IDisconect());
            }



            if (PhotonNetwork.isMasterClient)
            {
                var deadPlayers = 0;
                // Reads charParams by the index range of characters, relying on IStartGame having
                // filled both lists in step.
                for (int i = 0; i < characters.Count; i++)
                {
                    var character = charParams[i];
                    if (character.isDeath)
                        deadPlayers++;
                    else
                        lastAlived = character;
                }
                if (deadPlayers > lastDeadPlayers)
                {
                    lastDeadPlayers = deadPlayers;
                    photonView.RPC("UpdateLeaderboard", PhotonTargets.AllBuffered);
                }
                Debug.Log(deadPlayers);

                // The round ends when at most one fighter is alive: with 4 fighters, 3 dead is
                // enough.
                if (deadPlayers >= characters.Count - 1)
                {
                    photonView.RPC("RPCEndLevel", PhotonTargets.AllBuffered);
                }
            }
        }
        else
        {
            // Clears the clock whenever the state is not InGame.
            gameTimer.text = string.Empty;
        }
    }

    #region RPC


    /// <summary>
    /// Runs on every client. Resetting disconectTimer gives IEndLevel a fresh limit before the
    /// EndLevel timeout fires.
    /// </summary>
    [PunRPC]
    private void RPCEndLevel()
    {
        gameState = GameState.EndLevel;
        disconectTimer = 0f;
        StartCoroutine(IEndLevel());
    }


    /// <summary>
    /// Runs on every client once the master sees everyone ready.
    /// </summary>
    [PunRPC]
    private void RPCMakeGame()
    {
        gameState = GameState.Starting;
        disconectTimer = 0f;
        StartCoroutine(IStartGame());
    }

    #endregion


    private IEnumerator IEndLevel()
    {
        // The master clears every team, so the ready check in the next scene counts nobody until
        // each client's Start sets blue again.
        if (PhotonNetwork.isMasterClient)
        {
            var p = PhotonNetwork.playerList;
            for (int i = 0; i < p.Length; i++)
            {
                p[i].SetTeam(PunTeams.Team.none);
            }
        }





        gameUI.Fade(0.1f);
        WinText.instance.Show();
        
        // Lowers the time scale by 0.02 per frame, about 50 frames from 1 to near 0.
        for (float i = 1f; i > 0f; i -= 0.02f)
        {
            Time.timeScale = i;
            yield return null;
        }
        // Realtime waits are used because the time scale is near or at zero.
        yield return new WaitForSecondsRealtime(1f);

        for (int i = 0; i < charParams.Count; i++)
        {
            var p = charParams[i];
            if (p != null)
            {
                // Physics is switched off on each collected fighter before time is frozen.
                p.GetComponent<MPPhysicsController>().DisablePhysics();
            }
        }




        // Freezes fully for 0.3 real seconds, then restores normal speed for the loading screen.
        Time.timeScale = 0f;
        yield return new WaitForSecondsRealtime(0.3f);
        Time.timeScale = 1f;
        Loading.instance.Show();

        // Round and kill counts are stored locally. Each threshold is checked on its own, so at 50
        // rounds both the 10 and 50 achievements are reported. The empty callbacks ignore the
        // result.
        PlayerPrefs.SetInt("Rounds", PlayerPrefs.GetInt("Rounds") + 1);
        var rounds = PlayerPrefs.GetInt("Rounds");
        if (rounds >= 10)
        {
            Social.ReportProgress("ACHIEVEMENT_ROUND_10_ID", 100.0, (bool success) => { });
        }
        if (rounds >= 50)
        {
            Social.ReportProgress("ACHIEVEMENT_ROUND_50_ID", 100.0, (bool success) => { });
            Social.ReportProgress("ACHIEVEMENT_ROUND_GAME_ID", 100.0, (bool success) => { });
        }
        if (rounds >= 100)
        {
            Social.ReportProgress("ACHIEVEMENT_ROUND_100_ID", 100.0, (bool success) => { });
        }

        var kills = PlayerPrefs.GetInt("Kills");
        if (kills >= 10)
        {
            Social.ReportProgress("ACHIEVEMENT_KILL_10_ID", 100.0, (bool success) => { });
        }
        if (kills >= 50)
        {
            Social.ReportProgress("ACHIEVEMENT_KILL_50_ID", 100.0, (bool success) => { });
        }
        if (kills >= 100)
        {
            Social.ReportProgress("ACHIEVEMENT_KILL_100_ID", 100.0, (bool success) => { });
        }
        Social.ReportScore(PlayerPrefs.GetInt("Kills"), "LEADERBOARD_KILLS_ID",
                (bool success) => { });
        Social.ReportProgress("ACHIEVEMENT_FIRST_BATTLE_ID", 100.0, (bool success) => { });
        // A round of 10 seconds or less reports the fast achievement.
        if (gameTime <= 10f)
        {
            Social.ReportProgress("ACHIEVEMENT_FAST_ID", 100.0, (bool success) => { });
        }




        // Alternates rounds: a counter of 0 becomes 1 with no ad, and the next round resets it to
        // 0 and shows an interstitial.
        var adCount = PlayerPrefs.GetInt("AD");
        if (adCount >= 1)
        {
            PlayerPrefs.SetInt("AD", 0);
            cdi.ad.AdsMaster.ShowInterstitial();
        }
        else
        {
            adCount += 1;
            PlayerPrefs.SetInt("AD", adCount);
        }




        yield return new WaitForSecondsRealtime(1f);
        // Only the master triggers the scene change, buffered so every client loads it.
        if (PhotonNetwork.isMasterClient)
        {
            photonView.RPC("RPCLoadNextLevel", PhotonTargets.AllBuffered);
        }
    }

    [PunRPC]
    private void RPCLoadNextLevel()
    {
        PhotonNetwork.LoadLevel(nextLevelName);
    }



    /// <summary>
    /// Counts down 3 seconds, then gathers the fighters and enters InGame.
    /// </summary>
    private IEnumerator IStartGame()
    {
        loadingPlayers.SetActive(false);
        // Both lists are cleared together and refilled in step below, which Update's indexing
        // depends on. Bots added in Start are dropped here and come back only if they carry the
        // Player tag.
        charParams.Clear();
        characters.Clear();
        timer.Play(3, 0.5f);
        // Realtime, so the countdown runs regardless of time scale.
        yield return new WaitForSecondsRealtime(3f);


        PlayersState(true);
        var players = GameObject.FindGameObjectsWithTag("Player");
        characters.AddRange(players);
        for (int i = 0; i < characters.Count; i++)
        {
            // Each fighter's params are reset for the new round and stored at the same index as
            // its object.
            MPCharacterParams character = characters[i].GetComponent<MPCharacterParams>();
            character.Reset();
            charParams.Add(character);
        }
        gameState = GameState.InGame;
        gameUI.gameObject.SetActive(true);
        gameTimer.gameObject.SetActive(true);
        gameUI.UnFade(0.1f);

    }

    /// <summary>
    /// Either freezes every Player-tagged fighter and moves it to a spawn point, or re-enables
    /// physics; levelID is not read.
    /// </summary>
    public void PlayersState(bool actived, int levelID = 0)
    {
        var fighters = GameObject.FindGameObjectsWithTag("Player");
        if (!actived)
        {
            for (int i = 0; i < fighters.Length; i++)
            {
                MPPhysicsController physx = fighters[i].GetComponent<MPPhysicsController>();
                physx.DisablePhysics();
                // Fighter i takes the spawn point indexed by the ID of the i-th player-list entry,
                // so the two arrays are paired by position.
                var id = PhotonNetwork.playerList[i].ID;
                Vector3 pos = currentLevel.spawnPoints[id].position;
                physx.Move(pos);
                fighters[i].GetComponent<CharacterParts>().Reset();
            }
        }
        else
        {
            for (int i = 0; i < fighters.Length; i++)
            {
                MPPhysicsController physx = fighters[i].GetComponent<MPPhysicsController>();
                physx.EnablePhysics();
                fighters[i].GetComponent<CharacterParts>().StopReset();
            }
        }
    }

    public void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        var players = PhotonNetwork.playerList;
        // A lone remaining player is sent back to the menu.
        if (players.Length < 2)
        {
            StartCoroutine(IDisconect());
        }
    }

    #region Haze

    // Call this when you don't need to be connected to Photon anymore
    private IEnumerator IDisconect()
    {
        // Shows loading, waits one scaled second, loads the menu scene and then disconnects.
        // Several callbacks below start it, so it can be started more than once.
        Loading.instance.Show();
        yield return new WaitForSeconds(1f);
        SceneManager.LoadScene("MainMenu_2");
        PhotonNetwork.Disconnect();
    }

    /// <summary>
    /// Handle the disconnection
    /// </summary>
    public void OnDisconnectedFromPhoton()
    {
        StartCoroutine(IDisconect());
    }

    public void OnLeftLobby()
    {
        StartCoroutine(IDisconect());
    }

    public void OnLeftRoom()
    {
        StartCoroutine(IDisconect());
    }

    #endregion

    #region UI

    public void Pause()
    {
        pausePanel.SetActive(true);
    }

    public void ClosePause()
    {
        pausePanel.SetActive(false);
    }

    #endregion

    public enum GameState
    {
        WaitingPlayers,
        Starting,
        Timer,
        InGame,
        EndLevel,
        End
    }
}
