// Stand-in for the Unity engine: UnityEngine.LODGroup, switches between the detail levels of its children.
namespace UnityEngine
{
    public class LODGroup : Component
    {
        public bool enabled { get; set; } = true;

        public int lodCount { get { return transform.childCount; } }
    }
}
