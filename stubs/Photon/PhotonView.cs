// Stand-in for Photon PUN classic: Photon.MonoBehaviour, PhotonView (ids, owner, isMine, RPC, Find),
// PhotonStream and PhotonMessageInfo. Written from the calls in src/.
using System.Collections.Generic;
using UnityEngine;

namespace Photon
{
    /// <summary>A MonoBehaviour with quick access to the PhotonView of its GameObject.</summary>
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        [System.NonSerialized]
        private PhotonView cachedView;

        /// <summary>The PhotonView on this GameObject (or, failing that, on a parent).</summary>
        public PhotonView photonView
        {
            get
            {
                if (cachedView == null)
                {
                    cachedView = GetComponent<PhotonView>();
                    if (cachedView == null)
                    {
                        cachedView = GetComponentInParent<PhotonView>();
                    }
                }
                return cachedView;
            }
        }
    }
}

/// <summary>
/// Network identity of a GameObject. Scene views (ownerId 0) get their viewID from the scene builder;
/// views made by PhotonNetwork.Instantiate get ownerId * 1000 + n. A view registers itself by
/// viewID once awake, and again whenever viewID is set.
/// </summary>
public class PhotonView : Photon.MonoBehaviour
{
    [SerializeField]
    private int viewIdField;
    [SerializeField]
    private int ownerIdField;
    [SerializeField]
    private object[] instantiationDataField;

    public OwnershipOption ownershipTransfer = OwnershipOption.Fixed;

    [System.NonSerialized]
    private bool awake;

    public int viewID
    {
        get { return viewIdField; }
        set
        {
            PhotonServer.Unregister(this);
            viewIdField = value;
            if (awake)
            {
                PhotonServer.Register(this);
            }
        }
    }

    /// <summary>ID of the owning player; 0 for a scene view.</summary>
    public int ownerId
    {
        get { return ownerIdField; }
        internal set { ownerIdField = value; }
    }

    /// <summary>The owning player, or null for a scene view (or an owner no longer in the room).</summary>
    public PhotonPlayer owner => ownerId == 0 ? null : PhotonPlayer.Find(ownerId);

    /// <summary>True for views of the local player, and for scene views on the master client.</summary>
    public bool isMine
    {
        get
        {
            if (ownerId == 0)
            {
                return PhotonNetwork.isMasterClient;
            }
            return PhotonNetwork.inRoom && ownerId == PhotonNetwork.player.ID;
        }
    }

    /// <summary>The data passed to PhotonNetwork.Instantiate (already in Awake of the new object).</summary>
    public object[] instantiationData
    {
        get { return instantiationDataField ?? PhotonServer.PendingData(viewIdField); }
        set { instantiationDataField = value; }
    }

    internal object[] instantiationDataRaw => instantiationDataField;

    /// <summary>Sets the network identity without registering (used on prefabs before cloning).</summary>
    internal void SetIdentity(int id, int owner, object[] data)
    {
        viewIdField = id;
        ownerIdField = owner;
        instantiationDataField = data;
    }

    private void Awake()
    {
        awake = true;
        PhotonServer.Register(this);
    }

    private void OnDestroy()
    {
        PhotonServer.Unregister(this);
    }

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        PhotonServer.SendRpc(this, methodName, target, null, parameters);
    }

    public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
    {
        PhotonServer.SendRpc(this, methodName, PhotonTargets.Others, targetPlayer, parameters);
    }

    /// <summary>The live view with that viewID, or null.</summary>
    public static PhotonView Find(int viewID)
    {
        PhotonView view = PhotonServer.Registered(viewID);
        if (view != null)
        {
            return view;
        }
        foreach (GameObject go in Engine.Objects)
        {
            if (go == null)
            {
                continue;
            }
            foreach (PhotonView candidate in go.GetComponents<PhotonView>())
            {
                if (candidate != null && candidate.viewID == viewID)
                {
                    return candidate;
                }
            }
        }
        return null;
    }
}

/// <summary>Who sent an RPC or a serialized update, for which view, and when.</summary>
public struct PhotonMessageInfo
{
    public readonly PhotonPlayer sender;
    public readonly PhotonView photonView;
    public readonly double timestamp;

    public PhotonMessageInfo(PhotonPlayer sender, PhotonView view)
    {
        this.sender = sender;
        photonView = view;
        timestamp = Time.time;
    }
}

/// <summary>The values a view writes in OnPhotonSerializeView, or reads from its owner's update.</summary>
public class PhotonStream
{
    private readonly bool write;
    private readonly List<object> data;
    private int readIndex;

    internal PhotonStream(bool write, object[] incoming)
    {
        this.write = write;
        data = incoming == null ? new List<object>() : new List<object>(incoming);
    }

    public bool isWriting => write;

    public bool isReading => !write;

    public int Count => data.Count;

    public void SendNext(object obj)
    {
        if (!write)
        {
            Debug.LogError("PhotonStream: SendNext() on a reading stream.");
            return;
        }
        data.Add(obj);
    }

    /// <summary>The next received value, or null when the stream is used up.</summary>
    public object ReceiveNext()
    {
        if (write)
        {
            Debug.LogError("PhotonStream: ReceiveNext() on a writing stream.");
            return null;
        }
        if (readIndex >= data.Count)
        {
            Debug.LogError("PhotonStream: ReceiveNext() read past the " + data.Count + " values sent.");
            return null;
        }
        return data[readIndex++];
    }

    internal object[] ToArray()
    {
        return data.ToArray();
    }
}
