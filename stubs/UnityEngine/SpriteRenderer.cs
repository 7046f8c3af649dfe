// Stand-in for the Unity engine: UnityEngine.SpriteRenderer, a renderer for a sprite.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        [SerializeField]
        Sprite m_sprite;

        [SerializeField]
        Color m_color = Color.white;

        public Sprite sprite
        {
            get { return m_sprite; }
            set { m_sprite = value; }
        }

        public Color color
        {
            get { return m_color; }
            set { m_color = value; }
        }
    }
}
