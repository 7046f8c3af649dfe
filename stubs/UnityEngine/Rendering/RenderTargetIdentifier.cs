// Stand-in for the Unity engine: UnityEngine.Rendering.RenderTargetIdentifier, names a render
// target: a built-in one, a temporary by id, or a texture.
namespace UnityEngine.Rendering
{
    /// <summary>
    /// Unity's identifier also carries a mip level, cube face and depth slice; this one has none.
    /// </summary>
    public struct RenderTargetIdentifier
    {
        readonly BuiltinRenderTextureType m_type;
        readonly int m_name_id;
        readonly Texture m_texture;

        public RenderTargetIdentifier(BuiltinRenderTextureType type)
        {
            m_type = type;
            m_name_id = -1;
            m_texture = null;
        }

        public RenderTargetIdentifier(int nameID)
        {
            m_type = BuiltinRenderTextureType.PropertyName;
            m_name_id = nameID;
            m_texture = null;
        }

        /// <summary>
        /// A texture is tagged None here, while Unity tags it RenderTexture or BindableTexture by
        /// its kind.
        /// </summary>
        public RenderTargetIdentifier(Texture tex)
        {
            m_type = BuiltinRenderTextureType.None;
            m_name_id = -1;
            m_texture = tex;
        }

        public static implicit operator RenderTargetIdentifier(BuiltinRenderTextureType type) { return new RenderTargetIdentifier(type); }
        public static implicit operator RenderTargetIdentifier(int nameID) { return new RenderTargetIdentifier(nameID); }
        public static implicit operator RenderTargetIdentifier(Texture tex) { return new RenderTargetIdentifier(tex); }

        public static bool operator ==(RenderTargetIdentifier a, RenderTargetIdentifier b)
        {
            return a.m_type == b.m_type && a.m_name_id == b.m_name_id && ReferenceEquals(a.m_texture, b.m_texture);
        }

        public static bool operator !=(RenderTargetIdentifier a, RenderTargetIdentifier b) { return !(a == b); }

        public override bool Equals(object o) { return o is RenderTargetIdentifier r && this == r; }
        public override int GetHashCode() { return m_type.GetHashCode() ^ m_name_id ^ (m_texture != null ? m_texture.GetHashCode() : 0); }
    }
}
