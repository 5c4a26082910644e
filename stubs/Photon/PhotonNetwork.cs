// Stand-in for Photon PUN classic: PhotonNetwork, the local client (connect, matchmaking, rooms,
// players, Instantiate, LoadLevel). Its state lives in PhotonServer and survives scene loads.
// Written from the calls in src/.
using UnityEngine;
using UnityEngine.SceneManagement;
using ExitGames.Client.Photon;

/// <summary>The local client. Callbacks reach every MonoBehaviour that has them, on the next frame.</summary>
public static class PhotonNetwork
{
    public static bool autoJoinLobby = true;
    public static bool automaticallySyncScene;
    public static AuthenticationValues AuthValues;

    static PhotonNetwork()
    {
        PhotonServer.Touch();
    }

    internal static void ResetStatics()
    {
        autoJoinLobby = true;
        automaticallySyncScene = false;
        AuthValues = null;
    }

    /// <summary>Connected to the server (on the master server or in a room).</summary>
    public static bool connected => PhotonServer.state >= PhotonServer.ClientState.OnMaster;

    public static bool connectedAndReady => connected;

    public static bool inRoom => PhotonServer.state == PhotonServer.ClientState.InRoom;

    public static Room room => PhotonServer.localRoom;

    /// <summary>The local player. Its ID is -1 outside a room.</summary>
    public static PhotonPlayer player => PhotonServer.localPlayer;

    /// <summary>The players of the current room, ordered by ID; empty outside a room.</summary>
    public static PhotonPlayer[] playerList
    {
        get
        {
            if (room == null)
            {
                return new PhotonPlayer[0];
            }
            var list = new System.Collections.Generic.List<PhotonPlayer>(room.players);
            list.Sort((a, b) => a.ID.CompareTo(b.ID));
            return list.ToArray();
        }
    }


    /// <summary>Players in all rooms of the server plus this client when it is on the master server.</summary>
    public static int countOfPlayers
    {
        get
        {
            if (!connected)
            {
                return 0;
            }
            int count = inRoom ? 0 : 1;
            foreach (Room r in PhotonServer.Rooms)
            {
                count += r.PlayerCount;
            }
            return count;
        }
    }

    public static bool isMasterClient => inRoom && player.IsMasterClient;


    /// <summary>Connects; next frame OnConnectedToPhoton, then OnConnectedToMaster (or OnJoinedLobby).</summary>
    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (PhotonServer.state != PhotonServer.ClientState.Disconnected)
        {
            Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'. Current state: " + PhotonServer.state);
            return false;
        }
        PhotonServer.state = PhotonServer.ClientState.Connecting;
        player.UserId = AuthValues != null && !string.IsNullOrEmpty(AuthValues.UserId)
            ? AuthValues.UserId
            : System.Guid.NewGuid().ToString();
        PhotonServer.Enqueue(() =>
        {
            if (PhotonServer.state != PhotonServer.ClientState.Connecting)
            {
                return;
            }
            PhotonServer.state = PhotonServer.ClientState.OnMaster;
            Engine.Broadcast("OnConnectedToPhoton");
            Engine.Broadcast(autoJoinLobby ? "OnJoinedLobby" : "OnConnectedToMaster");
        });
        return true;
    }

    private static bool CheckOnMaster(string operation)
    {
        if (PhotonServer.state == PhotonServer.ClientState.OnMaster)
        {
            return true;
        }
        Debug.LogError(operation + " failed. Client is not on Master Server or not yet ready to call operations. Wait for callback: OnJoinedLobby or OnConnectedToMaster.");
        return false;
    }

    /// <summary>
    /// Joins an open, visible, not full room whose properties contain all expected ones
    /// (expectedMaxPlayers 0 = any), else raises OnPhotonRandomJoinFailed next frame.
    /// </summary>
    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
    {
        if (!CheckOnMaster("JoinRandomRoom"))
        {
            return false;
        }
        foreach (Room r in PhotonServer.Rooms)
        {
            if (!r.IsOpen || !r.IsVisible || (r.MaxPlayers > 0 && r.PlayerCount >= r.MaxPlayers))
            {
                continue;
            }
            if (expectedMaxPlayers != 0 && r.MaxPlayers != expectedMaxPlayers)
            {
                continue;
            }
            bool match = true;
            if (expectedCustomRoomProperties != null)
            {
                foreach (var pair in expectedCustomRoomProperties)
                {
                    if (!r.CustomProperties.ContainsKey(pair.Key) || !Equals(r.CustomProperties[pair.Key], pair.Value))
                    {
                        match = false;
                        break;
                    }
                }
            }
            if (match)
            {
                PhotonServer.JoinLocal(r);
                PhotonServer.Raise("OnJoinedRoom");
                return true;
            }
        }
        PhotonServer.Raise("OnPhotonRandomJoinFailed", (object)new object[] { (short)32760, "No match found" });
        return true;
    }

    /// <summary>Creates a room and joins it as master (OnCreatedRoom, OnJoinedRoom next frame).</summary>
    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (!CheckOnMaster("CreateRoom"))
        {
            return false;
        }
        if (string.IsNullOrEmpty(roomName))
        {
            roomName = System.Guid.NewGuid().ToString();
        }
        if (PhotonServer.Rooms.Exists(r => r.Name == roomName))
        {
            PhotonServer.Raise("OnPhotonCreateRoomFailed", (object)new object[] { (short)32766, "A game with the specified id already exist." });
            return true;
        }
        var options = roomOptions ?? new RoomOptions();
        var room = new Room
        {
            Name = roomName,
            IsOpen = options.IsOpen,
            IsVisible = options.IsVisible,
            MaxPlayers = options.MaxPlayers,
            CustomProperties = options.CustomRoomProperties == null ? new Hashtable() : new Hashtable(options.CustomRoomProperties),
        };
        PhotonServer.Rooms.Add(room);
        PhotonServer.JoinLocal(room);
        PhotonServer.Raise("OnCreatedRoom");
        PhotonServer.Raise("OnJoinedRoom");
        return true;
    }

    /// <summary>Leaves the room (destroying networked objects); next frame OnLeftRoom, then back on the master.</summary>
    public static bool LeaveRoom()
    {
        if (!inRoom)
        {
            Debug.LogWarning("PhotonNetwork.room is null. You don't have to call LeaveRoom() when you're not in one.");
            return false;
        }
        PhotonServer.LeaveLocal();
        PhotonServer.state = PhotonServer.ClientState.OnMaster;
        PhotonServer.Raise("OnLeftRoom");
        PhotonServer.Raise(autoJoinLobby ? "OnJoinedLobby" : "OnConnectedToMaster");
        return true;
    }

    /// <summary>Leaves any room and disconnects; next frame OnDisconnectedFromPhoton.</summary>
    public static void Disconnect()
    {
        if (PhotonServer.state == PhotonServer.ClientState.Disconnected)
        {
            return;
        }
        if (inRoom)
        {
            PhotonServer.LeaveLocal();
        }
        PhotonServer.state = PhotonServer.ClientState.Disconnected;
        PhotonServer.Raise("OnDisconnectedFromPhoton");
    }

    /// <summary>Destroys a networked object on every client, its buffered instantiation included.</summary>
    public static void Destroy(GameObject targetGo)
    {
        PhotonServer.DestroyNetworked(targetGo);
    }

    public static void LoadLevel(string levelName)
    {
        SceneManager.LoadScene(levelName);
    }

    /// <summary>
    /// Clones Resources/prefabName (which needs a PhotonView on its root) as a view of the local
    /// player, with the given instantiation data. Only in a room.
    /// </summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data = null)
    {
        if (!inRoom)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room. Current state: " + PhotonServer.state);
            return null;
        }
        return PhotonServer.InstantiateFor(player, prefabName, position, rotation, data);
    }
}
