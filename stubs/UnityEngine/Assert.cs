// Stand-in for the Unity engine: UnityEngine.Assertions.Assert; a failed check is logged, as in a
// build where assertions don't throw.
namespace UnityEngine.Assertions
{
    public static class Assert
    {
        public static void IsTrue(bool condition, string message)
        {
            if (!condition)
            {
                Debug.LogError("Assertion failed. " + message);
            }
        }
    }
}
