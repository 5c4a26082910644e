/*
 * Waiting room before a match. Awake spawns the local character and marks it not ready, and Update
 * runs a 15 second countdown. At zero, a lone player is sent to the menu for single play;
 * otherwise the master broadcasts RPCStartGame, which closes the room and loads the match scene on
 * every client. The master sends its countdown to each newcomer so the clocks line up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[AddComponentMenu("Game Specific/MPLobby")]
public class MPLobby : Photon.MonoBehaviour
{
    public GameState gameState = GameState.WaitingPlayers;
    public static MPLobby instance;
    public GameObject player;

    [HideInInspector]
    public float gameTime;
    [Header("UI")]
    [SerializeField]
    private Text timerLabel;
    [SerializeField]
    private Text waitingPlayers;
    [SerializeField]
    private Timer timer;
    [SerializeField]
    private Text gameTimer;
    [SerializeField]
    private FadeGroup gameUI;
    [SerializeField]
    private CnControls.SimpleJoystick joyStick;

    private float gameStartTimer;

    public List<GameObject> skins = new List<GameObject>();


    private void Awake()
    {
        instance = this;
        // Spawn height rises by 5 per player in the room: a PlayerCount of 3 gives y = 25.
        player = PhotonNetwork.Instantiate(skins[PlayerPrefs.GetInt("Skin")].name, new Vector3(0f, 10 + PhotonNetwork.room.PlayerCount * 5), Quaternion.identity, 0);
        player.GetComponent<MPCharacterController>().joyStick = joyStick;
        // Team none means not ready; MPGame's Start sets blue once this client reaches the match
        // scene.
        PhotonNetwork.player.SetTeam(PunTeams.Team.none);
    }

    private void Start()
    {
        gameUI.UnFade(0.02f);
    }

    public void Update()
    {
        if (PhotonNetwork.isMasterClient)
        {
            // Master-only key that starts the match early.
            if (Input.GetKeyDown(KeyCode.L))
            {
                photonView.RPC("RPCStartGame", PhotonTargets.AllBuffered);
            }
        }
        if (gameStartTimer < 15)
        {
            gameStartTimer += Time.deltaTime;
            // Shows the whole seconds left: a timer of 3.7 shows 11s.
            waitingPlayers.text = "WAITING PLAYERS \n" + (int)(15f - gameStartTimer) + "s";
        }
        if (gameStartTimer >= 15 && gameState != GameState.Loading)
        {
            PhotonPlayer[] players = PhotonNetwork.playerList;
            // With fewer than two players in the room, any client falls back to single play. With
            // two or more, only the master starts the match and the other clients wait for its
            // RPC.
            if (players.Length < 2)
            {
                StartSinglePlayer();
                gameState = GameState.Loading;
            }
            else if (PhotonNetwork.isMasterClient)
            {
                photonView.RPC("RPCStartGame", PhotonTargets.AllBuffered);
                // Loading stops the master from sending the start RPC again.
                gameState = GameState.Loading;
            }
            
        }
    }

    /// <summary>
    /// Re-enables physics on every Player-tagged fighter; both parameters are ignored.
    /// </summary>
    public void PlayersState(bool actived, int levelID = 0)
    {
        var characters = GameObject.FindGameObjectsWithTag("Player");
        {
            for (int i = 0; i < characters.Length; i++)
            {
                MPPhysicsController physx = characters[i].GetComponent<MPPhysicsController>();
                physx.EnablePhysics();
                characters[i].GetComponent<CharacterParts>().StopReset();
            }
        }
    }


    [PunRPC]
    public void RPCStartGame()
    {
        StartCoroutine(IStartGame());
    }

    private IEnumerator IStartGame()
    {
        Loading.instance.Show();
        yield return new WaitForSeconds(2f);
        // Closing the room stops new players joining before the scene switch; each client runs
        // this because the RPC is buffered to all.
        PhotonNetwork.room.IsOpen = false;
        PhotonNetwork.LoadLevel("MPLevel_1");
    }

    [PunRPC]
    public void RPCStartingGame()
    {
        StartingGame();
    }

    /// <summary>
    /// Swaps the waiting label for the timer label and marks the lobby as Starting.
    /// </summary>
    public void StartingGame()
    {
        gameState = GameState.Starting;
        timerLabel.gameObject.SetActive(true);
        waitingPlayers.gameObject.SetActive(false);
    }

    public void StartSinglePlayer()
    {
        StartCoroutine(IStartSinglePlayer());
    }

    private IEnumerator IStartSinglePlayer()
    {
        Loading.instance.Show();
        yield return new WaitForSeconds(2f);
        // Leaves the room and sets AutoStartSingle to 1 before returning to the menu scene.
        PhotonNetwork.LeaveRoom();
        PlayerPrefs.SetInt("AutoStartSingle", 1);
        SceneManager.LoadScene("MainMenu_2");
    }

    #region Photon Messages


    public void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        if (PhotonNetwork.isMasterClient)
        {
            Debug.Log("OnPhotonPlayerConnected");
            var players = PhotonNetwork.playerList;
            for (int i = 0; i < players.Length; i++)
            {
                Debug.Log("Player ID: " + players[i].ID);
                // The RPC sits inside the loop, so the newcomer gets the master's countdown once
                // per listed player; each copy just overwrites gameStartTimer.
                photonView.RPC("RPCSendTime", newPlayer, gameStartTimer);
            }
        }
    }

    public void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        if (PhotonNetwork.isMasterClient)
        {
            Debug.Log("OnPhotonPlayerDisconnected");
            var players = PhotonNetwork.playerList;
            for (int i = 0; i < players.Length; i++)
            {
                Debug.Log("Player ID: " + players[i].ID);
            }
        }
    }

    #endregion


    #region RPC

    /// <summary>
    /// Adopts the master's elapsed countdown, so a late joiner sees the same remaining time.
    /// </summary>
    [PunRPC]
    public void RPCSendTime(float time)
    {
        gameStartTimer = time;
    }

    #endregion

    public enum GameState
    {
        WaitingPlayers,
        Starting,
        Loading
    }
}
