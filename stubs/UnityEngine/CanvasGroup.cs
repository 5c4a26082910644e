// Stand-in for the Unity engine (UnityEngine.CanvasGroup): group alpha, interactable and raycast blocking
// of a UI subtree. Written from the calls in src/.
namespace UnityEngine
{
    /// <summary>Fades and gates a UI subtree; Engine.Click and Engine.Show respect it.</summary>
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }
}
