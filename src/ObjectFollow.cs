/*
 * Smoothly follows a target object, starting at the target's position.
 */
using UnityEngine;

public class ObjectFollow : MonoBehaviour
{
    [SerializeField] private GameObject target;

    private void Awake()
    {
        transform.position = target.transform.position;
    }

    private void FixedUpdate()
    {
        // Each step covers fixedDeltaTime*30 of the gap, which is 60 percent with a 0.02 s step.
        transform.position = Vector3.Lerp(transform.position, target.transform.position, Time.fixedDeltaTime * 30.0f);
    }
}
