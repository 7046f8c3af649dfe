// Stand-in for the Unity engine: UnityEngine.ComputeBufferType.
namespace UnityEngine
{
    [System.Flags]
    public enum ComputeBufferType
    {
        Default = 0,
        Raw = 1,
        Append = 2,
        Counter = 4,
        Constant = 8,
        Structured = 16
    }
}
