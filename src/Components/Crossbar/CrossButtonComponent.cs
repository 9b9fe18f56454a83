/*
 * Menu-bar button bound to the MenuBarItem in Context. At Start it shows the item's label, loads
 * the icon from the asset bundle in a coroutine, wires the item's OnClick to the Button, and, when
 * a Popup is attached, shows the popup's selected value in ValueText. SetNavigation lets a parent
 * panel set explicit neighbours while keeping the existing link for any side passed as null.
 */
using System.Collections;
using Assets.Scripts.Business;
using Assets.Scripts.Helpers;
using Assets.Scripts.Models.MenuBar;
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components.Crossbar
{
    public class CrossButtonComponent : MonoBehaviour
    {
        public CrossPanelComponent Parent { get; set; }
        public MenuBarItem Context { get; set; }
        public Image Icon;
        public Text ValueText;

        public Selectable selectable;

        public Popup Popup;
        public Animator Animator;

        private void Start()
        {
            Refresh();
        }

        /// <summary>
        /// Context must be assigned before Start runs, because every step reads it; when a Popup is
        /// present, its value replaces the label right away.
        /// </summary>
        private void Refresh()
        {
            if (!string.IsNullOrEmpty(Context.LogoResources))
            {
                StartCoroutine(SetSprite(Context.LogoResources));
            }
            ValueText.text = Context.Label;
            if (Context.OnClick != null)
            {
                GetComponent<Button>().onClick.AddListener(Context.OnClick.Invoke);
            }

            if (Popup != null)
            {
                UpdateText();

                Popup.SelectedValueChanged += (s) => UpdateText();
            }
        }

        protected IEnumerator SetSprite(string iconName)
        {
            Sprite sprite = null;
            yield return StartCoroutine(RenvetecBusiness.Instance.GetSpriteFromBundle(iconName, s => sprite = s));
            // The prefab's icon is kept if the bundle lookup returns no sprite.
            if (sprite != null)
                Icon.sprite = sprite;
        }

        private void Destroy()
        {
            Popup.SelectedValueChanged -= null;
        }

        private void UpdateText()
        {
            if (Popup != null)
            {
                if (ValueText != null)
                {
                    // The cast assumes the selected value is a string or null; any other type
                    // throws InvalidCastException.
                    ValueText.text = (string)Popup.SelectedValue;
                }
                else
                {
                    Popup.SelectedValueChanged -= null;
                }
            }
        }

        public void SetNavigation(Selectable onUp, Selectable onDown, Selectable onLeft, Selectable onRight)
        {

            // A null argument keeps the current link on that side; for example, SetNavigation(a,
            // null, null, null) changes only selectOnUp. The mode switches to Explicit in every
            // case.
            selectable.navigation = new Navigation
            {
                mode = Navigation.Mode.Explicit,
                selectOnLeft = onLeft == null ? selectable.navigation.selectOnLeft : onLeft,
                selectOnRight = onRight == null ? selectable.navigation.selectOnRight : onRight,
                selectOnDown = onDown == null ? selectable.navigation.selectOnDown : onDown,
                selectOnUp = onUp == null ? selectable.navigation.selectOnUp : onUp,
            };
        }
    }
}
