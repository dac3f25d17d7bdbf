// Stand-in for the Unity engine's Application, Debug and Screen: lines on standard output and settings from the environment.
using System;
using System.IO;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                {
                    var local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    dir = Path.Combine(string.IsNullOrEmpty(local) ? Path.GetTempPath() : local, "GameData");
                }
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                var lang = Environment.GetEnvironmentVariable("GAME_LANGUAGE");
                // Unset or unknown values give English, where Unity reports the device's language,
                // or Unknown.
                return Enum.TryParse(lang, true, out SystemLanguage l) ? l : SystemLanguage.English;
            }
        }

        public static NetworkReachability internetReachability
        {
            get
            {
                var off = Environment.GetEnvironmentVariable("GAME_OFFLINE");
                return off == "1" || string.Equals(off, "true", StringComparison.OrdinalIgnoreCase) ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
            }
        }

        public static void Quit()
        {
            Console.WriteLine("quit");
            // A phone's app goes to the background before it ends.
            Engine.ApplicationPause(true);
            Engine.SendAll("OnApplicationQuit", null, false);
            Engine.Quitted = true;
        }

        /// <summary>
        /// Only prints the address; Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("open url: " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("error: " + message);

        public static void LogException(Exception exception)
        {
            Engine.LastException = exception;
            Console.WriteLine("error: " + exception);
        }
    }


    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 with a full-screen safe area here; Unity reports the device's own.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
        public static Rect safeArea => new Rect(0, 0, width, height);
    }
}
