/*
 * Trigger zone that damages characters whose entering collider is on a masked layer. A killing
 * zone deals a huge amount of damage; otherwise it deals 40 damage and gives an upward push.
 */
using UnityEngine;

public class KillerTrigger : MonoBehaviour
{
    [SerializeField] private LayerMask triggerMask;
    [SerializeField] private bool killer = true;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(((1 << collision.gameObject.layer) & triggerMask) != 0)
        {
            if (killer)
            {
                // The damage is far above normal health values, and no killer is credited.
                collision.transform.root.gameObject.GetComponent<CharacterParams>().Damage(999999999, null);
                
            }
            else
            {
                collision.transform.root.gameObject.GetComponent<CharacterParams>().Damage(40, null);
                // The push goes to the entering part's own body, if it has one.
                Rigidbody2D rb = collision.gameObject.GetComponent<Rigidbody2D>();
                if(rb != null)
                {
                    rb.AddForce(Vector2.up * 1500);
                }
            }
        }
    }
}
