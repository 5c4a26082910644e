/*
 * Holds the shared state for networked weapons; WeaponSelected does nothing here, and subclasses
 * override it to handle pickup.
 */
using UnityEngine;

public class MPWeapon : Photon.MonoBehaviour
{
    public Vector3 offset;
    public bool isUsed;
    public bool allowShoot;
    public GameObject pickUpTrigger;

    public PhotonView owner;

    public Rigidbody2D rb;

    public virtual void WeaponSelected(PhotonView player)
    {

    }

}
