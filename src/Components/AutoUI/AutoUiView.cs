/*
 * Builds a UI under Target from the _uiElements list. It creates one prefab per visible element,
 * chosen by the element's type, and keeps the interactive ones (dropdowns, toggles, buttons and
 * sliders) in _selectableElemList for navigation and lookup by ID. _uiElements must be filled
 * before InstanciateElements runs. InitNavigation, GetFirstElement, GetLastElement and
 * GetElementComponentFromID all read _selectableElemList, which stays null until
 * InstanciateElements has run, so calling them earlier fails with an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Components.Elements;
using Assets.Scripts.Helpers;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;


namespace Assets.Scripts.Components.AutoUI
{
    public abstract class AutoUiView : MonoBehaviour
    {
        public GameObject DropDownPrefab;
        public GameObject HeaderPrefab;
        public GameObject TogglePrefab;
        public GameObject ButtonPrefab;
        public GameObject SliderPrefab;
        public GameObject LabelPrefab;
        protected List<UiElement> _uiElements;
        protected List<ElementComponent> _selectableElemList = null;
        protected Selectable _first;
        protected Selectable _last;

        public GameObject Target;


        public virtual void InitNavigation()
        {
            foreach (var elem in _selectableElemList)
            {
                // Each interactive element gets Unity's automatic navigation, so the EventSystem
                // picks neighbours by on-screen position; the method is virtual so derived views
                // can set explicit links instead.
                elem.MainSelectable.navigation = new Navigation() { mode = Navigation.Mode.Automatic };
            }
        }

        public virtual Selectable GetFirstElement()
        {
            // Returns null when the list is empty; FirstOrDefault is evaluated twice, once for the
            // check and once for the result.
            return _selectableElemList.FirstOrDefault() != null ? _selectableElemList.FirstOrDefault().MainSelectable : null;
        }
        
        public virtual Selectable GetLastElement()
        {
            return _selectableElemList.LastOrDefault() != null ? _selectableElemList.LastOrDefault().MainSelectable : null;
        }


        public void InstanciateElements()
        {
            // A fresh list on each call keeps repeated rebuilds from piling up entries for
            // elements created earlier.
            _selectableElemList = new List<ElementComponent>();
            Target.ClearChilds();

            foreach (var elem in _uiElements)
            {
                // Hidden elements get no GameObject at all, so they are absent from both the
                // hierarchy and the selectable list.
                if (!elem.IsVisible())
                    continue;
                
                // A type with no matching case is skipped without creating anything.
                switch (elem.Type)
                {
                    // Labels and headers are display-only, so they are never added to
                    // _selectableElemList and cannot be reached by navigation or ID lookup.
                    case UiElementTypes.Label:
                        var labelElem = GUIHelper.Instanciate(LabelPrefab, Target).GetComponent<LabelComponent>();
                        labelElem.UiElement = elem;
                        break;
                    case UiElementTypes.Header:
                        var headerElem = GUIHelper.Instanciate(HeaderPrefab, Target).GetComponent<HeaderComponent>();
                        headerElem.UiElement = elem;
                        break;

                    case UiElementTypes.Dropdown:
                        var dropElem = GUIHelper.Instanciate(DropDownPrefab, Target).GetComponent<DropdownElementComponent>();

                        dropElem.UiElement = elem;
                        _selectableElemList.Add(dropElem);

                        break;

                    case UiElementTypes.Toggle:
                        var toggleElem = GUIHelper.Instanciate(TogglePrefab, Target).GetComponent<ToggleComponent>();

                        toggleElem.UiElement = elem;
                        _selectableElemList.Add(toggleElem);
                        break;
                    
                    case UiElementTypes.Button:
                        var btnElem = GUIHelper.Instanciate(ButtonPrefab, Target).GetComponent<ButtonElementComponent>();
                        
                        btnElem.UiElement = elem;
                        _selectableElemList.Add(btnElem);
                        break;
                    case UiElementTypes.Slider:
                        var sliderElem = GUIHelper.Instanciate(SliderPrefab, Target).GetComponent<SliderComponent>();
                        
                        sliderElem.UiElement = elem;
                        _selectableElemList.Add(sliderElem);
                        break;
                }
            }
        }

        
        
        public ElementComponent GetElementComponentFromID(string id)
        {
            foreach (var item in _selectableElemList)
            {
                // Linear search where the first match wins; returns null when nothing matches,
                // which includes IDs of labels, headers or hidden elements.
                if (item.UiElement.ID == id)
                {
                    return item;
                }
            }

            return null;
        }
    }
}
