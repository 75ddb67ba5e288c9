// Stand-in for the Unity engine (UnityEngine): only the members the game calls, plus Host,
// which does the engine's part of running frames. Not the engine: no renderer, no sound device.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>Runs frames as the engine would: Start, Update, coroutines, destroys, clock.</summary>
    public static class Host
    {
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Action> nextFrame = new List<Action>();
        internal static List<GameObject> toDestroy = new List<GameObject>();
        internal static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        internal static float time;
        internal static KeyCode? pressed, keyDown;
        public static bool quit;
        const float Step = 0.05f;

        public static void Reset(string persistentDataPath)
        {
            roots.Clear(); coroutines.Clear(); nextFrame.Clear(); toDestroy.Clear(); started.Clear();
            time = 0; pressed = keyDown = null; quit = false;
            Application.persistentDataPath = persistentDataPath;
            PlayerPrefs.Load();
            GoogleMobileAds.Api.RewardBasedVideoAd.instance = null;
        }

        internal static void NextFrame(Action action)
        {
            nextFrame.Add(action);
        }

        public static void Press(KeyCode key)
        {
            pressed = key;
        }

        public static IEnumerable<GameObject> All()
        {
            return roots.ToList().SelectMany(Tree);
        }

        static IEnumerable<GameObject> Tree(GameObject o)
        {
            yield return o;
            foreach (var child in o.transform.children.ToList())
                foreach (var g in Tree(child.gameObject))
                    yield return g;
        }

        internal static IEnumerable<MonoBehaviour> Behaviours()
        {
            return All().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>().ToList());
        }

        internal static void Call(object target, string method)
        {
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, null);
        }

        public static void Frame()
        {
            keyDown = pressed;
            pressed = null;
            var actions = nextFrame.ToList();
            nextFrame.Clear();
            foreach (var action in actions)
                action();
            foreach (var b in Behaviours().Where(b => started.Add(b)).ToList())
                Call(b, "Start");
            foreach (var b in Behaviours().Where(started.Contains).ToList())
                Call(b, "Update");
            foreach (var c in coroutines.ToList())
                if (!(c.wait is WaitForEndOfFrame) && c.Ready() && !c.MoveNext())
                    coroutines.Remove(c);
            foreach (var c in coroutines.ToList())
                if (c.wait is WaitForEndOfFrame && !c.MoveNext())
                    coroutines.Remove(c);
            foreach (var g in toDestroy)
                g.transform.SetParent(null);
            roots.RemoveAll(toDestroy.Contains);
            toDestroy.Clear();
            keyDown = null;
            time += Step;
        }

        /// <summary>Runs frames until no coroutine waits and nothing is due next frame; a WWW holds it on real time.</summary>
        public static void RunUntilIdle()
        {
            var wall = DateTime.Now;
            for (int frames = 0; frames < 100000 && !quit; frames++)
            {
                Frame();
                if (coroutines.Count == 0 && nextFrame.Count == 0 && pressed == null)
                    break;
                if (coroutines.Any(c => c.wait is WWW w && !w.isDone))
                {
                    if (DateTime.Now - wall > TimeSpan.FromSeconds(20))
                        break;
                    Thread.Sleep(5);
                }
            }
        }
    }

    public class Object
    {
        public string name;

        /// <summary>
        /// Position and rotation are ignored, and the copy keeps the original's angles; only a
        /// GameObject can be copied. Unity places the clone at the given pose and also copies a
        /// component together with its object.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var copy = Copy(original as GameObject, map, original.name + "(Clone)");
            foreach (var component in map.Values.OfType<Component>())
                for (var type = component.GetType(); type != null; type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var value = field.GetValue(component);
                        if (value is Object o && map.TryGetValue(o, out var mapped))
                            field.SetValue(component, mapped);
                        else if (value is Events.UnityEvent)
                            field.SetValue(component, new Events.UnityEvent());
                    }
            copy.transform.SetParent(parent);
            return copy as T;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> map, string name)
        {
            var copy = new GameObject(name) { tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.transform.eulerAngles = original.transform.eulerAngles;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (var component in original.components.Where(c => !(c is Transform)))
            {
                var clone = component.Clone();
                map[component] = clone;
                copy.components.Add(clone);
            }
            foreach (var child in original.transform.children)
                Copy(child.gameObject, map, child.gameObject.name).transform.SetParent(copy.transform);
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // Destroying anything but a GameObject does nothing here, while Unity removes the
            // component.
            if (obj is GameObject g)
            {
                g.destroyed = true;
                Host.toDestroy.Add(g);
            }
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool destroyed;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            Host.roots.Add(this);
        }

        /// <summary>
        /// Only sets the flag. OnEnable and OnDisable are not called as in Unity, and Start waits
        /// for the next frame.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        /// <summary>
        /// Compares the whole name only, while Unity also accepts a path with slashes.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Host.All().FirstOrDefault(g => g.name == name && g.activeInHierarchy && !g.destroyed);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Host.All().Where(g => g.tag == tag && g.activeInHierarchy && !g.destroyed).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component Clone()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 eulerAngles;
        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent)
        {
            if (parent == null)
                Host.roots.Remove(gameObject);
            else
                parent.children.Remove(this);
            parent = newParent;
            if (parent == null)
                Host.roots.Add(gameObject);
            else
                parent.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { routine = routine };
            if (coroutine.MoveNext())
                Host.coroutines.Add(coroutine);
            return coroutine;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return StartCoroutine((IEnumerator)method.Invoke(this, null));
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal object wait;
        float resumeAt;

        internal bool Ready()
        {
            return wait is WWW w ? w.isDone : Host.time >= resumeAt;
        }

        internal bool MoveNext()
        {
            if (!routine.MoveNext())
                return false;
            wait = routine.Current;
            // Seconds count on the host clock, which advances a fixed 0.05 per frame however long
            // the frame really takes.
            resumeAt = wait is WaitForSeconds s ? Host.time + s.seconds : Host.time;
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame
    {
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        public string state;

        /// <summary>
        /// Only records the state name; layer and start time are ignored, and nothing animates.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip, played;
        public float pitch = 1, volume = 1;

        public void Play()
        {
            played = clip;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AnimationClip : Object
    {
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { name = texture.width + "x" + texture.height };
        }
    }

    public enum TextureFormat
    {
        DXT1,
        RGB24
    }

    public class Texture2D : Object
    {
        public int width, height;

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Copies nothing, while Unity reads screen pixels into the texture, so the texture stays
        /// blank.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }

        /// <summary>A valid PNG of the blank (white) image.</summary>
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            using (var z = new System.IO.Compression.ZLibStream(raw, System.IO.Compression.CompressionLevel.Optimal, true))
                for (int y = 0; y < height; y++)
                {
                    z.WriteByte(0);
                    z.Write(Enumerable.Repeat((byte)255, width * 3).ToArray());
                }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new MemoryStream();
            header.Write(BigEndian(width));
            header.Write(BigEndian(height));
            header.Write(new byte[] { 8, 2, 0, 0, 0 });
            Chunk(png, "IHDR", header.ToArray());
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static byte[] BigEndian(int value)
        {
            return new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
        }

        static void Chunk(Stream png, string type, byte[] data)
        {
            var body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            uint crc = 0xFFFFFFFF;
            foreach (var b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            png.Write(BigEndian(data.Length));
            png.Write(body);
            png.Write(BigEndian((int)~crc));
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public static Color white => new Color(1, 1, 1, 1);
        public static Color red => new Color(1, 0, 0, 1);

        public Color(float r, float g, float b, float a)
        {
            this.r = r; this.g = g; this.b = b; this.a = a;
        }
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r; this.g = g; this.b = b; this.a = a;
        }

        public static implicit operator Color(Color32 c)
        {
            return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x; this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x; this.y = y; this.z = z;
        }
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x; this.y = y; this.width = width; this.height = height;
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 480 by 800 here, while Unity reports the real screen size.
        /// </summary>
        public static int width => 480;
        public static int height => 800;
    }

    public enum KeyCode
    {
        None,
        Escape
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Host.keyDown == key;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static string persistentDataPath;
        public static bool isEditor => false;

        public static void OpenURL(string url)
        {
            // Prints the address instead of opening it.
            Console.WriteLine("OpenURL: " + url);
        }

        public static void Quit()
        {
            foreach (var b in Host.Behaviours().ToList())
                Host.Call(b, "OnApplicationQuit");
            Host.quit = true;
        }
    }

    /// <summary>Kept in one file under persistentDataPath, written at every Set.</summary>
    public static class PlayerPrefs
    {
        class Data
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };
        static Data data = new Data();
        static string FileName => Path.Combine(Application.persistentDataPath, "prefs.json");

        internal static void Load()
        {
            data = File.Exists(FileName) ? JsonSerializer.Deserialize<Data>(File.ReadAllText(FileName), options) : new Data();
        }

        static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FileName, JsonSerializer.Serialize(data, options));
        }

        public static bool HasKey(string key)
        {
            return data.ints.ContainsKey(key) || data.strings.ContainsKey(key);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return data.ints.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            data.ints[key] = value;
            Save();
        }

        public static string GetString(string key)
        {
            return data.strings.TryGetValue(key, out var value) ? value : "";
        }

        public static void SetString(string key, string value)
        {
            data.strings[key] = value;
            Save();
        }
    }

    /// <summary>Hands on to System.Text.Json with public fields.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj)
        {
            // System.Text.Json also writes public properties, which Unity's JsonUtility leaves
            // out.
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }

    /// <summary>Reads the Resources folder beside the program; null when missing.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (typeof(T) == typeof(TextAsset))
                return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } as T : null;
            // Any other type is looked up as a PNG and gives a Sprite, or null when T cannot hold
            // a Sprite; Unity loads assets of any type.
            return File.Exists(file + ".png") ? new Sprite { name = Path.GetFileName(path) } as T : null;
        }
    }

    /// <summary>A GET through HttpClient, which honours http_proxy.</summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task task;
        public byte[] bytes = new byte[0];
        public string error;
        public bool isDone => task.IsCompleted;
        public string text => Encoding.UTF8.GetString(bytes);

        public WWW(string url)
        {
            task = Get(url);
        }

        async Task Get(string url)
        {
            try
            {
                var response = await client.GetAsync(url);
                bytes = await response.Content.ReadAsByteArrayAsync();
                if (!response.IsSuccessStatusCode)
                    error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s);
        }

        /// <summary>Takes the width and height from the PNG header.</summary>
        public void LoadImageIntoTexture(Texture2D texture)
        {
            if (bytes.Length < 24 || bytes[1] != 'P')
                return;
            texture.width = bytes[16] << 24 | bytes[17] << 16 | bytes[18] << 8 | bytes[19];
            texture.height = bytes[20] << 24 | bytes[21] << 16 | bytes[22] << 8 | bytes[23];
        }
    }
}
