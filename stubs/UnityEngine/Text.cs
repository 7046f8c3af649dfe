// Stand-in for the Unity engine: UnityEngine.UI.Text, the legacy UI text; it keeps its text.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";

        public int fontSize { get; set; } = 14;
    }
}
