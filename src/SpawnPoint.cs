/*
 * Draws a white wire box gizmo at the spawn point's position. ExecuteInEditMode makes Awake set
 * its size in the editor too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SpawnPoint : MonoBehaviour
{
	Vector3 size;

    private void Awake()
    {
		size = new Vector3(4.5f, 4.9f, 1f);
	}

    public void OnDrawGizmos()
	{
		Gizmos.color = Color.white;
		Gizmos.DrawWireCube(transform.position, size);
	}

	
}
