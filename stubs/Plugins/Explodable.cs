// Stand-in for the Explodable plug-in (global namespace): breaks a sprite object into physics fragments.
// Here the fragments are plain child objects. Written from the calls in src/.
using System.Collections.Generic;
using UnityEngine;

/// <summary>fragmentInEditor makes the fragments once; explode frees them and hides the object.</summary>
public class Explodable : MonoBehaviour
{
    private const int FragmentCount = 4;

    public List<GameObject> fragments = new List<GameObject>();

    /// <summary>Creates (once) inactive children "NAME piece N", each with a Rigidbody2D and a BoxCollider2D.</summary>
    public void fragmentInEditor()
    {
        fragments.RemoveAll(f => f == null);
        if (fragments.Count > 0)
        {
            return;
        }
        for (int i = 0; i < FragmentCount; i++)
        {
            var piece = new GameObject(gameObject.name + " piece " + i);
            piece.SetActive(false);
            piece.transform.SetParent(transform, false);
            piece.transform.localPosition = new Vector3((i % 2) * 0.5f - 0.25f, (i / 2) * 0.5f - 0.25f, 0f);
            piece.AddComponent<Rigidbody2D>();
            piece.AddComponent<BoxCollider2D>();
            fragments.Add(piece);
        }
    }

    /// <summary>Turns the fragments into active root objects at their world positions and deactivates this object.</summary>
    public void explode()
    {
        foreach (var piece in fragments)
        {
            if (piece == null)
            {
                continue;
            }
            piece.transform.SetParent(null, true);
            piece.SetActive(true);
        }
        gameObject.SetActive(false);
    }
}
