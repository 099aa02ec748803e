// Stands in for the Unity engine: Debug, Input, Screen, Application, PlayerPrefs, Resources,
// JsonUtility, WWW and the assets they hand out (TextAsset, Texture2D, Sprite, AudioClip).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogException(Exception exception) { Console.Error.WriteLine(exception); }
        public static void LogException(Exception exception, Object context) { Console.Error.WriteLine(context + ": " + exception); }
    }

    /// The host sets these values.
    public static class Input
    {
        /// <summary>
        /// Settable here, while Unity's is read-only and follows the pointer.
        /// </summary>
        public static Vector3 mousePosition { get; set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 unless the host sets it, while Unity reports the real screen width.
        /// </summary>
        public static int width { get; set; } = 1080;
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>
        /// Fixed unless the host sets it, while Unity's is read-only and checks the device.
        /// </summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// $PERSISTENT_DATA_PATH, else ~/.telretor; made when missing.
        public static string persistentDataPath {
            get {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".telretor");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }

    /// Integers kept in PlayerPrefs.json in persistentDataPath, read when first needed.
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;
        static string folder;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, int> Values()
        {
            if (values == null || folder != Application.persistentDataPath) {
                folder = Application.persistentDataPath;
                values = new Dictionary<string, int>();
                try {
                    if (File.Exists(FilePath))
                        values = JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(FilePath));
                } catch (Exception e) {
                    Debug.LogException(e);
                }
            }
            return values;
        }

        public static int GetInt(string key, int defaultValue) { return Values().TryGetValue(key, out int v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { Values()[key] = value; }
        /// <summary>
        /// Unity also saves when the application quits, but here values not saved are lost.
        /// </summary>
        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values())); }

        public static void DeleteAll()
        {
            Values().Clear();
            File.Delete(FilePath);
        }
    }

    public static class Resources
    {
        /// Resources/path.json as a TextAsset, Resources/path.png as a Texture2D; null when absent.
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            bool text = typeof(T) == typeof(TextAsset);
            // Unity loads any asset type, but here anything but TextAsset and Texture2D gives
            // null, and a Texture2D holds no pixels.
            if (!text && typeof(T) != typeof(Texture2D)) return null;
            file += text ? ".json" : ".png";
            if (!File.Exists(file)) return null;
            Object asset = text ? new TextAsset(File.ReadAllText(file)) : new Texture2D();
            asset.name = Path.GetFileName(path);
            return (T)asset;
        }

        /// Every live object of that type, inactive ones too, in an array of that element type.
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            var found = new List<Object>();
            // Unity also returns assets and prefabs, but here only objects in Frame.objects and
            // their components are found.
            foreach (GameObject go in Frame.objects) {
                if (go.destroyed) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.comps) if (type.IsInstanceOfType(c)) found.Add(c);
            }
            Array all = Array.CreateInstance(type, found.Count);
            ((ICollection)found).CopyTo(all, 0);
            return (Object[])all;
        }
    }

    /// Hands on to System.Text.Json: public fields, enums as numbers, names as written.
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>
        /// Unlike Unity's JsonUtility, public properties with setters are filled too.
        /// </summary>
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; }
    }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public sealed class WaitForEndOfFrame { }

    /// file:// reads the file; http(s)://host/path reads $WWW_ROOT/host/path (the stand-in for the
    /// server), else error is set. The read happens at construction.
    public class WWW
    {
        readonly string path;

        public WWW(string url)
        {
            Debug.Log("WWW " + url);
            path = url;
            try {
                path = Local(url);
                bytes = File.ReadAllBytes(path);
            } catch (Exception e) {
                error = e.Message;
                bytes = new byte[0];
            }
        }

        public bool isDone { get { return true; } }
        public string error { get; }
        public byte[] bytes { get; }

        /// <summary>
        /// The clip holds no audio, only a name.
        /// </summary>
        public AudioClip GetAudioClip() { return new AudioClip { name = Path.GetFileName(path) }; }
        public void Dispose() { }

        static string Local(string url)
        {
            if (url.StartsWith("file://")) {
                string path = url.Substring(7);
                while (path.StartsWith("//")) path = path.Substring(1);
                return path;
            }
            int s = url.IndexOf("://");
            string root = Environment.GetEnvironmentVariable("WWW_ROOT");
            if (!url.StartsWith("http") || s < 0) throw new IOException("Unsupported URL " + url);
            if (string.IsNullOrEmpty(root)) throw new IOException("Cannot connect to destination host (WWW_ROOT is not set)");
            string rest = url.Substring(s + 3);
            int q = rest.IndexOfAny(new[] { '?', '#' });
            if (q >= 0) rest = rest.Substring(0, q);
            int slash = rest.IndexOf('/');
            string host = slash < 0 ? rest : rest.Substring(0, slash);
            string file = slash < 0 ? "" : Uri.UnescapeDataString(rest.Substring(slash + 1));
            return Path.Combine(root, host, file);
        }
    }
}
