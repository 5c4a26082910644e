/*
 * Damages characters that enter this 2D trigger, on the master client only. A killer zone deals
 * 9999; otherwise it deals 40 and pushes the character upward.
 */
using UnityEngine;

public class MPKillerTrigger : MonoBehaviour
{
    [SerializeField]
    private LayerMask triggerMask;
    [SerializeField]
    private bool killer = true;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Layer test: layer 8 gives 1 << 8 = 256, which must be a bit set in triggerMask.
        if (PhotonNetwork.isMasterClient && ((1 << collision.gameObject.layer) & triggerMask) != 0)
        {
            if (killer)
            {
                // Damage goes to the MPCharacterParams on the collider's root object, so hits on
                // child colliders count too.
                collision.transform.root.gameObject.GetComponent<MPCharacterParams>().Damage(9999, 228);
            }
            else
            {
                collision.transform.root.gameObject.GetComponent<MPCharacterParams>().Damage(40, 228);

                var rb = collision.gameObject.GetComponent<Rigidbody2D>();
                if (rb != null)
                {
                    rb.AddForce(Vector2.up * 1500f);
                }
            }
        }
    }

}
