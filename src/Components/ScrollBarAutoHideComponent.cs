/*
 * Fades a scrollbar out when its value stops changing and back in when it moves. Start adds a
 * CanvasGroup. Each Update chooses FadeIn while the last change is within FadeOutTime seconds and
 * FadeOut after that, then steps alpha by FadeSpeedPerSec per second until it reaches 0 or 1.
 * ScrollLayout holds grid button sizes, margins and counts.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components
{
    [RequireComponent(typeof(Scrollbar))]
    public class ScrollBarAutoHideComponent : MonoBehaviour
    {
        private Scrollbar _targetScrollBar;
        private CanvasGroup _canvasGroup;
        private float _lastTouch;
        private float _previousValue;

        public float FadeOutTime = 0.5f;
        public float FadeSpeedPerSec = 0.1f;
        public string CurrentState = "idle";

        private void Start()
        {
            _targetScrollBar = gameObject.GetComponent<Scrollbar>();
            _canvasGroup = gameObject.AddComponent<CanvasGroup>();
            _previousValue = _targetScrollBar.value;
            _lastTouch = Time.time;
            CurrentState = "idle";
        }

        private void Update()
        {
            // The state is chosen again every frame, so the idle set when alpha saturates lasts
            // only until the next Update, and the bound check then keeps alpha clamped.
            if (Time.time - _lastTouch > FadeOutTime)
            {
                CurrentState = "FadeOut";
            }
            else
            {
                CurrentState = "FadeIn";
            }

            // Any change of value, whether from dragging or from code, counts as a touch.
            if (_previousValue != _targetScrollBar.value)
            {
                _lastTouch = Time.time;
            }

            _previousValue = _targetScrollBar.value;

            ApplyState();
        }

        private void ApplyState()
        {
            if (CurrentState == "idle") return;

            if (CurrentState == "FadeIn")
            {
                _canvasGroup.alpha += Time.deltaTime * FadeSpeedPerSec;
            }

            if (CurrentState == "FadeOut")
            {
                _canvasGroup.alpha -= Time.deltaTime * FadeSpeedPerSec;
            }

            // Alpha is snapped to exactly 0 or 1 once it passes either bound. At 0.1 per second, a
            // full fade takes 10 seconds.
            if (_canvasGroup.alpha <= 0f || _canvasGroup.alpha >= 1f)
            {
                _canvasGroup.alpha = Mathf.RoundToInt(_canvasGroup.alpha);
                CurrentState = "idle";
            }
        }
    }

    public class ScrollLayout
    {
        public int ButtonWidth { get; set; }
        public int ButtonHeight { get; set; }
        public int LeftMargin { get; set; }
        public int RightMargin { get; set; }
        public int TopMargin { get; set; }
        public int BottomMargin { get; set; }
        public int ButtonHorizontalMargin { get; set; }
        public int Interligne { get; set; }
        public int ColumnNumber { get; set; }
        public int LineNumber { get; set; }
        public int LinePerStage { get; set; }
    }
}
