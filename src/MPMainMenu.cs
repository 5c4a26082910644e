/*
 * Finds a match through Photon by asking for a random room whose custom property game equals
 * stickman3. If none is found, it creates an open, visible room for four with that property listed
 * for lobby filtering. Joining either way loads the MPLobby scene through PhotonNetwork.LoadLevel.
 * Matchmaking starts from Awake and again when the master-server connection is reported.
 */
using ExitGames.Client.Photon;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class MPMainMenu : MonoBehaviour, IPunCallbacks
{
    static string gameVersion = "0.1";

    [Header("UI")]
    [SerializeField]
    private InputField roomName;
    [SerializeField]
    private Toggle isOpen;
    

    private int maxPlayers = 4;




    private void Awake()
    {
        // Any exception from the banner call is swallowed, so matchmaking still starts.
        try
        {
            cdi.ad.AdsMaster.ShowBanner();
        }
        catch (System.Exception e)
        {

        }

        QuickMatch();
    }

    public void QuickMatch()
    {
        StartCoroutine(IQuickMatch());
    }

    private IEnumerator IQuickMatch()
    {
        Hashtable customRoomProperties = new Hashtable { { "game", "stickman3" } };
        // An expected max players of 0 accepts rooms of any size; only rooms with the matching
        // game property qualify.
        PhotonNetwork.JoinRandomRoom(customRoomProperties, 0);
        yield return null;
    }

    public void JoinToContreteGame()
    {
    }





    #region IPunCallbacks implementation

    /// <summary>
    /// Once connected to the master server, matchmaking is tried again.
    /// </summary>
    public void OnConnectedToMaster()
    {
        QuickMatch();
    }
    /// <summary>
    /// IPunCallbacks requires every callback; the empty ones ignore their event.
    /// </summary>
    public void OnConnectedToPhoton()
    {
    }
    public void OnConnectionFail(DisconnectCause cause)
    {
    }
    public void OnCreatedRoom()
    {
    }
    public void OnCustomAuthenticationFailed(string debugMessage)
    {
    }
    public void OnCustomAuthenticationResponse(Dictionary<string, object> data)
    {
    }
    public void OnDisconnectedFromPhoton()
    {
    }
    public void OnFailedToConnectToPhoton(DisconnectCause cause)
    {
    }

    public void OnJoinedLobby()
    {
    }

    /// <summary>
    /// Both joining and creating a room end here, moving into the lobby scene.
    /// </summary>
    public void OnJoinedRoom()
    {
        Debug.Log("Joined to room");
        PhotonNetwork.LoadLevel("MPLobby");
    }

    public void OnLeftLobby()
    {
    }

    public void OnLeftRoom()
    {
    }

    public void OnLobbyStatisticsUpdate()
    {
    }

    public void OnMasterClientSwitched(PhotonPlayer newMasterClient)
    {
    }

    public void OnOwnershipRequest(object[] viewAndPlayer)
    {

    }

    public void OnOwnershipTransfered(object[] viewAndPlayers)
    {

    }

    public void OnPhotonCreateRoomFailed(object[] codeAndMsg)
    {

    }

    public void OnPhotonMaxCccuReached()
    {

    }

    public void OnPhotonPlayerActivityChanged(PhotonPlayer otherPlayer)
    {

    }

    public void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {

    }

    public void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {

    }

    public void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps)
    {

    }

    public void OnPhotonRandomJoinFailed(object[] codeAndMsg)
    {
        // Listing game among the lobby properties lets the random-join filter in IQuickMatch match
        // this room later.
        RoomOptions newRoomOptions = new RoomOptions()
        {
            IsOpen = true,
            IsVisible = true,
            MaxPlayers = (byte)maxPlayers,
            PublishUserId = true,
            CustomRoomPropertiesForLobby = new string[] { "game" },
            CustomRoomProperties = new Hashtable() { { "game", "stickman3" } }
        };

        TypedLobby newTypedLobby = new TypedLobby();

        // The room name takes a random number from 0 to 99999; integer Random.Range excludes the
        // upper bound.
        PhotonNetwork.CreateRoom("Room" + Random.Range(0, 100000), newRoomOptions, newTypedLobby);
    }

    public void OnReceivedRoomListUpdate()
    {

    }

    public void OnUpdatedFriendList()
    {

    }

    public void OnPhotonCustomRoomPropertiesChanged(ExitGames.Client.Photon.Hashtable propertiesThatChanged)
    {

    }

    public void OnPhotonInstantiate(PhotonMessageInfo info)
    {

    }

    public void OnPhotonJoinRoomFailed(object[] codeAndMsg)
    {

    }

    public void OnWebRpcResponse(OperationResponse response)
    {

    }

    #endregion
}
