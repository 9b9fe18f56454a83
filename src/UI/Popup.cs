/*
 * Acts as a selector: the object's Button opens a view loaded from an asset bundle that lists
 * Items as buttons, and clicking one stores its key and value and closes the view. Items maps keys
 * to displayed values, and SelectedKey/SelectedValue are mirrored into SelectedValueTarget's text.
 * _popupView doubles as the open flag: OnClick toggles it, Fill and Clear rebuild an open view,
 * and Close destroys it and clears _buttons. Subclasses override OnClick and ValueSelected to show
 * a different view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Components;
using Assets.Scripts.Components.NavigationHelpers;
using Assets.Scripts.Controllers;
using Assets.Scripts.Helpers;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    [ExecuteInEditMode]
    public class Popup : MonoBehaviour
    {
        #region Variables

        /// <summary>
        /// The open view instance, or null when closed; the open, close and rebuild paths branch on
        /// it.
        /// </summary>
        protected GameObject _popupView;

        public RectTransform RectTransform;

        /// <summary>
        /// Text showing the selected value; Start looks it up among the children when it is unset
        /// and LookforTextInChildren is true.
        /// </summary>
        public Text SelectedValueTarget;

        private Dictionary<string, object> _items;
        protected ViewComponent _viewComponent;

        public UnityEvent OnPopupOpen;
        public UnityEvent OnPopupClose;
        /// <summary>
        /// Invoked only from OnDestroy, so it fires when this component is destroyed, not when the
        /// view is dismissed.
        /// </summary>
        public UnityEvent OnCancel = new UnityEvent();

        /// <summary>
        /// Buttons currently in the view, in display order; Close and Fill clear it, and subclasses
        /// reuse its entries.
        /// </summary>
        protected List<Selectable> _buttons = new List<Selectable>();

        public bool LookforTextInChildren = true;

        #endregion Variables

        #region Properties

        public string Title { get; set; }
        public event Action<string> SelectedValueChanged;

        /// <summary>
        /// Reading never yields null, because a missing dictionary is created on access; setting
        /// null only resets the field until the next read.
        /// </summary>
        public Dictionary<string, object> Items
        {
            get
            {
                if (_items == null)
                {
                    _items = new Dictionary<string, object>();
                }
                return _items;
            }
            set { _items = value; }
        }

        public GameObject DisplayTarget { get; set; }

        public string SelectedKey { get; private set; }
        public object SelectedValue { get; private set; }
        #endregion Properties

        #region Methods

        public void ClearSelectedValueChangedEvent()
        {
            SelectedValueChanged = null;
        }

        /// <summary>
        /// Looks up the value for the key; an unknown key falls back to the first entry in
        /// enumeration order, and a null key or missing value clears the selection. Example: with
        /// keys "a" and "b", key "z" selects "a".
        /// </summary>
        public void SetSelectedKey(string key, bool hasToTriggerEvent = true)
        {
            object val = null;
            if (Items != null &&   key != null)
            {
                if (Items.ContainsKey(key))
                {
                    val = Items[key];
                }
                else if (Items.Count > 0)
                {
                    key = Items.FirstOrDefault().Key;
                    val = Items.FirstOrDefault().Value;
                }
            }

            // A key whose stored value is null counts as no selection.
            if (val != null)
            {
                SelectedKey = key;
                SelectedValue = val;
            }
            else
            {
                SelectedKey = null;
                SelectedValue = null;
            }

            if (SelectedValueTarget != null)
            {
                if(SelectedValue!=null)
                {
                    SelectedValueTarget.text = LocalizationComponent.TranslateText(SelectedValue.ToString());
                }
                else
                {
                    SelectedValueTarget.text = string.Empty;
                }
            }

            // Raised with the final key, which may be the fallback or null, unless
            // hasToTriggerEvent is false.
            if (SelectedValueChanged != null && hasToTriggerEvent)
            {
                SelectedValueChanged(SelectedKey);
            }
        }

        /// <summary>
        /// Replaces any listeners on this object's Button with OnClick, so a click toggles the
        /// view, and then fills the target text from the current selection.
        /// </summary>
        protected virtual void Start()
        {
            var button = GetComponent<Button>();
            if (button != null)
            {
                button.onClick.RemoveAllListeners();
                button.onClick.AddListener(() => { OnClick(); });
            }
            if (SelectedValueTarget == null && LookforTextInChildren)
            {
                SelectedValueTarget = GetComponentInChildren<Text>();
            }
            if (RectTransform == null)
            {
                RectTransform = transform as RectTransform;
            }
            if (SelectedValueTarget != null)
            {
                if (SelectedValue != null)
                {
                    SelectedValueTarget.text = LocalizationComponent.TranslateText(SelectedValue.ToString());
                }
                else
                {
                    SelectedValueTarget.text = string.Empty;
                }
            }
        }

        /// <summary>
        /// Copies the items with their values boxed as objects; a null argument sets Items to null,
        /// which the getter later turns into an empty map. An open view is destroyed without
        /// raising OnPopupClose and then reopened to show the new list.
        /// </summary>
        public void Fill<T>(Dictionary<string, T> items, string title = null)
        {
            Items = items?.ToDictionary(k => k.Key, k => (object)k.Value);
            if (title != null)
            {
                Title = title;
            }
            if (_popupView != null)
            {
                Destroy(_popupView);
                _popupView = null;
                _buttons.Clear();
                OnClick();
            }
        }

        /// <summary>
        /// Selects the first key in enumeration order and raises SelectedValueChanged; it does
        /// nothing when Items is empty.
        /// </summary>
        public void SetDefaultSelectedKey()
        {
            if (Items.Any())
                SetSelectedKey(Items.Keys.First());
        }

        /// <summary>
        /// Each string serves as both key and shown value; a duplicate string makes Dictionary.Add
        /// throw.
        /// </summary>
        public void Fill(string[] items, string title)
        {
            var newItems = new Dictionary<string, object>();
            if (items != null)
            {
                foreach (var item in items)
                {
                    newItems.Add(item, item);
                }
            }
            Fill(newItems, title);
        }

        /// <summary>
        /// True when Items has no entries.
        /// </summary>
        public bool IsEmpty()
        {
            return Items != null && !Items.Any();
        }

        /// <summary>
        /// The coroutine runs on RootController, so loading continues even if this object is
        /// deactivated while loading.
        /// </summary>
        protected virtual void OnClick(GameObject target = null, bool destroyOnCancel = true)
        {
            RootController.Instance.StartCoroutine(ShowPopupCoroutine(target, destroyOnCancel));
        }

        /// <summary>
        /// Opens the scroll view when none exists and closes it otherwise.
        /// </summary>
        private IEnumerator ShowPopupCoroutine(GameObject target, bool destroyOnCancel)
        {
            if (_popupView == null)
            {
                PopupWithScrollViewComponent popup = null;

                yield return
                    RootController.Instance.StartCoroutine(Prefabs.Instance.InstanciateAssetBundleView<PopupWithScrollViewComponent>(
                        "ContextualViews/prefabs/popupwindows/PopupWithScroll",
                        target ?? DisplayTarget ??
                        RootController.Instance.CurrentApplication.Canvas,
                        result => { popup = result; }));

                // A failed load ends quietly without keeping a view or raising OnPopupOpen.
                if (popup == null)
                {
                    yield break;
                }

                // Clicked again while loading: the view that came first is kept.
                if (_popupView != null)
                {
                    Destroy(popup.gameObject);
                    yield break;
                }

                _popupView = popup.gameObject;
                _viewComponent = _popupView.GetComponent<ViewComponent>();

                // Keeps the view open on cancel or loss of focus when the caller asks for that.
                if (!destroyOnCancel)
                {
                    _popupView.GetComponent<ViewComponent>().DestroyOnCancel = false;
                    _popupView.GetComponent<ViewComponent>().DestroyOnFocusOut = false;
                }

                popup.title.text = Title;
                InstanciatePopupChoices(popup);

                if (OnPopupOpen != null)
                {
                    OnPopupOpen.Invoke();
                }
            }
            else
            {
                Close();
            }
        }
        /// <summary>
        /// Creates a new button per item and appends it to _buttons. If _buttons already holds
        /// entries, the first new button is linked below the last of them.
        /// </summary>
        protected void InstanciatePopupChoices(PopupWithScrollViewComponent content)
        {
            if (Items == null)
            {
                return;
            }
            var currentButtonsCount = _buttons == null ? 0 : _buttons.Count();
            foreach (var itemToAdd in Items)
            {
                var buttonObject = Prefabs.Instance.PopupValue
                                    .Instanciate(content.Content);
                var buttonText = buttonObject.GetComponentInChildren<Text>();
                buttonText.text = itemToAdd.Value.ToString();

                var button = buttonObject.GetComponent<Button>();
                var selectedItem = itemToAdd.Key;
                button.onClick.AddListener(() =>
                {

                    ValueSelected(selectedItem);
                }
                    );

                //Modify the buttons' navigation
                button.navigation = new Navigation
                {
                    mode = Navigation.Mode.Explicit,
                    selectOnUp = (currentButtonsCount == 0) ? button.navigation.selectOnUp : _buttons.LastOrDefault(),
                    selectOnDown = button.navigation.selectOnDown,
                    selectOnLeft = button.navigation.selectOnLeft,
                    selectOnRight = button.navigation.selectOnRight
                };
                // The previous last button gets this one as its down link; Navigation is a struct,
                // so it is reassigned whole.
                var lastButton = _buttons.LastOrDefault();
                if (lastButton != null)
                {
                    lastButton.navigation = new Navigation
                    {
                        mode = Navigation.Mode.Explicit,
                        selectOnUp = lastButton.navigation.selectOnUp,
                        selectOnDown = button,
                        selectOnLeft = lastButton.navigation.selectOnLeft,
                        selectOnRight = lastButton.navigation.selectOnRight
                    };
                }
                

                // The button for the current key becomes the view's selected element.
                if (SelectedKey != null && itemToAdd.Key == SelectedKey)
                {
                    _popupView.GetComponent<ViewComponent>().SelectedElement = buttonObject;
                }

                _buttons.Add(button);

                currentButtonsCount++;
            }
        }
        /// <summary>
        /// Closes first and then stores the key, which also updates the target text and raises
        /// SelectedValueChanged.
        /// </summary>
        protected virtual void ValueSelected(string selectedItem)
        {
            Close();
            SetSelectedKey(selectedItem);

            if (SelectedValueTarget != null)
            {
                SelectedValueTarget.text = LocalizationComponent.TranslateText(SelectedValue.ToString());
            }
        }

        public bool IsSelectVisible()
        {
            return _popupView != null;
        }

        public void Show(GameObject target = null, bool destroyOnCancel = true)
        {
            OnClick(target, destroyOnCancel);
        }

        /// <summary>
        /// Raises OnCancel when this component is destroyed, and closes an open view so
        /// OnPopupClose is raised too.
        /// </summary>
        public void OnDestroy()
        {
            if (OnCancel != null)
            {
                OnCancel.Invoke();
            }

            if (_popupView != null)
            {
                Close();
            }
        }

        /// <summary>
        /// Empties Items; an open view is closed and then reopened with no entries.
        /// </summary>
        public void Clear()
        {
            Items = null;
            if (_popupView != null)
            {
                Close();
                OnClick();
            }
        }

        /// <summary>
        /// Raises OnPopupClose, then destroys the view and forgets its buttons so the next open
        /// starts from an empty list.
        /// </summary>
        public void Close()
        {
            if (OnPopupClose != null)
            {
                OnPopupClose.Invoke();
            }

            Destroy(_popupView);
            _buttons.Clear();
            _popupView = null;
        }

        #endregion Methods
    }
}
