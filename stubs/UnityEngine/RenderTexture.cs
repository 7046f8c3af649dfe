// Stand-in for the Unity engine: UnityEngine.RenderTexture. There is no GPU here: a render texture
// only keeps its description and whether it was created.
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        static readonly List<RenderTexture> s_temporaries = new List<RenderTexture>();

        bool m_created;

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default, RenderTextureReadWrite.Default) { }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth, format, RenderTextureReadWrite.Default) { }

        /// <summary>
        /// The readWrite argument is ignored here; in Unity it chooses whether the texture is
        /// linear or sRGB.
        /// </summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
            this.format = format;
            dimension = TextureDimension.Tex2D;
            volumeDepth = 1;
        }

        public RenderTexture(RenderTextureDescriptor desc)
            : this(desc.width, desc.height, desc.depthBufferBits, desc.colorFormat, desc.sRGB ? RenderTextureReadWrite.sRGB : RenderTextureReadWrite.Linear)
        {
            dimension = desc.dimension;
            volumeDepth = desc.volumeDepth;
            enableRandomWrite = desc.enableRandomWrite;
            useMipMap = desc.useMipMap;
            autoGenerateMips = desc.autoGenerateMips;
        }

        /// <summary>The render texture drawn into; null is the screen.</summary>
        public static RenderTexture active { get; set; }

        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public TextureDimension dimension { get; set; }
        public int volumeDepth { get; set; }
        public bool enableRandomWrite { get; set; }
        public bool useMipMap { get; set; }
        public bool autoGenerateMips { get; set; }

        public bool Create()
        {
            m_created = true;
            return true;
        }

        public bool IsCreated() { return m_created && !m_destroyed; }

        public void Release() { m_created = false; }

        /// <summary>
        /// Each call makes a new texture here; Unity may hand back a released temporary of a
        /// matching description.
        /// </summary>
        public static RenderTexture GetTemporary(RenderTextureDescriptor desc)
        {
            RenderTexture rt = new RenderTexture(desc);
            rt.Create();
            s_temporaries.Add(rt);
            return rt;
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default)
        {
            return GetTemporary(new RenderTextureDescriptor(width, height, format, depthBuffer));
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (s_temporaries.Remove(temp))
            {
                temp.Release();
            }
        }
    }
}
