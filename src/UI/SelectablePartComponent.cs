/*
 * Lets a selectable part be entered and left with the Submit and Cancel buttons or a pointer
 * release. All instances share one static stack, created by the first to start. An active part
 * leaves on Submit or Cancel only when it is the stack's top, while a pointer release needs no
 * such check.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    public class SelectablePartComponent : Selectable
    {
        /// <summary>
        /// Shared by every instance; Stack enumeration starts at the top, so First() returns the
        /// most recently pushed part.
        /// </summary>
        public static Stack<SelectablePartComponent> ActiveSelectablesParts;

        public GameObject Target;

        /// <summary>
        /// Holding the selection on this object counts the same as on the part itself in the Submit
        /// checks.
        /// </summary>
        public GameObject child;

        public bool isActive;

        // Use this for initialization
        private void Start()
        {
            if (ActiveSelectablesParts == null)
            {
                ActiveSelectablesParts = new Stack<SelectablePartComponent>();
            }

            if (Target == null)
            {
                Target = gameObject;
            }
        }

        /// <summary>
        /// A pointer release leaves an active part whatever its place in the stack.
        /// </summary>
        public override void OnPointerUp(PointerEventData eventData)
        {
            if (isActive)
            {
                exit();
            }
        }

        // Update is called once per frame
        private void Update()
        {
            if(Input.GetButtonUp("Submit"))
            {
                var currentSelected = EventSystem.current.currentSelectedGameObject;
                // Submit enters an inactive part when it or its child holds the selection.
                if(!isActive && (currentSelected == gameObject || currentSelected == child))
                {
                    enter();
                }
                else if (isActive && (this == ActiveSelectablesParts.First()))
                {
                    if (currentSelected == gameObject || currentSelected == child)
                    {
                        exit();
                    }
                }
            }

            if (Input.GetButtonUp("Cancel") && isActive && (this == ActiveSelectablesParts.First()))
            {
                exit();
            }
        }

        public void exit()
        {
            
        }

        public void enter()
        {
            
        }

        public void Refresh()
        {
            if (isActive)
            {

            }
        }
    }

}
