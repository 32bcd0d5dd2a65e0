// A plain stand-in of the Unity engine (UnityEngine), so that the game's scripts build and run
// without Unity. It holds the types and members the scripts use, a scene of GameObjects, and the
// frames that the host runs through EngineHost: Awake, Start, Update, coroutines and Invoke.
// It draws nothing; text, colours and sprites are only kept for whoever reads them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using StbImageSharp;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// Clones the object, its children and its components (public fields copied) into the
        /// scene, then runs Awake on the clones.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            var clones = new List<Component>();
            GameObject clone = EngineHost.Clone(original, null, clones);
            clones.ForEach(EngineHost.Awake);
            return clone;
        }

        /// <summary>
        /// Takes the object and its children out of the scene: no more Update, coroutines or
        /// Invokes, and not found by tag.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            obj.destroyed = true;
            foreach (Transform child in obj.transform.children)
                Destroy(child.gameObject);
        }

        /// <summary>
        /// Frees an asset such as a texture; here it holds nothing outside managed memory, so
        /// there is nothing more to release.
        /// </summary>
        public static void Destroy(Object obj)
        {
        }

        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return EngineHost.SceneObjects().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene;
        internal bool destroyed;

        public string name;
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            transform = new Transform();
            Attach(transform);
            EngineHost.objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        /// <summary>
        /// Constructs the component; on an object in the scene its Awake runs at once.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            if (Root.inScene)
                EngineHost.Awake(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// The first active object in the scene with this tag, or null.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return EngineHost.SceneObjects().FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
        }

        internal void Attach(Component component)
        {
            component.owner = this;
            components.Add(component);
        }

        internal GameObject Root
        {
            get { return transform.parent == null ? this : transform.parent.gameObject.Root; }
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public T GetComponent<T>() where T : Component
        {
            return owner.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        private Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        public Transform parent
        {
            get { return _parent; }
            set
            {
                _parent?.children.Remove(this);
                _parent = value;
                _parent?.children.Add(this);
            }
        }

        /// <summary>
        /// The direct child with this name, or null.
        /// </summary>
        public Transform Find(string name)
        {
            return children.FirstOrDefault(c => c.gameObject.name == name);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>
        /// Runs the routine to its first yield now and resumes it on later frames: after yield
        /// null on the next frame, after WaitForSeconds once that time has passed, after a WWW
        /// once it is done.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var r = new EngineHost.Routine { owner = this, steps = routine };
            EngineHost.Resume(r);
            return r;
        }

        /// <summary>
        /// Stops a routine that StartCoroutine began: it is not resumed again.
        /// </summary>
        public void StopCoroutine(Coroutine routine)
        {
            EngineHost.routines.Remove((EngineHost.Routine)routine);
        }

        /// <summary>
        /// Calls the named method, private ones too, once delay seconds have passed.
        /// </summary>
        public void Invoke(string methodName, float delay)
        {
            MethodInfo method = EngineHost.FindMethod(GetType(), methodName)
                ?? throw new MissingMethodException(GetType().Name, methodName);
            double due = Time.time + delay;
            EngineHost.routines.Add(new EngineHost.Routine { owner = this, call = () => method.Invoke(this, null), ready = () => EngineHost.IsDue(due) });
        }
    }

    /// <summary>
    /// A running coroutine, as StartCoroutine hands it back.
    /// </summary>
    public class Coroutine
    {
    }

    /// <summary>
    /// The host's part of the engine: the scene, prefabs that are not in it, and the frames.
    /// </summary>
    public static class EngineHost
    {
        internal class Routine : Coroutine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public Action call;
            public Func<bool> ready;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        private static int frameCount;

        /// <summary>
        /// A new object kept out of the scene, as a prefab is: its components don't wake, update
        /// or get found, until Object.Instantiate puts a clone of it into the scene.
        /// </summary>
        public static GameObject Prefab(string name)
        {
            return new GameObject(name, false);
        }

        /// <summary>
        /// Empties the scene, drops pending coroutines and Invokes and sets the clock to zero.
        /// </summary>
        public static void NewScene()
        {
            objects.Clear();
            routines.Clear();
            Time.time = 0;
            Time.deltaTime = 0;
        }

        /// <summary>
        /// Runs one frame of the given length: Start once for new behaviours, Update on those of
        /// active objects, then the coroutines and Invokes that are due.
        /// </summary>
        public static void RunFrame(float seconds)
        {
            frameCount++;
            Time.deltaTime = seconds;
            Time.time += seconds;

            List<MonoBehaviour> behaviours = SceneObjects().Where(o => o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (MonoBehaviour b in behaviours.Where(b => !b.gameObject.destroyed))
                Call(b, "Update");

            foreach (Routine r in routines.ToList())
            {
                if (!routines.Remove(r) || r.owner.gameObject.destroyed)
                    continue;
                if (!r.ready())
                    routines.Add(r);
                else if (r.call != null)
                    r.call();
                else
                    Resume(r);
            }
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return objects.Where(o => !o.destroyed && o.Root.inScene).ToList();
        }

        internal static bool IsDue(double due)
        {
            // Frame lengths add up in floating point, so a hair short of the time still counts.
            return Time.time >= due - 1e-4;
        }

        internal static void Resume(Routine r)
        {
            if (!r.steps.MoveNext())
                return;
            object wait = r.steps.Current;
            int frame = frameCount;
            if (wait is WaitForSeconds seconds)
            {
                double due = Time.time + seconds.seconds;
                r.ready = () => IsDue(due);
            }
            else if (wait is WWW www)
                r.ready = () => www.isDone;
            else
                r.ready = () => frameCount > frame;
            routines.Add(r);
        }

        internal static void Awake(Component component)
        {
            if (component is MonoBehaviour)
                Call(component, "Awake");
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            return type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
        }

        private static void Call(Component component, string name)
        {
            FindMethod(component.GetType(), name)?.Invoke(component, null);
        }

        internal static GameObject Clone(GameObject original, Transform parent, List<Component> clones)
        {
            var clone = new GameObject(parent == null ? original.name + "(Clone)" : original.name, true);
            clone.tag = original.tag;
            clone.activeSelf = original.activeSelf;
            clone.transform.parent = parent;
            clone.transform.position = original.transform.position;
            clone.transform.localScale = original.transform.localScale;

            foreach (Component source in original.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(source.GetType());
                foreach (FieldInfo field in source.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                    field.SetValue(copy, field.GetValue(source));
                clone.Attach(copy);
                clones.Add(copy);
            }
            foreach (Transform child in original.transform.children.ToList())
                Clone(child.gameObject, clone.transform, clones);
            return clone;
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static double time;
    }

    public static class Mathf
    {
        public static float Floor(float f) { return (float)Math.Floor(f); }
        public static float Log10(float f) { return (float)Math.Log10(f); }
        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
    }

    public static class Random
    {
        /// <summary>
        /// A float between min and max, whichever of the two is larger.
        /// </summary>
        public static float Range(float min, float max)
        {
            return min + (float)System.Random.Shared.NextDouble() * (max - min);
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>
        /// Moves current toward target by at most maxDistanceDelta, landing exactly on target when
        /// it is that close.
        /// </summary>
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float dx = target.x - current.x, dy = target.y - current.y, dz = target.z - current.z;
            float distance = (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
            if (distance <= maxDistanceDelta || distance == 0f)
                return target;
            float step = maxDistanceDelta / distance;
            return new Vector3(current.x + dx * step, current.y + dy * step, current.z + dz * step);
        }
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
        public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
        public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public enum TextureFormat
    {
        RGBA32
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
        public Color color = Color.white;
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        /// <summary>
        /// A sprite showing the texture; the rectangle and pivot only matter for drawing.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture };
        }
    }

    public class Texture2D : Object
    {
        private readonly Color[] pixels;

        public int width { get; }
        public int height { get; }
        public TextureFormat format { get; }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            this.format = format;
            pixels = new Color[width * height];
        }

        /// <summary>
        /// Row 0 is the bottom row.
        /// </summary>
        public void SetPixel(int x, int y, Color color)
        {
            pixels[y * width + x] = color;
        }

        /// <summary>
        /// Samples at normalised coordinates between the four nearest pixel centres, clamped at
        /// the edges.
        /// </summary>
        public Color GetPixelBilinear(float u, float v)
        {
            float x = u * width - 0.5f, y = v * height - 0.5f;
            int x0 = (int)Math.Floor(x), y0 = (int)Math.Floor(y);
            float fx = x - x0, fy = y - y0;
            Color bottom = Lerp(Pixel(x0, y0), Pixel(x0 + 1, y0), fx);
            Color top = Lerp(Pixel(x0, y0 + 1), Pixel(x0 + 1, y0 + 1), fx);
            return Lerp(bottom, top, fy);
        }

        /// <summary>
        /// Nothing is uploaded, as there is no graphics card here; SetPixel has already changed
        /// the pixels.
        /// </summary>
        public void Apply()
        {
        }

        private Color Pixel(int x, int y)
        {
            return pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];
        }

        private static Color Lerp(Color a, Color b, float t)
        {
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
    }

    /// <summary>
    /// Whole numbers kept in memory for the run; DeleteAll gives a fresh start.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { ints[key] = value; }
        public static void DeleteAll() { ints.Clear(); }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// An HTTP GET started at once. error is null on success and the message on failure; texture
    /// decodes the body; Dispose lets the body go.
    /// </summary>
    public class WWW : IDisposable
    {
        private readonly Task task;
        private byte[] bytes;

        public string error { get; private set; }

        public WWW(string url)
        {
            task = Task.Run(async () =>
            {
                try
                {
                    using var client = new HttpClient();
                    using HttpResponseMessage response = await client.GetAsync(url);
                    if (response.IsSuccessStatusCode)
                        bytes = await response.Content.ReadAsByteArrayAsync();
                    else
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                catch (Exception e)
                {
                    error = e.Message;
                }
            });
        }

        public bool isDone
        {
            get { return task.IsCompleted; }
        }

        public Texture2D texture
        {
            get
            {
                ImageResult image = ImageResult.FromMemory(bytes, ColorComponents.RedGreenBlueAlpha);
                var result = new Texture2D(image.Width, image.Height, TextureFormat.RGBA32, false);
                for (int i = 0; i < image.Width * image.Height; i++)
                {
                    int p = i * 4, x = i % image.Width, y = image.Height - 1 - i / image.Width;
                    result.SetPixel(x, y, new Color(image.Data[p] / 255f, image.Data[p + 1] / 255f, image.Data[p + 2] / 255f, image.Data[p + 3] / 255f));
                }
                return result;
            }
        }

        public void Dispose()
        {
            bytes = null;
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Text : Component
    {
        public string text = string.Empty;
    }

    public class Button : Component
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>
    /// Records which scene was loaded; the host builds scenes itself.
    /// </summary>
    public static class SceneManager
    {
        private static Scene active;

        public static void LoadScene(string sceneName)
        {
            active = new Scene { name = sceneName };
        }

        public static Scene GetActiveScene()
        {
            return active;
        }
    }
}
