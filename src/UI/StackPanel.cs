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
            // minSizes[i] holds each child's minimum size. edges[i] holds the running total up to
            // and including that child, i.e. its far edge.
            var minSizes = new float[transform.childCount];
            var edges = new float[transform.childCount];
            var total = 0f;
            for (int i = 0; i < transform.childCount; i++)
            {
                var child = transform.GetChild(i) as RectTransform;

                // Skipped children keep 0 in both arrays and are not placed below.
                if (child == null)
                {
                    continue;
                }
                var layoutElement = child.GetComponent<LayoutElement>();
                if (layoutElement == null || layoutElement.ignoreLayout)
                {
                    continue;
                }

                // An unset minimum (-1) counts as zero.
                if (Direction == DirectionEnum.Horizontal)
                {
                    minSizes[i] = Mathf.Max(0f, layoutElement.minWidth);
                    total += minSizes[i];

                }
                else
                {
                    minSizes[i] = Mathf.Max(0f, layoutElement.minHeight);
                    total += minSizes[i];
                }

                edges[i] = total;

            }

            var corners = new Vector3[4];
            rectTransform.GetLocalCorners(corners);

            if (Direction == DirectionEnum.Horizontal)
            {
                // The panel's own preferred size becomes the sum of its children's minimums, so a
                // parent layout can size it; a panel without a LayoutElement has none to set.
                var layoutElement = rectTransform.GetComponent<LayoutElement>();
                if (layoutElement != null)
                    layoutElement.preferredWidth = total;
             
            }
            else
            {
                var layoutElement = rectTransform.GetComponent<LayoutElement>();
                if (layoutElement != null)
                    layoutElement.preferredHeight = total;
            }

            // With no size to share, the children get empty spans rather than NaN anchors.
            var share = total > 0f ? total : 1f;
         
            for (int i = 0; i < transform.childCount; i++)
            {
                var child = transform.GetChild(i) as RectTransform;
                if (child == null)
                {
                    continue;
                }
                // Children left out of the sizes above keep their own anchors.
                var childLayout = child.GetComponent<LayoutElement>();
                if (childLayout == null || childLayout.ignoreLayout)
                {
                    continue;
                }

                child.pivot = new Vector2(0.5f, 0.5f);

                // Anchors are fractions of the total. For example, minimums 100, 300 and 100
                // (total 500) give the second child 0.2 to 0.8. Vertical stacking runs top-down,
                // hence 1 minus the fraction.
                if (Direction == DirectionEnum.Horizontal)
                {
                    child.anchorMin = new Vector2((edges[i] - minSizes[i]) / share, 0f);
                    child.anchorMax = new Vector2(edges[i] / share, 1);
                }
                else
                {
                    child.anchorMin = new Vector2(0f, 1f - (edges[i]/ share));
                    child.anchorMax = new Vector2(1f, 1f - (edges[i] - minSizes[i]) / share);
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
