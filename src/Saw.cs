/*
 * Forces the attached 2D rigidbody to a fixed angular velocity every physics step.
 */
using UnityEngine;

public class Saw : MonoBehaviour
{
    Rigidbody2D rb;

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {
        rb.angularVelocity = 20000;
    }
}
