/// <summary>
/// The game's checks and log lines, routed to the engine's log.
/// </summary>
public static class DORNEMEXDebug
{
    /// <summary>
    /// Logs a failed check and carries on, as the engine's assert does.
    /// </summary>
    public static void Assert(bool condition)
    {
        UnityEngine.Debug.Assert(condition);
    }

    public static void LogWarn(string fmt, params object[] args)
    {
        UnityEngine.Debug.LogWarning(args.Length == 0 ? fmt : string.Format(fmt, args));
    }

    public static void DebugLogFormat(string fmt, params object[] args)
    {
        UnityEngine.Debug.Log(args.Length == 0 ? fmt : string.Format(fmt, args));
    }
}
