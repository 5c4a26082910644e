/*
 * Automatic weapon that fires on its own at a fixed interval whenever its holder allows shooting.
 * OnTrigger attaches it to a character's right upper hand and registers it in that character's
 * CharacterWeapons. Update then copies allowShoot from there each frame, and FixedUpdate calls
 * Shoot each time the interval has passed. DropWeapon undoes the attachment, throws the weapon
 * upward and puts it back under the current level.
 */
using UnityEngine;

public class Automatic : Weapon
{
    public int bullets;

    /// <summary>
    /// Seconds between shots, counted in unscaled fixed time: 0.25 gives at most four shots a
    /// second, and there is never more than one shot per fixed step.
    /// </summary>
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
        // While pickup is blocked, unscaled time is counted, and the pickup trigger comes back
        // once more than 2 seconds have passed.
        if(!allowPickUp)
        {
            timerToPickUp += Time.fixedUnscaledDeltaTime;
            if(timerToPickUp > 2)
            {
                pickUpTrigger.SetActive(true);
                allowPickUp = true;
            }
        }
        // The timer keeps running while shooting is off, so if the interval has already passed,
        // the first shot comes on the next fixed step after allowShoot turns true.
        timerToShoot += Time.fixedUnscaledDeltaTime;
        if(timerToShoot >= shootingSpeed && allowShoot)
        {
            timerToShoot = 0;
            Shoot();
        }
    }
    public void Shoot()
    {
       
        if (shootEffect != null) shootEffect.Play();

        GameObject bullet = PoolManager.SpawnObject(Resources.Load("SingleWeapons/Bullet") as GameObject);
        bullet.transform.position = shootingPos.position;
        // The bullet carries the holder's Nickname, so Bullet can pass it to Damage as the
        // shooter.
        bullet.GetComponent<Bullet>().owner = owner.GetComponent<Nickname>();
        Rigidbody2D bulletRb = bullet.GetComponent<Rigidbody2D>();
        Physics2D.IgnoreCollision(bulletRb.GetComponent<Collider2D>(), GetComponent<Collider2D>());
        // A negative x scale marks a mirrored weapon, which fires along -right instead of right.
        if (transform.localScale.x > 0)
        {
            bulletRb.AddForce(transform.right * bulletSpeed);
        }
        else
        {
            bulletRb.AddForce(-transform.right * bulletSpeed);
        }

        if (parentRb != null)
        {
            // Recoil pushes the hand back against the shot and upward: facing right with right =
            // (1,0), the force is (-1,1) * recoil.
            parentRb.AddForce(((transform.localScale.x > 0 ? -transform.right : transform.right) + Vector3.up) * recoil);
        }
        Vector3 dir = bullet.transform.position - transform.right * bulletSpeed;
        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        Debug.Log(transform.rotation);
        // Bullet records this rotation in its Update and uses it to orient its hit effect.
        bulletRb.transform.rotation = transform.rotation;
    }

    private void Update()
    {
        if (ownerWeapons != null) allowShoot = ownerWeapons.allowShoot;
    }

    public override void OnTrigger(GameObject player)
    {
        base.OnTrigger(player);
        if (!used && allowPickUp)
        {
            // A character that already holds a weapon does not take this one.
            if(player.transform.root.GetComponent<CharacterWeapons>().usedWeapon)
            {
                return;
            }
            owner = player;
            CharacterParts playerParts = owner.transform.root.GetComponent<CharacterParts>();
            CharacterWeapons charWeapons = owner.transform.root.GetComponent<CharacterWeapons>();
            transform.position = playerParts.rightHandUpper.transform.position;
            transform.rotation = playerParts.rightHandUpper.transform.rotation;
            // The weapon is turned a quarter turn clockwise from the hand's rotation and then
            // parented keeping that world pose; its local position is then replaced by offset.
            transform.rotation *= Quaternion.Euler(0, 0, -90);
            transform.SetParent(playerParts.rightHandUpper.transform, true);
            transform.localPosition = offset;
            // Kinematic so that the hand carries the weapon instead of gravity and collisions
            // moving it.
            GetComponent<Rigidbody2D>().isKinematic = true;
            parentRb = playerParts.rightHandUpper;
            used = true;
            pickUpTrigger.SetActive(false);
            ownerWeapons = owner.transform.root.GetComponent<CharacterWeapons>();
            charWeapons.weapon = this;
            charWeapons.usedWeapon = true;
        }
    }
    [ContextMenu("Drop")]
    public override void DropWeapon()
    {
        GetComponent<Rigidbody2D>().isKinematic = false;
        transform.SetParent(null);
        // A strong upward push and a spin throw the weapon clear of the character.
        GetComponent<Rigidbody2D>().AddForce(Vector2.up * 7000);
        GetComponent<Rigidbody2D>().AddTorque(5000);
        // Expects owner to be set, as OnTrigger does. The owner's CharacterWeapons is cleared so
        // that character can pick up again.
        CharacterWeapons charWeapons = owner.transform.root.GetComponent<CharacterWeapons>();
        charWeapons.weapon = null;
        charWeapons.usedWeapon = false;
        allowPickUp = true;
        used = false;
        allowShoot = false;
        ownerWeapons = null;
        pickUpTrigger.SetActive(true);
        gameObject.layer = LayerMask.NameToLayer("Weapon");
        transform.SetParent(LevelChanger.instance.currentLevel.transform, true);
    }
}
