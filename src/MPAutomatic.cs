/*
 * A networked automatic gun: the master client simulates its body and spawns bullets, while other
 * clients keep it kinematic and ease it toward the position and rotation streamed in
 * OnPhotonSerializeView. The master's pickup trigger calls WeaponSelected, which attaches the gun
 * to the picker's upper right hand and sends an RPC so the other clients attach it too. Once
 * attached, FixedUpdate fires on a fixed unscaled interval.
 */
using UnityEngine;

public class MPAutomatic : MPWeapon
{
    public int bullets;
    public float shootingSpeed;
    public float recoil;
    public float bulletSpeed;
    public Transform shootingPos;

	public float rot;
	public Vector2 pos = Vector2.zero;

    private float timerToShoot;
    private float timerToPickUp;
    private Rigidbody2D parentRb;
    [SerializeField] private ParticleSystem shootEffect;

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        if (!PhotonNetwork.isMasterClient)
        {

            rb.isKinematic = true;
        }
    }

	private void FixedUpdate()
	{
		if (allowShoot)
		{
			// Unscaled time keeps the fire rate independent of the time scale. Example:
			// shootingSpeed 0.2 with a 0.02 step fires every tenth step.
			timerToShoot += Time.fixedUnscaledDeltaTime;
			if (timerToShoot >= shootingSpeed && allowShoot)
			{
				timerToShoot = 0;
                // Only the master spawns the networked bullet; every client plays the muzzle
                // effect locally.
                if (PhotonNetwork.isMasterClient)
                {
				    Shoot();
                }
                if (shootEffect != null)
                {
					shootEffect.Play();				
                }
				
			}
		}
	}

	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting)
		{
			// Send and receive order must match: position first, then rotation.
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
			// Each frame closes a share of the gap equal to deltaTime times 15, about a quarter at
			// 60 frames per second.
			Vector3 newPos = Vector3.Lerp(rb.position, pos, Time.deltaTime * 15);
			rb.MovePosition(newPos);
			float newRot = Mathf.Lerp(rb.rotation, rot, Time.deltaTime * 15);
			rb.MoveRotation(newRot);
		}
	}

    public override void WeaponSelected(PhotonView player)
    {
        base.WeaponSelected(player);
        if (!isUsed)
        {
            pickUpTrigger.SetActive(false);
            allowShoot = true;
            owner = player;
            ParentWeapon();
            // The RPC carries the picker's view ID so the other clients can look up the owner and
            // attach the gun the same way.
            photonView.RPC("RPCWeaponSelected", PhotonTargets.All, player.viewID);
        }
    }

    public void ParentWeapon()
    {
        // The isUsed guard makes repeat calls do nothing, so a second pickup cannot move the gun.
        if (!isUsed)
        {
            isUsed = true;
            var parts = owner.transform.root.GetComponent<CharacterParts>();
            var weapons = owner.transform.root.GetComponent<MPCharacterWeapons>();
            transform.position = parts.rightHandUpper.transform.position;
            transform.rotation = parts.rightHandUpper.transform.rotation;
            // Turned a further -90 degrees about z relative to the hand; offset is then applied in
            // hand space.
            transform.rotation *= Quaternion.Euler(0, 0, -90);
            transform.SetParent(parts.rightHandUpper.transform, true);
            transform.localPosition = offset;
            GetComponent<Rigidbody2D>().isKinematic = true;
            parentRb = parts.rightHandUpper;

            isUsed = true;
            allowShoot = true;
            pickUpTrigger.SetActive(false);
            weapons.weapon = this;
            weapons.usedWeapon = true;
        }
    }

    [PunRPC]
    private void RPCWeaponSelected(int viewID)
    {
        // The master skips its own RPC because it already attached the gun in WeaponSelected.
        if (!PhotonNetwork.isMasterClient)
        {
			pickUpTrigger.SetActive(false);
			owner = PhotonView.Find(viewID);

			ParentWeapon();
        }
    }

    public void Shoot()
    {
        Vector3 difference = -transform.right * bulletSpeed;
        // Example: with transform.right at (1, 0) and a positive bulletSpeed, difference points
        // left, rotZ is 180, and the bullet spawns at 360 degrees, facing along transform.right.
        float rotZ = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;
        Debug.Log(transform.rotation);
		// MPBullet.Start reads these as speed at index 0 and owner ID at index 1, so their order
		// and types must match.
		var bullet = PhotonNetwork.Instantiate("Bullet", shootingPos.position, Quaternion.Euler(0, 0, 180 + rotZ), 0, new object[] { bulletSpeed, owner.ownerId });
        var bulletRB = bullet.GetComponent<Rigidbody2D>();
        // Keeps the bullet from colliding with the gun that fired it.
        Physics2D.IgnoreCollision(bulletRB.GetComponent<Collider2D>(), GetComponent<Collider2D>());

        GameCamera.instance.Shake(2);

        if (parentRb != null)
        {
            // Recoil pushes the hand backwards and upwards.
            parentRb.AddForce((-transform.right + Vector3.up)*recoil);
        }
    }
}
