// Stand-in de Unity (pas le moteur) : objets, composants, messages, coroutines, entrées et boucle de frames, sans rendu.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => (object)o != null && !o.destroyed;

        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;

        // Copie du prefab : champs publics copiés, références internes vers les copies, chaque NetworkVariable à part
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // Only public instance fields are carried over to the copy, and the copy keeps the
            // original's name. Unity also copies private serialized fields and appends "(Clone)"
            // to the name.
            var map = new Dictionary<object, object>();
            GameObject copy = original.Copy(null, map);
            foreach (var pair in map)
                if (pair.Key is MonoBehaviour)
                    foreach (FieldInfo f in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    {
                        object v = f.GetValue(pair.Key);
                        if (v is Unity.Netcode.NetworkVariableBase variable)
                            ((Unity.Netcode.NetworkVariableBase)f.GetValue(pair.Value)).CopyFrom(variable);
                        else
                            f.SetValue(pair.Value, v != null && map.TryGetValue(v, out object mapped) ? mapped : v);
                    }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Application.roots.Add(copy);
            foreach (MonoBehaviour b in copy.Behaviours())
                b.Wake();
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        public GameObject gameObject => this;
        internal bool activeSelf = true, kept;
        internal readonly List<Component> components = new List<Component>();

        // inScene = false : un prefab, hors de la scène
        public GameObject(string name, bool inScene = true)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (inScene)
                Application.roots.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { go = this };
            components.Add(c);
            if (Application.roots.Contains(transform?.Root.gameObject) && activeSelf)
                (c as MonoBehaviour)?.Wake();
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Deactivating sends OnDisable down the active hierarchy. Reactivating sends no OnEnable,
        /// because Behaviours skips this object while activeSelf is still false; Unity sends
        /// OnEnable on activation.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelf != value)
                foreach (MonoBehaviour b in Behaviours())
                    b.Send(value ? "OnEnable" : "OnDisable");
            activeSelf = value;
        }

        public static GameObject Find(string name) => Application.Objects().FirstOrDefault(g => g.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        /// <summary>
        /// A tag that no object carries gives an empty array here, and FindGameObjectWithTag gives
        /// null. Unity throws for a tag that is not defined in its tag list.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Application.Objects().Where(g => g.tag == tag).ToArray();

        internal IEnumerable<GameObject> Tree(bool activeOnly) =>
            activeOnly && !activeSelf ? Enumerable.Empty<GameObject>() : transform.children.SelectMany(c => c.gameObject.Tree(activeOnly)).Prepend(this);

        internal IEnumerable<MonoBehaviour> Behaviours() => Tree(true).SelectMany(g => g.components.OfType<MonoBehaviour>());

        internal GameObject Copy(Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(name, false) { tag = tag, activeSelf = activeSelf };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.SetParent(parent);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            foreach (Component c in components.Where(c => !(c is Transform)))
            {
                var n = (Component)Activator.CreateInstance(c.GetType());
                n.go = copy;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in transform.children)
                child.gameObject.Copy(copy.transform, map);
            return copy;
        }

        internal void Kill()
        {
            foreach (MonoBehaviour b in Behaviours().ToList())
                b.Send("OnDisable");
            foreach (GameObject g in Tree(false))
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
            Application.roots.Remove(this);
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public T GetComponent<T>() => go.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Application.Step(this, routine);

        // Message de Unity, trouvé par son nom, public ou privé
        internal void Send(string message) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(this, null);

        internal void Wake()
        {
            Send("Awake");
            Send("OnEnable");
        }
    }

    public class ScriptableObject : Object { }
    public class Sprite : Object { }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public enum KeyCode { Backspace, Space, Mouse0, Mouse1 }
    public enum LogType { Log }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static Vector3 lastMouse;
        // Le périphérique : la position de la souris en pixels et les touches pressées avant la prochaine frame
        public static Vector3 mousePosition { get; set; }
        public static void Press(KeyCode key) => down.Add(key);

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        /// <summary>
        /// Any axis name other than "Mouse X" returns the vertical mouse movement in pixels since
        /// the last frame. Unity throws for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Mouse X" ? mousePosition.x - lastMouse.x : mousePosition.y - lastMouse.y;

        internal static void EndFrame()
        {
            down.Clear();
            lastMouse = mousePosition;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
            Application.Log(message?.ToString());
        }
    }

    public struct Rect
    {
        /// <summary>
        /// All four arguments are dropped, unlike Unity's Rect, which stores them.
        /// </summary>
        public Rect(float x, float y, float width, float height) { }
    }

    public static class GUI
    {
        // Ce que l'écran montre
        public static string shown;
        /// <summary>
        /// Nothing is drawn; the text is only stored in shown and returned unchanged.
        /// </summary>
        public static string TextArea(Rect position, string text) => shown = text;
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed, writable values, instead of the actual window size that Unity reports
        /// as read-only.
        /// </summary>
        public static int width = 1920, height = 1080;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, double at, int frame)> routines = new();
        static int frame;
        static bool quit;

        public static void Quit() => quit = true;

        internal static void Log(string message) => logMessageReceived?.Invoke(message, Environment.StackTrace, LogType.Log);

        internal static IEnumerable<GameObject> Objects() => roots.ToList().SelectMany(g => g.Tree(true));

        // Lance le jeu de zéro sur une scène
        public static void Play(string scene)
        {
            foreach (GameObject g in roots.ToList())
                g.Kill();
            routines.Clear();
            frame = 0;
            quit = false;
            SceneManager.LoadScene(scene);
        }

        // Fait tourner des frames de 0,02 s ; false quand le jeu est quitté
        public static bool Frames(int count)
        {
            for (int i = 0; i < count && !quit; i++, frame++)
            {
                if (SceneManager.pending != null)
                {
                    foreach (GameObject g in roots.Where(g => !g.kept).ToList())
                        g.Kill();
                    SceneManager.active = SceneManager.pending;
                    SceneManager.pending = null;
                    SceneManager.builders[SceneManager.active]();
                }
                List<MonoBehaviour> live = Objects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
                foreach (MonoBehaviour b in live.Where(b => !b.started))
                {
                    b.started = true;
                    b.Send("Start");
                }
                foreach (string message in new[] { "FixedUpdate", "Update" })
                    foreach (MonoBehaviour b in live.Where(b => b))
                        b.Send(message);
                foreach (var r in routines.ToList())
                    if (!r.owner || r.frame < frame && frame * 0.02 >= r.at - 1e-6)
                    {
                        routines.Remove(r);
                        if (r.owner)
                            Step(r.owner, r.routine);
                    }
                foreach (MonoBehaviour b in live.Where(b => b))
                    b.Send("OnGUI");
                Input.EndFrame();
            }
            return !quit;
        }

        // Une coroutine avance jusqu'à son prochain yield
        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((owner, routine, frame * 0.02 + ((routine.Current as WaitForSeconds)?.seconds ?? 0), frame));
        }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
        public int order;
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    public class TextAreaAttribute : Attribute { }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        internal static string active, pending;
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        // La scène que construit le code à la place du fichier de scène
        public static void AddScene(string sceneName, Action build) => builders[sceneName] = build;

        public static void LoadScene(string sceneName) => pending = sceneName;
        public static Scene GetActiveScene() => new Scene { name = active };
    }
}
