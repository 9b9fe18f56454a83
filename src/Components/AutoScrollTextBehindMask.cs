/*
 * Scrolls this element leftward like a marquee while it is wider than its parent, and snaps it
 * back to zero otherwise. Each pass starts one own-width to the right, moves at Speed units per
 * second, and restarts once it is past one own-width to the left.
 */
using UnityEngine;

namespace Assets.Scripts.Components
{
    /// <summary>
    /// Scroll a text when the text component overflow is very large.
    /// </summary>
    class AutoScrollTextBehindMask : MonoBehaviour
    {
        public float Speed = 200;

        private RectTransform _parent;
        private RectTransform _rectT;
        private bool _overflow;
        private bool _restart;
        private float _animValue;

        void Start()
        {
            _parent = transform.parent.GetComponent<RectTransform>();
            _rectT = GetComponent<RectTransform>();
            _restart = true;
        }

        void Update()
        {
            CheckIfOverflow();

            if (_overflow)
            {
                DoAnimation();
            }
            else
            {
                // Putting it back in the window !
                _rectT.anchoredPosition = Vector2.zero;
            }
        }

        private void DoAnimation()
        {
            if (_restart)
            {
                // The restart position is the element's own width.
                _animValue = _rectT.sizeDelta.x;
                _restart = false;
            }

            _animValue -= Time.deltaTime * Speed;

            //reseting the pos
            if (_animValue < -_rectT.sizeDelta.x)
            {
                // For example, a width of 400 at Speed 200 starts at 400 and restarts after about
                // 4 seconds, once it passes -400.
                _restart = true;
            }

            _rectT.anchoredPosition = new Vector2(_animValue, 0);
        }

        private void CheckIfOverflow()
        {
            if (_rectT.sizeDelta.x > _parent.sizeDelta.x)
            {
                _overflow = true;
            }
            else
            {
                _overflow = false;
            }
        }
    }
}
