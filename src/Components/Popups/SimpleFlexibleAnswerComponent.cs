/*
 * One answer button of a flexible question popup. Init, called by the parent popup, wires the
 * button to the model's selection callback and, if the model asks for it, to the parent's
 * DestroyThis, then shows the answer text. In portrait orientation, an initialised answer stops
 * the size fitter from controlling its width.
 */
using Assets.Scripts.Models.Popups;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components.Popups
{
    public class SimpleFlexibleAnswerComponent : MonoBehaviour
    {
        public Button Button;
        public Text ButtonText;
        private bool _isInit;

        public SimpleFlexibleAnswerModel Model { get; private set; }

        private SimpleFlexibleQuestionPopupComponent _parent;

        private void Start()
        {
            // Start does nothing unless Init ran before it.
            if (!_isInit)
                return;

            if (Screen.orientation == ScreenOrientation.Portrait)
            {
                // With horizontal fitting unconstrained, the fitter no longer sizes the button's
                // width to its text.
                GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
            }
        }

        public void Init(SimpleFlexibleAnswerModel model, SimpleFlexibleQuestionPopupComponent parent)
        {
            Model = model;
            _parent = parent;

            Button.onClick = new Button.ButtonClickedEvent();
            if (Model.OnSelected != null)
            {
                Button.onClick.AddListener(Model.OnSelected);
            }
            if (Model.DestroyOnSelect)
            {
                Button.onClick.AddListener(_parent.DestroyThis);
            }

            ButtonText.text = Model.AnswerValue;
            _isInit = true;
        }

        private void Update()
        {
        }
    }
}
