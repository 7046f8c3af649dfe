// Stand-in for the Unity engine: CanvasGroup, the fade of a UI subtree (the alpha is kept).
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }
}
