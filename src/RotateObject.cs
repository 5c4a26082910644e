/*
 * Spins the object about z each frame; timeScale 0 stops the spin.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour
{
    [SerializeField] private float speed = 5f;

    private void Update()
    {
        transform.Rotate(new Vector3(0, 0, speed * Time.timeScale));
    }
}
