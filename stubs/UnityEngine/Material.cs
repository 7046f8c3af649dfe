// Stand-in for the Unity engine: Material, a shader with its values (kept, not drawn).
namespace UnityEngine
{
    public class Material : Object, IArtAsset
    {
        public Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Shader shader { get; set; }

        public Texture mainTexture { get; set; }
    }
}
