// Stand-in for the Unity engine: Texture2D, an image (blank: nothing is drawn).
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        static Texture2D s_black;

        public Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>The engine's shared 4 by 4 black texture.</summary>
        public static Texture2D blackTexture
        {
            get
            {
                if (s_black == null)
                {
                    s_black = new Texture2D(4, 4);
                    s_black.name = "UnityBlack";
                }
                return s_black;
            }
        }
    }
}
