// Stand-in for the Unity engine: UnityEngine.Avatar, the bone mapping an Animator uses.
namespace UnityEngine
{
    public class Avatar : Object, IArtAsset
    {
        public bool isValid { get { return true; } }
        public bool isHuman { get; set; }
    }
}
