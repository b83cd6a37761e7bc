// Stand-in for the Unity player loop: the host-facing EngineLoop (one Frame() per call), the object registry,
// lifecycle messages (Awake, OnEnable, Start, Update, OnGUI, OnDisable, OnDestroy, OnMouseOver/Exit) called by
// reflection (they may be private), and the end-of-frame Destroy queue.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>Folder holding Resources/ and Placeholders.txt.</summary>
        public static string AssetsPath = Path.Combine(AppContext.BaseDirectory, "Assets");
        /// <summary>Debug.isDebugBuild.</summary>
        public static bool DebugBuild;
        /// <summary>Application.systemLanguage.</summary>
        public static SystemLanguage SystemLanguage = SystemLanguage.English;
        /// <summary>What OnGUI drew (GUILayout.Label) in the last frame; cleared before each OnGUI pass.</summary>
        public static List<string> GuiLabels = new List<string>();
        /// <summary>World point under the pointer; the collider whose x/z bounds contain it gets OnMouseOver.</summary>
        public static Vector3? PointerWorld;
        /// <summary>Set by Application.Quit().</summary>
        public static bool QuitRequested;
        /// <summary>Application.LoadLevel(i): at the end of that frame the scene is cleared, loadedLevel = i, then this is called.</summary>
        public static Action<int> LoadSceneHandler;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        static bool needCompact;
        internal static int? pendingLevel;
        static Collider mouseOver;

        // ---- host API ------------------------------------------------------------------------------------------

        /// <summary>Runs one frame: pending Awake/OnEnable, pending Start, Update, iTween, physics, mouse-over, OnGUI,
        /// the Destroy queue, then time advances by Time.deltaTime.</summary>
        public static void Frame()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.awoken && !mb.destroyed && mb.go.InScene && mb.go.activeInHierarchy)
                    DoAwake(mb);

            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.live && !mb.started && !mb.destroyed)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }

            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.live && mb.started && !mb.destroyed)
                    Send(mb, "Update");

            iTween.Step();
            Physics.Step();
            MouseOverStep();

            GuiLabels.Clear();
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.live && !mb.destroyed)
                    Send(mb, "OnGUI");

            ProcessDestroyQueue();
            Time.Advance();
            Input.EndFrame();

            if (pendingLevel.HasValue)
            {
                int level = pendingLevel.Value;
                pendingLevel = null;
                ClearScene();
                Application.loadedLevelValue = level;
                LoadSceneHandler?.Invoke(level);
            }
        }

        /// <summary>Destroys every object immediately and resets Time, Input, log callbacks, tweens, GuiLabels and
        /// QuitRequested: a fresh process state (Random, AssetsPath, DebugBuild, SystemLanguage and LoadSceneHandler stay).</summary>
        public static void Clear()
        {
            ClearScene();
            Time.Reset();
            Input.Reset();
            Application.logCallbacks = null;
            Application.loadedLevelValue = 0;
            QuitRequested = false;
            PointerWorld = null;
        }

        /// <summary>Seeds UnityEngine.Random.</summary>
        public static void Seed(int seed) => Random.InitState(seed);

        /// <summary>AddComponent plus blank placeholders for its serialized fields (see Assets/Placeholders.txt).
        /// Awake/OnEnable come at the start of the next Frame(), as for a loaded scene.</summary>
        public static T AddSceneComponent<T>(GameObject go) where T : Component => (T)Placeholders.AddSceneComponent(go, typeof(T));

        /// <summary>The live scene objects (prefab placeholders excluded), in creation order.</summary>
        public static IEnumerable<GameObject> AllObjects()
        {
            foreach (GameObject go in objects.ToArray())
                if (go.InScene) yield return go;
        }

        // ---- registry ------------------------------------------------------------------------------------------

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static void RegisterComponent(Component c)
        {
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            if (c is Collider col) colliders.Add(col);
            if (c is Rigidbody rb) bodies.Add(rb);
        }

        static void ClearScene()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parentValue == null) DestroyNow(go);
            objects.Clear();
            behaviours.Clear();
            colliders.Clear();
            bodies.Clear();
            destroyQueue.Clear();
            pendingLevel = null;
            mouseOver = null;
            iTween.Reset();
            Physics.Reset();
            Placeholders.Reset();
            GuiLabels.Clear();
        }

        // ---- lifecycle -----------------------------------------------------------------------------------------

        internal static void AwakeNow(Component c)
        {
            if (c is MonoBehaviour mb && !mb.awoken && mb.go.InScene && mb.go.activeInHierarchy) DoAwake(mb);
        }

        static void DoAwake(MonoBehaviour mb)
        {
            mb.awoken = true;
            Send(mb, "Awake");
            RefreshEnabled(mb);
        }

        /// <summary>Delivers OnEnable / OnDisable when a behaviour's enabled-and-active state changed.</summary>
        internal static void RefreshEnabled(MonoBehaviour mb)
        {
            if (!mb.awoken) return;
            bool should = mb.enabled && !mb.destroyed && mb.go.InScene && mb.go.activeInHierarchy;
            if (should && !mb.live)
            {
                mb.live = true;
                Send(mb, "OnEnable");
            }
            else if (!should && mb.live)
            {
                mb.live = false;
                Send(mb, "OnDisable");
            }
        }

        /// <summary>After activation or re-parenting: Awake for never-woken behaviours now active, OnEnable/OnDisable for the rest.</summary>
        internal static void RefreshTree(GameObject root)
        {
            if (root.isPrefab) return;
            foreach (GameObject go in Subtree(root))
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (mb.destroyed) continue;
                    if (!mb.awoken) AwakeNow(mb);
                    else RefreshEnabled(mb);
                }
        }

        internal static void OnInstantiated(GameObject root) => RefreshTree(root);

        internal static List<GameObject> Subtree(GameObject root)
        {
            var list = new List<GameObject>();
            var stack = new Stack<Transform>();
            stack.Push(root.transform);
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                if (t.destroyed || t.gameObject.destroyed) continue;
                list.Add(t.gameObject);
                for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
            }
            return list;
        }

        // ---- messages ------------------------------------------------------------------------------------------

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Finds an instance method by name (private ones too, also on base classes); null if there is none.</summary>
        internal static MethodInfo FindMethod(Type type, string name)
        {
            lock (methods)
            {
                if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                         .Where(x => x.Name == name && x.GetParameters().Length <= 1)
                         .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                methods[(type, name)] = m;
                return m;
            }
        }

        /// <summary>Calls a message method if the behaviour has one; an exception is logged and the frame goes on, as in Unity.</summary>
        internal static void Send(MonoBehaviour mb, string name, object arg = null)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null) return;
            object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
            try
            {
                m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        /// <summary>Sends a message to every MonoBehaviour on the object (SendMessage).</summary>
        internal static void SendToObject(GameObject go, string name, object arg = null)
        {
            if (go == null || !go.InScene) return;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                if (!mb.destroyed) Send(mb, name, arg);
        }

        // ---- mouse ray -----------------------------------------------------------------------------------------

        static void MouseOverStep()
        {
            Collider hit = null;
            if (PointerWorld.HasValue)
            {
                Vector3 p = PointerWorld.Value;
                float best = float.NegativeInfinity;
                foreach (Collider c in colliders.ToArray())
                {
                    if (!c.IsLive || c.go.layer == 2) continue; // layer 2 is Unity's "Ignore Raycast"
                    Bounds b = c.bounds;
                    if (p.x < b.min.x || p.x > b.max.x || p.z < b.min.z || p.z > b.max.z) continue;
                    if (b.max.y > best) { best = b.max.y; hit = c; }
                }
            }
            if (mouseOver != hit)
            {
                if (mouseOver != null) SendToLive(mouseOver.gameObject, "OnMouseExit");
                mouseOver = hit;
            }
            if (hit != null) SendToLive(hit.gameObject, "OnMouseOver");
        }

        static void SendToLive(GameObject go, string name)
        {
            if (go == null || !go.InScene) return;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                if (mb.live && !mb.destroyed) Send(mb, name);
        }

        // ---- destroy -------------------------------------------------------------------------------------------

        internal static void QueueDestroy(Object obj, float t)
        {
            destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.timeValue + Math.Max(0f, t)));
        }

        static void ProcessDestroyQueue()
        {
            for (int round = 0; round < 10; round++)
            {
                double now = Time.timeValue + 1e-6;
                var due = destroyQueue.Where(p => p.Value <= now).ToList();
                if (due.Count == 0) break;
                destroyQueue.RemoveAll(p => p.Value <= now);
                foreach (var p in due) DestroyNow(p.Key);
            }
            if (needCompact)
            {
                needCompact = false;
                objects.RemoveAll(o => o.destroyed);
                behaviours.RemoveAll(o => o.destroyed);
                colliders.RemoveAll(o => o.destroyed);
                bodies.RemoveAll(o => o.destroyed);
            }
        }

        /// <summary>Destroys at once: OnDisable, then OnDestroy; a GameObject takes its children with it.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            needCompact = true;
            if (obj is GameObject go)
            {
                List<GameObject> all = Subtree(go);
                foreach (GameObject g in all)
                    foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
                        if (mb.live) { mb.live = false; Send(mb, "OnDisable"); }
                foreach (GameObject g in all)
                    foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
                        if (mb.awoken && !mb.destroyed) Send(mb, "OnDestroy");
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.components) c.destroyed = true;
                    g.destroyed = true;
                }
                go.transform.SetParentRaw(null);
                return;
            }
            if (obj is Component comp)
            {
                if (comp is Transform) return;
                if (comp is MonoBehaviour mb)
                {
                    if (mb.live) { mb.live = false; Send(mb, "OnDisable"); }
                    if (mb.awoken) Send(mb, "OnDestroy");
                }
                comp.destroyed = true;
                comp.go?.components.Remove(comp);
                return;
            }
            obj.destroyed = true;
        }
    }
}
