/*
 * Slides ElementContainer so that a chosen child's lower-left offset lands at the container's
 * origin, using one reused tween. SetCurrentActiveElement rebuilds the child list and ignores
 * out-of-range indexes. It then points the tween from the container's current anchored position to
 * the negated child offset and starts it by name. The tween component is added to the container on
 * first use and kept in _gotoTween for later calls.
 */
using UnityEngine;

namespace Assets.Scripts.Helpers
{
    public class IndexFollowComponent : MonoBehaviour
    {
        public GameObject ElementContainer;

        public float AnimationDuration = 1;

        public bool MoveOnX = true;
        public bool MoveOnY = true;
        public bool MoveOnZ = true;

        /// <summary>
        /// Rebuilt from the container's children on every SetCurrentActiveElement call, so children
        /// added or removed in the meantime are picked up.
        /// </summary>
        private RectTransform[] _elements;
        private int _currentActiveElementIndex = 0;

        private Vector3 _moveToApply;

        private TweenRectTransform _gotoTween;

        public void RefreshElements()
        {
            _elements = new RectTransform[this.ElementContainer.transform.childCount];
            for (int i = 0; i < this.ElementContainer.transform.childCount; i++)
            {
                _elements[i] = this.ElementContainer.transform.GetChild(i) as RectTransform;
            }
        }

        public void SetCurrentActiveElement(int index)
        {
            RefreshElements();

            if (index < 0 || index >= _elements.Length)
            {
                return;
            }

            _currentActiveElementIndex = index;

           _moveToApply = _elements[_currentActiveElementIndex].offsetMin;

            SetTweenForCurrentMove(_moveToApply);
            
            this.RunTween( _gotoTween.Name);
        }

        private void SetTweenForCurrentMove(Vector3 moveToApply)
        {
            if (_gotoTween == null)
            {
                _gotoTween = this.ElementContainer.AddComponent<TweenRectTransform>();
                _gotoTween.Name = "goto";
            }

            _gotoTween.Duration = AnimationDuration;
            _gotoTween.PosXCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
            _gotoTween.PosYCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
            _gotoTween.PosZCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
            _gotoTween.FromPosition = (this.ElementContainer.transform as RectTransform).anchoredPosition3D;

            // Example: a child offsetMin of (120, -40) with MoveOnX and MoveOnY set gives a target
            // of (-120, 40). An axis whose flag is clear keeps the container's current value.
            _gotoTween.ToPosition = new Vector3(MoveOnX ? -_moveToApply.x : (this.ElementContainer.transform as RectTransform).anchoredPosition3D.x, MoveOnY ? -_moveToApply.y : (this.ElementContainer.transform as RectTransform).anchoredPosition3D.y, MoveOnZ ? (this.ElementContainer.transform as RectTransform).anchoredPosition3D.z : (this.ElementContainer.transform as RectTransform).anchoredPosition3D.z);
            _gotoTween.Method = TweenMethod.Manual;
        }
    }
}
