// A plain stand-in for Unity's Transform and RectTransform: positions go through the parent by translation only.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }

        public Vector3 position
        {
            // Unlike Unity, where the parent's rotation and scale also act on a child's offset,
            // the world position here is only the parent's world position plus localPosition.
            get => parentValue == null ? localPosition : parentValue.position + localPosition;
            set => localPosition = parentValue == null ? value : value - parentValue.position;
        }

        public Quaternion localRotation { get; set; } = new Quaternion(0, 0, 0, 1);

        public Quaternion rotation
        {
            get => parentValue == null ? localRotation : parentValue.rotation * localRotation;
            set => localRotation = parentValue == null ? value : Inverse(parentValue.rotation) * value;
        }

        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Vector3 lossyScale
        {
            get
            {
                if (parentValue == null)
                    return localScale;
                var p = parentValue.lossyScale;
                return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
            }
        }

        public Vector3 right => rotation * Vector3.right;

        public Transform parent { get => parentValue; set => SetParent(value); }

        public Transform root => parentValue == null ? this : parentValue.root;

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetSiblingIndex(int index)
        {
            if (parentValue == null)
                return;
            var siblings = parentValue.children;
            siblings.Remove(this);
            siblings.Insert(Mathf.Clamp(index, 0, siblings.Count), this);
        }

        /// <summary>Keeps the world position, rotation and scale.</summary>
        public void SetParent(Transform parent)
        {
            for (var t = parent; t != null; t = t.parentValue)
                if (t == this)
                    return;
            bool wasActive = gameObject.activeInHierarchy;
            var worldPosition = position;
            var worldRotation = rotation;
            var worldScale = lossyScale;
            Link(parent);
            position = worldPosition;
            rotation = worldRotation;
            var p = parent == null ? new Vector3(1, 1, 1) : parent.lossyScale;
            localScale = new Vector3(Divide(worldScale.x, p.x), Divide(worldScale.y, p.y), Divide(worldScale.z, p.z));
            gameObject.HierarchyChanged(wasActive);
        }

        // Moves this transform under the parent, keeping its local values.
        internal void Link(Transform parent)
        {
            parentValue?.children.Remove(this);
            parentValue = parent;
            parent?.children.Add(this);
        }

        static float Divide(float a, float b) => b == 0 ? a : a / b;

        static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
    }
}
