// Stand-in for UnityEngine.Object: names, "destroyed equals null", Instantiate (deep clone with remapping) and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Marks engine-internal state that Instantiate does not copy into a clone.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    internal sealed class EngineStateAttribute : Attribute { }

    public class Object
    {
        [EngineState] internal bool destroyed;
        [EngineState] internal string objectName = "";
        static long lastId;
        internal readonly long instanceId = System.Threading.Interlocked.Increment(ref lastId);

        public virtual string name { get => objectName; set => objectName = value; }

        public override string ToString() => name + " (" + GetType().FullName + ")";

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object other ? this == other : (o == null && destroyed);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        // ---- Destroy -------------------------------------------------------------------------------------

        /// <summary>Destroys the object at the end of the current frame.</summary>
        public static void Destroy(Object obj) => Destroy(obj, 0f);

        /// <summary>Destroys the object once t seconds of scaled time have passed (at the end of that frame).</summary>
        public static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null)) return;
            EngineLoop.QueueDestroy(obj, t);
        }

        // ---- Find ----------------------------------------------------------------------------------------

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in EngineLoop.AllObjects())
            {
                if (!go.activeInHierarchy) continue;
                // Only components are matched, so FindObjectOfType<GameObject>() gives null here,
                // while Unity returns an active GameObject.
                foreach (Component c in go.components)
                    if (c is T t) return t;
            }
            return null;
        }

        // ---- Instantiate ---------------------------------------------------------------------------------

        public static T Instantiate<T>(T original) where T : Object
        {
            Transform src = TransformOf(original);
            return CloneInto(original, null, src.position, src.rotation, true);
        }

        /// <summary>As Unity: the clone keeps the original's local pose under the new parent.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);

        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
        {
            Transform src = TransformOf(original);
            if (instantiateInWorldSpace)
                return CloneInto(original, parent, src.position, src.rotation, true);
            return CloneInto(original, parent, Vector3.zero, Quaternion.identity, false);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => CloneInto(original, null, position, rotation, true);

        /// <summary>
        /// Only a GameObject can be instantiated here; a component throws InvalidCastException,
        /// while Unity clones the component's GameObject and returns the copied component.
        /// </summary>
        static Transform TransformOf(Object o) => ((GameObject)o).transform;

        static T CloneInto<T>(T original, Transform parent, Vector3 worldPos, Quaternion worldRot, bool setWorld) where T : Object
        {
            if (ReferenceEquals(original, null)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = (GameObject)(Object)original;
            var map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(srcGo, map);
            root.objectName = srcGo.objectName + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component sc && !(sc is Transform))
                    CopyFields(sc, (Component)pair.Value, map);

            Transform rt = root.transform;
            if (parent != null) rt.SetParentRaw(parent);
            if (setWorld)
            {
                rt.position = worldPos;
                rt.rotation = worldRot;
                if (parent != null)
                {
                    Vector3 ps = parent.lossyScale;
                    rt.localScale = new Vector3(Div(srcGo.transform.lossyScale.x, ps.x), Div(srcGo.transform.lossyScale.y, ps.y), Div(srcGo.transform.lossyScale.z, ps.z));
                }
                else rt.localScale = srcGo.transform.lossyScale;
            }

            EngineLoop.OnInstantiated(root);
            return (T)(Object)root;
        }

        static float Div(float a, float b) => b == 0 ? a : a / b;

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.objectName, false);
            go.tag = src.tag;
            go.layer = src.layer;
            go.activeSelfValue = src.activeSelfValue;
            map[src] = go;
            foreach (Component c in src.components)
            {
                if (c.destroyed) continue;
                if (c is Transform st)
                {
                    Transform t = go.transform;
                    if (st is RectTransform) t = go.MakeRectTransform();
                    t.localPositionValue = st.localPositionValue;
                    t.localRotationValue = st.localRotationValue;
                    t.localScaleValue = st.localScaleValue;
                    if (st is RectTransform) CopyFields(st, t, map);
                    map[st] = t;
                    continue;
                }
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(nc);
                map[c] = nc;
            }
            foreach (Transform child in src.transform.children.ToList())
            {
                if (child.destroyed || child.gameObject.destroyed) continue;
                GameObject cgo = CloneTree(child.gameObject, map);
                cgo.transform.SetParentRaw(go.transform);
            }
            return go;
        }

        static readonly Dictionary<Type, FieldInfo[]> copyFields = new Dictionary<Type, FieldInfo[]>();

        static FieldInfo[] FieldsToCopy(Type t)
        {
            lock (copyFields)
            {
                if (copyFields.TryGetValue(t, out var f)) return f;
                var list = new List<FieldInfo>();
                for (Type x = t; x != null && x != typeof(Object); x = x.BaseType)
                    foreach (FieldInfo fi in x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (fi.GetCustomAttribute<EngineStateAttribute>() == null && !fi.IsInitOnly)
                            list.Add(fi);
                f = list.ToArray();
                copyFields[t] = f;
                return f;
            }
        }

        static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo fi in FieldsToCopy(src.GetType()))
                fi.SetValue(dst, Remap(fi.GetValue(src), map));
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (v is Array arr)
            {
                Array copy = (Array)arr.Clone();
                if (!arr.GetType().GetElementType().IsValueType)
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(arr.GetValue(i), map), i);
                return copy;
            }
            Type t = v.GetType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) list.Add(Remap(e, map));
                return list;
            }
            // Any other reference, such as an instance of a plain class, is shared by original and
            // clone here, whereas Unity's serialized copy gives the clone its own instance of a
            // serializable class.
            return v;
        }
    }
}
