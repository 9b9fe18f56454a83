using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    [ExecuteInEditMode]
    public class StackPanel : LayoutGroup 
    {
        public DirectionEnum Direction;

        public enum DirectionEnum
        {
            Horizontal,
            Vertical
        }

        public override void CalculateLayoutInputHorizontal()
        {
            Refresh();
        }

        public override void CalculateLayoutInputVertical()
        {
            Refresh();
        }

        private void Refresh()
        {
            // positions[i] holds each child's minimum size. sizes[i] holds the running total up to
            // and including that child, i.e. its far edge.
            var positions = new float[transform.childCount];
            var sizes = new float[transform.childCount];
            var total = 0f;
            for (int i = 0; i < transform.childCount; i++)
            {
                var child = transform.GetChild(i) as RectTransform;

                // Skipped children keep 0 in both arrays.
                if (child == null)
                {
                    continue;
                }
                var layoutElement = child.GetComponent<LayoutElement>();
                if (layoutElement == null || layoutElement.ignoreLayout)
                {
                    continue;
                }

                if (Direction == DirectionEnum.Horizontal)
                {
                    total += layoutElement.minWidth;
                    positions[i] = layoutElement.minWidth;

                }
                else
                {
                    total += layoutElement.minHeight;
                    positions[i] = layoutElement.minHeight;
                }

                sizes[i] = total;

            }

            var corners = new Vector3[4];
            rectTransform.GetLocalCorners(corners);

            if (Direction == DirectionEnum.Horizontal)
            {
                // The panel's own preferred size becomes the sum of its children's minimums, so a
                // parent layout can size it.
                var layoutElement = rectTransform.GetComponent<LayoutElement>();
                layoutElement.preferredWidth = total;
             
            }
            else
            {
                var layoutElement = rectTransform.GetComponent<LayoutElement>();
                layoutElement.preferredHeight = total;
            }
         
            for (int i = 0; i < transform.childCount; i++)
            {
                var child = transform.GetChild(i).transform as RectTransform;
                if (child == null)
                {
                    continue;
                }

                child.pivot = new Vector2(0.5f, 0.5f);

                // Anchors are fractions of the total. For example, minimums 100, 300 and 100
                // (total 500) give the second child 0.2 to 0.8. Vertical stacking runs top-down,
                // hence 1 minus the fraction.
                if (Direction == DirectionEnum.Horizontal)
                {
                    child.anchorMin = new Vector2((sizes[i] - positions[i]) / total, 0f);
                    child.anchorMax = new Vector2(sizes[i] / total, 1);
                }
                else
                {
                    child.anchorMin = new Vector2(0f, 1f - (sizes[i]/ total));
                    child.anchorMax = new Vector2(1f, 1f - (sizes[i] - positions[i]) / total);
                }
                // Zero offsets make each child fill exactly its anchor span.
                child.offsetMin = new Vector2();
                child.offsetMax = new Vector2();
            }
        }

        /// <summary>
        /// Placement happens in Refresh during the input pass, so the set passes have nothing left
        /// to do.
        /// </summary>
        public override void SetLayoutHorizontal()
        {
        }

        public override void SetLayoutVertical()
        {
        }
    }
}
