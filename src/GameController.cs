/*
 * Runs a round-based match for four characters: three already in characters plus a player spawned
 * from the skin stored in PlayerPrefs. StartGame and IStartGame respawn the player, load a level
 * through levelChanger and, after two one-second waits, show the UI and turn on character physics.
 * While the state is InGame, Update runs the 30-second round clock and the death count and calls
 * EndLevel. EndLevel's coroutine picks the winner, updates PlayerPrefs counters, reports
 * achievements, slows time to a stop and opens the end UI or, in elite mode, starts the next
 * round. currentState decides which of these calls take effect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

/// <summary>
/// Class GameController.
/// </summary>
public class GameController : MonoBehaviour
{
    /// <summary>
    /// The player
    /// </summary>
    public GameObject player;

    /// <summary>
    /// The instance
    /// </summary>
    public static GameController instance;

    /// <summary>
    /// The level changer
    /// </summary>
    [SerializeField]
    LevelChanger levelChanger;

    /// <summary>
    /// The timer
    /// </summary>
    [SerializeField]
    Timer timer;

    /// <summary>
    /// The game UI
    /// </summary>
    [SerializeField]
    FadeGroup GameUI;

    /// <summary>
    /// The pause button
    /// </summary>
    [SerializeField]
    GameObject pauseButton;

    /// <summary>
    /// The game timer
    /// </summary>
    [SerializeField]
    Text gameTimer;

    /// <summary>
    /// The rounds text
    /// </summary>
    [SerializeField]
    Text roundsText;

    /// <summary>
    /// The money text
    /// </summary>
    [SerializeField]
    Text moneyText;

    /// <summary>
    /// The pause panel
    /// </summary>
    [SerializeField]
    GameObject pausePanel;

    /// <summary>
    /// The game end UI
    /// </summary>
    public GameEndUI gameEndUI;

    /// <summary>
    /// The android joystick
    /// </summary>
    public CnControls.SimpleJoystick androidJoystick;
    /// <summary>
    /// The android joystick aim
    /// </summary>
    public CnControls.SimpleJoystick androidJoystickAim;
    /// <summary>
    /// The played levels
    /// </summary>
    private int playedLevels;

    /// <summary>
    /// The game time
    /// </summary>
    [HideInInspector]
    public float gameTime;

    /// <summary>
    /// The last alived
    /// </summary>
    [HideInInspector]
    public CharacterParams lastAlived;

    /// <summary>
    /// The win name
    /// </summary>
    [HideInInspector]
    public string winName;

    /// <summary>
    /// The current level
    /// </summary>
    public int currentLevelID;

    /// <summary>
    /// The elite mode levels
    /// </summary>
    public int eliteModeLevels = 0;
    /// <summary>
    /// The elite mode
    /// </summary>
    public bool eliteMode = false;
    /// <summary>
    /// The elite mode end
    /// </summary>
    public bool eliteModeEnd = false;

    /// <summary>
    /// Enum GameState
    /// </summary>
    public enum GameState { Paused, InGame, EndLevel, LevelChanging, Starting, Ended}
    /// <summary>
    /// The current state
    /// </summary>
    public GameState currentState = GameState.Starting;

    /// <summary>
    /// The skins
    /// </summary>
    public List<GameObject> skins = new List<GameObject>();
    /// <summary>
    /// The characters
    /// </summary>
    public List<GameObject> characters = new List<GameObject>();
    /// <summary>
    /// The character parameters
    /// </summary>
    public List<CharacterParams> charParams = new List<CharacterParams>();

    /// <summary>
    /// Awake is called when the script instance is being loaded.
    /// </summary>
    public void Awake()
    {
        // Other scripts, such as LevelChanger, reach this controller through the static instance,
        // so it is set first.
        instance = this;

        PhotonNetwork.AuthValues = new AuthenticationValues();
        // The ID is two random integers in 0..9999999 joined as text; e.g. 42 and 7001 give
        // "427001".
        PhotonNetwork.AuthValues.UserId = "" + UnityEngine.Random.Range(0, 10000000) + "" + UnityEngine.Random.Range(0, 10000000);
        PhotonNetwork.autoJoinLobby = false;
        PhotonNetwork.automaticallySyncScene = false;
        PhotonNetwork.ConnectUsingSettings("0.2");

        cdi.ad.AdsMaster.HideBanner();
        DisableCharacters();
    }

    /// <summary>
    /// Disables the characters.
    /// </summary>
    public void DisableCharacters()
    {
        // Only the first three entries are handled here, before the player is spawned and added as
        // the fourth; each is lifted 30 units with physics off.
        for (int i = 0; i < 3; i++)
        {
            PhysicsController pc = characters[i].GetComponent<PhysicsController>();
            pc.DisablePhysics();
            pc.Move(Vector3.up * 30);
        }
    }

    /// <summary>
    /// Respawns the player.
    /// </summary>
    public void ReSpawnPlayer()
    {
        NewMainMenu.instance.OpenMainMenu();

        // More than three entries means a player was spawned earlier, so it is removed and
        // destroyed to leave three before the new one is added.
        if (characters.Count > 3)
        {
            characters.Remove(player);
            Destroy(player);
        }

        // The Skin pref indexes skins directly; with no saved value GetInt returns 0, the first
        // skin.
        player = Instantiate(skins[PlayerPrefs.GetInt("Skin")]);
        player.transform.position = new Vector3(0, 10, 0);
        characters.Add(player);

        // Rebuilds charParams from the first four characters in list order; any exception, such as
        // a missing entry, is swallowed and the list keeps what was added so far.
        try
        {
            charParams.Clear();
            for (int i = 0; i < 4; i++)
            {
                charParams.Add(characters[i].GetComponent<CharacterParams>());
            }
        }
        catch (Exception)
        {

        }

        // All four, now including the new player, are parked 30 units up with physics off until a
        // round enables them.
        for (int i = 0; i < 4; i++)
        {
            PhysicsController pc = characters[i].GetComponent<PhysicsController>();
            pc.DisablePhysics();
            pc.Move(Vector3.up * 30);
        }

        MainMenu();
    }

    /// <summary>
    /// Stops the game.
    /// </summary>
    public void StopGame()
    {
        cdi.ad.AdsMaster.HideBanner();
        // Returning to Starting lets StartGame run again, and timeScale is restored in case the
        // game was paused.
        currentState = GameState.Starting;
        Time.timeScale = 1f;
        pausePanel.SetActive(false);
        GameUI.Fade(0.02f);
        pauseButton.SetActive(false);
        for (int i = 0; i < 4; i++)
        {
            // Indexes charParams 0..3, so ReSpawnPlayer must have filled it first.
            charParams[i].Reset();
        }
    }

    /// <summary>
    /// Moves the player back above the menu level and refreshes the stats.
    /// </summary>
    public void MainMenu()
    {
        player.transform.position = new Vector3(0, 30, 0);
        UpdateStats();
    }

    /// <summary>
    /// Updates the stats.
    /// </summary>
    public void UpdateStats()
    {
    }

    /// <summary>
    /// Update is called every frame, if the MonoBehaviour is enabled.
    /// </summary>
    public void Update()
    {

        // Respawning also reopens the main menu, whatever the current state.
        if (Input.GetKeyDown(KeyCode.O))
        {
            ReSpawnPlayer();
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape toggles between InGame and Paused; returning skips the round logic for that
            // frame.
            if (currentState == GameState.InGame)
            {
                Pause();
                return;
            }
            if (currentState == GameState.Paused)
            {
                UnPause();
                return;
            }
        }

        if (currentState == GameState.InGame)
        {
            // gameTime only grows while InGame, so pausing stops the clock.
            gameTime += Time.deltaTime;
            // Shows time left from 30 seconds as m:ss; e.g. gameTime 12.4 leaves 17.6, truncated
            // to 17, shown as 0:17.
            gameTimer.text = String.Format("{0}:{1:00}", (int)(30 - gameTime) / 60, (int)(30 - gameTime) % 60);

            if (gameTime >= 30f)
            {
                EndLevel();
            }

            // Deaths are recounted over the four charParams every frame, and lastAlived ends as
            // the highest-index character still alive.
            int deathCount = 0;
            for (int i = 0; i < 4; i++)
            {
                CharacterParams charParams = this.charParams[i];
                if (charParams.isDeath)
                {
                    deathCount++;
                }
                else
                    lastAlived = charParams;
            }

            // Three of four dead leaves at most one survivor, so the round ends.
            if (deathCount >= 3)
                EndLevel();

            // When isOneGame is set, which also makes IStartGame load the test level, the first
            // death ends the round.
            if(NewMainMenu.instance.isOneGame)
            {
                if(deathCount > 0)
                    EndLevel();
            }
        }
        else
        {
            gameTimer.text = "";
        }
    }

    /// <summary>
    /// Starts the game.
    /// </summary>
    /// <param name="levelID">The level identifier.</param>
    public void StartGame(int levelID = 999)
    {
        // Requests are ignored unless the state is EndLevel or Starting, so a round cannot restart
        // while running, paused or loading.
        if (currentState == GameState.EndLevel || currentState == GameState.Starting)
            StartCoroutine(IStartGame(levelID));
    }

    /// <summary>
    /// Starts the multiplayer.
    /// </summary>
    public void StartMultiplayer()
    {
        if (currentState == GameState.EndLevel || currentState == GameState.Starting)
            StartCoroutine(IStartMultiplayer());
    }

    /// <summary>
    /// The game is started
    /// </summary>
    /// <param name="levelID"></param>
    /// <returns></returns>
    IEnumerator IStartGame(int levelID)
    {
        // Respawning also rebuilds charParams, which the Reset loop below depends on.
        ReSpawnPlayer();

        PearkController.instance.ResetPearks();

        cdi.ad.AdsMaster.ShowBanner();

        gameTime = 0f;
        // LevelChanging blocks further StartGame calls and keeps Update from running the clock
        // during the load.
        currentState = GameState.LevelChanging;

        if (NewMainMenu.instance.isOneGame)
        {
            levelChanger.TestLevel();
        }
        else
        {
            // 999 is the default and means the next level in rotation rather than a fixed index.
            if (levelID == 999)
            {
                levelChanger.idLevel = currentLevelID;
                // Example: currentLevelID 2 with three levels makes GetNextLevel return 0;
                // ChangeLevel then loads levels[0] and moves idLevel to 1, while currentLevelID
                // stays 0.
                currentLevelID = levelChanger.idLevel = levelChanger.GetNextLevel();
                levelChanger.ChangeLevel();
            }
            else
            {
                currentLevelID = levelID;
                levelChanger.ChangeLevel(levelID);
            }
        }

        for (int i = 0; i < 4; i++)
        {
            charParams[i].Reset();
        }

        yield return new WaitForSeconds(1f);

        timer.Play(3, 0.15f);

        // The state turns InGame one second before physics is enabled, so the 30-second clock
        // already runs during the second wait.
        currentState = GameState.InGame;

        yield return new WaitForSeconds(1f);

        GameUI.gameObject.SetActive(true);
        pauseButton.SetActive(true);
        gameTimer.gameObject.SetActive(true);

        GameUI.UnFade(0.1f);

        for (int i = 0; i < 4; i++)
        {
            characters[i].SetActive(true);
            PhysicsController pc = characters[i].GetComponent<PhysicsController>();
            pc.EnablePhysics();
            characters[i].GetComponent<CharacterParts>().StopReset();
        }
    }

    IEnumerator IStartMultiplayer()
    {
        yield return new WaitForSeconds(1f);
        SceneManager.LoadScene("MPMenu");
    }

    /// <summary>
    /// Ends the level.
    /// </summary>
    public void EndLevel()
    {
        // StopAllCoroutines cancels any IStartGame or IEndLevel running on this component, so the
        // end sequence starts from its top.
        StopAllCoroutines();
        StartCoroutine(IEndLevel());
    }

    /// <summary>
    /// The level is end
    /// </summary>
    /// <returns></returns>
    IEnumerator IEndLevel()
    {
        CharacterParams playerParams = player.GetComponent<CharacterParams>();
        // If the player died, the winner is lastAlived as tracked by Update; otherwise the player
        // wins, even if others survive too.
        if (playerParams.isDeath)
        {
            winName = lastAlived.GetComponent<Nickname>().nickName;
        }
        else
        {
            winName = player.GetComponent<Nickname>().nickName;
        }

        // Rounds counts finished rounds across sessions; once a threshold of 10, 50 or 100 is
        // reached, its achievements get full progress reported again every round.
        PlayerPrefs.SetInt("Rounds", PlayerPrefs.GetInt("Rounds") + 1);
        int rounds = PlayerPrefs.GetInt("Rounds");

        if (rounds >= 10)
        {
            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_ROUNDS_10", 100, (bool success) => { });
        }
        if (rounds >= 50)
        {
            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_ROUNDS_50_A", 100, (bool success) => { });
            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_ROUNDS_50_B", 100, (bool success) => { });
        }
        if (rounds >= 100)
        {
            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_ROUNDS_100", 100, (bool success) => { });
        }

        // AD alternates between 0 and 1: one level end stores 1, the next shows an interstitial
        // and resets it to 0, so an ad appears on every second end.
        int adCount = PlayerPrefs.GetInt("AD");
        if (adCount >= 1)
        {
            PlayerPrefs.SetInt("AD", 0);
            cdi.ad.AdsMaster.ShowInterstitial();

        }
        else
        {
            adCount++;
            PlayerPrefs.SetInt("AD", adCount);
        }

        // Setting EndLevel before the first yield stops Update from calling EndLevel in later
        // frames and lets StartGame run again.
        currentState = GameState.EndLevel;

        GameUI.Fade(0.1f);
        WinText.instance.Show();

        // The time scale falls by 0.02 per frame, about 50 frames from 1 to near 0, for a
        // slow-motion finish.
        for (float t = 1f; t > 0; t -= 0.02f)
        {
            Time.timeScale = t;
            yield return null;
        }

        // Realtime waits are needed because scaled time has nearly or fully stopped.
        yield return new WaitForSecondsRealtime(1f);

        for (int i = 0; i < 4; i++)
        {
            PhysicsController pc = characters[i].GetComponent<PhysicsController>();
            pc.DisablePhysics();
        }

        Time.timeScale = 0f;

        yield return new WaitForSecondsRealtime(0.3f);

        // A one-off game resets the skin to 0 and returns to the main menu and shop; a normal
        // round shows the end panel; elite mode shows nothing here.
        if (NewMainMenu.instance.isOneGame == true)
        {
            NewMainMenu.instance.isOneGame = false;
            cdi.ad.AdsMaster.HideBanner();
            PlayerPrefs.SetInt("Skin", 0);
            NewMainMenu.instance.OpenMainMenu();
            NewMainMenu.instance.OpenShop();
            gameEndUI.Close();
        }
        else if (eliteMode == false)
        {
            gameEndUI.gameObject.SetActive(true);
            gameEndUI.ShowPanel();
        }

        if(PlayerPrefs.GetInt("Kills") >= 10)
        {
            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_KILLS_10", 100, (bool success) => { });
        }
        if (PlayerPrefs.GetInt("Kills") >= 50)
        {
            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_KILLS_50", 100, (bool success) => { });
        }
        if (PlayerPrefs.GetInt("Kills") >= 100)
        {
            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_KILLS_100", 100, (bool success) => { });
        }

        Social.ReportScore(PlayerPrefs.GetInt("Kills"), "YOUR_LEADERBOARD_ID_KILLS", (bool success) => { });

        Social.ReportProgress("YOUR_ACHIEVEMENT_ID_FIRST_ROUND", 100, (bool success) => { });

        // Time is restored before elite mode may start the next round.
        Time.timeScale = 1f;

        #region EliteMode
        if (eliteMode == true)
        {
            if (eliteModeEnd == false)
            {
                // Counts elite rounds: when the counter reaches 10 the end panel is shown instead
                // of another StartGame, which succeeds here because the state is EndLevel.
                eliteModeLevels++;
                if (eliteModeLevels > 9)
                {
                    gameEndUI.ShowPanel();
                }
                else
                {
                    StartGame();
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Pauses this instance.
    /// </summary>
    public void Pause()
    {
        // timeScale 0 freezes physics and scaled time, but Update still reads Escape because input
        // polling is not scaled.
        currentState = GameState.Paused;
        Time.timeScale = 0f;
        pausePanel.SetActive(true);
    }

    /// <summary>
    /// Ends the pause.
    /// </summary>
    public void UnPause()
    {
        currentState = GameState.InGame;
        Time.timeScale = 1f;
        pausePanel.SetActive(false);
    }
}
