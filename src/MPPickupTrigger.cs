/*
 * Turns a trigger touch by a living character on the masked layers into a weapon pickup. Only the
 * master client decides it, by calling WeaponSelected with the character's root PhotonView.
 */
using UnityEngine;

public class MPPickupTrigger : MonoBehaviour
{
    [SerializeField] private LayerMask triggerMask;
    [SerializeField] private MPWeapon weapon;

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (((1 << collision.gameObject.layer) & triggerMask) != 0)
        {
            var characterParams = collision.gameObject.transform.root.GetComponent<MPCharacterParams>();
            if (characterParams != null)
            {
                // A dead character is ignored; a root without MPCharacterParams is not checked and
                // still picks up.
                if (characterParams.isDeath)
                {
                    return;
                }
            }

            var photonView = collision.transform.root.GetComponent<PhotonView>();
            if (PhotonNetwork.isMasterClient)
            {
                weapon.WeaponSelected(photonView);
            }
        }
    }
}
