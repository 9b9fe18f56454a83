/*
 * Holds the focus state of one UI view and turns raw input into per-view events. FocusIn and
 * FocusOut pass focus to and from NavigationController.Instance, and the element selected at
 * focus-out is kept in SelectedElement so a later CurrentSelectedElement returns to it. OnInput
 * maps Submit, Cancel, both axes and the media buttons to the UnityEvent fields, and the
 * Unfocus/Destroy flags decide whether Submit or Cancel also ends focus or removes the object.
 * Start, CurrentSelectedElement and IsInView each rebuild the list of child Selectables with their
 * own filter, and FirstElement reads whichever list was stored last.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;
using Assets.Scripts.Business;
using Assets.Scripts.Helpers;
using Assets.Scripts.Controllers;
using Assets.Scripts.Components.Menu;
using UnityEngine.EventSystems;


namespace Assets.Scripts.Components.NavigationHelpers
{
    /// <summary>
    /// The component should be placed on each view.
    /// It handle the focus system.
    /// </summary>
	public class ViewComponent : MonoBehaviour
    {
        #region Fields

        /// <summary>
        /// When set, Start calls FocusIn right after the child selectable list is built.
        /// </summary>
        public bool FocusOnStart;
        public bool DefaultNavigation;
        /// <summary>
        /// UnFocusOnSubmit makes OnInput call FocusOut before the rest of Submit handling runs.
        /// </summary>
        public bool UnFocusOnSubmit;
        /// <summary>
        /// When UnFocusOnCancel is set, Cancel calls FocusOut and never reads DestroyOnCancel.
        /// </summary>
        public bool UnFocusOnCancel;
        public bool DestroyOnCancel;
        /// <summary>
        /// FocusOut destroys the object after NavigationController has been told to unfocus it.
        /// </summary>
        public bool DestroyOnFocusOut;
        public bool FocusOutOnMouseMove = true;

        /// <summary>
        /// Backing field for SelectedElement. Once it is non-null, CurrentSelectedElement returns
        /// it without rescanning the children.
        /// </summary>
        private GameObject _selected;

        /// <summary>
        /// This view's own Selectable. IsInteractable only tests that it is non-null, and OnInput
        /// uses that test to decide whether a nested view may be entered.
        /// </summary>
        public Selectable selectable;
        /// <summary>
        /// Root whose children are scanned for Selectables. Start falls back to this object when it
        /// is unset.
        /// </summary>
        public GameObject Target;
        public UnityEvent OnFocusIn;
        public UnityEvent OnFocusOut;
        public UnityEvent OnUp;
        public UnityEvent OnDown;
        public UnityEvent OnLeft;
        public UnityEvent OnRight;
        public UnityEvent OnSubmit;
        public UnityEvent OnCancel;
        public UnityEvent OnPlay;
        public UnityEvent OnPreviousMedia;
        public UnityEvent OnNextMedia;
        public UnityEvent OnCurrentlySelectedChangedAction;
        /// <summary>
        /// Overwritten by Start, CurrentSelectedElement and IsInView, each with a different filter,
        /// so its content depends on which of them ran last.
        /// </summary>
        private List<Selectable> _selectables;
        public bool ForbidScreenSaver;
        /// <summary>
        /// Is a menu view, holding a menu component ?
        /// </summary>
        public bool IsMenuView { get; set; }

        /// <summary>
        /// Hold the gesture helper instance for this component
        /// </summary>
        /// <value>The view gestures helper.</value>
        public GesturesHelper ViewGesturesHelper { get; set; }

        /// <summary>
        /// Guards FocusOut against a second run, for example when DestroyOnFocusOut destroys the
        /// object and OnDestroy calls FocusOut again. FocusIn clears it.
        /// </summary>
        private bool _isFocusingOut = false;

        /// <summary>
        /// Gets or sets the selected element that gained Unity's focus.
        /// </summary>
        /// <value>
        /// The selected element.
        /// </value>
        public GameObject SelectedElement
        {
            get
            {
                return _selected;
            }
            set
            {
                _selected = value;
            }
        }
        #endregion

        #region Overrides

        public void Awake()
        {
            // Created in Awake so the helper already exists when Start methods run.
            ViewGesturesHelper = new GesturesHelper();
        }
        /// <summary>
        /// Called on MonoBehaviour Start event.
        /// </summary>
        private void Start()
        {
            // A Selectable assigned in the inspector is kept; otherwise the one on this object, if
            // any, is used.
            selectable = selectable ?? GetComponent<Selectable>();
            Target = Target != null ? Target : this.gameObject;
            _selectables = Target
                .GetComponentsInChildren<Selectable>()
                .Where(s =>
                {
                    // Uses exact type equality, so only objects whose type is exactly Scrollbar
                    // are dropped, together with the view's own Selectable. Interactability is not
                    // checked here.
                    return !typeof(Scrollbar).Equals(s.GetType()) && s.gameObject != this.gameObject;
                }).ToList();
            if (FocusOnStart)
            {
                // IsMenuView is assigned after this call, so FocusIn handlers run before it is
                // set.
                FocusIn();
            }
            IsMenuView = GetComponentInChildren<AbstractMenuComponent>() != null;
        }

        public void Cancel()
        {
            if (OnCancel != null)
                OnCancel.Invoke();

            // With both flags set, only FocusOut runs; the object is then destroyed only if
            // DestroyOnFocusOut is also set.
            if (UnFocusOnCancel)
            {
                FocusOut();
            }
            else if (DestroyOnCancel)
            {
                Destroy(this.gameObject);
            }
        }
        /// <summary>
        /// Submit and Cancel fire on press, and Play, NextMedia and PreviousMedia fire on release.
        /// The axis events fire on every call while the axis is non-zero, so holding a direction
        /// raises them repeatedly.
        /// </summary>
        public void OnInput()
        {
            if (Input.GetButtonDown("Submit"))
            {
                if (UnFocusOnSubmit)
                {
                    FocusOut();
                }

                // If the object the EventSystem now has selected carries its own ViewComponent,
                // that nested view is entered. It needs a Selectable and a child to select before
                // FocusIn is called on it.
                var view = EventSystem.current.currentSelectedGameObject != null ? EventSystem.current.currentSelectedGameObject.GetComponent<ViewComponent>() : null;
                if (view != null && view.IsInteractable() && view.CurrentSelectedElement != null)
                {
                    view.FocusIn();
                }
                // OnSubmit runs last, after any focus-out and nested focus-in.
                if (OnSubmit != null)
                    OnSubmit.Invoke();
            }

            if (Input.GetButtonDown("Cancel"))
            {
                Cancel();
            }

            // Mathf.Approximately treats tiny residual axis values as zero. For example,
            // Horizontal 0.7 invokes OnRight and -0.7 invokes OnLeft.
            if (!Mathf.Approximately(Input.GetAxis("Horizontal"), 0))
            {
                if (Input.GetAxis("Horizontal") > 0 && OnRight != null)
                {
                    OnRight.Invoke();
                }
                if (Input.GetAxis("Horizontal") < 0 && OnLeft != null)
                {
                    OnLeft.Invoke();
                }
            }

            if (!Mathf.Approximately(Input.GetAxis("Vertical"), 0))
            {
                if (Input.GetAxis("Vertical") > 0 && OnUp != null)
                {
                    OnUp.Invoke();
                }
                if (Input.GetAxis("Vertical") < 0 && OnDown != null)
                {
                    OnDown.Invoke();
                }
            }

            if (Input.GetButtonUp("Play") && OnPlay != null)
            {
                OnPlay.Invoke();
            }
            if (Input.GetButtonUp("NextMedia") && OnNextMedia != null)
            {
                OnNextMedia.Invoke();
            }
            if (Input.GetButtonUp("PreviousMedia") && OnPreviousMedia != null)
            {
                OnPreviousMedia.Invoke();
            }
        }

        /// <summary>
        /// Destroys the game attached to this script if it holds the focus.
        /// </summary>
        public void DestroyIfHasFocus()
        {
            // Destroys only when NavigationController reports this view as focused. The
            // destruction then reaches OnDestroy and so FocusOut.
            if (NavigationController.Instance.HasFocus(this))
                Destroy(this.gameObject);
        }
        #endregion

        #region Public

        /// <summary>
        /// Focus this instance.
        /// </summary>
        public void FocusIn()
        {
            // Clearing the guard lets a later FocusOut run again.
            _isFocusingOut = false;
            if (OnFocusIn != null)
                OnFocusIn.Invoke();
            // Handlers run before the controller is told. Without a controller, only the events
            // and the canvas change take effect.
            if (NavigationController.Instance != null)
                NavigationController.Instance.Focus(this);
            SetPixelPerfectParent();
        }

        /// <summary>
        /// Sets the pixel perfect parent.
        /// </summary>
        public void SetPixelPerfectParent()
        {
            // Looks for the nearest Canvas on this object or its parents and turns pixel-perfect
            // on; nothing happens if there is none.
            Canvas canvas = this.gameObject.GetComponentInParent<Canvas>();
            if (canvas != null)
            {
                canvas.pixelPerfect = true;
            }
        }

        /// <summary>
        /// Unfocus this instance.
        /// </summary>
        public void FocusOut()
        {
            // Does nothing once a focus-out has run since the last FocusIn, or when there is no
            // EventSystem.
            if (_isFocusingOut == false && EventSystem.current != null)
            {
                // The controller's current selection is saved before unfocusing, so
                // CurrentSelectedElement can later return to the same element.
                if (NavigationController.Instance != null)
                    SelectedElement = NavigationController.Instance.GetCurrentSelected(this);
                // Set before the handlers and Destroy run, so re-entrant calls from OnFocusOut or
                // OnDestroy return at once.
                _isFocusingOut = true;

                if (OnFocusOut != null)
                    OnFocusOut.Invoke();
                if (NavigationController.Instance != null)
                    NavigationController.Instance.Unfocus(this);
                if (DestroyOnFocusOut)
                    Destroy(this.gameObject);
            }
        }
            
        /// <summary>
        /// Method called when this instance is being destroyed.
        /// It will unfocus it in any case.
        /// </summary>
        void OnDestroy()
        {
            // Makes sure the controller hears of the unfocus even when the object is destroyed
            // directly. The guard turns this into a no-op if FocusOut already ran.
            FocusOut();
        }

        public void RefreshNavigation()
        {
            NavigationComponent.DefaultComputeNavigation(Target);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the first element selectable.
        /// </summary>
        /// <value>
        /// The first element.
        /// </value>
        public Selectable FirstElement
        {
            get
            {
                // Reapplies the filter plus IsInteractable, so disabled children are skipped even
                // when the stored list came from Start or IsInView. Returns null before any list
                // is stored.
                return _selectables != null ? _selectables.FirstOrDefault(s =>
                {
                    return !typeof(Scrollbar).Equals(s.GetType()) && s.gameObject != this.gameObject && s.IsInteractable();
                }) : null;
            }
        }
        /// <summary>
        /// Gets the current selected element.
        /// If there is a selected element, it will reuse it.
        /// If not, it will return the first found.
        /// </summary>
        /// <value>
        /// The current selected element.
        /// </value>
        public GameObject CurrentSelectedElement
        {
            get
            {
                // A remembered element is returned even if it has since become non-interactable.
                if (SelectedElement != null)
                    return SelectedElement;
                // One variable, otherwise Unity doesn't update properly
                _selectables = Target.GetComponentsInChildren<Selectable>().ToList();
                _selectables = _selectables
                    .Where(s =>
                        {
                            return !typeof(Scrollbar).Equals(s.GetType()) && s.gameObject != this.gameObject && s.IsInteractable();
                        }).ToList();
                // Caches the first interactable child, so later reads return it until
                // SelectedElement is changed.
                SelectedElement = FirstElement != null ? FirstElement.gameObject : null;
                return SelectedElement;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Includes inactive children, so hidden items still count as part of the view. The item's
        /// Selectable is compared by reference.
        /// </summary>
        public bool IsInView(GameObject item)
        {
            // One variable, otherwise Unity doesn't update properly
            _selectables = Target.GetComponentsInChildren<Selectable>(true)
                .Where(s =>
                    {
                        return !typeof(Scrollbar).Equals(s.GetType()) && s.gameObject != this.gameObject;
                    }).ToList();
            return (_selectables.Contains(item.GetComponent<Selectable>()));
        }

        public bool IsInteractable()
        {
            return selectable != null;
        }

        /// <summary>
        /// The string parameter lets this be wired to string-carrying UnityEvents such as
        /// InputField events; the argument is ignored.
        /// </summary>
        public void FocusOut(string arg0)
        {
            FocusOut();
        }

        public void OnCurrentlySelectedChanged()
        {
         if (OnCurrentlySelectedChangedAction != null)
                OnCurrentlySelectedChangedAction.Invoke();
        }
        #endregion
    }
}
