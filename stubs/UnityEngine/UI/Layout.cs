// Plain stand-in for Unity's layout components (stubs/UnityEngine): LayoutGroup rebuild pass, simple stacking, fitters.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// Rebuilt in LateUpdate when marked dirty (enable, SetDirty, SetProperty, a child LayoutElement change)
    /// or when its child count or size changed: CalculateLayoutInputHorizontal, SetLayoutHorizontal,
    /// CalculateLayoutInputVertical, SetLayoutVertical, as Unity's layout pass; a ContentSizeFitter on the
    /// same object takes the computed size in between.
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        [SerializeField] private RectOffset _padding = new RectOffset();
        [SerializeField] private TextAnchor _childAlignment = TextAnchor.UpperLeft;

        private readonly List<RectTransform> _rectChildren = new List<RectTransform>();
        private Vector2 _totalMinSize;
        private Vector2 _totalPreferredSize;
        private bool _dirty = true;
        private int _lastChildCount = -1;
        private Vector2 _lastSize;

        public RectOffset padding
        {
            get => _padding;
            set => SetProperty(ref _padding, value);
        }

        public TextAnchor childAlignment
        {
            get => _childAlignment;
            set => SetProperty(ref _childAlignment, value);
        }

        public RectTransform rectTransform => transform as RectTransform;

        protected List<RectTransform> rectChildren => _rectChildren;

        /// Collects the active RectTransform children that no LayoutElement.ignoreLayout excludes.
        public virtual void CalculateLayoutInputHorizontal()
        {
            _rectChildren.Clear();
            for (var i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i) is RectTransform child && child.gameObject.activeInHierarchy)
                {
                    var element = child.GetComponent<LayoutElement>();
                    if (element == null || !element.ignoreLayout)
                    {
                        _rectChildren.Add(child);
                    }
                }
            }
        }

        public abstract void CalculateLayoutInputVertical();

        public abstract void SetLayoutHorizontal();

        public abstract void SetLayoutVertical();

        protected float GetTotalPreferredSize(int axis) => _totalPreferredSize[axis];

        /// <summary>
        /// totalFlexible is dropped and no flexible size is kept. Unity stores it beside the min
        /// and preferred sizes.
        /// </summary>
        protected void SetLayoutInputForAxis(float totalMin, float totalPreferred, float totalFlexible, int axis)
        {
            _totalMinSize[axis] = totalMin;
            _totalPreferredSize[axis] = totalPreferred;
        }

        /// Where the children start along axis: padding plus the surplus space shared by childAlignment.
        protected float GetStartOffset(int axis, float requiredSpaceWithoutPadding)
        {
            var required = requiredSpaceWithoutPadding + (axis == 0 ? _padding.horizontal : _padding.vertical);
            var surplus = rectTransform.rect.size[axis] - required;
            var alignment = (axis == 0 ? (int)_childAlignment % 3 : (int)_childAlignment / 3) * 0.5f;
            return (axis == 0 ? _padding.left : _padding.top) + surplus * alignment;
        }

        /// Unity's SetInsetAndSizeFromParentEdge from the left (axis 0) or top (axis 1) edge.
        protected void SetChildAlongAxis(RectTransform rect, int axis, float pos, float size)
        {
            if (rect == null)
            {
                return;
            }
            var anchorValue = axis == 0 ? 0f : 1f;
            Vector2 anchorMin = rect.anchorMin, anchorMax = rect.anchorMax, sizeDelta = rect.sizeDelta, position = rect.anchoredPosition;
            anchorMin[axis] = anchorValue;
            anchorMax[axis] = anchorValue;
            sizeDelta[axis] = size;
            position[axis] = axis == 0 ? pos + size * rect.pivot[axis] : -pos - size * (1 - rect.pivot[axis]);
            rect.anchorMin = anchorMin;
            rect.anchorMax = anchorMax;
            rect.sizeDelta = sizeDelta;
            rect.anchoredPosition = position;
        }

        protected void SetProperty<T>(ref T currentValue, T newValue)
        {
            if ((currentValue == null && newValue == null) || (currentValue != null && currentValue.Equals(newValue)))
            {
                return;
            }
            currentValue = newValue;
            SetDirty();
        }

        protected internal void SetDirty()
        {
            _dirty = true;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            SetDirty();
        }

        private void LateUpdate()
        {
            var rect = rectTransform;
            if (rect == null)
            {
                return;
            }
            var size = rect.rect.size;
            if (!_dirty && _lastChildCount == transform.childCount && _lastSize == size)
            {
                return;
            }
            _dirty = false;
            _lastChildCount = transform.childCount;
            _lastSize = size;
            var fitter = GetComponent<ContentSizeFitter>();
            CalculateLayoutInputHorizontal();
            fitter?.Fit(rect, 0, _totalMinSize.x, _totalPreferredSize.x);
            SetLayoutHorizontal();
            CalculateLayoutInputVertical();
            fitter?.Fit(rect, 1, _totalMinSize.y, _totalPreferredSize.y);
            SetLayoutVertical();
            _lastSize = rect.rect.size;
        }
    }

    /// Stacks children along one axis with spacing: each takes its preferred size (LayoutElement
    /// preferred, else min, else its current size); across, it fills the space when childForceExpand
    /// is on, else keeps its size, placed by childAlignment.
    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [SerializeField] private float _spacing;
        [SerializeField] private bool _childForceExpandWidth = true;
        [SerializeField] private bool _childForceExpandHeight = true;

        public float spacing { get => _spacing; set => SetProperty(ref _spacing, value); }
        public bool childForceExpandWidth { get => _childForceExpandWidth; set => SetProperty(ref _childForceExpandWidth, value); }
        public bool childForceExpandHeight { get => _childForceExpandHeight; set => SetProperty(ref _childForceExpandHeight, value); }

        protected abstract int MainAxis { get; }

        public override void CalculateLayoutInputHorizontal()
        {
            base.CalculateLayoutInputHorizontal();
            CalcAlongAxis(0);
        }

        public override void CalculateLayoutInputVertical()
        {
            CalcAlongAxis(1);
        }

        public override void SetLayoutHorizontal()
        {
            SetChildrenAlongAxis(0);
        }

        public override void SetLayoutVertical()
        {
            SetChildrenAlongAxis(1);
        }

        private static float ChildSize(RectTransform child, int axis)
        {
            var element = child.GetComponent<LayoutElement>();
            if (element != null)
            {
                var minimum = axis == 0 ? element.minWidth : element.minHeight;
                var preferred = System.Math.Max(axis == 0 ? element.preferredWidth : element.preferredHeight, minimum);
                if (preferred >= 0)
                {
                    return preferred;
                }
            }
            return child.rect.size[axis];
        }

        /// Min and preferred are the same here: the sum along the main axis, the largest across.
        private void CalcAlongAxis(int axis)
        {
            float total = 0;
            foreach (var child in rectChildren)
            {
                total = axis == MainAxis ? total + ChildSize(child, axis) + _spacing : System.Math.Max(total, ChildSize(child, axis));
            }
            if (axis == MainAxis && rectChildren.Count > 0)
            {
                total -= _spacing;
            }
            total += axis == 0 ? padding.horizontal : padding.vertical;
            SetLayoutInputForAxis(total, total, 0, axis);
        }

        private void SetChildrenAlongAxis(int axis)
        {
            var available = rectTransform.rect.size[axis] - (axis == 0 ? padding.horizontal : padding.vertical);
            // Along the main axis childForceExpandWidth/Height is not used, so children never grow
            // into spare space. In Unity, force-expand shares that surplus among them.
            if (axis == MainAxis)
            {
                var pos = GetStartOffset(axis, GetTotalPreferredSize(axis) - (axis == 0 ? padding.horizontal : padding.vertical));
                foreach (var child in rectChildren)
                {
                    var size = ChildSize(child, axis);
                    SetChildAlongAxis(child, axis, pos, size);
                    pos += size + _spacing;
                }
                return;
            }
            var expand = axis == 0 ? _childForceExpandWidth : _childForceExpandHeight;
            foreach (var child in rectChildren)
            {
                var size = expand ? available : ChildSize(child, axis);
                SetChildAlongAxis(child, axis, GetStartOffset(axis, size), size);
            }
        }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        protected override int MainAxis => 0;
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        protected override int MainAxis => 1;
    }

    /// Sizes a layout child; changing a size marks the parent LayoutGroup for a rebuild.
    [RequireComponent(typeof(RectTransform))]
    public class LayoutElement : UIBehaviour
    {
        /// <summary>
        /// No flexible sizes or layoutPriority exist here, unlike Unity's LayoutElement.
        /// </summary>
        [SerializeField] private bool _ignoreLayout;
        [SerializeField] private float _minWidth = -1;
        [SerializeField] private float _minHeight = -1;
        [SerializeField] private float _preferredWidth = -1;
        [SerializeField] private float _preferredHeight = -1;

        public virtual bool ignoreLayout { get => _ignoreLayout; set => Set(ref _ignoreLayout, value); }
        public virtual float minWidth { get => _minWidth; set => Set(ref _minWidth, value); }
        public virtual float minHeight { get => _minHeight; set => Set(ref _minHeight, value); }
        public virtual float preferredWidth { get => _preferredWidth; set => Set(ref _preferredWidth, value); }
        public virtual float preferredHeight { get => _preferredHeight; set => Set(ref _preferredHeight, value); }

        private void Set<T>(ref T field, T value)
        {
            field = value;
            var parent = transform.parent;
            // Only the direct parent's group is marked, while Unity marks the layout for rebuild
            // up to its layout root. A group higher up rebuilds here only when its own size or
            // child count changes.
            var group = parent == null ? null : parent.GetComponent<LayoutGroup>();
            if (group != null)
            {
                group.SetDirty();
            }
        }
    }

    /// Applied by the LayoutGroup on the same object during its rebuild (MinSize/PreferredSize of the group).
    [RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode
        {
            Unconstrained,
            MinSize,
            PreferredSize
        }

        [SerializeField] private FitMode _horizontalFit;
        [SerializeField] private FitMode _verticalFit;

        public FitMode horizontalFit { get => _horizontalFit; set => _horizontalFit = value; }
        public FitMode verticalFit { get => _verticalFit; set => _verticalFit = value; }

        internal void Fit(RectTransform rect, int axis, float min, float preferred)
        {
            var mode = axis == 0 ? _horizontalFit : _verticalFit;
            if (!isActiveAndEnabled || mode == FitMode.Unconstrained)
            {
                return;
            }
            var sizeDelta = rect.sizeDelta;
            sizeDelta[axis] = (mode == FitMode.MinSize ? min : preferred) - (rect.anchorMax[axis] - rect.anchorMin[axis]) * ParentSize(rect, axis);
            rect.sizeDelta = sizeDelta;
        }

        private static float ParentSize(RectTransform rect, int axis)
        {
            return rect.parent is RectTransform parent ? parent.rect.size[axis] : 0;
        }
    }

    /// Data only: nothing is drawn, so the ratio is kept for readers.
    [RequireComponent(typeof(RectTransform))]
    public class AspectRatioFitter : UIBehaviour
    {
        /// <summary>
        /// There is no aspectMode, and the rect is never resized. Unity's AspectRatioFitter sizes
        /// the rect from this ratio.
        /// </summary>
        [SerializeField] private float _aspectRatio = 1;

        public float aspectRatio { get => _aspectRatio; set => _aspectRatio = value; }
    }
}
