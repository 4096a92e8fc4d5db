// Stand-in for the Unity engine and for the Android activity: assets, sound, camera, physics
// messages, saved data, logs and the UI components, written from the scripts' calls. The members
// marked host are what the example and the tests read or give as the engine would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class AudioClip : Object { }

    /// <summary>The files under src/Resources, copied beside the build: one object a file.</summary>
    public static class Resources
    {
        static readonly string root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object, new()
        {
            string dir = Path.Combine(root, Path.GetDirectoryName(path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : Get<T>(file);
        }

        public static T[] LoadAll<T>(string path) where T : Object, new()
        {
            string dir = Path.Combine(root, path);
            return Directory.Exists(dir) ? Directory.GetFiles(dir).OrderBy(f => f).Select(Get<T>).ToArray() : new T[0];
        }

        static T Get<T>(string file) where T : Object, new()
        {
            if (!loaded.TryGetValue(file, out Object o))
                loaded[file] = o = new T { name = Path.GetFileNameWithoutExtension(file) };
            return (T)o;
        }
    }

    /// <summary>Plays nothing; keeps what was played.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>host</summary>
        public bool isPlaying { get; private set; }
        /// <summary>host: every clip it was asked to play, the last one last.</summary>
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void Play() { PlayOneShot(clip); }
        public void PlayOneShot(AudioClip c)
        {
            played.Add(c);
            isPlaying = true;
        }
        public void Stop() { isPlaying = false; }
        internal override void Disabled() { Stop(); }
    }

    public class Animator : Behaviour
    {
        /// <summary>host: the state last played.</summary>
        public string state { get; private set; }
        public void Play(string stateName) { state = stateName; }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                return Engine.objects.Where(o => o.activeInHierarchy && o.tag == "MainCamera")
                    .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }
    }

    public class Collider : Component { }

    public class Collision
    {
        /// <summary>host: made with the object that was hit.</summary>
        public Collision(GameObject hit) { gameObject = hit; }
        public GameObject gameObject { get; private set; }
    }

    public static class Application
    {
        /// <summary>A folder beside the build, so the tests' data is apart from the example's.</summary>
        public static string persistentDataPath
        {
            get { return Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "persistent")).FullName; }
        }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj, bool prettyPrint)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), new JsonSerializerOptions { IncludeFields = true, WriteIndented = prettyPrint });
        }
        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
        }
    }

    /// <summary>Logs go to the standard error stream, the engine's player log.</summary>
    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }

    /// <summary>Stand-in for the Android activity: prints and records each call, answers nothing.</summary>
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>host: the activity's calls, in order.</summary>
        public static readonly List<string> calls = new List<string>();

        public void Call(string methodName)
        {
            calls.Add(methodName);
            Console.WriteLine("activity: " + methodName);
        }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new() { return new T(); }
    }

    public class HideInInspector : Attribute { }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }
    public class Text : Behaviour
    {
        public string text;
    }
    public class Slider : Behaviour
    {
        public float value;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        /// <summary>host: the screen point of the drag.</summary>
        public Vector2 position;
    }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}
