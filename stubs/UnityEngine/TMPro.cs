// Stand-in for TextMesh Pro, the engine's text package: text components keep their text, colour,
// font and size; nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : MaskableGraphic
    {
        public string text { get; set; } = "";

        public TMP_FontAsset font { get; set; }

        public float fontSize { get; set; } = 36f;

        public TextAlignmentOptions alignment { get; set; } = TextAlignmentOptions.TopLeft;

        public float alpha
        {
            get { return color.a; }
            set { Color c = color; c.a = value; color = c; }
        }

        /// <summary>No glyphs are laid out here: a character is taken as half the font size wide.</summary>
        public float preferredWidth { get { return string.IsNullOrEmpty(text) ? 0f : text.Length * fontSize * 0.5f; } }

        /// <summary>One line of the font size.</summary>
        public float preferredHeight { get { return string.IsNullOrEmpty(text) ? 0f : fontSize; } }

        public void SetText(string sourceText) { text = sourceText; }

        public void SetText(string sourceText, bool syncTextInputBox) { text = sourceText; }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
