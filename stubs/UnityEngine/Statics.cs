// Stand-in for Unity's static services the game calls: Time, Random, Debug, Application, Screen, Cursor,
// QualitySettings, Resources/TextAsset, GUILayout, plus the enums and inspector attributes it names.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>The fixed frame time the stand-in runs at, in unscaled seconds.</summary>
        public const float FrameTime = 0.05f;

        internal static double timeValue;

        public static float timeScale = 1f;
        public static float deltaTime => FrameTime * timeScale;
        public static float unscaledDeltaTime => FrameTime;
        public static float time => (float)timeValue;

        internal static void Advance()
        {
            timeValue += deltaTime;
        }

        internal static void Reset()
        {
            timeValue = 0;
            timeScale = 1f;
        }
    }

    public static class Random
    {
        static System.Random rng = new System.Random();

        public static void InitState(int seed) => rng = new System.Random(seed);

        /// <summary>Upper bound excluded; Range(n, n) is n.</summary>
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);

        /// <summary>Both bounds included.</summary>
        public static float Range(float min, float max) => min + (max - min) * (rng.Next(0, (1 << 24) + 1) / (float)(1 << 24));
    }

    public enum LogType { Error, Warning, Log, Exception }

    public static class Debug
    {
        public static bool isDebugBuild => EngineLoop.DebugBuild;

        public static void Log(object message) => Write(message, LogType.Log);
        public static void LogWarning(object message) => Write(message, LogType.Warning);
        public static void LogError(object message) => Write(message, LogType.Error);
        /// <summary>One line: the exception and the frame it was thrown in; the full stack goes to the log callback.</summary>
        public static void LogException(Exception exception)
        {
            string trace = exception.StackTrace ?? "";
            string where = trace.Split('\n')[0].Trim();
            Write(exception.GetType().FullName + ": " + exception.Message + (where.Length > 0 ? " (" + where + ")" : ""), LogType.Exception, trace);
        }

        static void Write(object message, LogType type, string stackTrace = "")
        {
            string text = message == null ? "Null" : message.ToString();
            string line = type == LogType.Log ? text : type + ": " + text;
            Console.Out.WriteLine(line.Replace("\r", "").Replace("\n", "\\n"));
            Application.logCallbacks?.Invoke(text, stackTrace, type);
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        internal static LogCallback logCallbacks;
        internal static int loadedLevelValue;

        public static bool isEditor => false;
        public static SystemLanguage systemLanguage => EngineLoop.SystemLanguage;
        public static int loadedLevel => loadedLevelValue;
        /// <summary>The Assets folder (EngineLoop.AssetsPath).</summary>
        public static string dataPath => EngineLoop.AssetsPath;
        /// <summary>Where the game keeps its files; the host sets it (default: a folder "persistent" beside the binaries).</summary>
        public static string persistentDataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "persistent");

        /// <summary>Loads the level at the end of this frame (see EngineLoop.LoadSceneHandler).</summary>
        public static void LoadLevel(int index) => EngineLoop.pendingLevel = index;

        public static void Quit() => EngineLoop.QuitRequested = true;

        /// <summary>Replaces the handler (null removes it), as the old Unity API did.</summary>
        public static void RegisterLogCallback(LogCallback handler) => logCallbacks = handler;
    }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
        public static bool fullScreen = false;
    }

    public static class QualitySettings
    {
        public static int vSyncCount = 1;
    }

    public enum CursorMode { Auto }

    public static class Cursor
    {
        /// <summary>The texture last set (nothing is drawn).</summary>
        public static Texture2D current;

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => current = texture;
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; } = "";

        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        /// <summary>A TextAsset from EngineLoop.AssetsPath/Resources/&lt;path&gt;.txt; null when missing.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(EngineLoop.AssetsPath, "Resources", path + ".txt");
            if (!File.Exists(file)) return null;
            var asset = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            return asset as T;
        }

        public static void UnloadAsset(Object assetToUnload) { }
    }

    /// <summary>Immediate-mode GUI: labels are recorded in EngineLoop.GuiLabels, nothing is drawn.</summary>
    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void Label(string text) => EngineLoop.GuiLabels.Add(text);
    }

    public enum SystemLanguage { English, French, German, Russian }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}
