/*
 * Endless marquee scroll of a content rect inside a mask. StartScroll takes effect only once and
 * schedules a check after WaitBeforeStart seconds. If the content is smaller than the mask along
 * the chosen axis, nothing moves. Otherwise a TweenRectTransform moves the content toward positive
 * x or y at ScrollSpeedInPx pixels per second. It either runs alone and re-enters from the far
 * side of the mask after each pass, or runs with a cloned copy trailing by CopySpacing. Each tween
 * is run manually and restarts itself from its OnCompleted event.
 */
using System.Collections;
using Assets.Scripts.Helpers;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts.Components
{
    public class RepeatScrollComponent : MonoBehaviour
    {
        public RectTransform ScrollMask;
        public RectTransform ScrollContent;
        public RectTransform ScrollContentCopy;

        public bool UseCopy = true;
        public float WaitBeforeStart = 2f;
        public float ScrollSpeedInPx = 20f;
        public float CopySpacing = 100;
        public bool Horizontal;

        private float _startTime = -1;
        private TweenRectTransform _scrollContentTween;
        private TweenRectTransform _scrollCopyTween;

        private bool _started;

        void Start () {

        }
	
        void FixedUpdate () {
        }

        public void StartScroll()
        {
            if (!_started)
            {
                // _started stops later StartScroll calls from scheduling the check again.
                InvokeRepeating("StartScrollMethod", WaitBeforeStart, 0);
                _started = true;
            }
        }

        private void StartScrollMethod()
        {
            // Scrolling is skipped only when the mask is strictly wider, or taller when vertical,
            // than the content; equal sizes still scroll.
            if (Horizontal)
            {
                if (ScrollMask.rect.width > ScrollContent.rect.width)
                {
                    return;
                }
            }
            if (!Horizontal)
            {
                if (ScrollMask.rect.height > ScrollContent.rect.height)
                {
                    return;
                }
            }

            if (UseCopy)
                StartCoroutine(SetupCopy());
            else
                SetupNoCopy();
        }

        private void SetupNoCopy()
        {
            _scrollContentTween = ScrollContent.gameObject.AddComponent<TweenRectTransform>();
            _scrollContentTween.FromPosition = ScrollContent.anchoredPosition3D;
            // The first pass moves the content by its own size. For example, 300-wide content goes
            // from x 0 to x 300, and Duration is distance over speed, so 300 / 20 = 15 seconds.
            _scrollContentTween.ToPosition = new Vector3(
                Horizontal ? ScrollContent.rect.width : ScrollContent.anchoredPosition3D.x, 
                Horizontal ? ScrollContent.anchoredPosition3D.y : ScrollContent.rect.height,
                ScrollContent.anchoredPosition3D.z);
            _scrollContentTween.PosXCurve = AnimationCurve.Linear(0, 0, 1, 1);
            _scrollContentTween.PosYCurve = AnimationCurve.Linear(0, 0, 1, 1);
            _scrollContentTween.PosZCurve = AnimationCurve.Linear(0, 0, 1, 1);
            _scrollContentTween.Duration = (Horizontal ? Mathf.Abs(_scrollContentTween.FromPosition.x - _scrollContentTween.ToPosition.x) 
                                                      : Mathf.Abs(_scrollContentTween.FromPosition.y - _scrollContentTween.ToPosition.y)) / ScrollSpeedInPx;
            _scrollContentTween.Method = TweenMethod.Manual;
            _scrollContentTween.OnCompleted = new UnityEvent();
            _scrollContentTween.OnCompleted.AddListener(() =>
            {
                // Later passes start one mask size on the negative side so the content enters from
                // outside the mask. With a 200 mask and 300 content, the run goes from -200 to
                // 300, which is 500 px or 25 seconds at 20 px/s.
                _scrollContentTween.FromPosition = new Vector3(
                    Horizontal ? -ScrollMask.rect.width : ScrollContent.anchoredPosition3D.x, 
                    Horizontal ? ScrollContent.anchoredPosition3D.y : -ScrollMask.rect.height,
                    ScrollContent.anchoredPosition3D.z);
                _scrollContentTween.Duration = (Horizontal ? Mathf.Abs(_scrollContentTween.FromPosition.x - _scrollContentTween.ToPosition.x) 
                                                          : Mathf.Abs(_scrollContentTween.FromPosition.y - _scrollContentTween.ToPosition.y)) / ScrollSpeedInPx;
                _scrollContentTween.DoRun();
            });

            _scrollContentTween.Name = "Scroll";
            _scrollContentTween.DoRun();
        }

        private IEnumerator SetupCopy()
        {
            _scrollContentTween = ScrollContent.gameObject.AddComponent<TweenRectTransform>();
            _scrollContentTween.FromPosition = ScrollContent.anchoredPosition3D;
            // The original travels its size plus the spacing. For 300-wide content and 100
            // spacing, that is 0 to 400, or 20 seconds at 20 px/s.
            _scrollContentTween.ToPosition = new Vector3(
                Horizontal ? ScrollContent.rect.width + CopySpacing : ScrollContent.anchoredPosition3D.x,
                Horizontal ? ScrollContent.anchoredPosition3D.y : ScrollContent.rect.height + CopySpacing,
                ScrollContent.anchoredPosition3D.z);
            _scrollContentTween.PosXCurve = AnimationCurve.Linear(0, 0, 1, 1);
            _scrollContentTween.PosYCurve = AnimationCurve.Linear(0, 0, 1, 1);
            _scrollContentTween.PosZCurve = AnimationCurve.Linear(0, 0, 1, 1);
            _scrollContentTween.Duration = (Horizontal ? Mathf.Abs(_scrollContentTween.FromPosition.x - _scrollContentTween.ToPosition.x)
                                                      : Mathf.Abs(_scrollContentTween.FromPosition.y - _scrollContentTween.ToPosition.y)) / ScrollSpeedInPx;
            _scrollContentTween.Method = TweenMethod.Manual;
            _scrollContentTween.OnCompleted = new UnityEvent();
            _scrollContentTween.OnCompleted.AddListener(() =>
            {
                // After its shorter first pass, the original restarts from the copy's start point
                // and duration, so from then on both follow the same loop.
                _scrollContentTween.FromPosition = _scrollCopyTween.FromPosition;
                _scrollContentTween.Duration = _scrollCopyTween.Duration;
                _scrollContentTween.DoRun();
            });

            _scrollContentTween.Name = "Scroll";
            _scrollContentTween.DoRun();

            // Clones the content into the mask, including the tween component added above, then
            // yields a frame before the clone is configured.
            yield return ScrollContentCopy = GUIHelper.Instanciate(ScrollContent.gameObject, ScrollMask.gameObject).transform as RectTransform;

            _scrollCopyTween = ScrollContentCopy.gameObject.GetComponent<TweenRectTransform>();
            // The copy runs from -400 to +400 in the example, which is 800 px or 40 seconds. It
            // reaches the original's start after 20 seconds, just as the original restarts at
            // -400, so the two stay 400 px (size plus spacing) apart.
            _scrollCopyTween.FromPosition = new Vector3(
                Horizontal ? -ScrollContent.rect.width - CopySpacing : ScrollContent.anchoredPosition3D.x,
                Horizontal ? ScrollContent.anchoredPosition3D.y : -ScrollContent.rect.height - CopySpacing,
                ScrollContent.anchoredPosition3D.z);
            _scrollCopyTween.ToPosition = new Vector3(
                Horizontal ? ScrollContent.rect.width + CopySpacing : ScrollContent.anchoredPosition3D.x,
                Horizontal ? ScrollContent.anchoredPosition3D.y : ScrollContent.rect.height + CopySpacing,
                ScrollContent.anchoredPosition3D.z);
            _scrollCopyTween.PosXCurve = AnimationCurve.Linear(0, 0, 1, 1);
            _scrollCopyTween.PosYCurve = AnimationCurve.Linear(0, 0, 1, 1);
            _scrollCopyTween.PosZCurve = AnimationCurve.Linear(0, 0, 1, 1);
            _scrollCopyTween.Duration = (Horizontal ? Mathf.Abs(_scrollCopyTween.FromPosition.x - _scrollCopyTween.ToPosition.x)
                                                   : Mathf.Abs(_scrollCopyTween.FromPosition.y - _scrollCopyTween.ToPosition.y)) / ScrollSpeedInPx;
            _scrollCopyTween.Method = TweenMethod.Manual;
            _scrollCopyTween.OnCompleted = new UnityEvent();
            // On each completion the copy restarts from its own start point.
            _scrollCopyTween.OnCompleted.AddListener(_scrollCopyTween.DoRun);

            _scrollCopyTween.Name = "ScrollCopy";
            _scrollContentTween.DoRun();
            _scrollCopyTween.DoRun();
        }
    }
}
