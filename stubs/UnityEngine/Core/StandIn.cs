// Plain stand-in for Unity's player loop (stubs/UnityEngine): the one place for host and test hooks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class StandIn
    {
        private static readonly object _lock = new object();
        private static readonly List<GameObject> _scene = new List<GameObject>();
        private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<(Object Target, float Time)> _destroys = new List<(Object, float)>();
        private static readonly List<Repeat> _invokes = new List<Repeat>();
        private static float _fixedTime;
        [ThreadStatic]
        private static int _building;

        /// <summary>Debug.Log* also write to Console.Error when true.</summary>
        public static bool LogToConsole { get; set; } = true;

        /// <summary>Application.persistentDataPath (created on first read).</summary>
        public static string PersistentDataPath { get; set; } =
            Path.Combine(Path.GetTempPath(), "unity-standin", Environment.ProcessId.ToString());

        /// <summary>The folder Resources.Load reads (src/Resources).</summary>
        public static string ResourcesRoot { get; set; } = FindResourcesRoot();

        public static List<string> OpenedUrls { get; } = new List<string>();
        public static bool QuitRequested { get; set; }
        /// <summary>AndroidJavaClass/Object calls, as "Class.Method(args)".</summary>
        public static List<string> AndroidCalls { get; } = new List<string>();
        /// <summary>Every Debug.LogError / LogException message since the last Reset.</summary>
        public static List<string> Errors { get; } = new List<string>();

        /// <summary>Scene objects without a parent, in creation order.</summary>
        public static IReadOnlyList<GameObject> Roots
        {
            get => Locked(() => _scene.Where(go => go.transform._parent == null).ToList());
        }

        internal static bool Building => _building > 0;

        /// <summary>A key or virtual button pressed during the next Step and released in the one after.</summary>
        public static void Press(string name) => Input.QueuePress(name);

        /// <summary>A key or virtual button held down (from the next Step) until Hold(name, false).</summary>
        public static void Hold(string name, bool held) => Input.QueueHold(name, held);

        /// <summary>
        /// Text that Input.inputString holds during the next Step; while a TouchScreenKeyboard is open,
        /// the keyboard takes it instead and is done.
        /// </summary>
        public static void Type(string text)
        {
            if (!TouchScreenKeyboard.Type(text))
            {
                Input.QueueText(text);
            }
        }

        /// <summary>A finger swiped across the screen from one point to another (pixels, y up), over three frames.</summary>
        public static void Swipe(Vector2 from, Vector2 to) => Input.QueueSwipe(from, to);

        public static void SetScreen(int width, int height, float dpi = 96) => Screen.Set(width, height, dpi);

        /// <summary>One frame.</summary>
        public static void Step(float deltaSeconds)
        {
            Time.Advance(deltaSeconds);
            Input.BeginFrame();
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!mb._started && Runs(mb))
                {
                    mb.RunStart();
                }
            }
            _fixedTime += Time.deltaTime;
            // Catch-up is capped at ten FixedUpdate calls per frame, whereas Unity caps the time a
            // frame may cover with Time.maximumDeltaTime. Surplus fixed time stays in _fixedTime
            // for later frames.
            for (int i = 0; i < 10 && _fixedTime >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0; i++)
            {
                _fixedTime -= Time.fixedDeltaTime;
                SendAll("FixedUpdate");
            }
            SendAll("Update");
            RunInvokes();
            foreach (Coroutine c in Coroutines())
            {
                if (c.Ready)
                {
                    c.Advance();
                }
            }
            SendAll("LateUpdate");
            Canvas.SendWillRenderCanvases();
            // OnGUI runs once per frame here, whereas Unity calls it once for each GUI event, at
            // least for layout and repaint.
            SendAll("OnGUI");
            foreach (Coroutine c in Coroutines())
            {
                if (!c.Done && c.WaitsForEndOfFrame)
                {
                    c.Advance();
                }
            }
            RunDestroys();
            Locked(() => _coroutines.RemoveAll(c => c.Done));
            Input.EndFrame();
        }

        /// <summary>Destroys every scene object and clears coroutines, time, input, records and caches.</summary>
        public static void Reset()
        {
            foreach (GameObject root in Roots)
            {
                try
                {
                    Object.DestroyImmediate(root);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            lock (_lock)
            {
                _scene.Clear();
                _behaviours.Clear();
                _coroutines.Clear();
                _destroys.Clear();
                _invokes.Clear();
                OpenedUrls.Clear();
                AndroidCalls.Clear();
                Errors.Clear();
            }
            _fixedTime = 0;
            QuitRequested = false;
            TouchScreenKeyboard.Close();
            Time.Reset();
            Input.Reset();
            Screen.Set(1920, 1080, 96);
            Application.targetFrameRate = -1;
            Random.Reset();
            Resources.ClearCaches();
            Resetting?.Invoke();
        }

        /// <summary>Extra clean-up for statics elsewhere in the stand-in (UI), run at the end of Reset.</summary>
        internal static event Action Resetting;

        internal static IDisposable BuildAssets() => new BuildScope();

        internal static void AddSceneObject(GameObject go) => Locked(() => _scene.Add(go));

        internal static void RemoveSceneObject(GameObject go) => Locked(() => _scene.Remove(go));

        internal static void AddBehaviour(MonoBehaviour mb) => Locked(() => _behaviours.Add(mb));

        internal static void RemoveBehaviour(MonoBehaviour mb) => Locked(() =>
        {
            _behaviours.Remove(mb);
            _invokes.RemoveAll(r => r.Owner == mb);
        });

        internal static void AddCoroutine(Coroutine c) => Locked(() => _coroutines.Add(c));

        /// <summary>Stops the owner's coroutines (those started with that routine, or all when routine is null).</summary>
        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in Coroutines())
            {
                if (ReferenceEquals(c.Owner, owner) && (routine == null || ReferenceEquals(c.Routine, routine)))
                {
                    c.Stop();
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, MethodInfo method, float delay, float rate) =>
            Locked(() => _invokes.Add(new Repeat { Owner = owner, Method = method, Next = Time.time + delay, Rate = rate }));

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (!Object.IsNull(obj))
            {
                Locked(() => _destroys.Add((obj, Time.time + delay)));
            }
        }

        internal static void RecordError(string message)
        {
            lock (Errors)
            {
                Errors.Add(message);
            }
        }

        private static bool Runs(MonoBehaviour mb) => !mb._destroyed && mb._enabled && mb._awoken && mb._go.activeInHierarchy;

        private static MonoBehaviour[] Behaviours() => Locked(() => _behaviours.ToArray());

        private static Coroutine[] Coroutines() => Locked(() => _coroutines.ToArray());

        private static void Locked(Action action) => Locked(() =>
        {
            action();
            return 0;
        });

        private static T Locked<T>(Func<T> func)
        {
            lock (_lock)
            {
                return func();
            }
        }

        private static void SendAll(string message)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb._started && Runs(mb))
                {
                    mb.Send(message);
                }
            }
        }

        private static void RunInvokes()
        {
            Repeat[] due;
            lock (_lock)
            {
                due = _invokes.Where(r => r.Next <= Time.time).ToArray();
                _invokes.RemoveAll(r => r.Next <= Time.time && r.Rate <= 0);
            }
            foreach (Repeat r in due)
            {
                r.Next += r.Rate;
                if (!r.Owner._destroyed)
                {
                    r.Owner.Call(r.Method);
                }
            }
        }

        private static void RunDestroys()
        {
            (Object Target, float Time)[] due;
            lock (_lock)
            {
                due = _destroys.Where(d => d.Time <= Time.time).ToArray();
                _destroys.RemoveAll(d => d.Time <= Time.time);
            }
            foreach ((Object target, float _) in due)
            {
                Object.DestroyImmediate(target);
            }
        }

        private static string FindResourcesRoot()
        {
            foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
            {
                for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    string candidate = Path.Combine(dir.FullName, "src", "Resources");
                    if (Directory.Exists(candidate))
                    {
                        return candidate;
                    }
                }
            }
            return null;
        }

        private sealed class Repeat
        {
            public MonoBehaviour Owner;
            public MethodInfo Method;
            public float Next;
            public float Rate;
        }

        private sealed class BuildScope : IDisposable
        {
            public BuildScope() => _building++;

            public void Dispose() => _building--;
        }
    }
}
