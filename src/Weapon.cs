/*
 * Base state shared by concrete weapons: pick-up and shooting flags, holding offset, owner and
 * pick-up trigger object, with OnTrigger and DropWeapon as empty hooks to override.
 */
using UnityEngine;

public class Weapon : MonoBehaviour {

    public Vector3 offset;

    public bool used;
    public bool allowPickUp = true;
    public bool allowShoot;

    public GameObject pickUpTrigger;
    public WeaponType weaponType = WeaponType.None;

    public GameObject owner;
	public CharacterWeapons ownerWeapons;

	public virtual void OnTrigger(GameObject player) {
		
    }

    public virtual void DropWeapon() {
    }

    public enum WeaponType
    {
        Pistol,
        Stick,
        Katana,
        AK47,
        None,
        WaterGun,
        Wood,
        Pan
    }
}
