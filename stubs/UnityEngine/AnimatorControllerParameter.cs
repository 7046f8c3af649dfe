// Stand-in for the Unity engine: AnimatorControllerParameter, a parameter an animator controller declares.
namespace UnityEngine
{
    public class AnimatorControllerParameter
    {
        public string name { get; set; }

        public int nameHash { get { return Animator.StringToHash(name); } }

        public AnimatorControllerParameterType type { get; set; }
    }
}
