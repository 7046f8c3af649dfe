// Stand-in for the Unity engine: UnityEngine.Texture2D. The pixels are kept in memory so that reads
// and writes by script work; nothing is uploaded anywhere.
using System;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        static Texture2D s_black;

        Color[] m_pixels;

        /// <summary>The engine's shared 4 by 4 black texture.</summary>
        public static Texture2D blackTexture
        {
            get
            {
                if (s_black == null)
                {
                    s_black = new Texture2D(4, 4);
                    s_black.name = "UnityBlack";
                    s_black.SetPixels(new Color[] { Color.black, Color.black, Color.black, Color.black, Color.black, Color.black, Color.black, Color.black,
                        Color.black, Color.black, Color.black, Color.black, Color.black, Color.black, Color.black, Color.black });
                }
                return s_black;
            }
        }

        public Texture2D() : this(4, 4) { }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height, textureFormat, mipChain, false) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
            m_pixels = new Color[width * height];
        }

        public TextureFormat format { get; private set; }

        Color[] pixels()
        {
            if (m_pixels == null || m_pixels.Length != width * height)
            {
                m_pixels = new Color[width * height];
            }
            return m_pixels;
        }

        public Color GetPixel(int x, int y)
        {
            // Out-of-range coordinates are always clamped here, whatever the wrap mode; in Unity,
            // GetPixel repeats or clamps them according to the texture's wrap mode.
            x = Mathf.Clamp(x, 0, width - 1);
            y = Mathf.Clamp(y, 0, height - 1);
            return pixels()[y * width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && x < width && y >= 0 && y < height)
            {
                pixels()[y * width + x] = color;
            }
        }

        public Color[] GetPixels() { return (Color[])pixels().Clone(); }

        /// <summary>
        /// An array shorter than the texture is copied in part, leaving the remaining pixels as
        /// they were; Unity rejects an array smaller than width × height.
        /// </summary>
        public void SetPixels(Color[] colors) { Array.Copy(colors, pixels(), Math.Min(colors.Length, pixels().Length)); }

        public Color32[] GetPixels32()
        {
            Color[] p = pixels();
            Color32[] r = new Color32[p.Length];
            for (int i = 0; i < p.Length; ++i)
            {
                r[i] = p[i];
            }
            return r;
        }

        public void SetPixels32(Color32[] colors)
        {
            Color[] p = pixels();
            for (int i = 0; i < p.Length && i < colors.Length; ++i)
            {
                p[i] = colors[i];
            }
        }

        /// <summary>
        /// Apply does nothing in this stub; Unity uploads the pixels to the GPU.
        /// </summary>
        public void Apply() { }

        public void Apply(bool updateMipmaps) { }

        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

        public bool Resize(int w, int h)
        {
            width = w;
            height = h;
            m_pixels = new Color[w * h];
            return true;
        }

        /// <summary>Copies from the active render target; render targets hold no pixels here, so the area reads clear.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; ++y)
            {
                for (int x = 0; x < (int)source.width; ++x)
                {
                    SetPixel(destX + x, destY + y, Color.clear);
                }
            }
        }

        /// <summary>
        /// Decodes an image file. Without an image decoder the size can only be read from a PNG
        /// header; the pixels stay blank.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24)
            {
                return false;
            }
            if (data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
            {
                width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                m_pixels = new Color[width * height];
            }
            // Any data of 24 bytes or more gives true here, even when it isn't a PNG and the size
            // stays unchanged; Unity returns false for data it can't decode.
            return true;
        }
    }
}
