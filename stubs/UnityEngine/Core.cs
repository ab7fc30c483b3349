// Stand-in for Unity's Debug, Input, Application, JsonUtility and the script attributes (Unity
// can't run here). Input holds what the host sets; a button's down and up last one frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }

        /// <summary>Printed, and kept in StandIn.Errors.</summary>
        public static void LogError(object message)
        {
            StandIn.Errors.Add(message.ToString());
            Console.WriteLine("ERROR: " + message);
        }

        public static void LogException(Exception exception) { LogError(exception); }
    }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly Dictionary<string, int> downFrame = new Dictionary<string, int>(), upFrame = new Dictionary<string, int>();

        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0; }
        public static bool GetButtonDown(string buttonName) { return downFrame.TryGetValue(buttonName, out int f) && f == Time.frameCount; }
        public static bool GetButtonUp(string buttonName) { return upFrame.TryGetValue(buttonName, out int f) && f == Time.frameCount; }

        /// <summary>Held until set again.</summary>
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        /// <summary>The press or release shows in the next frame only.</summary>
        public static void SetButton(string buttonName, bool down) { (down ? downFrame : upFrame)[buttonName] = Time.frameCount + 1; }

        internal static void Clear()
        {
            axes.Clear();
            downFrame.Clear();
            upFrame.Clear();
        }
    }

    public enum RuntimePlatform { Android, IPhonePlayer, OSXPlayer }

    public static class Application
    {
        static string dataPath = Path.Combine(Path.GetTempPath(), "saves");

        /// <summary>Set by the host; created when used.</summary>
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            set { dataPath = value; }
        }

        /// <summary>The scripts were written for Android.</summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        public static void OpenURL(string url) { StandIn.Record("Application.OpenURL " + url); }
    }

    /// <summary>Public fields, as Unity's serializer writes them.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
    }

    public sealed class HideInInspector : Attribute { }

    public sealed class ExecuteInEditMode : Attribute { }

    public sealed class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines) { }
    }

    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }
}
