// Stand-in for the Unity engine: UnityEngine.UI.Image, a sprite drawn in the UI; the sprite and
// fill are kept.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        float m_fill_amount = 1f;

        public Sprite sprite { get; set; }

        public float fillAmount
        {
            get { return m_fill_amount; }
            set { m_fill_amount = Mathf.Clamp01(value); }
        }

        /// <summary>Sprites are blank here and have no size of their own, so the size stays.</summary>
        public void SetNativeSize() { }
    }
}
