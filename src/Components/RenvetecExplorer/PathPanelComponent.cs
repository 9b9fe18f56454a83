/*
 * Keeps a horizontal trail of path elements under ScrollContent, where child order is trail order
 * and the last child is the current level. AddNewZalriTraPathElement appends an element, wires its
 * Down, Left and Right navigation, and recolours the whole trail. Landmarks are stored on the last
 * element, and the scroll view can be moved to its right end. When the panel itself gets selected,
 * Update passes the selection on to the last element.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Helpers;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Popups;
using Assets.Scripts.Components.Popups;
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Assets.Scripts.Business.MusicExplorerItem;

namespace Assets.Scripts.Components.RenvetecExplorer
{
    public class PathPanelComponent : Selectable {

        #region Public variables & properties

        public GameObject ScrollContent;
        public GameObject PathElementPrefab;
        public Selectable TriggerOnDown;
        public ScrollRect ScrollRect;

        #endregion

        /// <summary>
        /// Also updated by Update when selection is redirected, so it can point to an element that
        /// was not the one last added here.
        /// </summary>
        public ZalriTraPathElementComponent LastInPathList { get { return _lastInstanciate; } }

        #region Private variables & properties

        private ZalriTraPathElementComponent _lastInstanciate;

        #endregion

        #region Public methods

        /// <summary>
        /// Item and the parents are set right after instantiation, before the element's Start reads
        /// Item.TextInPathList. Navigation: Down goes to TriggerOnDown, Left goes to the previous
        /// child, and that child's Right points back to the new element. For the very first element
        /// GetPrevious returns the element itself, so its Left and Right both point to itself.
        /// </summary>
        public IEnumerator AddNewZalriTraPathElement(AbstractItem item, RenvetecMusicViewComponent parent)
        {
            var newExPath = GUIHelper.Instanciate<ZalriTraPathElementComponent>(PathElementPrefab, ScrollContent);
            if(newExPath == null) { yield break; }

            // The first element in the trail gets no separator.
            if (IsOnlyOneItemInPathList())
            {
                newExPath.Separator.enabled = false;
            }

            newExPath.Item = item;
            newExPath.MusicViewParent = parent;
            newExPath.PathPanelParent = this;

            var dynamicNavigation = newExPath.GetComponent<DynamicNavigation>();
            if (dynamicNavigation == null) { yield break; }

            dynamicNavigation.OnDown = new List<Selectable>() { TriggerOnDown };

            var previous = GetPrevious(newExPath);
            dynamicNavigation.OnLeft = new List<Selectable>() { previous };

            var dynamicNavigationPrevious = previous.GetComponent<DynamicNavigation>();
            dynamicNavigationPrevious.OnRight = new List<Selectable>() { newExPath };

            _lastInstanciate = newExPath;

            // Every element is recoloured because the previously last one must lose its
            // current-element styling.
            foreach (var path in ScrollContent.GetComponentsInChildren<ZalriTraPathElementComponent>())
            {
                path.RefeshColors();
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// The count includes the element just instantiated, so 1 means the new element is the
        /// first.
        /// </summary>
        private bool IsOnlyOneItemInPathList()
        {
            return ScrollContent.GetComponentsInChildren<ZalriTraPathElementComponent>().Count() == 1;
        }

        /// <summary>
        /// Returns the child just before the given element. It returns the element itself when that
        /// element is first or is not found.
        /// </summary>
        private Selectable GetPrevious(ZalriTraPathElementComponent newExPath)
        {
            var zalriTraPath = ScrollContent.GetComponentsInChildren<ZalriTraPathElementComponent>();

            for (int i = 0; i < zalriTraPath.Length; i++)
            {
                if (zalriTraPath[i] == newExPath && i > 0)
                {
                    return zalriTraPath[i - 1];
                }
            }
            return newExPath;
        }

        /// <summary>
        /// Mirror of GetPrevious: returns the following child, or the element itself when it is
        /// last or absent.
        /// </summary>
        private Selectable GetNext(ZalriTraPathElementComponent newExPath)
        {
            var zalriTraPath = ScrollContent.GetComponentsInChildren<ZalriTraPathElementComponent>();

            for (int i = 0; i < zalriTraPath.Length; i++)
            {
                if(zalriTraPath[i] == newExPath && i+1 < zalriTraPath.Length)
                {
                    return zalriTraPath[i + 1];
                }
            }
            return newExPath;
        }


        /// <summary>
        /// Selecting the panel moves focus to the last element, so arrow navigation lands on the
        /// current level. With no elements, the selection stays on the panel.
        /// </summary>
        void Update()
        {
            if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject)
            {
                var pathElements = ScrollContent.GetComponentsInChildren<ZalriTraPathElementComponent>();
                if (pathElements != null && pathElements.Any())
                {
                    var lastElem = pathElements.LastOrDefault();
                    EventSystem.current.SetSelectedGameObject(lastElem.gameObject);
                    _lastInstanciate = lastElem;
                }
            }
        }

        public void RefeshColorsInPathList()
        {
            foreach (var path in ScrollContent.GetComponentsInChildren<ZalriTraPathElementComponent>())
            {
                path.RefeshColors();
            }
        }

        /// <summary>
        /// The index is stored on the last element, which is the current level. GetCurrentLandmark
        /// reads it back and returns 0 on an empty trail.
        /// </summary>
        public void SaveLandmark(int index)
        {
            var path = ScrollContent.GetComponentsInChildren<ZalriTraPathElementComponent>().LastOrDefault();
            if (path == null) { return; }
            path.LandmarkIndex = index;
        }

        public int GetCurrentLandmark()
        {
            var path = ScrollContent.GetComponentsInChildren<ZalriTraPathElementComponent>().LastOrDefault();
            if (path == null) { return 0; }
            return path.LandmarkIndex;
        }

        public IEnumerator SetPositionToEndOfPathPanel()
        {
            if (ScrollRect == null) { yield break; }
            Canvas.ForceUpdateCanvases(); // need to force otherwise ScrollRect is not accurate
            // 1 is the right end of the horizontal scroll, where the newest element sits.
            ScrollRect.horizontalNormalizedPosition = 1;
        }

        #endregion
    }
}
