// Stand-in for UnityEngine's services (engine not available here): Time, Input, Screen, Application, Debug, PlayerPrefs, Resources, SceneManager, Camera.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            // Each frame advances by the host's fixed step rather than by measured time, unlike
            // Unity, and timeScale scales only deltaTime.
            deltaTime = EngineHost.FrameStep * timeScale;
            unscaledDeltaTime = EngineHost.FrameStep;
            frameCount++;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            deltaTime = unscaledDeltaTime = 0f;
            frameCount = 0;
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static Touch? current;
        static Vector2 last;

        public static int touchCount => current.HasValue ? 1 : 0;
        public static Vector3 mousePosition => last;

        /// <summary>
        /// The index is ignored, and the one current touch is returned; with no touch, reading the
        /// empty nullable throws.
        /// </summary>
        public static Touch GetTouch(int index)
        {
            return current.Value;
        }

        /// <summary>
        /// Mouse buttons never report a press or release in this stub, unlike Unity, which reports
        /// the real button state.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => false;
        public static bool GetMouseButtonUp(int button) => false;

        internal static void Begin(Vector2? touch)
        {
            current = null;
            if (touch.HasValue)
            {
                last = touch.Value;
                current = new Touch { position = last, phase = TouchPhase.Began };
            }
        }
    }

    public enum ScreenOrientation
    {
        Portrait
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 640 by 1136 here, unlike Unity, which reports the real
        /// display.
        /// </summary>
        public static int width => 640;
        public static int height => 1136;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static bool autorotateToPortrait { get; set; }
    }

    public enum RuntimePlatform
    {
        OSXEditor,
        Android
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Always Android in this stub, unlike Unity, which reports the platform it actually runs
        /// on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static NetworkReachability internetReachability => EngineHost.Reachability
            ?? (System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable);
    }

    public static class Debug
    {
        public static void Log(object message) => EngineHost.Log.WriteLine(message);
        public static void LogWarning(object message) => EngineHost.Log.WriteLine("Warning: " + message);
        public static void LogError(object message) => EngineHost.Log.WriteLine("Error: " + message);
    }

    public static class PlayerPrefs
    {
        internal sealed class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        static Store data;
        static Store Data => data ?? (data = Load());

        static Store Load()
        {
            var path = EngineHost.PlayerPrefsPath;
            return path != null && File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
        }

        internal static void Reload() => data = Load();

        public static int GetInt(string key, int defaultValue = 0) => Data.Ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.Strings.TryGetValue(key, out var v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            DeleteKey(key);
            Data.Ints[key] = value;
        }

        public static void SetString(string key, string value)
        {
            DeleteKey(key);
            Data.Strings[key] = value;
        }

        public static void DeleteKey(string key)
        {
            Data.Ints.Remove(key);
            Data.Strings.Remove(key);
        }

        public static void DeleteAll() => data = new Store();

        public static void Save()
        {
            if (EngineHost.PlayerPrefsPath != null)
            {
                File.WriteAllText(EngineHost.PlayerPrefsPath, JsonSerializer.Serialize(Data));
            }
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static readonly string[] kinds = { ".txt", ".png", ".jpg", ".wav", ".mp3", ".ogg" };
        static Dictionary<string, string> files;

        internal static void Clear()
        {
            cache.Clear();
            files = null;
        }

        public static T Load<T>(string path) where T : Object => Load(path) as T;

        public static Object Load(string path)
        {
            if (cache.TryGetValue(path, out var o))
            {
                return o;
            }
            o = EngineHost.prefabs.TryGetValue(path, out var build) ? EngineHost.LoadPrefab(build) : LoadFile(path);
            if (!(o is null))
            {
                cache[path] = o;
            }
            return o;
        }

        static Object LoadFile(string path)
        {
            if (files == null)
            {
                files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                var root = EngineHost.ResourcesPath;
                if (root != null && Directory.Exists(root))
                {
                    foreach (var f in Directory.GetFiles(root, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                    {
                        if (kinds.Contains(Path.GetExtension(f).ToLowerInvariant()))
                        {
                            files.TryAdd(Path.ChangeExtension(Path.GetRelativePath(root, f), null).Replace('\\', '/'), f);
                        }
                    }
                }
            }
            if (!files.TryGetValue(path, out var file))
            {
                return null;
            }
            var name = Path.GetFileNameWithoutExtension(file);
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".txt":
                    return new TextAsset(File.ReadAllText(file)) { name = name };
                case ".png":
                case ".jpg":
                    return new Sprite { name = name };
                default:
                    return new AudioClip { name = name };
            }
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public float aspect => (float)Screen.width / Screen.height;

        public static Camera main
        {
            // Picks the first enabled camera whatever its tag, unlike Unity, which looks for a
            // camera tagged MainCamera.
            get { return EngineHost.LiveComponents.OfType<Camera>().FirstOrDefault(c => c.enabled); }
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            var p = transform.position;
            // The camera's rotation is ignored and it is always treated as orthographic, unlike
            // Unity, which applies both.
            return new Vector3(p.x + (2f * v.x - 1f) * orthographicSize * aspect, p.y + (2f * v.y - 1f) * orthographicSize, p.z + v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var p = transform.position;
            return new Vector3(((position.x - p.x) / (orthographicSize * aspect) + 1f) / 2f, ((position.y - p.y) / orthographicSize + 1f) / 2f, position.z - p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            EngineHost.LoadScene(sceneName);
        }
    }
}
