// Plain stand-in for Unity's Transform and RectTransform (stubs/UnityEngine): the tree, positions (no rotation maths) and rect layout data.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        internal Vector3 _localPosition;
        private Vector3 _localScale = Vector3.one;
        private Vector3 _localEuler;

        internal Transform()
        {
        }

        public Transform parent
        {
            get => _parent;
            set => SetParent(value, true);
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t._parent != null)
                {
                    t = t._parent;
                }
                return t;
            }
        }

        public int childCount => _children.Count;

        public Vector3 localPosition
        {
            get => GetLocalPosition();
            set => SetLocalPosition(value);
        }

        public Vector3 position
        {
            // World position adds only the parent's position and lossy scale, with no rotation,
            // unlike Unity, where the parent's rotation also turns the local offset.
            get => _parent == null ? localPosition : _parent.position + Vector3.Scale(_parent.lossyScale, localPosition);
            set => localPosition = _parent == null ? value : Divide(value - _parent.position, _parent.lossyScale);
        }

        public Vector3 localScale
        {
            get => _localScale;
            set => _localScale = value;
        }

        public Vector3 lossyScale => _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale);

        public Vector3 localEulerAngles
        {
            get => _localEuler;
            set => _localEuler = new Vector3(Mathf.Repeat(value.x, 360), Mathf.Repeat(value.y, 360), Mathf.Repeat(value.z, 360));
        }

        public Vector3 eulerAngles
        {
            // World angles are the plain sum of local and parent Euler angles and are not wrapped,
            // unlike Unity, which composes rotations as quaternions.
            get => _parent == null ? _localEuler : localEulerAngles + _parent.eulerAngles;
            set => localEulerAngles = _parent == null ? value : value - _parent.eulerAngles;
        }

        internal virtual Vector3 GetLocalPosition() => _localPosition;

        internal virtual void SetLocalPosition(Vector3 value) => _localPosition = value;

        /// <summary>
        /// The eulers are added to the stored angles, while Unity's Rotate composes a rotation
        /// about the object's own axes.
        /// </summary>
        public void Rotate(Vector3 eulers) => localEulerAngles = _localEuler + eulers;

        /// <summary>
        /// The translation moves the world position directly, while Unity's default Translate moves
        /// along the object's rotated local axes.
        /// </summary>
        public void Translate(Vector3 translation) => position += translation;

        public Transform GetChild(int index) => _children[index];

        public IEnumerator GetEnumerator() => _children.ToArray().GetEnumerator();

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, _parent))
            {
                return;
            }
            for (Transform t = parent; t != null; t = t._parent)
            {
                if (ReferenceEquals(t, this))
                {
                    Debug.LogError($"SetParent: '{name}' cannot become a child of itself or of its descendant.");
                    return;
                }
            }
            Vector3 world = position;
            Vector3 worldScale = lossyScale;
            bool wasActive = _go.activeInHierarchy;
            _parent?._children.Remove(this);
            _parent = parent;
            parent?._children.Add(this);
            // Only world position and scale are kept here, not world rotation, unlike Unity, which
            // also keeps the rotation when worldPositionStays is true.
            if (worldPositionStays)
            {
                _localScale = parent == null ? worldScale : Divide(worldScale, parent.lossyScale);
                position = world;
            }
            if (_go._inScene && wasActive != _go.activeInHierarchy)
            {
                if (wasActive)
                {
                    _go.Deactivate();
                }
                else
                {
                    _go.Activate();
                }
            }
        }

        /// <summary>
        /// A root object always reports 0 here, while Unity gives its place among the scene's root
        /// objects.
        /// </summary>
        public int GetSiblingIndex() => _parent == null ? 0 : _parent._children.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            // Root objects are not reordered here, while Unity moves them among the scene's root
            // objects.
            if (_parent != null)
            {
                List<Transform> siblings = _parent._children;
                siblings.Remove(this);
                siblings.Insert(System.Math.Clamp(index, 0, siblings.Count), this);
            }
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);

        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        /// <summary>Finds a descendant by a '/' separated path of names (inactive ones included).</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t._children.Find(c => c.name == part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        internal virtual void CopyFrom(Transform source)
        {
            _localPosition = source._localPosition;
            _localScale = source._localScale;
            _localEuler = source._localEuler;
        }

        private static Vector3 Divide(Vector3 a, Vector3 b) =>
            new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
    }

    public sealed class RectTransform : Transform
    {
        public enum Edge
        {
            Left,
            Right,
            Top,
            Bottom
        }

        private Vector2 _anchorMin = new Vector2(0.5f, 0.5f);
        private Vector2 _anchorMax = new Vector2(0.5f, 0.5f);
        private Vector2 _pivot = new Vector2(0.5f, 0.5f);
        private Vector2 _sizeDelta = new Vector2(100, 100);
        private Vector2 _anchoredPosition;

        internal RectTransform()
        {
        }

        public Vector2 anchorMin { get => _anchorMin; set => _anchorMin = value; }
        public Vector2 anchorMax { get => _anchorMax; set => _anchorMax = value; }
        public Vector2 pivot { get => _pivot; set => _pivot = value; }
        public Vector2 sizeDelta { get => _sizeDelta; set => _sizeDelta = value; }
        public Vector2 anchoredPosition { get => _anchoredPosition; set => _anchoredPosition = value; }

        public Vector3 anchoredPosition3D
        {
            get => new Vector3(_anchoredPosition.x, _anchoredPosition.y, _localPosition.z);
            set
            {
                _anchoredPosition = value;
                _localPosition.z = value.z;
            }
        }

        public Vector2 offsetMin
        {
            get => _anchoredPosition - Vector2.Scale(_sizeDelta, _pivot);
            set
            {
                Vector2 offset = value - offsetMin;
                _sizeDelta -= offset;
                _anchoredPosition += Vector2.Scale(offset, Vector2.one - _pivot);
            }
        }

        public Vector2 offsetMax
        {
            get => _anchoredPosition + Vector2.Scale(_sizeDelta, Vector2.one - _pivot);
            set
            {
                Vector2 offset = value - offsetMax;
                _sizeDelta += offset;
                _anchoredPosition += Vector2.Scale(offset, _pivot);
            }
        }

        /// <summary>The rect in local space: parent size times the anchor spread plus sizeDelta; a root canvas fills the screen.</summary>
        public Rect rect
        {
            get
            {
                Vector2 size;
                if (_go.GetComponent(typeof(Canvas)) is Canvas canvas && canvas.isRootCanvas && canvas.renderMode != RenderMode.WorldSpace)
                {
                    size = new Vector2(Screen.width, Screen.height) / (canvas.scaleFactor > 0 ? canvas.scaleFactor : 1);
                }
                else
                {
                    size = Vector2.Scale(ParentRect.size, _anchorMax - _anchorMin) + _sizeDelta;
                }
                return new Rect(-_pivot.x * size.x, -_pivot.y * size.y, size.x, size.y);
            }
        }

        private Rect ParentRect => _parent is RectTransform p ? p.rect : new Rect(0, 0, Screen.width, Screen.height);

        private Vector2 AnchorReference
        {
            get
            {
                Rect parentRect = ParentRect;
                Vector2 anchor = _anchorMin + Vector2.Scale(_anchorMax - _anchorMin, _pivot);
                return parentRect.min + Vector2.Scale(parentRect.size, anchor);
            }
        }

        internal override Vector3 GetLocalPosition()
        {
            Vector2 p = AnchorReference + _anchoredPosition;
            return new Vector3(p.x, p.y, _localPosition.z);
        }

        internal override void SetLocalPosition(Vector3 value)
        {
            _anchoredPosition = (Vector2)value - AnchorReference;
            _localPosition.z = value.z;
        }

        /// <summary>Corners bottom-left, top-left, top-right, bottom-right.</summary>
        public void GetLocalCorners(Vector3[] fourCornersArray)
        {
            Rect r = rect;
            fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0);
            fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0);
            fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0);
            fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0);
        }

        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            GetLocalCorners(fourCornersArray);
            Vector3 origin = position;
            Vector3 scale = lossyScale;
            for (int i = 0; i < 4; i++)
            {
                // The corners are offset and scaled but not rotated, unlike Unity, which applies
                // the full transform.
                fourCornersArray[i] = origin + Vector3.Scale(scale, fourCornersArray[i]);
            }
        }

        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            int axis = edge == Edge.Top || edge == Edge.Bottom ? 1 : 0;
            bool end = edge == Edge.Top || edge == Edge.Right;
            Vector2 v = _anchorMin;
            v[axis] = end ? 1 : 0;
            _anchorMin = v;
            v = _anchorMax;
            v[axis] = end ? 1 : 0;
            _anchorMax = v;
            v = _sizeDelta;
            v[axis] = size;
            _sizeDelta = v;
            v = _anchoredPosition;
            v[axis] = end ? -inset - size * (1 - _pivot[axis]) : inset + size * _pivot[axis];
            _anchoredPosition = v;
        }

        internal override void CopyFrom(Transform source)
        {
            base.CopyFrom(source);
            if (source is RectTransform rt)
            {
                _anchorMin = rt._anchorMin;
                _anchorMax = rt._anchorMax;
                _pivot = rt._pivot;
                _sizeDelta = rt._sizeDelta;
                _anchoredPosition = rt._anchoredPosition;
            }
        }
    }
}

