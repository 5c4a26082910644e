using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Freezes a fighter while levels change: DisablePhysics stops its controller, rigidbodies and colliders, and the
/// root glides to the point given to Move until EnablePhysics starts them again. MPPhysicsController is the online
/// twin and derives from it.
/// </summary>
public class PhysicsController : Photon.MonoBehaviour
{
    List<Rigidbody2D> rbs;
    List<Collider2D> cols;
    Vector3 movePosition;
    bool physicsState = true;

    // Parts are collected on first use, since GameController can freeze the fighters before their Awake.
    void CollectParts()
    {
        if (rbs != null) return;
        rbs = new List<Rigidbody2D>(GetComponentsInChildren<Rigidbody2D>());
        cols = new List<Collider2D>(GetComponentsInChildren<Collider2D>());
    }

    public void DisablePhysics()
    {
        CollectParts();
        GetComponent<CharacterController>().enabled = false;
        foreach (var rb in rbs)
        {
            rb.simulated = false;
            rb.velocity = Vector2.zero;
        }
        foreach (var col in cols)
        {
            col.enabled = false;
        }
        movePosition = transform.position;
        physicsState = false;
    }

    public void EnablePhysics()
    {
        CollectParts();
        GetComponent<CharacterController>().enabled = true;
        foreach (var rb in rbs)
        {
            rb.simulated = true;
        }
        foreach (var col in cols)
        {
            col.enabled = true;
        }
        physicsState = true;
    }

    public void Move(Vector3 movePos)
    {
        movePosition = movePos;
    }

    void Update()
    {
        if (!physicsState)
        {
            transform.position = Vector3.Lerp(transform.position, movePosition, Time.deltaTime * 5);
        }
    }
}
