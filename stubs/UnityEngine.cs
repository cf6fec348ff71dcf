// Stand-in for the Unity engine (UnityEngine and UnityEngine.UI), not the engine itself: only the
// members that the game's scripts, the other stand-ins, the example and the tests call. Player is
// the host's side: scenes by build index, frames, pause and resume, input, and a reset for tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object target)
        {
            return target != null && !target.destroyed;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }

        /// <summary>
        /// Accepts only a GameObject here, whereas Unity can also destroy a single component, and
        /// no OnDisable or OnDestroy is sent, unlike Unity.
        /// </summary>
        public static void DestroyImmediate(Object target)
        {
            GameObject gameObject = (GameObject)target;
            gameObject.destroyed = true;
            foreach (Component component in gameObject.components)
            {
                component.destroyed = true;
            }
            Player.objects.Remove(gameObject);
        }
    }

    public class GameObject : Object
    {
        public string tag;
        public bool activeSelf = true;
        public List<Component> components = new List<Component>();
        internal bool kept;

        public GameObject(string name)
        {
            this.name = name;
            Player.objects.Add(this);
        }

        /// <summary>
        /// Hiding sends no OnDisable here, unlike Unity, and no child objects are hidden with it.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            if (value)
            {
                foreach (Component component in components.ToArray())
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour != null) Player.Enable(behaviour);
                }
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null && activeSelf) Player.Enable(behaviour);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in components)
            {
                T found = component as T;
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>
        /// A tag that no object uses gives null here; Unity throws for a tag that is not defined in
        /// the project.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject gameObject in Player.objects)
            {
                if (gameObject.activeSelf && gameObject.tag == tag) return gameObject;
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;

        /// <summary>
        /// Returns nothing here, while Unity returns a Coroutine that can be stopped.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Player.StartCoroutine(this, routine);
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

    // Makes a real HTTP GET in the background; a coroutine that yields it goes on once it has ended.
    public class WWW
    {
        static HttpClient client = new HttpClient();
        public string error;
        public string data;
        internal Task request;

        public WWW(string url)
        {
            request = client.GetAsync(url).ContinueWith(Finish);
        }

        void Finish(Task<HttpResponseMessage> answer)
        {
            if (answer.IsFaulted)
            {
                error = answer.Exception.InnerException.Message;
                return;
            }
            data = answer.Result.Content.ReadAsStringAsync().Result;
            if (!answer.Result.IsSuccessStatusCode)
            {
                error = (int)answer.Result.StatusCode + " " + answer.Result.ReasonPhrase;
            }
        }
    }

    public class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
        public static float time;
    }

    public enum KeyCode
    {
        Escape
    }

    public class Input
    {
        internal static List<KeyCode> keysUp = new List<KeyCode>();
        internal static List<int> buttonsDown = new List<int>();

        public static bool GetKeyUp(KeyCode key)
        {
            return keysUp.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return buttonsDown.Contains(button);
        }
    }

    public enum RuntimePlatform
    {
        Android,
        WindowsPlayer
    }

    public class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static string productName;
        public static int loadedLevel;

        public static void LoadLevel(int index)
        {
            Player.levelToLoad = index;
        }

        public static void Quit()
        {
            Player.Broadcast("OnApplicationQuit");
            Player.quit = true;
        }
    }

    public class PlayerPrefs
    {
        internal static Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return values.ContainsKey(key) ? (int)values[key] : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static string GetString(string key)
        {
            return values.ContainsKey(key) ? (string)values[key] : "";
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        /// <summary>
        /// Writes nothing here, unlike Unity, which saves to disk; values live only in memory, and
        /// Player.Reset clears them.
        /// </summary>
        public static void Save()
        {
        }
    }

    public class Random
    {
        static System.Random generator = new System.Random();

        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * (generator.Next(int.MaxValue) / (float)(int.MaxValue - 1));
        }
    }

    public class Animation : Component
    {
        public string playing;

        /// <summary>
        /// Only records the clip name: nothing plays and a missing clip is not reported, unlike
        /// Unity, whose Play returns false for it.
        /// </summary>
        public void Play(string clip)
        {
            playing = clip;
        }

        public void CrossFade(string clip)
        {
            playing = clip;
        }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
    }

    public class Material : Object
    {
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public void SetTextureOffset(string name, Vector2 offset)
        {
            offsets[name] = offset;
        }

        public Vector2 GetTextureOffset(string name)
        {
            Vector2 offset;
            offsets.TryGetValue(name, out offset);
            return offset;
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    // The host's side, which Unity itself would play.
    public class Player
    {
        public static List<GameObject> objects = new List<GameObject>();
        public static Action<int> builder;
        public static bool quit;
        internal static int levelToLoad = -1;
        static List<Routine> routines = new List<Routine>();
        static int frame;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float until;
        }

        public static void Reset()
        {
            foreach (GameObject gameObject in objects.ToArray())
            {
                Object.DestroyImmediate(gameObject);
            }
            routines.Clear();
            PlayerPrefs.values.Clear();
            Time.time = 0;
            Time.deltaTime = 0;
            Time.timeScale = 1;
            Application.platform = RuntimePlatform.Android;
            levelToLoad = -1;
            quit = false;
            AndroidNotificationManager.instance = new AndroidNotificationManager();
            OSHookBridge.bannerRequests = 0;
        }

        // Every object not kept by DontDestroyOnLoad goes, then the scene of that build index is built.
        public static void Load(int index)
        {
            foreach (GameObject gameObject in objects.ToArray())
            {
                if (!gameObject.kept) Object.DestroyImmediate(gameObject);
            }
            Application.loadedLevel = index;
            builder(index);
            StartNew();
        }

        public static void Key(KeyCode key)
        {
            Input.keysUp.Add(key);
        }

        public static void Mouse(int button)
        {
            Input.buttonsDown.Add(button);
        }

        public static void Pause(bool paused)
        {
            Broadcast("OnApplicationPause", paused);
        }

        public static void Frame(float step)
        {
            frame++;
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            StartNew();
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.started && Live(behaviour)) Send(behaviour, "Update");
            }
            foreach (Routine routine in routines.ToArray())
            {
                if (!routine.owner) routines.Remove(routine);
                else if (Ready(routine)) Step(routine);
            }
            Input.keysUp.Clear();
            Input.buttonsDown.Clear();
            if (levelToLoad >= 0)
            {
                int index = levelToLoad;
                levelToLoad = -1;
                Load(index);
            }
        }

        public static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject gameObject in objects)
            {
                foreach (Component component in gameObject.components)
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour != null) behaviours.Add(behaviour);
                }
            }
            return behaviours;
        }

        internal static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (Live(behaviour)) Send(behaviour, message, args);
            }
        }

        internal static void Enable(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
            if (behaviour) Send(behaviour, "OnEnable");
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine();
            routine.owner = owner;
            routine.body = body;
            routines.Add(routine);
            Step(routine);
        }

        static bool Live(MonoBehaviour behaviour)
        {
            return behaviour && behaviour.gameObject.activeSelf;
        }

        static void StartNew()
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (!behaviour.started && Live(behaviour))
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
        }

        static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null) method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        static void Step(Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            WaitForSeconds wait = routine.body.Current as WaitForSeconds;
            routine.frame = frame;
            routine.until = wait == null ? Time.time : Time.time + wait.seconds;
        }

        static bool Ready(Routine routine)
        {
            WWW www = routine.body.Current as WWW;
            if (www != null) return www.request.IsCompleted;
            return routine.frame < frame && Time.time >= routine.until;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
