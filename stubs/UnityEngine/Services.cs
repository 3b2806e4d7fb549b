// Stand-in for the Unity engine: console, saved preferences, resources, layers and the application,
// kept in memory or read from the files beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("ERROR: " + message);
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> saved = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => saved.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => saved[key] = value;
        public static string GetString(string key, string defaultValue = "") => saved.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => saved[key] = value;
        public static bool HasKey(string key) => saved.ContainsKey(key);
        /// <summary>
        /// Nothing is written here: the values live only in the static dictionary for the life of
        /// the process, whereas Unity saves them to disk.
        /// </summary>
        public static void Save() { }
        public static void DeleteAll() => saved.Clear();
    }

    public static class Resources
    {
        public static Object Load(string path) => Load(path, null);

        /// <summary>Resources/path.* beside the program: a .txt file is a TextAsset, a .mat file a Material.</summary>
        public static Object Load(string path, Type type)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            string extension = Path.GetExtension(file);
            Object asset = extension == ".txt" ? new TextAsset(File.ReadAllText(file))
                : (Object)Activator.CreateInstance(type ?? (extension == ".mat" ? typeof(Material) : typeof(Object)));
            asset.name = Path.GetFileNameWithoutExtension(file);
            return asset;
        }
    }

    public static class LayerMask
    {
        /// <summary>The index of the name in the layers list of ProjectSettings/TagManager.asset, -1 when absent.</summary>
        public static int NameToLayer(string layerName) =>
            File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset"))
                .SkipWhile(line => line.Trim() != "layers:").Skip(1)
                .TakeWhile(line => line.TrimStart().StartsWith("-"))
                .Select(line => line.Trim().Substring(1).Trim()).ToList().IndexOf(layerName);
    }

    public static class Application
    {
        public static string identifier = "com.DefaultCompany." + AppDomain.CurrentDomain.FriendlyName;

        /// <summary>
        /// Prints the URL instead of opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }
}
