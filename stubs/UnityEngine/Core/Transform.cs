// Stand-in for the Unity engine (UnityEngine.Transform, RectTransform): parent, ordered children, local values;
// world position and scale follow from the parents' positions and scales (rotation is kept, not applied).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentField;
        private Quaternion localRotationField = Quaternion.identity;
        private Vector3 localEulerField;

        internal Transform() { }

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Quaternion localRotation
        {
            get => localRotationField;
            set { localRotationField = value; localEulerField = EulerOf(value); }
        }

        public Vector3 localEulerAngles
        {
            get => localEulerField;
            set { localEulerField = value; localRotationField = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Quaternion rotation
        {
            get => parentField == null ? localRotation : parentField.rotation * localRotation;
            set
            {
                if (parentField == null) { localRotation = value; return; }
                Quaternion p = parentField.rotation;
                localRotation = new Quaternion(-p.x, -p.y, -p.z, p.w) * value;
            }
        }

        public Vector3 lossyScale => parentField == null ? localScale : Mul(parentField.lossyScale, localScale);

        public Vector3 position
        {
            get => parentField == null ? localPosition : parentField.position + Mul(parentField.lossyScale, localPosition);
            set => localPosition = parentField == null ? value : Div(value - parentField.position, parentField.lossyScale);
        }

        public Transform parent => parentField;
        public int childCount => children.Count;
        /// <summary>
        /// An index out of range throws ArgumentOutOfRangeException from the list, where Unity
        /// throws its own "Transform child out of bounds" exception.
        /// </summary>
        public Transform GetChild(int index) => children[index];

        public void SetAsFirstSibling()
        {
            // With no parent this does nothing; Unity would move the object among the scene's root
            // objects instead.
            if (parentField == null) return;
            parentField.children.Remove(this);
            parentField.children.Insert(0, this);
        }

        public void SetAsLastSibling()
        {
            // With no parent this does nothing; Unity would reorder the scene's root objects
            // instead.
            if (parentField == null) return;
            parentField.children.Remove(this);
            parentField.children.Add(this);
        }

        // Keeps the world position and scale, as Unity's one-argument SetParent does.
        public void SetParent(Transform p)
        {
            if (p == parentField) return;
            Vector3 worldPosition = position, worldScale = lossyScale;
            bool was = gameObject.activeInHierarchy;
            Attach(p);
            position = worldPosition;
            // Only position and scale are carried over: localRotation is left unchanged, while
            // Unity's one-argument SetParent also keeps the world rotation.
            localScale = p == null ? worldScale : Div(worldScale, p.lossyScale);
            bool now = gameObject.activeInHierarchy;
            if (now && !was) EngineHost.Activate(gameObject);
            else if (was && !now) EngineHost.Deactivate(gameObject);
        }

        // Moves under p (last sibling) keeping the local values; no messages.
        internal void Attach(Transform p)
        {
            parentField?.children.Remove(this);
            parentField = p;
            p?.children.Add(this);
        }

        internal virtual void CopyFrom(Transform t)
        {
            localPosition = t.localPosition;
            localScale = t.localScale;
            localRotationField = t.localRotationField;
            localEulerField = t.localEulerField;
        }

        private static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        private static float Div(float a, float b) => b == 0 ? 0 : a / b;
        private static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z));

        // Euler angles (degrees, 0..360) of a rotation composed z, then x, then y.
        private static Vector3 EulerOf(Quaternion q)
        {
            const float deg = 180f / (float)System.Math.PI;
            float sinX = 2 * (q.w * q.x - q.y * q.z);
            float x = System.Math.Abs(sinX) >= 1 ? 90f * System.Math.Sign(sinX) : (float)System.Math.Asin(sinX) * deg;
            float y = (float)System.Math.Atan2(2 * (q.w * q.y + q.x * q.z), 1 - 2 * (q.x * q.x + q.y * q.y)) * deg;
            float z = (float)System.Math.Atan2(2 * (q.w * q.z + q.x * q.y), 1 - 2 * (q.x * q.x + q.z * q.z)) * deg;
            return new Vector3((x + 360) % 360, (y + 360) % 360, (z + 360) % 360);
        }
    }

    // Anchors are kept but do not stretch: rect comes from sizeDelta and pivot, and anchoredPosition is the
    // local position's x and y.
    public sealed class RectTransform : Transform
    {
        internal RectTransform() { }

        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);

        // Bottom-left, top-left, top-right, bottom-right, in world space.
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            Rect r = rect;
            Vector3 p = position, s = lossyScale;
            fourCornersArray[0] = p + new Vector3(r.xMin * s.x, r.yMin * s.y, 0);
            fourCornersArray[1] = p + new Vector3(r.xMin * s.x, r.yMax * s.y, 0);
            fourCornersArray[2] = p + new Vector3(r.xMax * s.x, r.yMax * s.y, 0);
            fourCornersArray[3] = p + new Vector3(r.xMax * s.x, r.yMin * s.y, 0);
        }

        internal override void CopyFrom(Transform t)
        {
            base.CopyFrom(t);
            var r = (RectTransform)t;
            sizeDelta = r.sizeDelta;
            pivot = r.pivot;
            anchorMin = r.anchorMin;
            anchorMax = r.anchorMax;
        }
    }
}
