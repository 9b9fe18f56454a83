/*
 * Shows a UiElement's caption in a Text through several MonoBehaviours. It also defines UiElement
 * models that carry the value, range or choices and the change callback for dropdown, toggle and
 * slider controls. ElementComponent copies the caption only when Init is called, while
 * HeaderComponent and LabelComponent copy it in Start, so UiElement must be assigned before then.
 */
using Assets.Scripts.Models.MenuBar;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components.Elements
{
    public class ElementComponent : MonoBehaviour {

        public UiElement UiElement { get; set; }

        public Text Caption;

        /// <summary>
        /// The base class exposes no selectable; derived components override this to expose their
        /// own control.
        /// </summary>
        public virtual UnityEngine.UI.Selectable MainSelectable
        {
            get { return null; }
        }

        void Start()
        {

        }

        void Update()
        {

        }

        /// <summary>
        /// Does nothing without a UiElement and skips the caption when no Text is wired; overrides
        /// can extend this.
        /// </summary>
        public virtual void Init()
        {
            if (UiElement == null)
                return;
            if (Caption != null)
                Caption.text = UiElement.Caption;
        }
    }

    public class HeaderComponent : MonoBehaviour
    {
        public UiElement UiElement { get; set; }

        public Text Caption;

        // Use this for initialization
        void Start () {
            // Unlike ElementComponent.Init, only UiElement is checked here, so Caption must be
            // assigned before Start.
            if (UiElement == null)
                return;
            Caption.text = UiElement.Caption;
        }
	
        // Update is called once per frame
        void Update () {
	
        }
    }

    public class LabelComponent : MonoBehaviour
    {
        public UiElement UiElement { get; set; }

        public Text Caption;

        // Use this for initialization
        void Start()
        {
            // As in HeaderComponent, a missing UiElement leaves the caption untouched, but a
            // missing Caption is not checked.
            if (UiElement == null)
                return;
            Caption.text = UiElement.Caption;
        }

        // Update is called once per frame
        void Update()
        {

        }
    }

    public class DropdownUiElement : UiElement
    {
        /// <summary>
        /// Key, value pair, Key is the actual value that is stored, Value is what the user sees
        /// </summary>
        public System.Collections.Generic.Dictionary<string,object> DropdownValuesDictionary;

        public string PopupTitle { get; set; }

        public System.Action<string> OnValueChangedAction;
        public string DefaultSelectedKey { get; set; }
    }

    public class ToggleUiElement : UiElement
    {
        public bool Value;
        public System.Action<bool> OnValueChanged;
    }

    public class SliderUiElement : UiElement
    {
        public float Value;
        public float MinValue;
        public float MaxValue;

        public bool IntValuesOnly;

        public System.Action<float> OnValueChanged;
    }
}
