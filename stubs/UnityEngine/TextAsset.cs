// Stand-in for the Unity engine: UnityEngine.TextAsset, a text file imported as an asset. Content
// gives its text in the field m_text.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        [SerializeField]
        private string m_text = "";

        public TextAsset()
        {
        }

        public TextAsset(string text)
        {
            m_text = text;
        }

        public string text { get { return m_text; } }

        public override string ToString() { return m_text; }
    }
}
