/*
 * Rocket that explodes on any collision: it shakes the camera, returns itself to the pool and
 * spawns an explosion. Within radius 5 it then shatters Explodable objects, damages each character
 * once and pushes pieces outward.
 */
using System.Collections.Generic;
using UnityEngine;

public class Rocket : MonoBehaviour {
	public LayerMask damagedLayers;
	public Nickname owner;
	
	void OnCollisionEnter2D (Collision2D collision) {
        GameCamera.instance.Shake(20f);
		PoolManager.ReleaseObject (gameObject);
		Collider2D[] colls = Physics2D.OverlapCircleAll (transform.position, 5);
		// A character has several colliders, so the set lets each root's CharacterParams take 10
		// damage only once per blast.
		var damaged = new HashSet<CharacterParams> ();
		
		GameObject boom = PoolManager.SpawnObject (Resources.Load<GameObject> ("Effects/Explosion"));
		boom.transform.position = transform.position;

		foreach (var c in colls) {
			var explodable = c.gameObject.GetComponent<Explodable> ();
			if (explodable != null) {
				explodable.fragmentInEditor ();
				explodable.explode ();
			}
			var root = c.gameObject.transform.root;
			var characterParams = root.GetComponent<CharacterParams> ();
			if (characterParams != null && damaged.Add (characterParams)) {
				characterParams.Damage(10,owner);
				GameObject playerHit = PoolManager.SpawnObject (Resources.Load<GameObject>("Effects/PlayerHit"));
				playerHit.transform.position = c.transform.position;

				var main = playerHit.GetComponent<ParticleSystem>().main;
				main.startColor = root.GetComponent<CharacterColor> ().characterColor;
			}
		}
		
		// Queried again after the shattering pass; colliders whose name contains piece get an
		// explosion force.
		colls = Physics2D.OverlapCircleAll (transform.position, 5);
		foreach (var c in colls) {
			if (c.name.Contains ("piece")) {
				var rb=c.GetComponent<Rigidbody2D>();
				rb.AddExplosionForce (5000f, transform.position, 5f);
			}
		}
	}
}
