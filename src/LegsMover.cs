/*
 * Caches the leg's own Rigidbody2D and the CharacterController found on its root object when it
 * wakes.
 */
using UnityEngine;

public class LegsMover : MonoBehaviour
{
	private Rigidbody2D rb;

	private CharacterController characterController;

	private float timera;

	private bool timerASwap;

	private void Awake()
	{
		rb = GetComponent<Rigidbody2D>();
		characterController = transform.root.GetComponent<CharacterController>();
	}

    // Update is called once per frame
    void Update()
    {
        
    }
}
