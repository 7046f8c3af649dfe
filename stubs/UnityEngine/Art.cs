// Stand-in for the Unity engine: art assets. The renderer isn't here, so each is a blank placeholder.
namespace UnityEngine
{
    public class Texture : Object, IArtAsset
    {
        public int width { get; set; }
        public int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; } = 1;

        /// <summary>No graphics device here, so no native texture.</summary>
        public System.IntPtr GetNativeTexturePtr() { return System.IntPtr.Zero; }
    }

    public class Sprite : Object, IArtAsset
    {
        Texture2D m_texture;

        /// <summary>As in the engine, a sprite comes from content or Create, never from new.</summary>
        internal Sprite() { }

        /// <summary>A sprite of content, a blank placeholder, has a blank texture of its own.</summary>
        public Texture2D texture
        {
            get
            {
                if (ReferenceEquals(m_texture, null))
                {
                    m_texture = new Texture2D();
                    m_texture.name = name;
                }
                return m_texture;
            }
            private set { m_texture = value; }
        }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite s = new Sprite();
            s.texture = texture;
            s.rect = rect;
            s.pivot = pivot;
            s.name = texture != null ? texture.name : "";
            return s;
        }
    }
}
