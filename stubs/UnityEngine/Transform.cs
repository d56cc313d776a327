// Stand-in for the Unity engine (the host), written for this project: Transform (the tree, local and
// world position, rotation, scale) and RectTransform (anchors, pivot, size, rect), as data.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 _localPosition;
        public virtual Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
            // Only the world position is kept; Unity's SetParent with worldPositionStays also
            // keeps the world rotation and scale.
            if (worldPositionStays) position = world;
            StandIn.Refresh(gameObject);
        }

        public Transform root { get { return _parent == null ? this : _parent.root; } }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        /// <summary>A child, inactive ones included, by name or by path ("a/b").</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in t.children) if (c.gameObject.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            for (Transform t = this; t != null; t = t._parent)
                p = t.localRotation * Vector3.Scale(t.localScale, p) + t.localPosition;
            return p;
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (_parent != null) p = _parent.InverseTransformPoint(p);
            p = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(Div(p.x, localScale.x), Div(p.y, localScale.y), Div(p.z, localScale.z));
        }

        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

        internal void TakeOver(Transform old)
        {
            _parent = old._parent;
            if (_parent != null) _parent.children[_parent.children.IndexOf(old)] = this;
            children.AddRange(old.children);
            foreach (Transform c in children) c._parent = this;
            localPosition = old.localPosition;
            localRotation = old.localRotation;
            localScale = old.localScale;
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100f, 100f);

        /// <summary>The parent's size: its rect, or the screen for a root.</summary>
        Vector2 ParentSize
        {
            get
            {
                if (_parent is RectTransform p) return p.rect.size;
                return new Vector2(Screen.width, Screen.height);
            }
        }

        Rect ParentRect
        {
            get
            {
                if (_parent is RectTransform p) return p.rect;
                return new Rect(0f, 0f, Screen.width, Screen.height);
            }
        }

        public Rect rect
        {
            get
            {
                Vector2 size = sizeDelta + Vector2.Scale(anchorMax - anchorMin, ParentSize);
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }

        /// <summary>The anchors' reference point in the parent's space, where anchoredPosition is zero.</summary>
        Vector2 AnchorReference
        {
            get
            {
                Rect p = ParentRect;
                Vector2 a = anchorMin + Vector2.Scale(anchorMax - anchorMin, pivot);
                return new Vector2(p.x + a.x * p.width, p.y + a.y * p.height);
            }
        }

        public Vector2 anchoredPosition;

        public override Vector3 localPosition
        {
            get { Vector2 p = AnchorReference + anchoredPosition; return new Vector3(p.x, p.y, _localPosition.z); }
            set { anchoredPosition = (Vector2)value - AnchorReference; _localPosition.z = value.z; }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(sizeDelta, pivot); }
            set
            {
                Vector2 offset = value - offsetMin;
                sizeDelta -= offset;
                anchoredPosition += Vector2.Scale(offset, Vector2.one - pivot);
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot); }
            set
            {
                Vector2 offset = value - offsetMax;
                sizeDelta += offset;
                anchoredPosition += Vector2.Scale(offset, pivot);
            }
        }
    }
}
