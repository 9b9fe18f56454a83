using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Components.Elements;
using Assets.Scripts.Components.NavigationHelpers;
using Assets.Scripts.Controllers;
using Assets.Scripts.Helpers;
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components.Popups
{
    /// <summary>
    /// List popup made with new, without a GameObject of its own: its PopupWithScroll view shows
    /// the ActionElements buttons first, then the choices. Coroutines run on the RootController.
    /// </summary>
    public class ActionPopup : Popup
    {
        public List<UiElement> ActionElements { get; set; }

        /// <summary>
        /// The shown view, with its ViewComponent; null until it is built and once it is closed.
        /// </summary>
        public GameObject Popup
        {
            get { return _popupView; }
        }

        /// <summary>
        /// True while the view is shown, so a popup just made with new reads as not enabled.
        /// </summary>
        public new bool enabled
        {
            get { return _popupView != null; }
        }

        /// <summary>
        /// Clears the selection (raising SelectedValueChanged with null), so no choice is preselected.
        /// </summary>
        public void SetSelectedKey()
        {
            SetSelectedKey(null);
        }

        protected override void OnClick(GameObject target = null, bool destroyOnCancel = true)
        {
            if (_popupView != null)
            {
                Close();
                return;
            }
            RootController.Instance.StartCoroutine(ShowCoroutine(target, destroyOnCancel));
        }

        private IEnumerator ShowCoroutine(GameObject target, bool destroyOnCancel)
        {
            PopupWithScrollViewComponent view = null;
            yield return RootController.Instance.StartCoroutine(
                Prefabs.Instance.InstanciateAssetBundleView<PopupWithScrollViewComponent>(
                    ResourcesList.Prefabs.PopupWithScroll,
                    target ?? DisplayTarget ?? RootController.Instance.CurrentApplication.Canvas,
                    result => view = result));
            if (view == null)
            {
                yield break;
            }

            _popupView = view.gameObject;
            _viewComponent = _popupView.GetComponent<ViewComponent>();
            if (!destroyOnCancel)
            {
                _viewComponent.DestroyOnCancel = false;
                _viewComponent.DestroyOnFocusOut = false;
            }
            view.title.text = LocalizationComponent.TranslateText(Title);

            _buttons.Clear();
            if (ActionElements != null)
            {
                foreach (var element in ActionElements)
                {
                    AddAction(view, element);
                }
            }
            // The choices chain their navigation on after the action buttons in _buttons.
            InstanciatePopupChoices(view);
            if (_viewComponent.SelectedElement == null && _buttons.Count > 0)
            {
                _viewComponent.SelectedElement = _buttons[0].gameObject;
            }

            if (OnPopupOpen != null)
            {
                OnPopupOpen.Invoke();
            }
        }

        /// <summary>
        /// Only visible Button elements get an entry, as in MultiActionPopup.
        /// </summary>
        private void AddAction(PopupWithScrollViewComponent view, UiElement element)
        {
            if (element.Type != UiElementTypes.Button || !element.IsVisible())
            {
                return;
            }

            var entry = GUIHelper.Instanciate<PopupValueComponent>(Prefabs.Instance.PopupValue, view.Content);
            entry.gameObject.name = element.Caption;
            entry.Caption.text = LocalizationComponent.TranslateText(element.Caption);
            entry.Button.onClick.AddListener(() =>
            {
                if (element.OnClickAction != null)
                {
                    element.OnClickAction();
                }
            });
            entry.Icon.gameObject.SetActive(false);
            if (!string.IsNullOrEmpty(element.Icon))
            {
                RootController.Instance.StartCoroutine(Prefabs.Instance.GetSpriteFromBundle(element.Icon, sprite =>
                {
                    if (sprite != null && entry != null)
                    {
                        entry.Icon.sprite = sprite;
                        entry.Icon.gameObject.SetActive(true);
                    }
                }));
            }

            var previous = _buttons.Count > 0 ? _buttons[_buttons.Count - 1] : null;
            entry.Button.navigation = new Navigation { mode = Navigation.Mode.Explicit, selectOnUp = previous };
            if (previous != null)
            {
                var navigation = previous.navigation;
                navigation.selectOnDown = entry.Button;
                previous.navigation = navigation;
            }
            _buttons.Add(entry.Button);
        }
    }
}
