// Stand-in for the Unity engine: what Instantiate copies of an engine object beyond its
// serialized fields (the properties of a material, the geometry of a mesh).
namespace UnityEngine
{
    internal interface IEngineCopy
    {
        void CopyEngineState(Object source);
    }
}
