// Stand-in for the Unity engine: Canvas, the root of a UI tree (nothing is drawn; values stored).
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public float scaleFactor { get; set; } = 1f;
    }
}
