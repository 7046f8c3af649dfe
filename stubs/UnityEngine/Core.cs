// Stand-in for the Unity engine: logging, time, the application and the script attributes.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Always false in this stub, whereas Unity reports true in the Editor and in development
        /// builds.
        /// </summary>
        public static bool isDebugBuild { get { return false; } }

        public static void Log(object message) { Console.WriteLine(message); }

        public static void Log(object message, Object context) { Log(message); }

        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }

        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }

        public static void LogWarning(object message, Object context) { LogWarning(message); }

        public static void LogError(object message) { Console.WriteLine("Error: " + message); }

        public static void LogError(object message, Object context) { LogError(message); }

        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }

        public static void Assert(bool condition)
        {
            if (!condition)
            {
                LogError("Assertion failed");
            }
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition)
            {
                LogError("Assertion failed: " + message);
            }
        }
    }

    /// <summary>Frame time: each frame lasts a sixtieth of a second, so runs repeat.</summary>
    public static class Time
    {
        public const float FRAME = 1f / 60f;

        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        /// <summary>One fixed step a frame, so a fixed step lasts a frame.</summary>
        public static float fixedDeltaTime { get { return FRAME; } }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Follows unscaledTime, so it grows by exactly one FRAME per Advance call, unlike Unity,
        /// where it measures real elapsed time since startup.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            ++frameCount;
            unscaledDeltaTime = FRAME;
            deltaTime = FRAME * timeScale;
            unscaledTime += unscaledDeltaTime;
            time += deltaTime;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            deltaTime = unscaledDeltaTime = time = unscaledTime = 0f;
            frameCount = 0;
        }
    }

    public static class Application
    {
        /// <summary>
        /// Fixed at true here, while Unity gives false in the Editor outside Play mode; isEditor
        /// below is likewise always false, where Unity gives true in the Editor.
        /// </summary>
        public static bool isPlaying { get { return true; } }

        public static bool isEditor { get { return false; } }

        /// <summary>The folder the game keeps its files in between runs; the host or a test sets it (Player.PersistentDataPath).</summary>
        public static string persistentDataPath { get { return Player.PersistentDataPath; } }

        /// <summary>The StreamingAssets folder of the content folder.</summary>
        public static string streamingAssetsPath { get { return System.IO.Path.Combine(Player.ContentRoot, "StreamingAssets"); } }

        public static void Quit() { Player.s_quit = true; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    public class PropertyAttribute : Attribute
    {
    }

    public sealed class HeaderAttribute : PropertyAttribute
    {
        /// <summary>
        /// The header text is dropped here, unlike Unity, which keeps it in the attribute's header
        /// field; TooltipAttribute likewise drops its tooltip.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    public sealed class TooltipAttribute : PropertyAttribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public sealed class TextAreaAttribute : PropertyAttribute
    {
        public TextAreaAttribute() { }

        public TextAreaAttribute(int minLines, int maxLines) { }
    }

    public sealed class DelayedAttribute : PropertyAttribute
    {
    }

    public sealed class ColorUsageAttribute : PropertyAttribute
    {
        public ColorUsageAttribute(bool showAlpha) { }

        public ColorUsageAttribute(bool showAlpha, bool hdr) { }

        public ColorUsageAttribute(bool showAlpha, bool hdr, float minBrightness, float maxBrightness, float minExposureValue, float maxExposureValue) { }
    }

    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type[] m_types;

        public RequireComponent(Type requiredComponent) { m_types = new[] { requiredComponent }; }

        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_types = new[] { requiredComponent, requiredComponent2 }; }
    }

    public sealed class ExecuteInEditMode : Attribute
    {
    }

    public sealed class DisallowMultipleComponent : Attribute
    {
    }
}
