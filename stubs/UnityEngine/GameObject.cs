// Stand-in for UnityEngine.GameObject, Component, Behaviour and MonoBehaviour: components, activation and the
// lifecycle bookkeeping the frame loop (EngineLoop) uses.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [EngineState] internal readonly List<Component> components = new List<Component>();
        [EngineState] internal bool activeSelfValue = true;
        /// <summary>A prefab asset: out of the scene (no messages, no physics, not found), only copied by Instantiate.</summary>
        [EngineState] internal bool isPrefab;

        /// <summary>
        /// Any string is accepted as a tag here, while Unity rejects a tag that is not defined in
        /// its tag list.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool prefab)
        {
            objectName = name;
            isPrefab = prefab;
            components.Add(new Transform { go = this });
            EngineLoop.Register(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;


        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentValue)
                    if (!t.gameObject.activeSelfValue) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            activeSelfValue = value;
            EngineLoop.RefreshTree(this);
        }

        // ---- components ------------------------------------------------------------------------------------

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (!c.destroyed && c is T t) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (go.destroyed || (!includeInactive && !go.activeInHierarchy)) return;
            list.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform.children.ToList()) Collect(child.gameObject, includeInactive, list);
        }

        /// <summary>
        /// Inactive objects on the way up are searched too here; Unity's GetComponentInParent by
        /// default skips components on inactive GameObjects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parentValue)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        /// <summary>Adds a component; on an active scene object a MonoBehaviour gets Awake and OnEnable now, like Unity.</summary>
        public T AddComponent<T>() where T : Component
        {
            var c = (T)AddComponentDeferred(typeof(T));
            EngineLoop.AwakeNow(c);
            return c;
        }

        /// <summary>Adds a component without running Awake; the next frame's Awake pass delivers it.</summary>
        internal Component AddComponentDeferred(Type type)
        {
            if (type == typeof(Transform)) return transform;
            if (type == typeof(RectTransform)) return MakeRectTransform();
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            return c;
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            EngineLoop.RegisterComponent(c);
        }

        /// <summary>Replaces the plain Transform by a RectTransform (keeping pose, parent and children).</summary>
        internal RectTransform MakeRectTransform()
        {
            if (components[0] is RectTransform rt) return rt;
            Transform old = transform;
            rt = new RectTransform { go = this };
            rt.localPositionValue = old.localPositionValue;
            rt.localRotationValue = old.localRotationValue;
            rt.localScaleValue = old.localScaleValue;
            rt.parentValue = old.parentValue;
            rt.children.AddRange(old.children);
            foreach (Transform c in rt.children) c.parentValue = rt;
            if (old.parentValue != null)
            {
                int i = old.parentValue.children.IndexOf(old);
                old.parentValue.children[i] = rt;
            }
            components[0] = rt;
            old.destroyed = true;
            return rt;
        }

        internal bool InScene => !isPrefab && !destroyed;
    }

    public class Component : Object
    {
        [EngineState] internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public override string name { get => go != null ? go.name : objectName; set { if (go != null) go.name = value; else objectName = value; } }

        public T GetComponent<T>() => go.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        bool enabledValue = true;

        public bool enabled
        {
            get => enabledValue;
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (this is MonoBehaviour mb) EngineLoop.RefreshEnabled(mb);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [EngineState] internal bool awoken;
        [EngineState] internal bool started;
        /// <summary>OnEnable was delivered and OnDisable not yet.</summary>
        [EngineState] internal bool live;

        public static void print(object message) => Debug.Log(message);
    }
}
