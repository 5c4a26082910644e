/*
 * Gives a sprite body part rounded ends. On Awake it spawns two Rounded_Part instances, one a
 * quarter of the part's height above its center and one below. Both are colored like the part and
 * parented to it.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class PartRounder : MonoBehaviour
{
    internal GameObject upper;
    internal GameObject lower;

    internal SpriteRenderer upperSprite;
    internal SpriteRenderer lowerSprite;

    public bool upperCollision = true;
    public bool lowerCollision = true;

    private void Awake()
    {
        // Rotation is zeroed while the caps are placed along world up and restored at the end, so
        // as children the caps end up along the part's own axis.
        Vector3 currentPartEuler = transform.eulerAngles;
        transform.eulerAngles = Vector3.zero;
        Color color = GetComponent<SpriteRenderer>().color;

        upper = (GameObject)GameObject.Instantiate(Resources.Load("Rounded_Part"));
        // Caps are scaled evenly by the part's width: scale (0.5, 2) gives caps of size 0.5 placed
        // at plus and minus 0.5.
        upper.transform.localScale = new Vector3(transform.localScale.x, transform.localScale.x, transform.localScale.x);
        upper.transform.position = transform.position + Vector3.up * (transform.localScale.y /4);
        upper.transform.SetParent(transform);

        upperSprite = upper.GetComponent<SpriteRenderer>();
        upperSprite.color = color;

        // A cap never collides with its own part; upperCollision can also turn off the cap's
        // circle collider.
        Physics2D.IgnoreCollision(upper.GetComponent<Collider2D>(), GetComponent<Collider2D>());
        if(!upperCollision) upper.GetComponent<CircleCollider2D>().enabled = false;


        lower = (GameObject)GameObject.Instantiate(Resources.Load("Rounded_Part"));
        lower.transform.localScale = new Vector3(transform.localScale.x, transform.localScale.x, transform.localScale.x);
        lower.transform.position = transform.position - Vector3.up * (transform.localScale.y / 4);
        lower.transform.SetParent(transform);

        lowerSprite = lower.GetComponent<SpriteRenderer>();
        lowerSprite.color = color;
        Physics2D.IgnoreCollision(lower.GetComponent<Collider2D>(), GetComponent<Collider2D>());
        if (!lowerCollision) lower.GetComponent<CircleCollider2D>().enabled = false;

        transform.eulerAngles = currentPartEuler;
    }
}
