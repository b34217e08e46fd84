// Stand-in for Unity's engine core: Debug (with unityLogger), Application, SystemInfo, NetworkReachability.
using System;
using System.IO;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public interface ILogger
    {
        bool logEnabled { get; set; }
        void Log(LogType logType, object message);
    }

    public class Logger : ILogger
    {
        public bool logEnabled { get; set; } = true;
        public LogType filterLogType { get; set; } = LogType.Log;
        public void Log(LogType logType, object message)
        {
            // With the default filter Log, an Exception entry is dropped here, while Unity's
            // logger always lets exceptions through.
            if (!logEnabled || logType > filterLogType) return;
            string prefix = logType == LogType.Log ? "" : logType + ": ";
            Console.Error.WriteLine(prefix + (message ?? "Null"));
        }
    }

    public static class Debug
    {
        public static ILogger unityLogger { get; } = new Logger();
        public static void Log(object message) { unityLogger.Log(LogType.Log, message); }
        public static void LogError(object message) { unityLogger.Log(LogType.Error, message); }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        internal static NetworkReachability reachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "game-data");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        public static bool isEditor { get { return false; } }
        public static NetworkReachability internetReachability { get { return reachability; } }
        /// <summary>
        /// The URL is only written to standard output; nothing is opened, unlike Unity.
        /// </summary>
        public static void OpenURL(string url) { Console.Out.WriteLine("OpenURL " + url); Console.Out.Flush(); }
    }

    public static class SystemInfo
    {
        public static string operatingSystem { get { return Environment.OSVersion.VersionString; } }
        public static string deviceModel { get { return Environment.OSVersion.Platform + " " + (Environment.Is64BitOperatingSystem ? "x64" : "x86"); } }
        public static string deviceName { get { return Environment.MachineName; } }
    }
}
