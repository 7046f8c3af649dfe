// Stand-in for the Unity engine: UnityEngine.RenderTextureDescriptor, what a render texture is made with.
using UnityEngine.Rendering;

namespace UnityEngine
{
    public struct RenderTextureDescriptor
    {
        public RenderTextureDescriptor(int width, int height) : this(width, height, RenderTextureFormat.Default, 0) { }

        public RenderTextureDescriptor(int width, int height, RenderTextureFormat colorFormat) : this(width, height, colorFormat, 0) { }

        /// <summary>
        /// The shorter constructors end here with a mip count of 1, whereas Unity's pass -1, its
        /// value for a full mip chain.
        /// </summary>
        public RenderTextureDescriptor(int width, int height, RenderTextureFormat colorFormat, int depthBufferBits) : this(width, height, colorFormat, depthBufferBits, 1) { }

        public RenderTextureDescriptor(int width, int height, RenderTextureFormat colorFormat, int depthBufferBits, int mipCount)
        {
            this.width = width;
            this.height = height;
            this.colorFormat = colorFormat;
            this.depthBufferBits = depthBufferBits;
            this.mipCount = mipCount;
            dimension = TextureDimension.Tex2D;
            volumeDepth = 1;
            msaaSamples = 1;
            autoGenerateMips = true;
            useMipMap = false;
            enableRandomWrite = false;
            sRGB = false;
        }

        public int width { get; set; }
        public int height { get; set; }
        public RenderTextureFormat colorFormat { get; set; }
        public int depthBufferBits { get; set; }
        public int mipCount { get; set; }
        public TextureDimension dimension { get; set; }
        public int volumeDepth { get; set; }
        public int msaaSamples { get; set; }
        public bool autoGenerateMips { get; set; }
        public bool useMipMap { get; set; }
        public bool enableRandomWrite { get; set; }
        public bool sRGB { get; set; }
    }
}
