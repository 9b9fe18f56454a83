/*
 * Limits keyboard or gamepad navigation to the selectables under one target object.
 * DefaultComputeNavigation collects the enabled, non-Scrollbar Selectables under the target.
 * InitSelectables then switches off everything else, plus selectables under ViewComponents aimed
 * at other targets. Each collected selectable gets explicit links from Unity's FindSelectableOn*
 * lookups, kept only when they point inside the set, and the recorded interactable flags are set
 * back afterwards. The lists are static, so each call replaces the previous target's state.
 */
using Assets.Scripts.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Helpers
{
    public class NavigationComponent : MonoBehaviour
    {
        // 1st : must be enabled and without a ScrollBar
        // 2nd : must have a ViewComponent who doesn't target this (NavigationComponent)
        // unless it is a SelectablePartComponent
        private static List<Selectable> _selectables;

        /// <summary>
        /// Selectables that were on and got switched off; they are set back to interactable at the
        /// end.
        /// </summary>
        private static List<Selectable> _wasInteractibles;

        /// <summary>
        /// Selectables in the set that were off before being switched on; they are switched off
        /// again after the true pass.
        /// </summary>
        private static List<Selectable> _wasNotInteractibles;

        private bool _first = true;

        // Use this for initialization
        private void Start()
        {
        }

        public static void DefaultComputeNavigation(GameObject Target)
        {
            // The true argument also picks up inactive children. Target itself and any Scrollbar
            // are excluded.
            _selectables = Target
                .GetComponentsInChildren<Selectable>(true)
                .ToList()
                .Where(s => s.gameObject != Target
                && typeof(Scrollbar) != s.GetType()
                && s.enabled
                )
                .ToList();
            InitSelectables(Target);
            foreach (var selectable in _selectables)
            {
                SetNavigationFor(selectable, selectable.FindSelectableOnUp(), selectable.FindSelectableOnDown(), selectable.FindSelectableOnLeft(), selectable.FindSelectableOnRight());
            }

            // The false pass runs second, so a selectable in both lists ends non-interactable, as
            // it started.
            foreach (var wasInteractible in _wasInteractibles)
            {
                wasInteractible.interactable = true;
            }

            foreach (var wasNotInteractible in _wasNotInteractibles)
            {
                wasNotInteractible.interactable = false;
            }
        }

        /// <summary>
        /// A neighbour outside the set, or a missing one, becomes null, so focus cannot move out of
        /// the set.
        /// </summary>
        private static void SetNavigationFor(Selectable selectable, Selectable onUp, Selectable onDown, Selectable onLeft, Selectable onRight)
        {
            selectable.navigation = new Navigation
            {
                mode = Navigation.Mode.Explicit,
                selectOnUp = _selectables.Contains(onUp) ? onUp : null,
                selectOnDown = _selectables.Contains(onDown) ? onDown : null,
                selectOnLeft = _selectables.Contains(onLeft) ? onLeft : null,
                selectOnRight = _selectables.Contains(onRight) ? onRight : null
            };
        }

        public void OnDestroy()
        {
        }

        /// <summary>
        /// Needs _selectables filled by DefaultComputeNavigation. Returns the first member whose
        /// SelectablePartComponent is missing or differs from Target's, or null if none qualifies.
        /// </summary>
        private static Selectable GetFirstElement(GameObject Target)
        {
            foreach (var selectable in _selectables)
            {
                var currentScrollMenu = selectable.GetComponent<SelectablePartComponent>();

                if (currentScrollMenu == null || currentScrollMenu != Target.GetComponent<SelectablePartComponent>())
                {
                    if (typeof(Scrollbar) != selectable.GetType())
                    {
                        return selectable;
                    }
                }
            }
            return null;
        }


        private static void InitSelectables(GameObject Target)
        {
            _wasInteractibles = new List<Selectable>();
            _wasNotInteractibles = new List<Selectable>();

            var selectablesWithView = new List<Selectable>();
            foreach (var curSelectable in Selectable.allSelectables)
            {
                if (!_selectables.Contains(curSelectable) || (typeof(Scrollbar) == curSelectable.GetType()))
                {
                    if (curSelectable.interactable)
                    {
                        _wasInteractibles.Add(curSelectable);
                    }
                    curSelectable.interactable = false;
                }
                else
                {
                    if (!curSelectable.interactable)
                    {
                        _wasNotInteractibles.Add(curSelectable);
                    }
                    curSelectable.interactable = true;
                    // Explicit links from an earlier run are dropped so FindSelectableOn* searches
                    // again, since an explicit mode would just return the old links. Mode None is
                    // kept as it is.
                    if (curSelectable.navigation.mode != Navigation.Mode.None)
                        curSelectable.navigation = new Navigation() { mode = Navigation.Mode.Automatic };
                }

                // A ViewComponent aimed at another target queues its selectable for the child pass
                // below; one aimed at Target switches its own selectable off.
                var viewComp = curSelectable.GetComponent<Assets.Scripts.Components.NavigationHelpers.ViewComponent>();
                if (viewComp != null)
                {
                    if (Target != viewComp.Target)
                    {
                        selectablesWithView.Add(curSelectable);
                    }
                    else
                    {
                        curSelectable.interactable = false;
                        // Only one inside the set is added to the restore list (one that was not
                        // interactable is set back by _wasNotInteractibles); one outside the set
                        // was recorded above only if it was interactable.
                        if (_selectables.Contains(curSelectable))
                            _wasInteractibles.Add(curSelectable);
                    }
                }
            }
            // Every selectable under a queued element is switched off and recorded if it was on.
            // The element itself is spared unless it is Target's own object.
            foreach (var curElt in selectablesWithView)
            {
                foreach (var eltChild in curElt.GetComponentsInChildren<Selectable>(true))
                {
                    if (eltChild != curElt || curElt.gameObject == Target)
                    {
                        if (eltChild.interactable)
                        {
                            _wasInteractibles.Add(eltChild);
                        }
                        eltChild.interactable = false;
                    }
                }
            }
        }
    }
}
