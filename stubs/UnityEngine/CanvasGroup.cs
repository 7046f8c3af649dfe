// Stand-in for the Unity engine: CanvasGroup, the fade of a UI subtree (the alpha is kept; content
// sets it as m_Alpha).
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;

        public float alpha { get { return m_Alpha; } set { m_Alpha = value; } }
    }
}
