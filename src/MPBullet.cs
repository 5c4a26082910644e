/*
 * A networked bullet launched once from its instantiation data. Only the master resolves
 * collisions: a hit on a damaged layer deals 25 damage to the target's root and broadcasts a hit
 * effect, while anything else broadcasts sparks and breaks nearby Explodable objects. Each RPC
 * plays its effect on every client, and the master then destroys the networked object.
 */
using UnityEngine;

public class MPBullet : Photon.MonoBehaviour
{
    public LayerMask damagedLayers;
    public GameObject explode;
    private bool isUsed;
    public int idOwner;

    Quaternion lastRotation;
    void Start()
    {
        // A single force is applied at spawn; index 0 must be a float speed and index 1 an int
        // owner ID, as MPAutomatic sends them.
        GetComponent<Rigidbody2D>().AddForce(transform.right * (float)photonView.instantiationData[0]);
        idOwner = (int)photonView.instantiationData[1];
    }

    private void Update()
    {
        // Stored each frame so the hit effect can use the bullet's heading.
        lastRotation = transform.rotation;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (PhotonNetwork.isMasterClient)
        {
			// The shift binds before the bitwise and, so this tests the collided layer's bit in
			// the mask.
			if ((1 << collision.gameObject.layer & damagedLayers) == 0)
			{
				photonView.RPC("RPCDestroy", PhotonTargets.All, collision.contacts[0].point, collision.contacts[0].normal);
			}
			else
			{
				var hurted = collision.gameObject.transform.root;

				hurted.GetComponent<MPCharacterParams>().Damage(25, idOwner);
				photonView.RPC("RPCSpawnHitEffect", PhotonTargets.All, collision.contacts[0].point, hurted.GetComponent<PhotonView>().viewID);
			}

        }
    }

    [PunRPC]
    void RPCSpawnHitEffect(Vector2 pos, int viewID)
    {
		var effect = PoolManager.SpawnObject((GameObject)Resources.Load("Effects/PlayerHit"));
		effect.transform.position = pos;
		// The bullet's last z angle, negated, becomes the effect's x rotation.
		effect.transform.rotation = Quaternion.Euler(-lastRotation.eulerAngles.z, 90, 0);

		var main = effect.GetComponent<ParticleSystem>().main;
		CharacterColor characterColor = PhotonView.Find(viewID).GetComponent<CharacterColor>();
        if (characterColor != null)
        {
            main.startColor = characterColor.characterColor;
        }
        // Only the master destroys, because PhotonNetwork.Destroy removes the object for all
        // clients.
        if (PhotonNetwork.isMasterClient) PhotonNetwork.Destroy(gameObject);
    }

    [PunRPC]
    void RPCDestroy(Vector2 pos, Vector2 norm)
    {
        var sparks = PoolManager.SpawnObject((GameObject)Resources.Load("Effects/Sparks"));
        sparks.transform.position = pos;
        sparks.transform.rotation = Quaternion.LookRotation(pos, norm);
        sparks.transform.rotation *= Quaternion.Euler(180, 0, 0);

        // Every Explodable that the radius-1 circle cast touches is fragmented and exploded.
        RaycastHit2D[] hits = Physics2D.CircleCastAll(pos, 1, Vector2.up);

        foreach (var item in hits)
        {
            var explodeable = item.transform.gameObject.GetComponent<Explodable>();
            if (explodeable != null)
            {
                explodeable.fragmentInEditor();
                explodeable.explode();
            }
        }

        if (PhotonNetwork.isMasterClient) PhotonNetwork.Destroy(gameObject);
    }
}
