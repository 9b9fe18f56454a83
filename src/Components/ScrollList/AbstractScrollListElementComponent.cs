/*
 * Base class for rows of a generic ScrollListComponent. Subclasses fill themselves from a model in
 * Set and react to focus changes. The base appends navigation targets to every DynamicNavigation
 * in the row and positions the row vertically by index.
 */
using Assets.Scripts.Controllers;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components.ScrollList
{
    public abstract class AbstractScrollListElementComponent<T> : MonoBehaviour
    {
        public int Index { get; set; }
        public ScrollListComponent<T> ScrollListParent { get; set; }

        public T Model { get; set; }

        public abstract void Set(T model, int index, ScrollListComponent<T> parent, object datacontext);

        public void SetNavigation(Selectable up, Selectable down, Selectable left, Selectable right)
        {
            // Targets are appended, not replaced, so each further call adds more entries to every
            // list.
            var buttons = GetComponentsInChildren<Assets.Scripts.UI.DynamicNavigation>();

            if(buttons == null)
            {
                return;
            }

            foreach (var button in buttons)
            {
                button.OnTop.Add(up);
                button.OnDown.Add(down);
                button.OnLeft.Add(left);
                button.OnRight.Add(right);
            }
        }

        public abstract void Unfocused();
        public abstract void Focused();

        public void SetPosition(int index)
        {
            var rect = GetComponent<RectTransform>();
            // Rows stack downward by their own height. For example, index 3 with 40-pixel rows
            // sits at y -120, with x unchanged.
            rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, -index * rect.sizeDelta.y);
        }
    }
}
