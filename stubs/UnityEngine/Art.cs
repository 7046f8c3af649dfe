// Stand-in for the Unity engine: art assets. The renderer isn't here, so each is a blank placeholder.
namespace UnityEngine
{
    public class Texture : Object, IArtAsset
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Sprite : Object, IArtAsset
    {
    }
}
