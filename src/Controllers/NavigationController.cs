/*
 * Routes controller and keyboard navigation across a stack of views. Focus pushes a view or pops
 * back to it, Unfocus removes it, and the last view in the list is always the active one.
 * LateUpdate reports selection changes to the active view, forwards input to it, and restores a
 * lost selection from the view's remembered element. After a focus change or axis input, input
 * handling pauses for 20 frames. Instance is set in Start, so it is null until this component's
 * Start has run.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Components.NavigationHelpers;
using Assets.Scripts.Helpers;


namespace Assets.Scripts.Controllers
{
    public class NavigationController : MonoBehaviour
    {
        private static NavigationController _instance;
        /// <summary>
        /// Number of LateUpdate calls still to skip before input is handled again; Focus, Unfocus
        /// and axis input set it to 20.
        /// </summary>
        private int _waitSomeFrame = 0;


        public float MouseX = -1;
        public float MouseY = -1;

        private bool h_isAxisInUse = false; // this bools make sure we are not repeating the input events
        private bool v_isAxisInUse = false;

        /// <summary>
        /// Stack of focused views. The last entry is the active view, and earlier entries become
        /// active again as later ones are removed.
        /// </summary>
        private List<ViewComponent> _currentViews = new List<ViewComponent>();

        public string CurrentActiveViewName { get; set; }

        public ViewComponent CurrentActiveView { get; set; }

        public GameObject CurrentSelected { get; set; }

        public GameObject PreviousSelected { get; set; }

        public static NavigationController Instance
        {
            get { return _instance; }
        }

        void Start()
        {
            _instance = this;
        }

        // Update is called once per frame
        void LateUpdate()
        {
            if (CurrentActiveView != null && CurrentSelected != EventSystem.current.currentSelectedGameObject) // on peut se le permettre puisque se sont des pointeurs
            {
                CurrentActiveView.OnCurrentlySelectedChanged();
                PreviousSelected = CurrentSelected;
                CurrentSelected = EventSystem.current.currentSelectedGameObject;
            }
            

            // Selection changes are reported before this check, so the active view hears about
            // them even while input is paused.
            if (_waitSomeFrame > 0)
            {
                _waitSomeFrame--;
                return;
            }
            if (Input.GetButtonDown("Submit") || Input.GetButtonDown("Cancel") || Input.GetButtonDown("Options") || Input.GetButtonUp("Play") || Input.GetButtonUp("NextMedia") || Input.GetButtonUp("PreviousMedia") || !Mathf.Approximately(Input.GetAxis("Vertical"), 0) || !Mathf.Approximately(Input.GetAxis("Horizontal"), 0))
            {
                if (Input.GetButtonDown("Options"))
                {
                    // handle this case only in option view for now
                }
                // Axis movement starts the 20-frame pause, so holding a direction acts once every
                // 21 frames rather than every frame. Button presses set no pause.
                if (!Mathf.Approximately(Input.GetAxis("Vertical"), 0) || !Mathf.Approximately(Input.GetAxis("Horizontal"), 0))
                {
                    _waitSomeFrame = 20;
                }
                var currentSelectedGameObject = EventSystem.current.currentSelectedGameObject;
                // If nothing is selected, the active view's remembered element is reselected
                // before the view receives the input.
                if (currentSelectedGameObject == null)
                {
                    GameObject selectedElement = CurrentActiveView != null ? CurrentActiveView.CurrentSelectedElement : null;
                    if (selectedElement != null)
                    {
                        EventSystem.current.SetSelectedGameObject(selectedElement);
                    }
                }
                if (CurrentActiveView != null)
                    CurrentActiveView.OnInput();
            }

            if (!v_isAxisInUse && !Mathf.Approximately(Input.GetAxis("Vertical"), 0)) // this make sure a single up or down does not move more than one element
            {
                v_isAxisInUse = true;
            }
            else if (v_isAxisInUse && Mathf.Approximately(Input.GetAxis("Vertical"), 0))
            {
                v_isAxisInUse = false;
            }
        }

        void RegisterView(ViewComponent view)
        {
            _currentViews.Add(view);
            UpdateActiveView();
        }

        void UnregisterView(ViewComponent view)
        {
            _currentViews.Remove(view);
            UpdateActiveView();
        }


        public void Focus(ViewComponent view)
        {
            // The outgoing view stores its current selection in SelectedElement before the stack
            // changes.
            if (CurrentActiveView != null)
            {
                CurrentActiveView.SelectedElement = EventSystem.current.currentSelectedGameObject;
            }
            // Focusing a view already in the stack pops every view above it. Focusing the active
            // view leaves the stack as it is but still reselects and pauses input.
            if (_currentViews.Contains(view))
            {
                while (_currentViews.Last() != view) UnregisterView(_currentViews.LastOrDefault());
            }
            else
            {
                RegisterView(view);
            }

            if (CurrentActiveView != null && CurrentActiveView.DefaultNavigation)
            {
                // After the stack update the focused view is the active one, so view.Target is the
                // active view's target here.
                NavigationComponent.DefaultComputeNavigation(view.Target);
            }

            GameObject elementToSelect = CurrentActiveView != null ? CurrentActiveView.CurrentSelectedElement : null;
            EventSystem.current.SetSelectedGameObject(elementToSelect);

            Animator animator = null;
            if (elementToSelect != null)
            { 
                animator = elementToSelect.GetComponent<Animator>();
            }
            if (animator != null)
            {
                animator.SetTrigger("Highlighted");
            }

            _waitSomeFrame = 20;
        }

        public void Unfocus(ViewComponent view)
        {
            // With no EventSystem the view stays in the stack and SetPixelPerfectParent is not
            // called.
            if (EventSystem.current == null) return;
            if (CurrentActiveView != null)
            {
                CurrentActiveView.SelectedElement = EventSystem.current.currentSelectedGameObject;
            }
            // The view can be removed from anywhere in the stack. Views above it stay, and the
            // last remaining one becomes active.
            if (_currentViews.Contains(view))
            {
                UnregisterView(view);
            }

            if (CurrentActiveView != null && CurrentActiveView.DefaultNavigation)
            {
                NavigationComponent.DefaultComputeNavigation(CurrentActiveView.Target);
            }

            // Runs whether or not the view was in the stack.
            view.SetPixelPerfectParent();

            GameObject elementToSelect = CurrentActiveView != null ? CurrentActiveView.CurrentSelectedElement : null;
            EventSystem.current.SetSelectedGameObject(elementToSelect);
            _waitSomeFrame = 20;
        }

        private void UpdateActiveView()
        {
            CurrentActiveView = _currentViews.LastOrDefault();
            CurrentActiveViewName = CurrentActiveView != null ? CurrentActiveView.name : "No View";
        }

        public bool HasFocus(ViewComponent view)
        {
            return (CurrentActiveView == view);
        }

        public void SetCurentlyActive(ViewComponent targetViewComponent, GameObject gameObjectSelected)
        {
            // Only the focused view moves the EventSystem selection; for any other view the
            // element is only stored in its SelectedElement.
            if (HasFocus(targetViewComponent))
            {
                EventSystem.current.SetSelectedGameObject(gameObjectSelected);
            }
            targetViewComponent.SelectedElement = gameObjectSelected;
        }

        public GameObject GetCurrentSelected(ViewComponent view)
        {
            if (EventSystem.current.currentSelectedGameObject == null)
            {
                return null;
            }
            // Returns null when the selection lies outside the given view, so callers only get an
            // element inside it.
            if (view.IsInView(EventSystem.current.currentSelectedGameObject))
            {
                return EventSystem.current.currentSelectedGameObject;
            }
            return null;
        }


        public void ReactToOptionPress()
        {
            Assets.Scripts.Models.MenuBar.MenuBarContextHolder contextHolder = null;
            if (EventSystem.current.currentSelectedGameObject != null)
            {
                contextHolder = EventSystem.current.currentSelectedGameObject.GetComponent<Assets.Scripts.Models.MenuBar.MenuBarContextHolder>();
            }
            // The selected element's own context takes priority over the active view's. With
            // neither, a visible menu bar is toggled with null, and a hidden one is left alone.
            if (contextHolder == null && CurrentActiveView != null)
            {
                contextHolder = CurrentActiveView.GetComponent<Assets.Scripts.Models.MenuBar.MenuBarContextHolder>();
            }

            if (contextHolder != null)
            {
                RootController.Instance.MenuBar.Toggle(contextHolder, false);
            }
            else if (RootController.Instance.MenuBar.IsVisible)
            {
                RootController.Instance.MenuBar.Toggle(null, false);
            }
        }

        public bool IsCurrentViewForbidsScreenSaver()
        {
            return CurrentActiveView != null && CurrentActiveView.ForbidScreenSaver;
        }

    }
}
