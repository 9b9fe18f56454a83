using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts.Components
{
    /// <summary>
    /// Detect whether this component is in the limit mask
    /// </summary>
    public class OutOfMaskBehaviourComponent : MonoBehaviour
    {
        /// <summary>
        /// Mask of the parent to get the limit
        /// </summary>
        public RectTransform ParentMask;

        private RectTransform _rectTransform;
        private Vector3[] _maskCorner;

        private Vector3[] _corners;

        /// <summary>
        /// Unity action called when the mask relative to me get me outside
        /// </summary>
        public UnityEvent OnOutFocus;

        /// <summary>
        /// Unity action called when the mask relative to me get me inside
        /// </summary>
        public UnityEvent OnInFocus;

        /// <summary>
        /// Am I visible
        /// </summary>
        private bool _isVisible = true;

        // Use this for initialization
        void Start()
        {
            _rectTransform = (transform as RectTransform);
            _maskCorner = GetCorners(ParentMask);
        }

        // Update is called once per frame
        void Update()
        {
            // Only the vertical extent is compared; horizontal overflow is never reported.
            if (OnInFocus != null || OnOutFocus != null)
            {           
                _corners = GetCorners(_rectTransform);
                // Read again each frame because the mask may move or be resized.
                _maskCorner = GetCorners (ParentMask);
                // Out of the mask ?
                if (_corners [0].y > _maskCorner [1].y || _corners [1].y < _maskCorner [0].y) {
                    // Yes
                    if (_isVisible) {
                        // Already on focus but focus out
                        if (OnOutFocus != null)
                            OnOutFocus.Invoke ();
                        _isVisible = false;
                    }
                } else {
                    if (!_isVisible) {
                        if (OnInFocus != null)
                            OnInFocus.Invoke ();
                        _isVisible = true;
                    }
                }
            }
        }

        private Vector3[] GetCorners(RectTransform tr)
        {
            Vector3[] corners = new Vector3[4];
            tr.GetWorldCorners (corners);     
            return corners;
        }
    }
}
