/*
 * Builds one crossbar menu panel at startup from the MenuBarPanel in Panel. Each visible item
 * becomes a prefab instance under CrossButtonContainer, linked to its MenuBarItem and to this
 * panel, and kept in _elementsInPanel. That list drives the Selectable navigation wiring and
 * GetFirstSelectable. ActivePanel sets the title animator and whether the scroll area takes
 * pointer input. When a panel is deactivated with animation, it arms a scroll that Update advances
 * each frame until the scrollbar reaches 1.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers;
using Assets.Scripts.Helpers;
using Assets.Scripts.Models.MenuBar;
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components.Crossbar
{
    public class CrossPanelComponent : MonoBehaviour {

        /// <summary>
        /// Must be assigned before Start runs, since Start reads its Items and Title without a null
        /// check.
        /// </summary>
        public MenuBarPanel Panel { get; set; }

        public GameObject CrossButton;
        public GameObject CrossInput;
        public GameObject CrossToggle;
        public GameObject CrossTasks;
        public GameObject CrossScrapErrors;
        /// <summary>
        /// Becomes true only at the end of Start, once every element is built and navigation is
        /// wired; nothing shown here resets it.
        /// </summary>
        public bool IsReady;

        /// <summary>
        /// Passed unchanged to every element as its side neighbour in SetNavigation, so it must be
        /// set before SetNavigation runs for the links to include it.
        /// </summary>
        public Selectable OnLeft { get; set; }

        public Selectable OnRight { get; set; }

        public Text Title;
        public GameObject CrossButtonContainer;
        private Animator _animator;
        /// <summary>
        /// Holds the built elements in Panel.Items order; the input field and toggle components can
        /// be stored here because they are CrossButtonComponent types.
        /// </summary>
        private List<CrossButtonComponent> _elementsInPanel;
        public CrossButtonComponent FirstButton;
        private ScrollRect _scroll;

        /// <summary>
        /// Unity runs this once before the first Update; an item whose type is not handled in the
        /// switch produces no element.
        /// </summary>
        private void Start ()
        {
            _elementsInPanel = new List<CrossButtonComponent>();
            _animator = Title.gameObject.GetComponent<Animator>();
            foreach (MenuBarItem menuBarItem in Panel.Items)
            {
                // A null IsVisible delegate counts as visible; an item is left out only when its
                // delegate returns false.
                if (menuBarItem.IsVisible != null && !menuBarItem.IsVisible())
                    continue;
                Popup popup = null;

                switch (menuBarItem.ItemType)
                {
                    case MenuBarItemTypes.Button:
                        CrossButtonComponent crossButtonComponent = GUIHelper.Instanciate(CrossButton, this.CrossButtonContainer)
                            .GetComponent<CrossButtonComponent>();
                        crossButtonComponent.Context = menuBarItem;
                        crossButtonComponent.Parent = this;
                        _elementsInPanel.Add(crossButtonComponent);
                        break;
                    case MenuBarItemTypes.InputField:
                        CrossInputFieldComponent crossInputFieldComponent = GUIHelper.Instanciate(CrossInput, this.CrossButtonContainer)
                            .GetComponent<CrossInputFieldComponent>();
                        crossInputFieldComponent.Context = menuBarItem;
                        crossInputFieldComponent.Parent = this;

                        _elementsInPanel.Add(crossInputFieldComponent);
                        break;
                    case MenuBarItemTypes.Toggle:

                        CrossToggleComponent crossToggleComponent = GUIHelper.Instanciate(CrossToggle, this.CrossButtonContainer)
                            .GetComponent<CrossToggleComponent>();
                        crossToggleComponent.Context = menuBarItem;
                        crossToggleComponent.Parent = this;
                        // Seeds the toggle from the item's current state so the control matches
                        // the model when first shown.
                        crossToggleComponent.ValueToggle.isOn = menuBarItem.IsOn();
                        _elementsInPanel.Add(crossToggleComponent);
                        break;
                    case MenuBarItemTypes.Tasks:
                        CrossButtonComponent taskButtonComponent = GUIHelper.Instanciate(CrossTasks, this.CrossButtonContainer)
                            .GetComponent<CrossButtonComponent>();
                        taskButtonComponent.Context = menuBarItem;
                        taskButtonComponent.Parent = this;
                        _elementsInPanel.Add(taskButtonComponent);    
                        break;
                    case MenuBarItemTypes.ChooseUpdateSourceButton:
                        CrossButtonComponent chooseUpdateSourceButtonComponent = GUIHelper.Instanciate(CrossButton, this.CrossButtonContainer)
                            .GetComponent<CrossButtonComponent>();
                        chooseUpdateSourceButtonComponent.Context = menuBarItem;
                        chooseUpdateSourceButtonComponent.Parent = this;

                        // This case builds an ordinary button and adds a Popup to it; a key chosen
                        // in the popup goes to SetVersionChannel on the helper created here, and
                        // the lambda keeps that helper alive.
                        popup = chooseUpdateSourceButtonComponent.gameObject.AddComponent<Popup>();
                        Helpers.UpdateHelpers.AbstractUpdateHelper updateHelper = Helpers.UpdateHelpers.UpdateHelperFactory.Create();
                        popup.SelectedValueChanged += (key) =>
                        {
                            updateHelper.SetVersionChannel(key);
                        };
                        popup.DisplayTarget = RootController.Instance.Canvas.gameObject;

                        updateHelper.InitChooseChannelSourcePopUp(popup);
                        chooseUpdateSourceButtonComponent.Popup = popup;

                        _elementsInPanel.Add(chooseUpdateSourceButtonComponent);
                        break;

                }
            }
            Title.text = Panel.Title;
            // Navigation is wired only after all elements exist; the panel then starts inactive
            // without animating, so no scroll is armed at startup.
            SetNavigation();
            ActivePanel(false, false);
            IsReady = true;

        }

        /// <summary>
        /// Chains elements in list order: each element gets the previous one in the first slot,
        /// then the previous one gets it in the second slot. For A, B, C the calls are
        /// A(null,null), B(A,null), A(null,B), C(B,null), B(null,C). Every element gets OnLeft and
        /// OnRight as its side neighbours.
        /// </summary>
        public void SetNavigation()
        {
            CrossButtonComponent previousButton = null;
            foreach (CrossButtonComponent crossButtonComponent in _elementsInPanel)
            {
                crossButtonComponent.SetNavigation(previousButton != null ? previousButton.selectable : null, null, OnLeft, OnRight);
                if (previousButton != null)
                    previousButton.SetNavigation(null, crossButtonComponent.selectable, OnLeft, OnRight);
                previousButton = crossButtonComponent;
            }
        }

        /// <summary>
        /// The ScrollRect is looked up again on every call; with animate true, deactivating arms
        /// the scroll in Update and activating stops it.
        /// </summary>
        public void ActivePanel(bool active, bool animate = true)
        {
            if (_animator != null)
                _animator.SetBool("Active", active);

            _scroll = this.GetComponentInChildren<ScrollRect>();
            if (_scroll != null)
            {
                CanvasGroup canvasGroup =_scroll.GetComponent<CanvasGroup>();
                canvasGroup.blocksRaycasts = active;
                if (animate)
                {
                    _animateScroll = !active;
                    // Converts 1080 pixels per second into scrollbar units per second over the
                    // scrollable height. A 3080 px content in a 1080 px viewport gives 1080 / 2000
                    // = 0.54, so the value climbs from 0 to 1 in about 1.9 seconds.
                    _speed = _speedInPx / (_scroll.content.rect.height - _scroll.viewport.rect.height);
                }
            }
        }

        /// <summary>
        /// Returns null when no element was built, such as before Start or when every item was
        /// hidden.
        /// </summary>
        public Selectable GetFirstSelectable()
        {
            CrossButtonComponent crossButtonComponent = _elementsInPanel.FirstOrDefault();
            return crossButtonComponent != null ? crossButtonComponent.selectable : null;
        }

        private bool _animateScroll_ani;
        private bool _animateScroll;
        private float _speed;
        private readonly float _speedInPx = 1080;

        void Update()
        {
            if(_animateScroll)
            {
                // Advances by _speed per second whatever the frame rate, then clamps at 1 and
                // stops the animation.
                _scroll.verticalScrollbar.value += _speed*Time.deltaTime;
                if (_scroll.verticalScrollbar.value > 1)
                {
                    _scroll.verticalScrollbar.value = 1;
                    _animateScroll = false;
                }
            }
        }
    }
}
