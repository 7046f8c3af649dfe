namespace DORNEMEX
{
    /// <summary>
    /// The game's log: errors and the checks that only report, through the engine's debug log.
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// Reports the message when the condition fails; the game goes on either way.
        /// </summary>
        public static void AssertSlow(bool condition, string message)
        {
            if (!condition)
            {
                UnityEngine.Debug.LogError(message);
            }
        }

        public static void Error(string message)
        {
            UnityEngine.Debug.LogError(message);
        }
    }
}
