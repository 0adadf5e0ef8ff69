// Stand-in for the Unity engine's services: time, input, screen, log, saved prefs, resources,
// scene loading, and the renderer's screen capture (nothing is drawn, so the pixels stay blank).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageWriteSharp;

namespace UnityEngine
{
    public static class Time
    {
        public const float deltaTime = 1f / 60f;
        public static float time { get; internal set; }
    }

    // The host sets the pointer; a press or a release is seen for the one frame in which it happens.
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool down, up;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
    }

    public static class Screen
    {
        public const int width = 720, height = 1280;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Application
    {
        public static string persistentDataPath = Directory.CreateDirectory(
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "eggshooter")).FullName;
        public const bool isEditor = false;
        public static void OpenURL(string url) => Console.WriteLine("open url: " + url);
    }

    // Kept in a file in Application.persistentDataPath, written on every change.
    public static class PlayerPrefs
    {
        static SortedDictionary<string, string> values;
        static string file => Path.Combine(Application.persistentDataPath, "prefs.txt");

        public static SortedDictionary<string, string> all
        {
            get
            {
                if (values == null)
                {
                    values = new SortedDictionary<string, string>();
                    if (File.Exists(file))
                        foreach (string line in File.ReadAllLines(file))
                            values[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => all.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => all.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetInt(string key, int value) => SetString(key, value.ToString());

        public static void SetString(string key, string value)
        {
            all[key] = value;
            save();
        }

        public static void DeleteAll()
        {
            all.Clear();
            save();
        }

        static void save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(file, all.Select(p => p.Key + "=" + p.Value));
        }
    }

    public class Sprite : Object { }

    public static class Resources
    {
        // Every file in the folder Resources/<path>, sorted by name, named after the file.
        public static T[] LoadAll<T>(string path) where T : Object, new() =>
            Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", path)).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => new T { name = Path.GetFileNameWithoutExtension(f) }).ToArray();
    }

    public enum TextureFormat { RGB24 }

    public class Texture2D : Object
    {
        int width, height;
        byte[] pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 3];
        }

        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            using MemoryStream stream = new MemoryStream();
            new ImageWriter().WritePng(pixels, width, height, ColorComponents.RedGreenBlue, stream);
            return stream.ToArray();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene changes at the end of the frame, with the builder the host registered for the name.
        public static void LoadScene(string sceneName) => Engine.nextScene = sceneName;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1f;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }
}
