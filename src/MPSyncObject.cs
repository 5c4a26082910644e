/*
 * Keeps a physics body in step across clients. The master simulates it and streams position and
 * rotation, while the other clients make it kinematic and ease toward the last received values.
 * Other clients can take ownership on request.
 */
using UnityEngine;

public class MPSyncObject : Photon.MonoBehaviour
{
    private Rigidbody2D rb;
    public float rot;
    public Vector2 pos = Vector2.zero;
    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        // Request lets other clients ask to own this view.
        photonView.ownershipTransfer = OwnershipOption.Request;
        if (!PhotonNetwork.isMasterClient)
        {

            rb.isKinematic = true;
        }
    }
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            stream.SendNext(rb.position);
            stream.SendNext(rb.rotation);
        }
        else
        {
            pos = (Vector2)stream.ReceiveNext();
            rot = (float)stream.ReceiveNext();
        }
    }
    private void Update()
    {
        if (!PhotonNetwork.isMasterClient)
        {
            // Blends a deltaTime-times-15 share of the gap each frame, so sparse network updates
            // appear smooth.
            Vector3 newPos = Vector3.Lerp(rb.position, pos, Time.deltaTime * 15);
            rb.MovePosition(newPos);
            float newRot = Mathf.Lerp(rb.rotation, rot, Time.deltaTime * 15);
            rb.MoveRotation(newRot);
        }
    }
}
