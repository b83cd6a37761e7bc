// Stand-in for UnityEngine.Transform and RectTransform: parent/child tree, local and world pose, Rotate/Translate
// in self space, LookAt.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [EngineState] internal Vector3 localPositionValue = Vector3.zero;
        [EngineState] internal Quaternion localRotationValue = Quaternion.identity;
        [EngineState] internal Vector3 localScaleValue = Vector3.one;
        [EngineState] internal Transform parentValue;
        [EngineState] internal readonly List<Transform> children = new List<Transform>();

        // ---- tree --------------------------------------------------------------------------------------------

        /// <summary>Setting the parent keeps the world pose (as SetParent(p, true)).</summary>
        public Transform parent
        {
            get => parentValue;
            set => SetParent(value, true);
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentValue) return;
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            SetParentRaw(p);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                if (p != null)
                {
                    Vector3 ps = p.lossyScale;
                    localScaleValue = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
                }
                else localScaleValue = scale;
            }
            EngineLoop.RefreshTree(gameObject);
        }

        static float Div(float a, float b) => b == 0 ? a : a / b;

        /// <summary>Re-links the tree only, no pose change and no lifecycle messages.</summary>
        internal void SetParentRaw(Transform p)
        {
            if (ReferenceEquals(p, null) || p.destroyed) p = null;
            parentValue?.children.Remove(this);
            parentValue = p;
            p?.children.Add(this);
        }

        /// <summary>
        /// Each foreach walks a copy of the child list taken when the enumerator is made, so
        /// reparenting or removing children inside the loop still visits every child that was there
        /// at the start; Unity's enumerator reads the live list by index and can skip children in
        /// that case.
        /// </summary>
        public IEnumerator GetEnumerator() => new List<Transform>(children).GetEnumerator();

        // ---- pose --------------------------------------------------------------------------------------------

        public Vector3 localPosition { get => localPositionValue; set => localPositionValue = value; }
        public Quaternion localRotation { get => localRotationValue; set => localRotationValue = value.Normalized(); }
        public Vector3 localEulerAngles { get => localRotationValue.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 localScale { get => localScaleValue; set => localScaleValue = value; }

        public Vector3 eulerAngles => rotation.eulerAngles;

        public Vector3 position
        {
            get => parentValue == null ? localPositionValue : parentValue.TransformPoint(localPositionValue);
            set => localPositionValue = parentValue == null ? value : parentValue.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentValue == null ? localRotationValue : parentValue.rotation * localRotationValue;
            set => localRotationValue = (parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value).Normalized();
        }

        public Vector3 lossyScale => parentValue == null ? localScaleValue : Vector3.Scale(parentValue.lossyScale, localScaleValue);

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = localPositionValue + localRotationValue * Vector3.Scale(localScaleValue, p);
            return parentValue == null ? q : parentValue.TransformPoint(q);
        }

        public Vector3 InverseTransformPoint(Vector3 w)
        {
            Vector3 local = parentValue == null ? w : parentValue.InverseTransformPoint(w);
            Vector3 p = Quaternion.Inverse(localRotationValue) * (local - localPositionValue);
            return new Vector3(Div(p.x, localScaleValue.x), Div(p.y, localScaleValue.y), Div(p.z, localScaleValue.z));
        }

        // ---- motion ------------------------------------------------------------------------------------------

        public void Translate(Vector3 translation) => position += rotation * translation;

        public void Rotate(Vector3 eulers) => localRotation = localRotationValue * Quaternion.Euler(eulers);

        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));

        public void LookAt(Transform target) => LookAt(target.position);

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude < 1e-10f) return;
            rotation = Quaternion.LookRotation(d);
        }
    }

    /// <summary>A UI transform: holds its size (no layout is computed).</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}
