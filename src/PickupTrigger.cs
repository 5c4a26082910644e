/*
 * Forwards a trigger entry from a masked layer to its weapon as a pickup attempt by the entering
 * object's root.
 */
using UnityEngine;

public class PickupTrigger : MonoBehaviour
{
    [SerializeField] private LayerMask triggerMask;
    [SerializeField] private Weapon weapon;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(((1 << collision.gameObject.layer) & triggerMask) != 0)
        {
            CharacterParams characterParams = collision.gameObject.transform.root.GetComponent<CharacterParams>();
            // Dead characters are ignored; a root without CharacterParams is still forwarded.
            if (characterParams != null && characterParams.isDeath) return;
            weapon.OnTrigger(collision.gameObject.transform.root.gameObject);
        }
    }
}
