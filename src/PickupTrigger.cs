using UnityEngine;

public class PickupTrigger : MonoBehaviour
{
    [SerializeField] private LayerMask triggerMask;
    [SerializeField] private Weapon weapon;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(((1 << collision.gameObject.layer) & triggerMask) != 0)
        {
            CharacterParams parms = collision.gameObject.transform.root.GetComponent<CharacterParams>();
            if (parms != null && parms.isDeath) return;
            weapon.OnTrigger(collision.gameObject.transform.root.gameObject);
        }
    }
}
