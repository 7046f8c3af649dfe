// Stand-in for the Unity engine: UnityEngine.UI.Image, a sprite drawn in the UI; the sprite and
// fill are kept.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public enum Type
        {
            Simple,
            Sliced,
            Tiled,
            Filled
        }

        public enum FillMethod
        {
            Horizontal,
            Vertical,
            Radial90,
            Radial180,
            Radial360
        }

        public Sprite sprite { get; set; }

        public Sprite overrideSprite
        {
            get { return m_override_sprite != null ? m_override_sprite : sprite; }
            set { m_override_sprite = value; }
        }

        Sprite m_override_sprite;

        public Type type { get; set; }

        public FillMethod fillMethod { get; set; }

        public float fillAmount
        {
            get { return m_fill_amount; }
            set { m_fill_amount = Mathf.Clamp01(value); }
        }

        float m_fill_amount = 1f;

        public bool preserveAspect { get; set; }

        /// <summary>Sprites are blank here and have no size of their own, so the size stays.</summary>
        public void SetNativeSize() { }
    }
}
