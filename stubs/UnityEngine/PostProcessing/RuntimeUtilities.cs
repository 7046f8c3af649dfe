// Stand-in for the Unity post-processing package: UnityEngine.Rendering.PostProcessing.RuntimeUtilities.
namespace UnityEngine.Rendering.PostProcessing
{
    public static class RuntimeUtilities
    {
        static Texture2D s_black;

        public static Texture2D blackTexture
        {
            get
            {
                if (s_black == null)
                {
                    s_black = new Texture2D(1, 1, TextureFormat.ARGB32, false) { name = "Black Texture" };
                    s_black.SetPixel(0, 0, Color.black);
                    s_black.Apply();
                }
                return s_black;
            }
        }

        public static float Exp2(float x) { return Mathf.Pow(2f, x); }

        /// <summary>The camera's projection with its centre moved by offset pixels.</summary>
        public static Matrix4x4 GetJitteredPerspectiveProjectionMatrix(Camera camera, Vector2 offset)
        {
            Matrix4x4 m = camera.projectionMatrix;
            m[0, 2] += offset.x * 2f / camera.pixelWidth;
            m[1, 2] += offset.y * 2f / camera.pixelHeight;
            return m;
        }
    }
}
