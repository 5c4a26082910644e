/*
 * A local rocket launcher built on Weapon. Touching it attaches it to a character's upper right
 * hand if that character holds no weapon; FixedUpdate then launches pooled rockets on a fixed
 * interval. Launch direction and recoil follow the sign of the launcher's x scale, and DropWeapon
 * throws the launcher free and returns it to the current level.
 */
using UnityEngine;

public class MPRocketLauncher : Weapon
{
    public int bullets;
    public float shootingSpeed;
    public float recoil;
    public float bulletSpeed;
    public Transform shootingPos;

    private float timerToShoot;
    private float timerToPickUp;
    private Rigidbody2D parentRb;
    [SerializeField] private ParticleSystem shootEffect;

	private void FixedUpdate()
    {
        // While pickup is locked, two unscaled seconds must pass before the trigger is re-enabled.
        if (!allowPickUp)
        {
			timerToPickUp += Time.fixedUnscaledDeltaTime;
			if (timerToPickUp > 2)
			{
				pickUpTrigger.SetActive(true);
				allowPickUp = true;
			}
        }
		// The timer runs even when shooting is off and resets only on a shot, so a launcher that
		// sat idle longer than shootingSpeed fires on the first step after allowShoot turns on.
		timerToShoot += Time.fixedUnscaledDeltaTime;
		if (timerToShoot >= shootingSpeed && allowShoot)
		{
			timerToShoot = 0;
			Shoot();
		}
    }

	public void Shoot()
	{
		if (shootEffect != null)
		{
			shootEffect.Play();
		}
		var rocket = PoolManager.SpawnObject((GameObject)Resources.Load("Weapons/Rocket"));
		rocket.transform.position = shootingPos.position;
		// The rocket's Rocket component is given the owner's Nickname.
		rocket.GetComponent<Rocket>().owner = owner.GetComponent<Nickname>();

		var rocketRB = rocket.GetComponent<Rigidbody2D>();
		Physics2D.IgnoreCollision(rocketRB.GetComponent<Collider2D>(), GetComponent<Collider2D>());

		// A negative x scale means the launcher is mirrored, so the rocket is pushed along
		// -transform.right.
		if (transform.localScale.x > 0)
		{
			rocketRB.AddForce(transform.right * bulletSpeed);
		}
		else
		{
			rocketRB.AddForce(-transform.right * bulletSpeed);
		}

		GameCamera.instance.Shake(2);

		if (parentRb != null)
		{
			// Recoil always points opposite to the launch direction.
			parentRb.AddForce((transform.localScale.x > 0 ? -transform.right : transform.right) * recoil);
		}
		Debug.Log(transform.rotation);
		rocketRB.transform.rotation = transform.rotation;
	}

	public override void OnTrigger(GameObject player)
	{
		base.OnTrigger(player);
		if (!used && allowPickUp)
		{
			// A character that already holds a weapon cannot take this one.
			if (player.transform.root.GetComponent<CharacterWeapons>().usedWeapon)
			{
				return;
			}
			owner = player;
			var parts = owner.transform.root.GetComponent<CharacterParts>();
			var weapons = owner.transform.root.GetComponent<CharacterWeapons>();
			transform.position = parts.rightHandUpper.transform.position;
			transform.rotation = parts.rightHandUpper.transform.rotation;
			transform.rotation *= Quaternion.Euler(0, 0, -90);
			transform.SetParent(parts.rightHandUpper.transform, true);
			transform.localPosition = offset;
			GetComponent<Rigidbody2D>().isKinematic = true;
			parentRb = parts.rightHandUpper;

			used = true;
			allowShoot = true;
			pickUpTrigger.SetActive(false);
			weapons.weapon = this;
			weapons.usedWeapon = true;
		}
	}

	[ContextMenu("Drop")]
	public override void DropWeapon()
	{
		GetComponent<Rigidbody2D>().isKinematic = false;
		transform.SetParent(null);
		// Once free of the hand, the launcher is thrown upward and set spinning.
		GetComponent<Rigidbody2D>().AddForce(Vector2.up * 7000);
		GetComponent<Rigidbody2D>().AddTorque(5000);

		var weapons = owner.transform.root.GetComponent<CharacterWeapons>();
		weapons.weapon = null;
		weapons.usedWeapon = false;

		allowPickUp = true;
		used = false;
		allowShoot = false;
		pickUpTrigger.SetActive(true);
		// Back on the Weapon layer and under the current level, with pickup allowed at once.
		gameObject.layer = LayerMask.NameToLayer("Weapon");
		transform.SetParent(LevelChanger.instance.currentLevel.transform, true);
	}
}
