// Stand-in for Unity's engine (UnityEngine): the player loop, scenes, time, saved preferences and logging,
// with only the members that the game's scripts call, and the Engine class through which the example host
// does the Unity player's part (its scene list, its frames, its objects).
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        class Timer
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public string method;
            public float wait, repeat;
        }

        static (string name, System.Action layout)[] scenes;
        static readonly List<Timer> timers = new List<Timer>();
        static int pendingLevel = -1;

        // The loaded scene's objects, in the order they were made.
        public static List<GameObject> Objects { get; private set; } = new List<GameObject>();

        // Takes the host's scenes, index 0 first, and loads scene 0 with time running.
        public static void Open(params (string name, System.Action layout)[] sceneList)
        {
            scenes = sceneList;
            Time.timeScale = 1;
            Load(0);
        }

        internal static void LoadLevel(int index)
        {
            pendingLevel = index;
        }

        internal static int IndexOf(string name)
        {
            return System.Array.FindIndex(scenes, s => s.name == name);
        }

        static void Load(int index)
        {
            pendingLevel = -1;
            Objects = new List<GameObject>();
            timers.Clear();
            Application.loadedLevel = index;
            scenes[index].layout();
        }

        // One frame: Start for new behaviours, the input of this frame, Update, coroutines and repeated
        // invokes, then the scene load asked for during the frame.
        public static void Frame(float step, System.Action input = null)
        {
            Time.deltaTime = step * Time.timeScale;
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                b.Call("Start", null);
            }
            input?.Invoke();
            foreach (MonoBehaviour b in Behaviours())
                b.Call("Update", null);
            foreach (Timer t in timers.ToList())
            {
                if (!t.owner.gameObject.activeInHierarchy)
                {
                    timers.Remove(t);
                    continue;
                }
                t.wait -= Time.deltaTime;
                if (t.wait > 0)
                    continue;
                if (t.routine != null)
                {
                    if (!Advance(t))
                        timers.Remove(t);
                }
                else
                {
                    for (; t.wait <= 0; t.wait += t.repeat)
                        t.owner.Call(t.method, null);
                }
            }
            if (pendingLevel >= 0)
                Load(pendingLevel);
        }

        static List<MonoBehaviour> Behaviours()
        {
            return Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.awoken).ToList();
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Timer t = new Timer { owner = owner, routine = routine };
            if (Advance(t))
                timers.Add(t);
        }

        internal static void InvokeRepeating(MonoBehaviour owner, string method, float time, float repeatRate)
        {
            timers.Add(new Timer { owner = owner, method = method, wait = time, repeat = repeatRate });
        }

        // Runs the coroutine to its next yield; what it yields is how long it waits, in scaled time.
        static bool Advance(Timer t)
        {
            if (!t.routine.MoveNext())
                return false;
            t.wait = t.routine.Current is WaitForSeconds w ? w.seconds : 0;
            return true;
        }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }

        // These machines run Linux.
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        // The scene is replaced at the end of the frame.
        public static void LoadLevel(int index)
        {
            Engine.LoadLevel(index);
        }

        public static void LoadLevel(string name)
        {
            Engine.LoadLevel(Engine.IndexOf(name));
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer,
        IPhonePlayer,
        LinuxPlayer,
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        // An int from min up to, not including, max.
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.WriteLine(message);
        }
    }

    // Saved ints and strings, kept in a file so that they last between runs as on a device.
    public static class PlayerPrefs
    {
        static string path;
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        // The file that holds them; the host sets it before the first scene loads.
        public static string FilePath
        {
            get { return path; }
            set
            {
                path = value;
                values.Clear();
                if (File.Exists(path))
                    foreach (string[] f in File.ReadAllLines(path).Select(l => l.Split('\t')))
                        values[f[1]] = f[0] == "int" ? int.Parse(f[2]) : (object)f[2];
            }
        }

        public static int GetInt(string key)
        {
            return values.TryGetValue(key, out object v) && v is int i ? i : 0;
        }

        public static string GetString(string key)
        {
            return values.TryGetValue(key, out object v) && v is string s ? s : "";
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }

        static void Set(string key, object value)
        {
            values[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllLines(path, values.Select(p => (p.Value is int ? "int" : "string") + "\t" + p.Key + "\t" + p.Value));
        }
    }
}
