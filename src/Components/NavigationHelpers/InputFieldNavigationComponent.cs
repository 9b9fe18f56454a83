/*
 * Links a child InputField to the ViewComponent on the same object. The view no longer leaves
 * focus on Submit or Cancel, and leaves focus only when editing of the field ends.
 */
using Assets.Scripts.Components.NavigationHelpers;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components.NavigationHelpers
{
    public class InputFieldNavigationComponent : MonoBehaviour
    {
        public ViewComponent _view;

        private InputField _input;

        // Use this for initialization
        void Start()
        {
            _view = this.GetComponent<ViewComponent>();
            if (_view != null)
            {
                _view.UnFocusOnCancel = false;
                _view.UnFocusOnSubmit = false;
                
                _input = this.GetComponentInChildren<InputField>();

                if (_input != null)
                {
                    // onEndEdit fires once editing finishes, so FocusOut runs only after the field
                    // has taken its input. The edited text is ignored.
                    _input.onEndEdit.AddListener((string value) =>
                    {
                        _view.FocusOut();
                    });   
                }
            }
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
