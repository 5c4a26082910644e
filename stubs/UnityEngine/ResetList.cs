// Stand-in for the Unity engine (UnityEngine): the statics of the leaf stand-in parts that Engine.Reset() clears.
namespace UnityEngine
{
    public static partial class Engine
    {
        /// <summary>Called by Engine.Reset().</summary>
        static void ResetLeafState()
        {
            PlayerPrefs.ResetState();
            Debug.ResetState();
            Physics2D.ResetState();
            Social.ResetState();
            Screen.ResetState();
            Application.ResetState();
            Random.ResetState();
            RenderTexture.ResetState();
        }
    }
}
