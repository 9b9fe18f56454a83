// A button for touches (a tap is a short press; holding calls OnDirectLongPress without waiting for the release),
// that also answers a pointer click, a held pointer or a submit, so that it can be used without a touch screen.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Components
{
    public class TouchReceiverButton : TouchReceiver, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, ISubmitHandler
    {
        public float LongPressDelay = 0.6f;
        /// <summary>A finger that moves further (pixels) is scrolling, not pressing.</summary>
        public float MoveTolerance = 30f;
        public Action OnShortPressAction;
        public Action OnDirectLongPress;

        /// <summary>A pointer click this soon after a touch ended is the same tap, sent again by the event system.</summary>
        private const float ClickAfterTouchDelay = 0.5f;

        private TouchButtonState _state;
        private float _pressTime;
        private Vector2 _pressPosition;
        private float _touchEndTime = float.NegativeInfinity;

        private void Awake()
        {
            Init();
            OnTouchBegin = touch =>
            {
                _state = TouchButtonState.ShortPressed;
                _pressTime = Time.unscaledTime;
                _pressPosition = touch.position;
            };
            OnTouchMove = touch =>
            {
                if ((touch.position - _pressPosition).magnitude > MoveTolerance)
                {
                    _state = TouchButtonState.Neutral;
                }
            };
            OnTouchEnd = touch =>
            {
                var state = _state;
                _state = TouchButtonState.Neutral;
                _touchEndTime = Time.unscaledTime;
                if (state == TouchButtonState.ShortPressed)
                {
                    OnShortPressAction?.Invoke();
                }
            };
            OnTouchCancelled = touch => _state = TouchButtonState.Neutral;
            OnFingerOut = OnTouchCancelled;
        }

        private void Update()
        {
            if (_state == TouchButtonState.ShortPressed && Time.unscaledTime - _pressTime >= LongPressDelay)
            {
                _state = TouchButtonState.LongPressed;
                OnDirectLongPress?.Invoke();
            }
        }

        /// <summary>A pointer held down is pressed as a touch is; Update turns it into a long press.</summary>
        public void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                _state = TouchButtonState.ShortPressed;
                _pressTime = Time.unscaledTime;
            }
        }

        /// <summary>A release before the long press leaves the click to OnPointerClick.</summary>
        public void OnPointerUp(PointerEventData eventData)
        {
            if (_state == TouchButtonState.ShortPressed)
            {
                _state = TouchButtonState.Neutral;
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            // The release of a long press, or a tap TouchController already handled, is not a click.
            var ignore = _state == TouchButtonState.LongPressed || Time.unscaledTime - _touchEndTime < ClickAfterTouchDelay;
            _state = TouchButtonState.Neutral;
            if (!ignore)
            {
                OnShortPressAction?.Invoke();
            }
        }

        public void OnSubmit(BaseEventData eventData)
        {
            OnShortPressAction?.Invoke();
        }
    }
}
