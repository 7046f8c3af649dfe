// Stand-in for the Unity engine: UnityEngine.MeshRenderer, draws the mesh of the MeshFilter beside it.
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
