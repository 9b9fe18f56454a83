/*
 * Extends the popup with tabs, where each tab holds its own action buttons and can also show the
 * shared Items as choices. OnClick loads the view asynchronously. InstanciateTabs builds one tab
 * header per shown tab and links the headers for left/right navigation. ShowCurrentActiveTab then
 * redraws the shared _buttons list for the active tab: it reuses existing buttons, creates more
 * when they run out and hides the rest. _currentlyUsedButtonsCount tracks how many buttons the tab
 * fills, and _currentlySelectedIndex keeps the highlighted choice's position so it can be restored
 * after a tab switch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Business;
using Assets.Scripts.Components;
using Assets.Scripts.Components.Elements;
using Assets.Scripts.Components.NavigationHelpers;
using Assets.Scripts.Components.PopupComponents;
using Assets.Scripts.Controllers;
using Assets.Scripts.Helpers;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    public class MultiActionPopup : Popup
    {
        #region Variables

        /// <summary>
        /// Tab components built by InstanciateTabs, in the order the tabs passed its visibility
        /// filter; null until that method runs, and CurrentActiveTab reads it directly.
        /// </summary>
        private MultiActionPopupTabComponent[] _currentTabs;
        /// <summary>
        /// Index into _currentTabs; InstanciateTabs clamps it to 0..Length-1, and the tab moves
        /// keep it inside that range.
        /// </summary>
        private int _currentActiveTab;
        /// <summary>
        /// Choice-relative position of the last highlighted choice button, written by
        /// GetChoiceIndex; its starting value 0 means the first choice once the action buttons are
        /// skipped.
        /// </summary>
        private int _currentlySelectedIndex;
        /// <summary>
        /// Number of leading _buttons entries the active tab uses. Each redraw resets it to 0 and
        /// raises it as actions and then choices are placed. It is both the reuse cursor into
        /// _buttons and the cutoff past which DisableExtraItems hides buttons.
        /// </summary>
        private int _currentlyUsedButtonsCount;

        #endregion Variables

        #region Properties

        /// <summary>
        /// Tab definitions supplied by the caller; InstanciateTabs iterates this array when the
        /// view loads, so it must be set before the popup opens.
        /// </summary>
        public MultiActionTab[] MultiActionTabs { get; set; }

        /// <summary>
        /// Getting reads _currentTabs at the active index. Setting looks up the component and, only
        /// when its index differs, switches tabs and redraws. An unknown component gives -1, which
        /// keeps the old index but still redraws.
        /// </summary>
        public MultiActionPopupTabComponent CurrentActiveTab
        {
            get { return _currentTabs[_currentActiveTab]; }
            set
            {
                var newIndex = GetTabIndex(value);
                if (newIndex != _currentActiveTab)
                {
                    _currentActiveTab = newIndex >= 0 ? newIndex : _currentActiveTab;
                    ShowCurrentActiveTab();
                }
            }
        }

        /// <summary>
        /// Compares by reference; returns -1 when the component is not among the tabs built for the
        /// current view.
        /// </summary>
        private int GetTabIndex(MultiActionPopupTabComponent curr)
        {
            for (var i = 0; i < _currentTabs.Length; i++)
            {
                if (_currentTabs[i] == curr)
                {
                    return i;
                }
            }

            return -1;
        }

        #endregion Properties

        #region Unity's Methods

        protected override void Start()
        {
            // The base Start hooks this object's Button to OnClick, so a click opens or closes the
            // tabbed view.
            base.Start();

            if (MultiActionTabs == null || MultiActionTabs.Length <= 0)
            {
                return;
            }
        }

        #endregion Unity's Methods

        #region Methods

        /// <summary>
        /// Steps one tab right and stops at the last tab; the redraw runs even at the end, which
        /// re-selects the remembered choice.
        /// </summary>
        private void GoToNextTab()
        {
            if (_currentActiveTab < _currentTabs.Length - 1)
            {
                _currentActiveTab++;
            }

            ShowCurrentActiveTab();
        }

        /// <summary>
        /// Steps one tab left and stops at index 0, redrawing in either case.
        /// </summary>
        private void GoToPreviousTab()
        {
            if (_currentActiveTab > 0)
            {
                _currentActiveTab--;
            }

            ShowCurrentActiveTab();
        }

        /// <summary>
        /// Toggles the view. Unlike the base class, the load coroutine runs on this component, so
        /// it stops if this object is deactivated or destroyed while loading.
        /// </summary>
        protected override void OnClick(GameObject target = null, bool destroyOnCancel = true)
        {
            if (_popupView == null)
            {
                StartCoroutine(InstanciatePopupViewCoroutine(target, destroyOnCancel));
            }
            else
            {
                Close();
            }
        }

        /// <summary>
        /// Loads the prefab under target, else DisplayTarget, else the current application's
        /// canvas, and then wires the arrows, builds the tabs and draws the active one. The tabs
        /// must exist before ShowCurrentActiveTab, which reads CurrentActiveTab.
        /// </summary>
        private IEnumerator InstanciatePopupViewCoroutine(GameObject target, bool destroyOnCancel)
        {
            // Drops references to buttons from any earlier view so the first redraw creates fresh
            // buttons instead of reusing old ones.
            _buttons.Clear();

            MultiActionPopupComponent popupComponent = null;

            yield return StartCoroutine(Prefabs.Instance.InstanciateAssetBundleView<MultiActionPopupComponent>(
                "ContextualViews/prefabs/popupwindows/MultiActionPopup",
                target ?? DisplayTarget ?? RootController.Instance.CurrentApplication.Canvas,
                result => { popupComponent = result; }));

            // A failed load ends quietly: no view is kept and OnPopupOpen is not raised.
            if (popupComponent == null)
            {
                yield break;
            }

            // Opened twice while loading: the view that came first is kept.
            if (_popupView != null)
            {
                Destroy(popupComponent.gameObject);
                yield break;
            }

            _popupView = popupComponent.gameObject;

            popupComponent.Parent = this;
            _viewComponent = _popupView.GetComponent<ViewComponent>();

            // The left and right arrow controls move between tabs; the index bounds are enforced
            // inside the go-to methods.
            popupComponent.OnLeft.OnSelected = () => { GoToPreviousTab(); };
            popupComponent.OnRight.OnSelected = () => { GoToNextTab(); };

            // Keeps the view open on cancel or loss of focus when the caller asks for that.
            if (!destroyOnCancel)
            {
                _popupView.GetComponent<ViewComponent>().DestroyOnCancel = false;
                _popupView.GetComponent<ViewComponent>().DestroyOnFocusOut = false;
            }

            InstanciateTabs(popupComponent);

            // Passing true routes the first selection through the ViewComponent instead of moving
            // the EventSystem selection directly.
            ShowCurrentActiveTab(true);

            // Raised only after the first tab has been drawn.
            if (OnPopupOpen != null)
            {
                OnPopupOpen.Invoke();
            }
        }

        /// <summary>
        /// Rebuilds the visible tab in a fixed order: actions first, then choices, so action
        /// buttons occupy the low indexes of _buttons that GetChoiceIndex and
        /// GetCurrentSelection subtract out.
        /// </summary>
        private void ShowCurrentActiveTab(bool isFocusingIn = false)
        {
            // Calls made before the view exists, such as Reload or a tab move, do nothing.
            if (_popupView != null)
            {
                // Resetting the count makes the action and choice passes overwrite _buttons from
                // index 0, reusing objects that are already there.
                _currentlyUsedButtonsCount = 0;
                var popup = _popupView.GetComponent<MultiActionPopupComponent>();

                popup.Header.text = LocalizationComponent.TranslateText(CurrentActiveTab.TabData.Header);
                UpdateTabsLayout();

                InstanciatePopupActions(popup);
                InstanciatePopupChoices(popup);

                // Buttons left over from a tab with more entries are hidden but kept in _buttons
                // for later reuse.
                DisableExtraItems();

                // Because _currentlySelectedIndex is choice-relative, the same choice position
                // stays highlighted across tabs whose action counts differ.
                var currentSelection = GetCurrentSelection(_currentlySelectedIndex);
                // On the first open the ViewComponent receives the element; later redraws move the
                // EventSystem selection at once.
                if (isFocusingIn)
                {
                    _viewComponent.SelectedElement = currentSelection;
                }
                else
                {
                    EventSystem.current.SetSelectedGameObject(currentSelection);
                }
            }
        }

        /// <summary>
        /// Example: with 5 buttons and 3 used, indexes 0–2 are activated and indexes 3 and 4 are
        /// deactivated.
        /// </summary>
        private void DisableExtraItems()
        {
            for (var i = 0; i < _buttons.Count; i++)
            {
                _buttons[i].gameObject.SetActive(i < _currentlyUsedButtonsCount);
            }
        }

        /// <summary>
        /// Converts a highlighted button to a choice-relative index. Example: with 2 action
        /// buttons, the button at _buttons[3] gives 1. The subtraction counts only the visible
        /// Button elements, the ones InstanciatePopupActions draws.
        /// </summary>
        private int GetChoiceIndex(Selectable curr)
        {
            // Only the used prefix is searched, so a hidden leftover button gives -1.
            for (var i = 0; i < _currentlyUsedButtonsCount; i++)
            {
                if (_buttons[i] == curr)
                {
                    return i - (CurrentActiveTab.TabData.ActionElements != null
                               ? CurrentActiveTab.TabData.ActionElements.Count(x => x.Type == UiElementTypes.Button && x.IsVisible())
                               : 0);
                }
            }

            return -1;
        }

        private GameObject GetCurrentSelection(int index = -1)
        {
            // Example: index 1 with 2 action buttons selects _buttons[3]. The default -1 with no
            // action buttons falls through to _buttons[0].
            index += CurrentActiveTab.TabData.ActionElements != null
                ? CurrentActiveTab.TabData.ActionElements.Count(x => x.Type == UiElementTypes.Button && x.IsVisible())
                : 0;

            if (index < _currentlyUsedButtonsCount && index >= 0)
            {
                return _buttons[index].gameObject;
            }

            // An index out of range, such as a remembered choice past the end of a shorter tab,
            // falls back to the first button.
            if (_currentlyUsedButtonsCount > 0)
            {
                return _buttons[0].gameObject;
            }

            // With no buttons at all, focus goes to the active tab's own header button.
            return CurrentActiveTab.OnClickButton.gameObject;
        }

        /// <summary>
        /// Only the tab at _currentActiveTab is marked active; every other tab is set inactive.
        /// </summary>
        private void UpdateTabsLayout()
        {
            for (var i = 0; i < _currentTabs.Length; i++)
            {
                _currentTabs[i].SetTabActive(i == _currentActiveTab);
            }
        }

        /// <summary>
        /// Builds one tab component per MultiActionTabs entry that has something to show, in array
        /// order. Each header button is linked to the previous shown tab on the left and the next
        /// shown tab on the right.
        /// </summary>
        private void InstanciateTabs(MultiActionPopupComponent popupComponent)
        {
            var tabsList = new List<MultiActionPopupTabComponent>();
            Selectable lastTabButton = null;
            foreach (var curr in MultiActionTabs)
            {
                // A tab is skipped only when it shows no choices (choices hidden or Items empty)
                // and also has no visible action element. Example: IsChoicesVisible true with 3
                // Items passes even with no actions.
                if (((!curr.IsChoicesVisible || Items == null) || !Items.Any()) && 
                    (curr.ActionElements == null || !curr.ActionElements.Any(x => x.IsVisible())))
                {
                    continue;
                }

                if (curr.IsDefaultTab)
                {
                    // Uses the filtered list count so the index matches _currentTabs. If several
                    // tabs are default, the last one wins; if none, the previous value is kept, as
                    // far as the tabs shown now reach.
                    _currentActiveTab = tabsList.Count;
                }

                var tabGo = popupComponent.MultiActionPopupTabPrefab.Instanciate(popupComponent.TabContainer);
                var tabComponent = tabGo.GetComponent<MultiActionPopupTabComponent>();

                tabComponent.Init(curr, this);
                tabsList.Add(tabComponent);

                // Highlighting a tab header selects that tab through the CurrentActiveTab setter,
                // so moving focus onto it redraws the content without a click.
                var highlightCatcher = tabComponent.gameObject.AddComponent<OnHighlightCatcherComponent>();
                highlightCatcher.OnHighlightActions = new UnityEvent();
                highlightCatcher.OnHighlightActions.AddListener(() => { SetSelectedTab(tabComponent); });

                //Change the Tab's buttons' Navigations            
                tabComponent.OnClickButton.navigation = new Navigation
                {
                    mode = Navigation.Mode.Explicit,
                    selectOnLeft = lastTabButton,
                    selectOnRight = tabComponent.OnClickButton.navigation.selectOnRight,
                    selectOnUp = tabComponent.OnClickButton.navigation.selectOnUp,
                    selectOnDown = tabComponent.OnClickButton.navigation.selectOnDown
                };

                // Navigation is a struct, so the previous header's settings are rebuilt whole to
                // point its right link at this tab, with its other directions copied.
                if (lastTabButton != null)
                {
                    lastTabButton.navigation = new Navigation
                    {
                        mode = Navigation.Mode.Explicit,
                        selectOnLeft = lastTabButton.navigation.selectOnLeft,
                        selectOnRight = tabComponent.OnClickButton,
                        selectOnUp = lastTabButton.navigation.selectOnUp,
                        selectOnDown = lastTabButton.navigation.selectOnDown
                    };
                }
                lastTabButton = tabComponent.OnClickButton;
            }
            _currentTabs = tabsList.ToArray();
            // Keeps the default index in range for the tabs actually built; with zero tabs, Min
            // gives -1 and Max turns that into 0.
            _currentActiveTab = Math.Max(0, Math.Min(_currentActiveTab, _currentTabs.Length - 1));
        }
        
        /// <summary>
        /// Appends one button per Items entry after the action buttons, but only when the tab shows
        /// choices. It reuses _buttons slots from _currentlyUsedButtonsCount onward and creates new
        /// buttons once the list runs out.
        /// </summary>
        private void InstanciatePopupChoices(MultiActionPopupComponent popupComponent)
        {
            // The separator shows only when action buttons were placed and choices follow. Setting
            // its sibling index to the used count places it after that many siblings in its
            // parent; example: 2 actions puts it at sibling index 2.
            popupComponent.ActionAndChoiceSeparator.SetActive(_currentlyUsedButtonsCount > 0 && Items != null && Items.Any() && CurrentActiveTab.TabData.IsChoicesVisible);
            popupComponent.ActionAndChoiceSeparator.transform.SetSiblingIndex(_currentlyUsedButtonsCount);
            if (Items != null && CurrentActiveTab.TabData.IsChoicesVisible)
            {
                foreach (var itemToAdd in Items)
                {
                    PopupValueComponent buttonValue;
                    if (_currentlyUsedButtonsCount < _buttons.Count)
                    {
                        buttonValue = _buttons[_currentlyUsedButtonsCount].gameObject.GetComponent<PopupValueComponent>();
                        buttonValue.gameObject.SetActive(true);
                    }
                    else
                    {
                        buttonValue = Prefabs.Instance.PopupValue.Instanciate(popupComponent.ButtonContainer)
                            .GetComponent<PopupValueComponent>();
                    }

                    // The value text is shown as-is, unlike action captions, which are translated.
                    buttonValue.Caption.text = itemToAdd.Value.ToString();
                    buttonValue.gameObject.name = itemToAdd.Value.ToString();

                    var button = buttonValue.Button;
                    var selectedItem = itemToAdd.Key;
                    // Replacing the click event drops listeners left from the button's earlier
                    // use, so a reused button fires only this choice.
                    button.onClick = new Button.ButtonClickedEvent();
                    button.onClick.AddListener(() => { ValueSelected(selectedItem); });
                    buttonValue.Icon.gameObject.SetActive(false);

                    if (buttonValue.OnHighlightCatcher == null)
                    {
                        buttonValue.OnHighlightCatcher = buttonValue.gameObject.AddComponent<OnHighlightCatcherComponent>();
                    }
                    // The highlight event is reset for the same reason; highlighting records the
                    // choice-relative position that is restored on a tab change.
                    buttonValue.OnHighlightCatcher.OnHighlightActions = new UnityEvent();
                    buttonValue.OnHighlightCatcher.OnHighlightActions.AddListener(() =>
                    {
                        _currentlySelectedIndex = GetChoiceIndex(button);
                    });

                    // The previous used button, whether an action or a choice, becomes this
                    // button's up link, and its own down link is then pointed here.
                    var lastActiveButton = GetLastActiveButton();

                    //Modify the buttons' navigation
                    button.navigation = new Navigation
                    {
                        mode = Navigation.Mode.Explicit,
                        selectOnUp = lastActiveButton,
                        selectOnDown = button.navigation.selectOnDown,
                        selectOnLeft = popupComponent.OnLeft.Selectable,
                        selectOnRight = popupComponent.OnRight.Selectable
                    };

                    // The neighbour is rebuilt so that down leads here while its up link is kept;
                    // its left and right links again lead to the tab arrows.
                    if (lastActiveButton != null)
                    {
                        lastActiveButton.navigation = new Navigation
                        {
                            mode = Navigation.Mode.Explicit,
                            selectOnUp = lastActiveButton.navigation.selectOnUp,
                            selectOnDown = button,
                            selectOnLeft = popupComponent.OnLeft.Selectable,
                            selectOnRight = popupComponent.OnRight.Selectable
                        };
                    }

                    // A matching preselected key makes this button the view's selected element;
                    // when ShowCurrentActiveTab runs with isFocusingIn, it then overwrites that
                    // element with the remembered position.
                    if (SelectedKey != null && itemToAdd.Key == SelectedKey)
                    {
                        _popupView.GetComponent<ViewComponent>().SelectedElement = buttonValue.gameObject;
                    }

                    // Only newly created buttons are appended; reused ones already sit at this
                    // index.
                    if (_currentlyUsedButtonsCount >= _buttons.Count)
                    {
                        _buttons.Add(button);
                    }

                    _currentlyUsedButtonsCount++;
                }
            }
        }

        /// <summary>
        /// Places a button for each visible Button-type action element of the active tab, in order.
        /// Other element types take no slot, which matches the count that GetChoiceIndex and
        /// GetCurrentSelection subtract.
        /// </summary>
        private void InstanciatePopupActions(MultiActionPopupComponent popupComponent)
        {
            if (CurrentActiveTab.TabData.ActionElements == null)
            {
                return;
            }

            foreach (var element in CurrentActiveTab.TabData.ActionElements)
            {
                if (!element.IsVisible())
                {
                    continue;
                }

                switch (element.Type)
                {
                    case UiElementTypes.Button:

                        PopupValueComponent buttonValue;
                        if (_currentlyUsedButtonsCount < _buttons.Count)
                        {
                            buttonValue = _buttons[_currentlyUsedButtonsCount].gameObject.GetComponent<PopupValueComponent>();
                            buttonValue.gameObject.SetActive(true);
                        }
                        else
                        {
                            buttonValue = Prefabs.Instance.PopupValue
                                .Instanciate(popupComponent.ButtonContainer)
                                .GetComponent<PopupValueComponent>();
                        }

                        buttonValue.Caption.text = LocalizationComponent.TranslateText(element.Caption);
                        buttonValue.gameObject.name = element.Caption;

                        var button = buttonValue.Button;
                        button.onClick = new Button.ButtonClickedEvent();
                        // The delegate is bound to the OnClickAction held at this moment, so
                        // replacing that member later doesn't change this button.
                        button.onClick.AddListener(element.OnClickAction.Invoke);

                        // An empty icon name hides the icon at once; any other name loads the
                        // sprite asynchronously.
                        if (string.IsNullOrEmpty(element.Icon))
                        {
                            buttonValue.Icon.gameObject.SetActive(false);
                        }
                        else
                        {
                            StartCoroutine(SetEntryIconCoroutine(buttonValue, element.Icon));
                        }

                        // Links this button below the previous used one; its down link starts null
                        // and is filled in if another button follows.
                        var lastActiveButton = GetLastActiveButton();

                        //Modify the buttons' navigation
                        button.navigation = new Navigation
                        {
                            mode = Navigation.Mode.Explicit,
                            selectOnUp = lastActiveButton,
                            selectOnDown = null,
                            selectOnLeft = popupComponent.OnLeft.Selectable,
                            selectOnRight = popupComponent.OnRight.Selectable
                        };

                        if (lastActiveButton != null)
                        {
                            lastActiveButton.navigation = new Navigation
                            {
                                mode = Navigation.Mode.Explicit,
                                selectOnUp = lastActiveButton.navigation.selectOnUp,
                                selectOnDown = button,
                                selectOnLeft = popupComponent.OnLeft.Selectable,
                                selectOnRight = popupComponent.OnRight.Selectable
                            };
                        }

                        // Newly created buttons are appended at the end; a reused button keeps its
                        // slot.
                        if (_currentlyUsedButtonsCount >= _buttons.Count)
                        {
                            _buttons.Add(button);
                        }

                        _currentlyUsedButtonsCount++;
                        break;
                    // These element types are accepted but draw nothing in this popup.
                    case UiElementTypes.Slider:
                        break;
                    case UiElementTypes.Progress:
                        break;
                    case UiElementTypes.Label:
                        break;
                }
            }
        }

        /// <summary>
        /// Fetches the sprite by name; if none comes back, the icon's current state is left as it
        /// was.
        /// </summary>
        private IEnumerator SetEntryIconCoroutine(PopupValueComponent buttonValue, string name)
        {
            Sprite sprite = null;

            yield return StartCoroutine(RenvetecBusiness.Instance.GetSpriteFromBundle(name,
                s => sprite = s));

            if (sprite != null)
            {
                buttonValue.Icon.sprite = sprite;
                buttonValue.Icon.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Returns the last used button, or null when none is used yet. Example: a count of 3 gives
        /// _buttons[2].
        /// </summary>
        private Selectable GetLastActiveButton()
        {
            return (_currentlyUsedButtonsCount - 1 < _buttons.Count && _currentlyUsedButtonsCount != 0) ? _buttons[_currentlyUsedButtonsCount - 1] : null;
        }
        
        /// <summary>
        /// A tab with its own choice callback handles the choice itself and the popup stays open;
        /// otherwise the key is stored, the target text updated and the view closed.
        /// </summary>
        protected override void ValueSelected(string selectedItem)
        {
            if (CurrentActiveTab.TabData.OnSelectChoiceAction != null)
            {
                CurrentActiveTab.TabData.OnSelectChoiceAction.Invoke(selectedItem);
            }
            else
            {
                SetSelectedKey(selectedItem);

                if (SelectedValueTarget != null)
                {
                    SelectedValueTarget.text = LocalizationComponent.TranslateText(SelectedValue.ToString());
                }

                Close();
            }
        }

        /// <summary>
        /// Entry point for tab components; going through CurrentActiveTab means a redraw happens
        /// only when the tab changes.
        /// </summary>
        public void SetSelectedTab(MultiActionPopupTabComponent newActiveTab)
        {
            CurrentActiveTab = newActiveTab;
        }

        /// <summary>
        /// Sets the key without raising SelectedValueChanged, then redraws the active tab as on
        /// first open; it has an effect only while the view exists.
        /// </summary>
        public void Reload(string selectedKey)
        {
            SetSelectedKey(selectedKey, false);
            ShowCurrentActiveTab(true);
        }

        #endregion Methods
    }
}
