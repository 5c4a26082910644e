// Stand-in for Photon PUN classic: the plain data types (Hashtable, OperationResponse, RoomOptions,
// TypedLobby, AuthenticationValues, DisconnectCause, IPunCallbacks, Room, PhotonPlayer, PunTeams and
// the team/score extensions). Written from the calls in src/.
using System.Collections.Generic;
using ExitGames.Client.Photon;

namespace ExitGames.Client.Photon
{
    /// <summary>Photon's hashtable: a dictionary whose indexer returns null for a missing key.</summary>
    public class Hashtable : Dictionary<object, object>
    {
        public Hashtable()
        {
        }

        public Hashtable(IDictionary<object, object> source) : base(source)
        {
        }

        public new object this[object key]
        {
            get { object value; return TryGetValue(key, out value) ? value : null; }
            set { base[key] = value; }
        }
    }

    /// <summary>A server's answer to an operation (only passed to OnWebRpcResponse).</summary>
    public class OperationResponse
    {
        public short ReturnCode;
        public string DebugMessage;
    }
}

/// <summary>Why a connection ended or failed.</summary>
public enum DisconnectCause
{
    ExceptionOnConnect,
    Exception,
    DisconnectByServerTimeout,
    DisconnectByClientTimeout,
    DisconnectByServerLogic,
}

/// <summary>Who may take over a PhotonView.</summary>
public enum OwnershipOption
{
    Fixed,
    Takeover,
    Request,
}

/// <summary>Receivers of PhotonView.RPC.</summary>
public enum PhotonTargets
{
    All,
    Others,
    MasterClient,
    AllBuffered,
    OthersBuffered,
    AllViaServer,
    AllBufferedViaServer,
}

/// <summary>Marks a method that may be called by PhotonView.RPC.</summary>
[System.AttributeUsage(System.AttributeTargets.Method)]
public class PunRPC : System.Attribute
{
}

/// <summary>Authentication values sent on connect.</summary>
public class AuthenticationValues
{
    public string UserId { get; set; }
}

/// <summary>Options for a room made by CreateRoom.</summary>
public class RoomOptions
{
    public bool IsOpen { get; set; } = true;
    public bool IsVisible { get; set; } = true;
    public byte MaxPlayers { get; set; }
    public bool PublishUserId { get; set; }
    public string[] CustomRoomPropertiesForLobby { get; set; } = new string[0];
    public Hashtable CustomRoomProperties { get; set; }
}

/// <summary>A lobby; the stand-in has just the default one.</summary>
public class TypedLobby
{
    public string Name { get; set; } = string.Empty;
}

/// <summary>Every PUN callback, as src/MPMainMenu.cs implements them.</summary>
public interface IPunCallbacks
{
    void OnConnectedToMaster();
    void OnConnectedToPhoton();
    void OnConnectionFail(DisconnectCause cause);
    void OnCreatedRoom();
    void OnCustomAuthenticationFailed(string debugMessage);
    void OnCustomAuthenticationResponse(Dictionary<string, object> data);
    void OnDisconnectedFromPhoton();
    void OnFailedToConnectToPhoton(DisconnectCause cause);
    void OnJoinedLobby();
    void OnJoinedRoom();
    void OnLeftLobby();
    void OnLeftRoom();
    void OnLobbyStatisticsUpdate();
    void OnMasterClientSwitched(PhotonPlayer newMasterClient);
    void OnOwnershipRequest(object[] viewAndPlayer);
    void OnOwnershipTransfered(object[] viewAndPlayers);
    void OnPhotonCreateRoomFailed(object[] codeAndMsg);
    void OnPhotonMaxCccuReached();
    void OnPhotonPlayerActivityChanged(PhotonPlayer otherPlayer);
    void OnPhotonPlayerConnected(PhotonPlayer newPlayer);
    void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer);
    void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps);
    void OnPhotonRandomJoinFailed(object[] codeAndMsg);
    void OnReceivedRoomListUpdate();
    void OnUpdatedFriendList();
    void OnPhotonCustomRoomPropertiesChanged(Hashtable propertiesThatChanged);
    void OnPhotonInstantiate(PhotonMessageInfo info);
    void OnPhotonJoinRoomFailed(object[] codeAndMsg);
    void OnWebRpcResponse(OperationResponse response);
}

/// <summary>A room on the in-process server. The local client and the server share this object.</summary>
public class Room
{
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal readonly List<PhotonServer.SentRpc> buffer = new List<PhotonServer.SentRpc>();
    internal readonly List<int> instantiations = new List<int>();
    internal int masterId;
    internal int lastActorId;

    public string Name { get; internal set; }
    public int PlayerCount { get { return players.Count; } }
    public int MaxPlayers { get; set; }
    public bool IsOpen { get; set; } = true;
    public bool IsVisible { get; set; } = true;
    public Hashtable CustomProperties { get; internal set; } = new Hashtable();

    internal PhotonPlayer Find(int id)
    {
        return players.Find(p => p.ID == id);
    }

    /// <summary>Adds a player with the next actor ID; the first one becomes master.</summary>
    internal void Add(PhotonPlayer player)
    {
        player.ID = ++lastActorId;
        player.room = this;
        players.Add(player);
        if (masterId == 0)
        {
            masterId = player.ID;
        }
    }

    /// <summary>Removes a player; returns the new master if the master changed, else null.</summary>
    internal PhotonPlayer Remove(PhotonPlayer player)
    {
        players.Remove(player);
        player.room = null;
        buffer.RemoveAll(r => r.senderId == player.ID);
        instantiations.RemoveAll(id => id / 1000 == player.ID);
        if (player.ID != masterId)
        {
            return null;
        }
        masterId = 0;
        foreach (var p in players)
        {
            if (masterId == 0 || p.ID < masterId)
            {
                masterId = p.ID;
            }
        }
        return Find(masterId);
    }
}

/// <summary>A player: the local client (PhotonNetwork.player) or a remote one played by PhotonServer.</summary>
public class PhotonPlayer
{
    internal Room room;
    internal int lastViewSubId;

    internal PhotonPlayer(bool isLocal, int id, string nickName)
    {
        IsLocal = isLocal;
        ID = id;
        NickName = nickName;
    }

    public int ID { get; internal set; }
    public string NickName { get; set; }
    public string UserId { get; internal set; }
    public bool IsLocal { get; private set; }
    public bool IsMasterClient { get { return room != null && room.masterId == ID; } }
    public Hashtable CustomProperties { get; internal set; } = new Hashtable();

    /// <summary>Merges the properties (a null value removes the key) and tells the room next frame.</summary>
    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        if (propertiesToSet == null)
        {
            return;
        }
        foreach (var pair in propertiesToSet)
        {
            if (pair.Value == null)
            {
                CustomProperties.Remove(pair.Key);
            }
            else
            {
                CustomProperties[pair.Key] = pair.Value;
            }
        }
        if (room != null && room == PhotonNetwork.room)
        {
            PhotonServer.Raise("OnPhotonPlayerPropertiesChanged", (object)new object[] { this, new Hashtable(propertiesToSet) });
        }
    }

    /// <summary>The player with this ID in the current room, or null.</summary>
    public static PhotonPlayer Find(int ID)
    {
        var room = PhotonNetwork.room;
        return room == null ? null : room.Find(ID);
    }

    public override string ToString()
    {
        return "#" + ID.ToString("00") + " '" + NickName + "'" + (IsMasterClient ? "(master)" : "");
    }
}

/// <summary>The team numbers of PUN's team helper.</summary>
public static class PunTeams
{
    public enum Team : byte
    {
        none,
        red,
        blue,
    }
}

/// <summary>Team of a player, kept in its custom property "team".</summary>
public static class TeamExtensions
{
    public static PunTeams.Team GetTeam(this PhotonPlayer player)
    {
        object value = player.CustomProperties["team"];
        return value == null ? PunTeams.Team.none : (PunTeams.Team)System.Convert.ToByte(value);
    }

    public static void SetTeam(this PhotonPlayer player, PunTeams.Team team)
    {
        player.SetCustomProperties(new Hashtable { { "team", (byte)team } });
    }
}

/// <summary>Score of a player, kept in its custom property "score".</summary>
public static class ScoreExtensions
{
    public static int GetScore(this PhotonPlayer player)
    {
        object value = player.CustomProperties["score"];
        return value == null ? 0 : System.Convert.ToInt32(value);
    }

    public static void SetScore(this PhotonPlayer player, int newScore)
    {
        player.SetCustomProperties(new Hashtable { { "score", newScore } });
    }
}
