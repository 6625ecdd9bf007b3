// Stand-in for the Unity engine's services and plain components: PlayerPrefs, Debug, Resources,
// Social, and the renderer, physics, audio and camera components, which here only hold their values.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("ERROR " + message);
        }
    }

    /// <summary>
    /// Kept in memory; Save writes them to a file in the user's data folder, outside the project,
    /// which the next run reads first.
    /// </summary>
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        public static readonly string FilePath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "unity-stand-in", "playerprefs.json");

        private static Store store;

        private static Store Data
        {
            get
            {
                if (store == null)
                {
                    store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
                }
                return store;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return Data.Ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Remove(key);
            Data.Ints[key] = value;
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            float value;
            return Data.Floats.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Remove(key);
            Data.Floats[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return Data.Strings.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Remove(key);
            Data.Strings[key] = value;
        }

        public static bool HasKey(string key)
        {
            return Data.Ints.ContainsKey(key) || Data.Floats.ContainsKey(key) || Data.Strings.ContainsKey(key);
        }

        private static void Remove(string key)
        {
            Data.Ints.Remove(key);
            Data.Floats.Remove(key);
            Data.Strings.Remove(key);
        }

        public static void DeleteAll()
        {
            store = new Store();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>
        /// A TextAsset from the file Resources/path.* beside the program; anything else is missing
        /// art, which loads as a blank GameObject.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance == typeof(TextAsset))
            {
                string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
                string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*") : new string[0];
                return files.Length == 0 ? null : new TextAsset { name = path, text = File.ReadAllText(files[0]) };
            }
            // Unity gives null for a missing resource, and a loaded prefab is an asset outside the
            // scene; here every call creates a new GameObject in the scene, which GameObject.Find
            // can then return.
            return new GameObject(Path.GetFileName(path));
        }
    }

    public class Collider : Component
    {
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Rigidbody : Component
    {
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1);
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Does nothing here; Unity starts playing the clip.
        /// </summary>
        public void Play()
        {
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>A screen pixel is a world unit.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }

    public static class Social
    {
        /// <summary>
        /// Null until a platform is assigned, and Engine.Reset sets it back to null, so the members
        /// below throw NullReferenceException until then; Unity starts with a default platform.
        /// </summary>
        public static ISocialPlatform Active { get; set; }

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }

        public static void ShowLeaderboardUI()
        {
            Active.ShowLeaderboardUI();
        }

        public static void ShowAchievementsUI()
        {
            Active.ShowAchievementsUI();
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }

        string userName { get; }

        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }

        void ReportScore(long score, string board, Action<bool> callback);

        void ReportProgress(string achievementID, double progress, Action<bool> callback);

        void ShowLeaderboardUI();

        void ShowAchievementsUI();
    }
}
