/*
 * Each physics step, copies its flags into the Animator and pulls the IK rigidbody so that a point
 * half a unit along its up axis moves toward this transform, with force growing with distance.
 */
using UnityEngine;

public class StickIKHand : MonoBehaviour
{
    [SerializeField] private Rigidbody2D ikHand;
    [SerializeField] private float power;

    [SerializeField] private bool inverse;

    private Vector3 dir;

    [SerializeField] private float dampenForce;

    public bool actived = true;

    Animator anim;

    public bool attack;
    public bool inJump, walking, mirror;

    public bool isLeg;

    void Awake()
    {
        anim = GetComponent<Animator>();

        // Gives each instance a random Offset value in the range 0 to 1.
        anim.SetFloat("Offset", Random.Range(0f, 1f));
    }

    void FixedUpdate()
    {
        if (!isLeg)
        {
            anim.SetBool("Attack", attack);
        }
        else
        {
            anim.SetBool("InJump", inJump);
            anim.SetBool("Walking", walking);
            anim.SetBool("Mirror", mirror);
        }

        Vector3 handEnd = Vector3.zero;

        if (inverse)
            handEnd = ikHand.transform.position + ikHand.transform.up / 2f;
        else
            handEnd = ikHand.transform.position - ikHand.transform.up / 2f;

        // Points from the hand end toward this transform; e.g. power 10 at distance 4 gives a
        // force of 20.
        dir = -(handEnd - transform.position).normalized;

        float dist = Vector3.Distance(handEnd, transform.position);

        if (actived)
            ikHand.AddForce(dir * power * (dist / 2f));
    }
}
