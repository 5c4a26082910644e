/*
 * Projectile that returns to the pool on its first collision. Hitting a layer outside
 * damagedLayers spawns sparks. Hitting a damaged layer deals 25 damage, credited to owner, to the
 * root character, pushes the hit body away and spawns a hit effect in that character's color.
 * Effects spawn only when the effects setting is on.
 */
using UnityEngine;

public class Repulsor : MonoBehaviour {
	public LayerMask damagedLayers;

    public GameObject explode;

    bool isUsed;
	
	public Nickname owner;

    private Quaternion lastRotation;

	private void Update()
    {
        // Cached each frame so the hit effect uses the rotation from the last Update.
        lastRotation = transform.rotation;
    }

	private void OnCollisionEnter2D(Collision2D collision) {
		// Layer mask test: for layer 8 the bit is 1 << 8 = 256, and a zero result means the layer
		// is not in the mask.
		if (((1 << collision.gameObject.layer) & damagedLayers) == 0) {
			if (GameSettings.Instance.effects) {
				GameObject sparks = PoolManager.SpawnObject(Resources.Load<GameObject>("Effects/Sparks"));
				sparks.transform.position = collision.contacts[0].point;
				sparks.transform.rotation = Quaternion.LookRotation(collision.contacts[0].point,
					collision.contacts[0].normal);
                sparks.transform.rotation *= Quaternion.Euler(180f, 0f, 0f);
			}
		} else {
			var hitPlayer = collision.gameObject.transform.root;
			hitPlayer.GetComponent<CharacterParams>().Damage(25, owner);

			var direction = collision.transform.position - transform.position;

			// The direction is not normalized, so the push grows with the distance between the two
			// centers.
			collision.gameObject.GetComponent<Rigidbody2D>().AddForce(direction * 10000f);
			if (GameSettings.Instance.effects) {
				GameObject playerHit = PoolManager.SpawnObject(Resources.Load<GameObject>("Effects/PlayerHit"));
				playerHit.transform.position = collision.contacts[0].point;
				playerHit.transform.rotation = Quaternion.Euler(-lastRotation.eulerAngles.z, 90f, 0f);
				var main = playerHit.GetComponent<ParticleSystem>().main;
				main.startColor = hitPlayer.GetComponent<CharacterColor>().characterColor;
			}
		}
		PoolManager.ReleaseObject(gameObject);
    }
}
