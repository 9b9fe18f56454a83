/*
 * Toggles a target GameObject's visibility from a button, starting hidden because _isVisible
 * defaults to false. OnClick flips the state, while Show and Hide set it, and each of them
 * reapplies it to the target.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components.MobileTopBar
{
    public class ShowHideButtonComponent : MonoBehaviour
    {
        public GameObject ElementToHide;

        /// <summary>
        /// Tracked here rather than read from the target, so changes made to the target's active
        /// state elsewhere are not seen.
        /// </summary>
        private bool _isVisible;

        public ShowHideButtonComponent()
        {
        
        }

        void Start()
        {
            ElementToHide.SetActive(_isVisible);
        }

        void Update()
        {

        }

        public void OnClick()
        {
            _isVisible = !_isVisible;
            ElementToHide.SetActive(_isVisible);
        }

        public void Show()
        {
            if(_isVisible == false)
                _isVisible = true;
            ElementToHide.SetActive(_isVisible);
        }

        public void Hide()
        {
            if (_isVisible == true)
                _isVisible = false;
            ElementToHide.SetActive(_isVisible);
        }

    }
}
