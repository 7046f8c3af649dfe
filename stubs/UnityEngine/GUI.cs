// Stand-in for the Unity engine: UnityEngine.GUI, immediate-mode drawing from OnGUI. Nothing is
// drawn; labels are kept for the frame so a host or test can read what was shown.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        static readonly List<KeyValuePair<Rect, string>> s_labels = new List<KeyValuePair<Rect, string>>();

        /// <summary>The tint of what is drawn next.</summary>
        public static Color color { get; set; } = Color.white;

        public static void Label(Rect position, string text)
        {
            s_labels.Add(new KeyValuePair<Rect, string>(position, text));
        }

        /// <summary>The labels drawn during this frame's OnGUI calls.</summary>
        public static IList<KeyValuePair<Rect, string>> LabelsThisFrame { get { return s_labels; } }

        internal static void BeginFrame()
        {
            s_labels.Clear();
        }
    }
}
