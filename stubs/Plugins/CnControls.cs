// Stand-in for the CnControls plug-in (namespace CnControls): the on-screen joystick, whose delta the host
// or a test sets. Written from the calls in src/.
using UnityEngine;

namespace CnControls
{
    /// <summary>An on-screen joystick; delta is the stick offset (each axis -1..1).</summary>
    public class SimpleJoystick : MonoBehaviour
    {
        public Vector2 delta;
    }
}
