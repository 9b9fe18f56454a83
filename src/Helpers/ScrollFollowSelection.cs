// Scrolls its ScrollRect so that a newly selected element inside the content comes fully into view.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Helpers
{
    [RequireComponent(typeof(ScrollRect))]
    public class ScrollFollowSelection : MonoBehaviour
    {
        private readonly Vector3[] _corners = new Vector3[4];
        private GameObject _followed;

        private void LateUpdate()
        {
            var selected = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
            // Only a change of selection scrolls, so the user can still scroll away by hand.
            if (selected == _followed)
            {
                return;
            }
            _followed = selected;
            var scroll = GetComponent<ScrollRect>();
            if (selected == null || scroll.content == null || !(selected.transform is RectTransform item) || !IsIn(item, scroll.content))
            {
                return;
            }
            // Corner 0 is the minimum, corner 2 the maximum.
            item.GetWorldCorners(_corners);
            Vector2 itemMin = _corners[0], itemMax = _corners[2];
            (scroll.viewport != null ? scroll.viewport : (RectTransform)transform).GetWorldCorners(_corners);
            Vector2 viewMin = _corners[0], viewMax = _corners[2];
            scroll.content.GetWorldCorners(_corners);
            Vector2 contentMin = _corners[0], contentMax = _corners[2];
            for (var axis = 0; axis < 2; axis++)
            {
                // How far the content must move for the item to be inside the view.
                var shift = itemMin[axis] < viewMin[axis] ? viewMin[axis] - itemMin[axis]
                    : itemMax[axis] > viewMax[axis] ? viewMax[axis] - itemMax[axis] : 0;
                var hidden = contentMax[axis] - contentMin[axis] - (viewMax[axis] - viewMin[axis]);
                if (shift == 0 || hidden <= 0)
                {
                    continue;
                }
                var value = (viewMin[axis] - contentMin[axis] - shift) / hidden;
                if (axis == 0)
                {
                    scroll.horizontalNormalizedPosition = value;
                }
                else
                {
                    scroll.verticalNormalizedPosition = value;
                }
            }
        }

        private static bool IsIn(Transform item, Transform container)
        {
            for (var t = item.parent; t != null; t = t.parent)
            {
                if (t == container)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
