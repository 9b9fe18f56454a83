// Plain stand-in for Unity's Button, Toggle, Slider, Scrollbar and ScrollRect (stubs/UnityEngine): values and events, no drawing.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// onClick fires on a left pointer click or a submit while active and interactable.
    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent _onClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get => _onClick;
            set => _onClick = value;
        }

        private void Press()
        {
            if (IsActive() && IsInteractable())
            {
                _onClick.Invoke();
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                Press();
            }
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            Press();
        }
    }

    /// isOn changes raise onValueChanged; a click or submit flips it.
    public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] private bool _isOn;

        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get => _isOn;
            set
            {
                if (_isOn == value)
                {
                    return;
                }
                _isOn = value;
                onValueChanged.Invoke(value);
            }
        }

        private void InternalToggle()
        {
            if (IsActive() && IsInteractable())
            {
                isOn = !isOn;
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                InternalToggle();
            }
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            InternalToggle();
        }
    }

    /// value is clamped to [minValue, maxValue] (rounded with wholeNumbers); changes raise onValueChanged.
    /// Left/right moves step the value when there is no explicit neighbour that way (a left-to-right slider).
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField] private float _minValue;
        [SerializeField] private float _maxValue = 1;
        [SerializeField] private bool _wholeNumbers;
        [SerializeField] private float _value;
        [SerializeField] private SliderEvent _onValueChanged = new SliderEvent();

        public SliderEvent onValueChanged
        {
            get => _onValueChanged;
            set => _onValueChanged = value;
        }

        public float minValue
        {
            get => _minValue;
            set
            {
                _minValue = value;
                Set(_value);
            }
        }

        public float maxValue
        {
            get => _maxValue;
            set
            {
                _maxValue = value;
                Set(_value);
            }
        }

        public bool wholeNumbers
        {
            get => _wholeNumbers;
            set
            {
                _wholeNumbers = value;
                Set(_value);
            }
        }

        public virtual float value
        {
            get => _wholeNumbers ? MathF.Round(_value) : _value;
            set => Set(value);
        }

        public float normalizedValue
        {
            get => _minValue == _maxValue ? 0 : Math.Clamp((value - _minValue) / (_maxValue - _minValue), 0, 1);
            set => this.value = _minValue + (_maxValue - _minValue) * Math.Clamp(value, 0, 1);
        }

        private float StepSize => _wholeNumbers ? 1 : (_maxValue - _minValue) * 0.1f;

        private void Set(float input)
        {
            var newValue = Math.Clamp(input, Math.Min(_minValue, _maxValue), Math.Max(_minValue, _maxValue));
            if (_wholeNumbers)
            {
                newValue = MathF.Round(newValue);
            }
            if (_value == newValue)
            {
                return;
            }
            _value = newValue;
            _onValueChanged.Invoke(newValue);
        }

        public override void OnMove(AxisEventData eventData)
        {
            var left = eventData.moveDir == MoveDirection.Left;
            if (IsActive() && IsInteractable() && (left || eventData.moveDir == MoveDirection.Right)
                && (left ? FindSelectableOnLeft() : FindSelectableOnRight()) == null)
            {
                Set(value + (left ? -StepSize : StepSize));
                return;
            }
            base.OnMove(eventData);
        }

        public override Selectable FindSelectableOnLeft()
        {
            return navigation.mode == Navigation.Mode.Automatic ? null : base.FindSelectableOnLeft();
        }

        public override Selectable FindSelectableOnRight()
        {
            return navigation.mode == Navigation.Mode.Automatic ? null : base.FindSelectableOnRight();
        }
    }

    /// value in [0, 1]; changes raise onValueChanged (a ScrollRect listens to its scrollbars).
    public class Scrollbar : Selectable
    {
        [Serializable]
        public class ScrollEvent : UnityEvent<float>
        {
        }

        [SerializeField] private float _value;
        [SerializeField] private ScrollEvent _onValueChanged = new ScrollEvent();

        public ScrollEvent onValueChanged
        {
            get => _onValueChanged;
            set => _onValueChanged = value;
        }

        /// <summary>
        /// Unity's Scrollbar also steps value on moves along its axis. Here a move only navigates,
        /// as for any Selectable.
        /// </summary>
        public float value
        {
            get => _value;
            set
            {
                var newValue = Math.Clamp(value, 0, 1);
                if (_value == newValue)
                {
                    return;
                }
                _value = newValue;
                _onValueChanged.Invoke(newValue);
            }
        }
    }

    /// Keeps its normalized position (clamped to [0, 1]) and moves content inside viewport to match
    /// when content is larger; scrollbars follow it and drive it.
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        [SerializeField] private RectTransform _content;
        [SerializeField] private RectTransform _viewport;
        [SerializeField] private Scrollbar _horizontalScrollbar;
        [SerializeField] private Scrollbar _verticalScrollbar;
        /// <summary>
        /// This is stored here, while Unity derives the normalized position from where content lies
        /// each time it is read. Moving content directly leaves this value unchanged.
        /// </summary>
        [SerializeField] private Vector2 _normalizedPosition = new Vector2(0, 1);
        [SerializeField] private ScrollRectEvent _onValueChanged = new ScrollRectEvent();

        private UnityAction<float> _onHorizontalBar;
        private UnityAction<float> _onVerticalBar;

        public RectTransform content { get => _content; set => _content = value; }
        public RectTransform viewport { get => _viewport; set => _viewport = value; }
        public Scrollbar horizontalScrollbar { get => _horizontalScrollbar; set => _horizontalScrollbar = value; }
        public Scrollbar verticalScrollbar { get => _verticalScrollbar; set => _verticalScrollbar = value; }
        public ScrollRectEvent onValueChanged { get => _onValueChanged; set => _onValueChanged = value; }

        public float horizontalNormalizedPosition
        {
            get => _normalizedPosition.x;
            set => SetNormalizedPosition(value, 0);
        }

        public float verticalNormalizedPosition
        {
            get => _normalizedPosition.y;
            set => SetNormalizedPosition(value, 1);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            _onHorizontalBar = _onHorizontalBar ?? (v => SetNormalizedPosition(v, 0));
            _onVerticalBar = _onVerticalBar ?? (v => SetNormalizedPosition(v, 1));
            _horizontalScrollbar?.onValueChanged.AddListener(_onHorizontalBar);
            _verticalScrollbar?.onValueChanged.AddListener(_onVerticalBar);
        }

        protected override void OnDisable()
        {
            _horizontalScrollbar?.onValueChanged.RemoveListener(_onHorizontalBar);
            _verticalScrollbar?.onValueChanged.RemoveListener(_onVerticalBar);
            base.OnDisable();
        }

        private void SetNormalizedPosition(float value, int axis)
        {
            value = Math.Clamp(value, 0, 1);
            if (_normalizedPosition[axis] == value)
            {
                return;
            }
            var position = _normalizedPosition;
            position[axis] = value;
            _normalizedPosition = position;
            MoveContent(value, axis);
            var bar = axis == 0 ? _horizontalScrollbar : _verticalScrollbar;
            if (bar != null)
            {
                bar.value = value;
            }
            _onValueChanged.Invoke(_normalizedPosition);
        }

        /// Places content so that its hidden part lies before the view in proportion to value (Unity's formula).
        private void MoveContent(float value, int axis)
        {
            var view = _viewport != null ? _viewport : transform as RectTransform;
            if (_content == null || view == null)
            {
                return;
            }
            Rect contentRect = _content.rect, viewRect = view.rect;
            var hidden = contentRect.size[axis] - viewRect.size[axis];
            if (hidden <= 0)
            {
                return;
            }
            var contentMin = ((Vector2)_content.localPosition)[axis] + (axis == 0 ? contentRect.x : contentRect.y);
            var viewMin = axis == 0 ? viewRect.x : viewRect.y;
            var anchored = _content.anchoredPosition;
            anchored[axis] += viewMin - value * hidden - contentMin;
            _content.anchoredPosition = anchored;
        }
    }
}
