/*
 * Weapon that, while held, fires a pooled rocket every shootingSpeed seconds of unscaled physics
 * time. OnTrigger attaches it to a picking character's upper right arm, marks it used and
 * registers it in that character's CharacterWeapons. DropWeapon reverses this, flings it and
 * parents it to the current level. When allowPickUp is false, FixedUpdate restores it and the
 * pick-up trigger after 2 seconds.
 */
using UnityEngine;

public class RocketLauncher : Weapon {

	public int bullets;
	public float shootingSpeed;
	public float recoil;
	public float bulletSpeed;
	public Transform shootingPos;
	private float timerToShoot;
	private float timerToPickUp;

	private Rigidbody2D parentRb;
	[SerializeField] private ParticleSystem shootEffect;

	private void FixedUpdate() {
		if (!allowPickUp) {
			timerToPickUp += Time.fixedUnscaledDeltaTime;
			if (timerToPickUp > 2f) {
				pickUpTrigger.SetActive (true);
				allowPickUp = true;
                }
		}
		// Unscaled time keeps the fire rate independent of time scale; the timer also runs while
		// the launcher is not held, so one just picked up can fire on its first step.
		timerToShoot += Time.fixedUnscaledDeltaTime;

		if (timerToShoot >= shootingSpeed && allowShoot) {
			timerToShoot = 0f;
			Shoot ();
		}
	}
	
	public void Shoot ()
	{
		if (shootEffect != null)
		{
			shootEffect.Play();
		}
		GameObject bullet= PoolManager.SpawnObject (Resources.Load<GameObject> ("Weapons/Rocket"));
		bullet.transform.position = shootingPos.position;
		bullet.GetComponent<Rocket> ().owner = owner.GetComponent<Nickname>();
		Rigidbody2D rigid = bullet.GetComponent<Rigidbody2D> ();
		
		Physics2D.IgnoreCollision (rigid.GetComponent<Collider2D> (), GetComponent<Collider2D> ());
		// A negative x scale means the weapon is mirrored, so the rocket goes along -right; recoil
		// pushes the holding arm the opposite way to the shot.
		if (transform.localScale.x > 0) {
			rigid.AddForce (transform.right * bulletSpeed);
		} else {
			rigid.AddForce (-transform.right * bulletSpeed);
		}

		GameCamera.instance.Shake (2f);
		if (parentRb != null) {
			parentRb.AddForce ((transform.localScale.x > 0 ? -transform.right : transform.right) * recoil);
		}
		
		Vector3 diff = bullet.transform.position - transform.right * bulletSpeed;
		float rot = Mathf.Atan2 (diff.y, diff.x) * Mathf.Rad2Deg;
		
		Debug.Log(transform.rotation);
		rigid.transform.rotation = transform.rotation;
	}

	public override void OnTrigger (GameObject player)
	{
		base.OnTrigger (player);
		// Pick-up needs an unused, pickable launcher and a character not already holding a weapon.
		if (!used && allowPickUp) {
			if (player.transform.root.GetComponent<CharacterWeapons> ().usedWeapon) {
				return;
			}
			owner = player;
			var parts = owner.transform.root.GetComponent<CharacterParts> ();
			var weaponCont = owner.transform.root.GetComponent<CharacterWeapons> ();
			transform.position = parts.rightHandUpper.transform.position;
			transform.rotation = parts.rightHandUpper.transform.rotation;
			// Turned -90 degrees around z from the arm's rotation, then placed at offset in the
			// arm's local space.
			transform.rotation *= Quaternion.Euler (0f, 0f, -90f);
			transform.SetParent (parts.rightHandUpper.transform, true);
			transform.localPosition = offset;
			// Kinematic so physics no longer moves it apart from the arm.
			GetComponent<Rigidbody2D> ().isKinematic = true;
			parentRb = parts.rightHandUpper;
			used = true;
			allowShoot = true;
			pickUpTrigger.SetActive (false);
			weaponCont.weapon = this;
			weaponCont.usedWeapon = true;
		}
	}

	[ContextMenu("Drop")]
	public override void DropWeapon ()
	{
		GetComponent<Rigidbody2D> ().isKinematic = false;
		transform.SetParent (null);
		GetComponent<Rigidbody2D> ().AddForce (Vector2.up * 7000f);
		GetComponent<Rigidbody2D> ().AddTorque (5000f);
		// Owner stays set after dropping; only the character's weapon slot is cleared.
		CharacterWeapons charComp = owner.transform.root.GetComponent<CharacterWeapons> ();
		charComp.weapon = null;
		charComp.usedWeapon = false;
		allowPickUp = true;
		used = false;
		allowShoot = false;
		pickUpTrigger.SetActive (true);
		gameObject.layer = LayerMask.NameToLayer ("Weapon");
		// Parented to the current level with its world position kept, after the upward force and
		// spin are applied.
		transform.SetParent (LevelChanger.instance.currentLevel.transform, true);
	}
}
