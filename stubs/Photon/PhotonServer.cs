// Stand-in for Photon PUN classic: the in-process room server behind PhotonNetwork, plus the driver
// tests use to play remote players (one process holds one client). Also runs the callback queue,
// RPC delivery and the 10-per-second view serialization.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using ExitGames.Client.Photon;

/// <summary>
/// The server side. Tests create rooms of remote players, add and remove remote players in the
/// local client's room, instantiate their views, send their RPCs and serialized updates, and read
/// what the local client sent.
/// </summary>
public static class PhotonServer
{
    /// <summary>An RPC the local client sent to others: target is a PhotonTargets or a PhotonPlayer.</summary>
    public class SentRpc
    {
        public int viewID;
        public string method;
        public object target;
        public object[] args;
        internal int senderId;

        public override string ToString()
        {
            return method + "(" + string.Join(", ", args) + ") on view " + viewID + " to " + target;
        }
    }

    internal enum ClientState
    {
        Disconnected,
        Connecting,
        OnMaster,
        InRoom,
    }

    /// <summary>All rooms on the server.</summary>
    public static readonly List<Room> Rooms = new List<Room>();

    /// <summary>RPCs the local client sent to other players, oldest first.</summary>
    public static readonly List<SentRpc> SentRpcs = new List<SentRpc>();

    internal static ClientState state;
    internal static Room localRoom;
    internal static PhotonPlayer localPlayer;

    private static readonly Dictionary<int, PhotonView> views = new Dictionary<int, PhotonView>();
    private static readonly Dictionary<int, object[]> lastWritten = new Dictionary<int, object[]>();
    private static List<Action> pending = new List<Action>();
    private static int frame;
    private static int pendingId;
    private static object[] pendingData;

    static PhotonServer()
    {
        Engine.ResetHooks += Reset;
        Reset();
    }

    /// <summary>Runs the static constructor (subscribing to the engine) if it has not run yet.</summary>
    internal static void Touch()
    {
    }

    /// <summary>Empties rooms, players, queues and records; the local client is disconnected.</summary>
    public static void Reset()
    {
        Engine.FrameStart -= OnFrameStart;
        Engine.FrameStart += OnFrameStart;
        Rooms.Clear();
        SentRpcs.Clear();
        views.Clear();
        lastWritten.Clear();
        pending = new List<Action>();
        frame = 0;
        state = ClientState.Disconnected;
        localRoom = null;
        localPlayer = new PhotonPlayer(true, -1, string.Empty);
        PhotonNetwork.ResetStatics();
    }

    /// <summary>The room the local client is in, with its buffered RPCs; empty outside a room.</summary>
    public static IReadOnlyList<SentRpc> BufferedRpcs => localRoom == null ? new List<SentRpc>() : localRoom.buffer;

    /// <summary>The view IDs of the networked objects a player joining the local client's room would get instantiated.</summary>
    public static IReadOnlyList<int> BufferedInstantiations => localRoom == null ? new List<int>() : localRoom.instantiations;

    /// <summary>Opens a room whose master is a new remote player, and returns that player.</summary>
    public static PhotonPlayer CreateRoom(string name, Hashtable props, string remoteNick, int maxPlayers = 0)
    {
        if (Rooms.Exists(r => r.Name == name))
        {
            throw new InvalidOperationException("PhotonServer: a room named " + name + " exists already.");
        }
        var room = new Room
        {
            Name = name,
            MaxPlayers = maxPlayers,
            CustomProperties = props == null ? new Hashtable() : new Hashtable(props),
        };
        Rooms.Add(room);
        return AddRemotePlayer(remoteNick, room);
    }

    /// <summary>
    /// A remote player joins a room (by default the local client's) with the next ID; the local
    /// client gets OnPhotonPlayerConnected next frame.
    /// </summary>
    public static PhotonPlayer AddRemotePlayer(string nick, Room room = null)
    {
        room = room ?? localRoom;
        if (room == null)
        {
            throw new InvalidOperationException("PhotonServer.AddRemotePlayer: the local client is in no room.");
        }
        var player = new PhotonPlayer(false, 0, nick);
        room.Add(player);
        player.UserId = "remote-" + player.ID + "-" + nick;
        if (room == localRoom)
        {
            Raise("OnPhotonPlayerConnected", player);
        }
        return player;
    }

    /// <summary>
    /// A remote player leaves its room. In the local client's room its networked objects are
    /// destroyed, OnPhotonPlayerDisconnected follows, and if it was master the player with the
    /// lowest ID becomes master (OnMasterClientSwitched).
    /// </summary>
    public static void RemovePlayer(PhotonPlayer player)
    {
        if (player == null || player.room == null)
        {
            return;
        }
        if (player.IsLocal)
        {
            Debug.LogError("PhotonServer.RemovePlayer: use PhotonNetwork.LeaveRoom() for the local player.");
            return;
        }
        Room room = player.room;
        if (room == localRoom)
        {
            DestroyViews(v => v.ownerId == player.ID);
        }
        PhotonPlayer newMaster = room.Remove(player);
        if (room.PlayerCount == 0)
        {
            Rooms.Remove(room);
        }
        if (room == localRoom)
        {
            Raise("OnPhotonPlayerDisconnected", player);
            if (newMaster != null)
            {
                Raise("OnMasterClientSwitched", newMaster);
            }
        }
    }

    /// <summary>The local copy of an object a remote player instantiated (its view is not mine).</summary>
    public static GameObject InstantiateAs(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation, object[] data = null)
    {
        return InstantiateFor(owner, prefabName, position, rotation, data);
    }

    /// <summary>Runs an RPC on the local copy of a view, as received from that player.</summary>
    public static void Rpc(PhotonPlayer sender, PhotonView view, string method, params object[] args)
    {
        Execute(view, method, args ?? new object[0]);
    }

    /// <summary>Delivers a reading stream with these values to the view's OnPhotonSerializeView now.</summary>
    public static void Serialize(PhotonView view, params object[] values)
    {
        if (view == null)
        {
            Debug.LogError("PhotonServer.Serialize: the view is missing or destroyed.");
            return;
        }
        var stream = new PhotonStream(false, values);
        CallOnView(view, "OnPhotonSerializeView", stream, new PhotonMessageInfo(view.owner, view));
    }

    /// <summary>Sets a (remote) player's custom properties, e.g. team or score.</summary>
    public static void SetProperties(PhotonPlayer player, Hashtable props)
    {
        player.SetCustomProperties(props);
    }

    /// <summary>The values the local client last serialized for that view, or null.</summary>
    public static object[] LastWritten(int viewID)
    {
        object[] values;
        return lastWritten.TryGetValue(viewID, out values) ? values : null;
    }

    // ---- client side, used by PhotonNetwork and PhotonView ----

    internal static void Enqueue(Action action)
    {
        pending.Add(action);
    }

    /// <summary>Queues a callback for every MonoBehaviour that has it, delivered next frame.</summary>
    internal static void Raise(string method, params object[] args)
    {
        Enqueue(() => Engine.Broadcast(method, args));
    }

    private static void OnFrameStart()
    {
        List<Action> now = pending;
        pending = new List<Action>();
        foreach (Action action in now)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
        frame++;
        if (frame % 6 == 0 && state == ClientState.InRoom)
        {
            SerializeOwnViews();
        }
    }

    private static void SerializeOwnViews()
    {
        foreach (PhotonView view in new List<PhotonView>(views.Values))
        {
            if (view == null || !view.isMine || !view.gameObject.activeInHierarchy)
            {
                continue;
            }
            var stream = new PhotonStream(true, null);
            if (CallOnView(view, "OnPhotonSerializeView", stream, new PhotonMessageInfo(localPlayer, view)) > 0)
            {
                lastWritten[view.viewID] = stream.ToArray();
            }
        }
    }

    internal static void JoinLocal(Room room)
    {
        room.Add(localPlayer);
        localRoom = room;
        state = ClientState.InRoom;
    }

    /// <summary>The local client leaves its room; every networked (non-scene) object is destroyed.</summary>
    internal static void LeaveLocal()
    {
        DestroyViews(v => v.ownerId != 0);
        Room room = localRoom;
        room.Remove(localPlayer);
        if (room.PlayerCount == 0)
        {
            Rooms.Remove(room);
        }
        localRoom = null;
        localPlayer.ID = -1;
    }

    private static void DestroyViews(Predicate<PhotonView> which)
    {
        foreach (PhotonView view in new List<PhotonView>(views.Values))
        {
            if (view != null && which(view))
            {
                UnityEngine.Object.Destroy(view.gameObject);
            }
        }
    }

    internal static void Register(PhotonView view)
    {
        if (view.viewID != 0)
        {
            views[view.viewID] = view;
        }
    }

    internal static void Unregister(PhotonView view)
    {
        PhotonView known;
        if (views.TryGetValue(view.viewID, out known) && ReferenceEquals(known, view))
        {
            views.Remove(view.viewID);
        }
    }

    /// <summary>The instantiation data of the view being cloned right now, for its scripts' Awake.</summary>
    internal static object[] PendingData(int viewID)
    {
        return viewID != 0 && viewID == pendingId ? pendingData : null;
    }

    internal static PhotonView Registered(int viewID)
    {
        PhotonView view;
        return views.TryGetValue(viewID, out view) && view != null ? view : null;
    }

    /// <summary>The next free view ID of a player: owner * 1000 + 1..999, counting on and wrapping.</summary>
    private static int AllocateViewId(PhotonPlayer owner)
    {
        for (int i = 0; i < 999; i++)
        {
            owner.lastViewSubId = owner.lastViewSubId % 999 + 1;
            int id = owner.ID * 1000 + owner.lastViewSubId;
            if (Registered(id) == null)
            {
                return id;
            }
        }
        Debug.LogError("PhotonServer: player " + owner.ID + " has no free view IDs left.");
        return owner.ID * 1000 + owner.lastViewSubId;
    }

    internal static GameObject InstantiateFor(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation, object[] data)
    {
        var prefab = Resources.Load<GameObject>(prefabName);
        if (prefab == null)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder.");
            return null;
        }
        var prefabView = prefab.GetComponent<PhotonView>();
        if (prefabView == null)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". It has no PhotonView on its root.");
            return null;
        }
        int id = AllocateViewId(owner);
        int oldId = prefabView.viewID;
        int oldOwner = prefabView.ownerId;
        object[] oldData = prefabView.instantiationDataRaw;
        GameObject go;
        // The identity is put on the prefab while cloning so scripts see it already in Awake.
        prefabView.SetIdentity(id, owner.ID, data);
        pendingId = id;
        pendingData = data;
        try
        {
            go = UnityEngine.Object.Instantiate(prefab, position, rotation);
        }
        finally
        {
            prefabView.SetIdentity(oldId, oldOwner, oldData);
            pendingId = 0;
            pendingData = null;
        }
        var view = go.GetComponent<PhotonView>();
        view.SetIdentity(id, owner.ID, data);
        view.viewID = id;
        CallOnView(view, "OnPhotonInstantiate", new PhotonMessageInfo(owner, view));
        owner.room?.instantiations.Add(id);
        return go;
    }

    /// <summary>Destroys a networked object and drops its instantiation and RPCs from the room's buffer.</summary>
    internal static void DestroyNetworked(GameObject go)
    {
        var view = go.GetComponent<PhotonView>();
        if (localRoom != null && view != null)
        {
            localRoom.instantiations.Remove(view.viewID);
            localRoom.buffer.RemoveAll(r => r.viewID == view.viewID);
        }
        UnityEngine.Object.Destroy(go);
    }

    internal static void SendRpc(PhotonView view, string method, PhotonTargets target, PhotonPlayer targetPlayer, object[] args)
    {
        args = args ?? new object[0];
        if (localRoom == null)
        {
            Debug.LogWarning("RPCs can only be sent in rooms. Call of \"" + method + "\" gets executed locally only, if at all.");
            if (targetPlayer == null && target != PhotonTargets.Others && target != PhotonTargets.OthersBuffered && target != PhotonTargets.MasterClient)
            {
                Execute(view, method, args);
            }
            return;
        }
        bool othersPresent = localRoom.PlayerCount > 1;
        var record = new SentRpc { viewID = view.viewID, method = method, target = targetPlayer ?? (object)target, args = args, senderId = localPlayer.ID };
        if (targetPlayer != null)
        {
            if (targetPlayer.IsLocal)
            {
                Execute(view, method, args);
            }
            else
            {
                SentRpcs.Add(record);
            }
            return;
        }
        switch (target)
        {
            case PhotonTargets.Others:
            case PhotonTargets.OthersBuffered:
                if (othersPresent)
                {
                    SentRpcs.Add(record);
                }
                break;
            case PhotonTargets.MasterClient:
                if (localPlayer.IsMasterClient)
                {
                    Execute(view, method, args);
                }
                else
                {
                    SentRpcs.Add(record);
                }
                break;
            default:
                Execute(view, method, args);
                if (othersPresent)
                {
                    SentRpcs.Add(record);
                }
                break;
        }
        if (target == PhotonTargets.AllBuffered || target == PhotonTargets.OthersBuffered || target == PhotonTargets.AllBufferedViaServer)
        {
            localRoom.buffer.Add(record);
        }
    }

    /// <summary>Runs an RPC on every MonoBehaviour of the view's GameObject that has the method.</summary>
    private static void Execute(PhotonView view, string method, object[] args)
    {
        if (view == null)
        {
            Debug.LogError("RPC \"" + method + "\" for a missing or destroyed PhotonView.");
            return;
        }
        if (CallOnView(view, method, args) == 0)
        {
            Debug.LogError("PhotonView with ID " + view.viewID + " has no method \"" + method + "\" that takes " + args.Length + " argument(s).");
        }
    }

    /// <summary>Calls the method on every MonoBehaviour of the view's GameObject that has it; returns how many had it.</summary>
    private static int CallOnView(PhotonView view, string method, params object[] args)
    {
        int found = 0;
        foreach (UnityEngine.MonoBehaviour behaviour in view.gameObject.GetComponents<UnityEngine.MonoBehaviour>())
        {
            if (behaviour != null && HasMethod(behaviour.GetType(), method, args.Length))
            {
                found++;
                Engine.Call(behaviour, method, args);
            }
        }
        return found;
    }

    private static bool HasMethod(Type type, string method, int argCount)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (; type != null; type = type.BaseType)
        {
            foreach (MethodInfo info in type.GetMethods(flags))
            {
                if (info.Name == method && info.GetParameters().Length == argCount)
                {
                    return true;
                }
            }
        }
        return false;
    }
}
