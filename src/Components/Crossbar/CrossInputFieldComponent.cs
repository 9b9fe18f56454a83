/*
 * Text-entry form of the cross-bar button. It shows the item's label as the input placeholder,
 * hides the icon when the item names none, and uses the Animator on the same GameObject when none
 * is assigned. When editing ends, the text goes to the item's OnEndEdit, and then the menu bar is
 * toggled.
 */
using Assets.Scripts.Business;
using Assets.Scripts.Controllers;
using Assets.Scripts.Helpers;
using Assets.Scripts.Models.MenuBar;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components.Crossbar
{
    public class CrossInputFieldComponent : CrossButtonComponent
    {
        public InputField ValueInputField;

        

        private void Start()
        {
            if (Animator == null)
            {
                Animator = GetComponent<Animator>();
            }

            Refresh();
        }

        public void Refresh()
        {
            if (!string.IsNullOrEmpty(Context.LogoResources))
            {
                StartCoroutine(SetSprite(Context.LogoResources));
            }
            else
            {
                Icon.gameObject.SetActive(false);
            }


            // Every typed character passes through InputFieldExtension.ValidateNoNewLine before it
            // is accepted.
            ValueInputField.onValidateInput = InputFieldExtension.ValidateNoNewLine;

            ValueInputField.placeholder.GetComponent<Text>().text = Context.Label;
            if (Context.OnEndEdit != null)
            {
                ValueInputField.onEndEdit.AddListener(Context.OnEndEdit);
                // Runtime UnityEvent listeners fire in the order they were added, so the menu bar
                // toggles only after OnEndEdit has run; each call to Refresh adds both listeners
                // again, so two calls make each edit fire twice.
                ValueInputField.onEndEdit.AddListener((s) =>
                    {
                        RootController.Instance.MenuBar.Toggle(null, false);
                    });
                
            }
            
        }

        public void SetNavigation(Selectable onUp, Selectable onDown, Selectable onLeft, Selectable onRight)
        {

            selectable.navigation = new Navigation
            {
                mode = Navigation.Mode.Explicit,
                selectOnLeft = onLeft == null ? selectable.navigation.selectOnLeft : onLeft,
                selectOnRight = onRight == null ? selectable.navigation.selectOnRight : onRight,
                selectOnDown = onDown == null ? selectable.navigation.selectOnDown : onDown,
                selectOnUp = onUp == null ? selectable.navigation.selectOnUp : onUp
            };
        }
    }
}
