/*
 * Props a head up by pushing it upward whenever world geometry lies within height units below it.
 */
using UnityEngine;

public class MPHeadForcer : MonoBehaviour
{
    RaycastHit2D hit;
    MPCharacterParams characterParams;
    Rigidbody2D rb;

    [SerializeField] Gradient gradient = new Gradient();
    [SerializeField] float headForce = 3000;
    [SerializeField] float height = 4;

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        // worldLayers comes from the MPCharacterParams on the root object.
        characterParams = transform.root.GetComponent<MPCharacterParams>();
    }

    void FixedUpdate()
    {

        hit = Physics2D.Raycast(transform.position, Vector2.down, height, characterParams.worldLayers);
        if (hit.collider)
        {
            // Hit distance as a fraction of height. With height 4 and ground 1 unit down this is
            // 0.25, giving 0.75 × 3000 = 2250 upward force, which fades to zero at the end of the
            // ray.
            var distance = Vector3.Distance(transform.position, hit.point) / height;
            Debug.DrawLine(transform.position, hit.point, gradient.Evaluate(distance));
            rb.AddForce(Vector3.up * ((1 - distance) * headForce));
        }
        else
        {
            Debug.DrawLine(transform.position, transform.position + Vector3.down * 10, Color.white);
        }
    }
}
