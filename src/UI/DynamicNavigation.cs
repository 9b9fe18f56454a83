// Keyboard navigation set from lists of targets: a move goes to the first active, interactable target of its list.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    /// <summary>
    /// The lists may change at any time; the Selectable on the same object is kept on Explicit
    /// navigation with the current targets, and a direction with no usable target does not move.
    /// </summary>
    public class DynamicNavigation : MonoBehaviour, IMoveHandler
    {
        public List<Selectable> OnTop = new List<Selectable>();
        public List<Selectable> OnDown = new List<Selectable>();
        public List<Selectable> OnLeft = new List<Selectable>();
        public List<Selectable> OnRight = new List<Selectable>();

        private void Update()
        {
            Apply();
        }

        /// <summary>Also corrects a move the Selectable made before the lists changed.</summary>
        public void OnMove(AxisEventData eventData)
        {
            Apply();
            var target = First(eventData.moveDir == MoveDirection.Up ? OnTop
                : eventData.moveDir == MoveDirection.Down ? OnDown
                : eventData.moveDir == MoveDirection.Left ? OnLeft
                : eventData.moveDir == MoveDirection.Right ? OnRight : null);
            if (target != null && eventData.selectedObject != target.gameObject)
            {
                eventData.selectedObject = target.gameObject;
            }
        }

        private void Apply()
        {
            var selectable = GetComponent<Selectable>();
            if (selectable != null)
            {
                selectable.navigation = new Navigation
                {
                    mode = Navigation.Mode.Explicit,
                    selectOnUp = First(OnTop),
                    selectOnDown = First(OnDown),
                    selectOnLeft = First(OnLeft),
                    selectOnRight = First(OnRight)
                };
            }
        }

        private static Selectable First(List<Selectable> targets)
        {
            return targets?.FirstOrDefault(t => t != null && t.isActiveAndEnabled && t.IsInteractable());
        }
    }
}
