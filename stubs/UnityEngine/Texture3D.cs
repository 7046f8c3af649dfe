// Stand-in for the Unity engine: UnityEngine.Texture3D, a volume texture kept in memory.
namespace UnityEngine
{
    public class Texture3D : Texture
    {
        Color[] m_pixels;

        public Texture3D(int width, int height, int depth, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
            m_pixels = new Color[width * height * depth];
        }

        public int depth { get; private set; }

        public Color[] GetPixels() { return (Color[])m_pixels.Clone(); }

        public void SetPixels(Color[] colors) { System.Array.Copy(colors, m_pixels, System.Math.Min(colors.Length, m_pixels.Length)); }

        /// <summary>
        /// Apply does nothing here, whereas Unity uploads to the GPU.
        /// </summary>
        public void Apply() { }
    }
}
