/*
 * Each physics step casts a ray down from this object, up to height long, against the root
 * character's world layers; a hit sets inGround and pushes upward harder the closer the ground is.
 */
using UnityEngine;

public class HeadForcer : MonoBehaviour
{
    [SerializeField]
    Gradient gradient = new Gradient();
    RaycastHit2D hit;
    CharacterParams characterParams;
    [SerializeField]
    float headForce = 3000f;
    [SerializeField]
    float height = 4f;

    Rigidbody2D rb;

    public bool inGround = false;

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        characterParams = transform.root.GetComponent<CharacterParams>();
    }

    void FixedUpdate()
    {
        hit = Physics2D.Raycast(transform.position, Vector2.down, height, characterParams.worldLayers);

        if (hit.collider)
        {
            inGround = true;
            // Distance is a fraction of the ray length: height 4 and ground 1 unit below give
            // 0.25, so the force is 0.75 × 3000 = 2250.
            float distance = Vector3.Distance(transform.position, hit.point) / height;
            Debug.DrawLine(transform.position, hit.point, gradient.Evaluate(distance));
            rb.AddForce(Vector3.up * ( (1-distance) * headForce));
        }
        else
        {
            inGround = false;
            Debug.DrawLine(transform.position, transform.position + (Vector3.down * 10), Color.white);
        }
    }
}
