// Stand-in for the Unity engine: UnityEngine.Assertions.Assert; a failed check is logged, as in a
// build where assertions don't throw.
namespace UnityEngine.Assertions
{
    public static class Assert
    {
        public static void IsTrue(bool condition) { IsTrue(condition, null); }

        public static void IsTrue(bool condition, string message)
        {
            if (!condition)
            {
                Debug.LogError("Assertion failed. " + message);
            }
        }

        public static void IsFalse(bool condition) { IsTrue(!condition, null); }

        public static void IsFalse(bool condition, string message) { IsTrue(!condition, message); }

        public static void IsNotNull(object value) { IsTrue(!is_null(value), "Value was Null"); }

        public static void IsNotNull(object value, string message) { IsTrue(!is_null(value), message); }

        public static void IsNull(object value) { IsTrue(is_null(value), "Value was not Null"); }

        static bool is_null(object value)
        {
            return value == null || (value is Object o && o == null);
        }
    }
}
