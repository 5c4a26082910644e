/*
 * Turns off collisions between every pair of colliders on this object and its children that exist
 * at Start, so a body's own parts pass through each other.
 */
using UnityEngine;

public class SelfCollision : MonoBehaviour
{
    private void Start()
    {
        Collider2D[] colls = GetComponentsInChildren<Collider2D>();
        foreach(Collider2D collA in colls)
        {
            foreach (Collider2D collB in colls)
            {
                Physics2D.IgnoreCollision(collA, collB);
            }
        }
    }
}
