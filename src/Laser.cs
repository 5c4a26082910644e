/*
 * Stretches the object along its right axis so it reaches the first collider hit by a ray.
 */
using UnityEngine;

public class Laser : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        RaycastHit2D hit = Physics2D.Raycast(transform.position, transform.right, 1e10f);
        if (hit.collider)
        {
            // A hit 4 units away sets the x scale to 4; with no hit the beam gets a fixed long
            // length.
            float dist = Vector3.Distance(transform.position, hit.point);
            transform.localScale = new Vector3(dist, 0.01f, 0.01f);
        }
        else
        {
            transform.localScale = new Vector3(100000, 0.01f, 0.01f);
        }
    }
}
