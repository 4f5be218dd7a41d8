// The host's side, not Unity's: a plain stand-in for the engine's player loop. It registers scenes
// by build index and name, loads them, and steps frames: Awake, Start, FixedUpdate with physics,
// Update, coroutines, deferred destroys and scene loads. The example and the tests drive the game
// through it. No renderer, no audio output, no input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal class Scene
        {
            public int index;
            public string name;
            public Action build;
        }

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float resumeAt;
            public int resumeFrame;
        }

        /// <summary>Seconds of one frame.</summary>
        public static float frameTime = 1 / 60f;
        /// <summary>Every call that reached the Android activity, such as "pausev(1)".</summary>
        public static readonly List<string> androidCalls = new List<string>();
        /// <summary>Exceptions thrown by scripts; as in Unity, they are printed and the loop goes on.</summary>
        public static readonly List<Exception> errors = new List<Exception>();
        public static bool quit;
        public static int frameCount { get; private set; }

        internal static readonly AndroidJavaObject activity = new AndroidJavaObject();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Scene> scenes = new List<Scene>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<Object, float> destroyAt = new Dictionary<Object, float>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static Scene pendingLoad;
        static bool building;
        static float fixedTime;

        /// <summary>Forgets every scene, object and setting, as a fresh start of the player.</summary>
        public static void Reset()
        {
            Clear();
            scenes.Clear();
            PlayerPrefs.ints.Clear();
            androidCalls.Clear();
            errors.Clear();
            quit = false;
            Time.timeScale = 1;
            Time.time = 0;
            frameCount = 0;
            fixedTime = 0;
            Application.platform = RuntimePlatform.LinuxPlayer;
            Application.loadedLevel = 0;
            Random.rng = new System.Random(0);
        }

        public static void SetPlatform(RuntimePlatform platform) => Application.platform = platform;
        public static void Seed(int seed) => Random.rng = new System.Random(seed);

        public static void AddScene(int index, string name, Action build) =>
            scenes.Add(new Scene { index = index, name = name, build = build });

        public static void Load(int index) => Open(scenes.First(s => s.index == index));
        public static void Load(string name) => Open(scenes.First(s => s.name == name));

        /// <summary>Makes objects as a scene holds them: Awake runs once all of them exist.</summary>
        public static void Build(Action build)
        {
            building = true;
            try { build(); }
            finally { building = false; }
            Wake();
        }

        /// <summary>Keeps go out of the scene as a prefab: it gets no messages and Find does not see it.</summary>
        public static GameObject Prefab(GameObject go)
        {
            KeepOutOfScene(go);
            return go;
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
                Frame();
        }

        public static void Run(float seconds) => Step((int)Math.Round(seconds / frameTime));

        internal static IEnumerable<GameObject> Live() => objects.Where(g => g.activeInHierarchy).ToArray();

        internal static void KeepOutOfScene(GameObject go)
        {
            go.inScene = false;
            objects.Remove(go);
            foreach (Transform child in go.transform.children)
                KeepOutOfScene(child.gameObject);
        }

        internal static void RequestLoad(Func<Scene, bool> match, string what)
        {
            pendingLoad = scenes.FirstOrDefault(match);
            if (pendingLoad == null)
                Debug.Log($"[host] scene {what} couldn't be loaded: it is not in the build");
        }

        static void Open(Scene scene)
        {
            Debug.Log($"[host] scene {scene.index} \"{scene.name}\"");
            Clear();
            Application.loadedLevel = scene.index;
            Build(scene.build);
        }

        static void Clear()
        {
            foreach (GameObject go in objects.ToArray())
                DestroyTree(go);
            routines.Clear();
            destroyAt.Clear();
            pendingLoad = null;
            Physics.Reset();
        }

        /// <summary>Awake on every component that has come to life on an active scene object.</summary>
        internal static void Wake()
        {
            if (building)
                return;
            foreach (GameObject go in objects.Where(g => g.activeInHierarchy).ToArray())
                foreach (Component c in go.components.Where(c => !c.awoken).ToArray())
                {
                    c.awoken = true;
                    if (c is MonoBehaviour b)
                        Call(b, "Awake");
                }
        }

        static void Frame()
        {
            Time.frameTime = frameTime;
            Time.time += Time.deltaTime;
            fixedTime += Time.deltaTime;
            while (fixedTime >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.inFixedUpdate = true;
                Send("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Time.inFixedUpdate = false;
            }
            Send("Update");
            foreach (Routine r in routines.ToArray())
                if (r.owner == null || !r.owner.gameObject.activeInHierarchy)
                    routines.Remove(r);
                else if (frameCount >= r.resumeFrame && Time.time >= r.resumeAt)
                    Advance(r);
            frameCount++;
            foreach (var pair in destroyAt.Where(p => p.Value <= Time.time + 1e-5f).ToArray())
            {
                destroyAt.Remove(pair.Key);
                Destroy(pair.Key);
            }
            if (pendingLoad != null)
                Open(pendingLoad);
        }

        // Start before a script's first FixedUpdate or Update, then the message itself.
        static void Send(string message)
        {
            foreach (GameObject go in Live())
                foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (!b.enabled || !b.awoken || b.destroyed || !go.activeInHierarchy)
                        continue;
                    if (!b.started)
                    {
                        b.started = true;
                        Call(b, "Start");
                    }
                    Call(b, message);
                }
        }

        internal static void Call(GameObject go, string message, object arg)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
                Call(b, message, arg);
        }

        /// <summary>Calls the script's method of that name, private ones included, if it has one.</summary>
        internal static void Call(MonoBehaviour b, string message, params object[] args)
        {
            var key = (b.GetType(), message);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = b.GetType(); m == null && t != null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == message && x.GetParameters().Skip(args.Length).All(p => p.IsOptional));
                methods[key] = m;
            }
            if (m == null)
                return;
            object[] full = args.Concat(m.GetParameters().Skip(args.Length).Select(p => p.DefaultValue)).ToArray();
            try
            {
                m.Invoke(b, full);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        static void Report(Exception e)
        {
            errors.Add(e);
            Console.Error.WriteLine($"[error] {e.GetType().Name}: {e.Message}\n{e.StackTrace}");
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Advance(r);
            return new Coroutine();
        }

        // Runs the routine to its next yield: WaitForSeconds waits in scaled time, anything else a frame.
        static void Advance(Routine r)
        {
            try
            {
                if (!r.body.MoveNext())
                {
                    routines.Remove(r);
                    return;
                }
            }
            catch (Exception e)
            {
                routines.Remove(r);
                Report(e);
                return;
            }
            r.resumeFrame = frameCount + 1;
            // Only WaitForSeconds sets a wait; a yielded Coroutine resumes this routine on the
            // next frame, unlike Unity, which holds it until that coroutine has finished.
            r.resumeAt = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            float at = Time.time + t;
            if (!destroyAt.TryGetValue(obj, out float old) || at < old)
                destroyAt[obj] = at;
        }

        static void Destroy(Object obj)
        {
            if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                return;
            }
            var go = (GameObject)obj;
            go.transform.parent?.children.Remove(go.transform);
            DestroyTree(go);
        }

        static void DestroyTree(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component c in go.components)
                c.destroyed = true;
            foreach (Transform child in go.transform.children)
                DestroyTree(child.gameObject);
        }
    }
}
