/*
 * Draws one gizmo shape at a point after setting the shared Gizmos color; size is the cube's edge
 * and the sphere's diameter.
 */
using UnityEngine;

namespace ExitGames.Client.GUI
{
    public class GizmoTypeDrawer
    {
        public static void Draw(Vector3 center, GizmoType type, Color color, float size)
        {
            Gizmos.color = color;
            switch (type)
            {
                case GizmoType.Cube:
                    Gizmos.DrawCube(center, Vector3.one * size);
                    break;

                case GizmoType.Sphere:
                    // Halving turns size into a radius, so size 2 gives a sphere 2 units across,
                    // as wide as the cube of size 2. Any other type draws nothing but still
                    // changes Gizmos.color.
                    Gizmos.DrawSphere(center, size * 0.5f);
                    break;

                case GizmoType.WireCube:
                    Gizmos.DrawWireCube(center, Vector3.one * size);
                    break;

                case GizmoType.WireSphere:
                    Gizmos.DrawWireSphere(center, size * 0.5f);
                    break;
            }
        }
    }
}
