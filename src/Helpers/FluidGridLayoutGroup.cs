/*
 * Grid layout group whose column count follows the available width and whose children glide to
 * their new cells instead of jumping. Each layout pass computes targets through SetChildAlongAxis,
 * records each child's position before and after, then puts the child back where it was.
 * FixedUpdate then raises progress and UpdateChild lerps every child from its recorded old
 * position toward its target. The column formula is repeated in the vertical size input and in
 * placement, so the height requested matches the rows actually placed.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Helpers
{
    public class FluidGridLayoutGroup : LayoutGroup
    {
        public enum Corner
        {
            UpperLeft = 0,
            UpperRight = 1,
            LowerLeft = 2,
            LowerRight = 3
        }

        public enum Axis
        {
            Horizontal = 0,
            Vertical = 1
        }

        [SerializeField] protected Corner m_StartCorner = Corner.UpperLeft;

        [SerializeField] protected Axis m_StartAxis = Axis.Horizontal;

        [SerializeField] protected Vector2 m_CellSize = new Vector2(100, 100);

        [SerializeField] protected Vector2 m_Spacing = Vector2.zero;

        /// <summary>
        /// Interpolation factor between recorded old positions (0) and targets (1); reset to 0 when
        /// the position arrays have to grow.
        /// </summary>
        [SerializeField]
        protected float m_Progress = 0f;

        /// <summary>
        /// Saved positions indexed like rectChildren; the arrays grow when children outnumber them
        /// and never shrink, and each pass writes only the component of its own axis.
        /// </summary>
        private Vector2[] oldPosition = new Vector2[1];

        private Vector2[] newPosition = new Vector2[1];
        
        protected FluidGridLayoutGroup()
        { }

        public float progress { get { return m_Progress; } set { SetProperty(ref m_Progress, value); } }

        public Corner startCorner { get { return m_StartCorner; } set { SetProperty(ref m_StartCorner, value); } }

        public Axis startAxis { get { return m_StartAxis; } set { SetProperty(ref m_StartAxis, value); } }

        public Vector2 cellSize { get { return m_CellSize; } set { SetProperty(ref m_CellSize, value); } }

        public Vector2 spacing { get { return m_Spacing; } set { SetProperty(ref m_Spacing, value); } }

        public override void CalculateLayoutInputHorizontal()
        {
            base.CalculateLayoutInputHorizontal();

            // Minimum width is padding plus one cell, so at least one column always fits;
            // preferred 0 and flexible 1 let the parent hand over spare width.
            SetLayoutInputForAxis(padding.horizontal + cellSize.x, 0, 1, 0);
        }

        public override void CalculateLayoutInputVertical()
        {
            // Columns = floor((width - padding + spacing + 0.001) / (cell + spacing)), at least one,
            // as in SetCellsAlongAxis. One more spacing is added because there is one gap fewer than
            // columns, and 0.001 absorbs float error on an exact fit. Example: width 430, padding
            // 10, cell 100, spacing 10 gives 430/110 = 3.9, so 3 columns and 7 children need 3 rows.
            var nHCount = Mathf.CeilToInt(rectChildren.Count / 
                (float)Mathf.Max(1, Mathf.FloorToInt((rectTransform.rect.size.x - padding.horizontal+spacing.x+0.001f) / (cellSize.x + spacing.x))));
            
            // Minimum height is rows of cell plus spacing, minus the gap after the last row, plus
            // padding: 3 rows, cell 100, spacing 10, padding 10 give 10 + 330 - 10 = 330.
            SetLayoutInputForAxis(
                padding.vertical + (cellSize.y + spacing.y) * nHCount - spacing.y,
                0, 1, 1);
        }

        public override void SetLayoutHorizontal()
        {
            SetCellsAlongAxis(0);
        }

        public override void SetLayoutVertical()
        {
            SetCellsAlongAxis(1);
        }

        private void SetCellsAlongAxis(int axis)
        {
            // Reallocating zeroes every saved position and restarts the animation from progress 0.
            if (rectChildren.Count > oldPosition.Length)
            {
                progress = 0;
                oldPosition = new Vector2[rectChildren.Count];
                newPosition = new Vector2[rectChildren.Count];
            }

            var nHCount = Mathf.Max(1, Mathf.FloorToInt(
                (rectTransform.rect.size.x - padding.horizontal + spacing.x + 0.001f) / (cellSize.x + spacing.x)));
            // Rows needed for the columns: 7 children in 3 columns give ceil(7 / 3) = 3 rows.
            var nVCount = Mathf.CeilToInt(rectChildren.Count / (float)nHCount);

            int cellsPerMainAxis;
            if (axis == 0)
            {
                cellsPerMainAxis = nHCount;
            }
            else
            {
                cellsPerMainAxis = nVCount;
            }

            int cellsPerCrossAxis;
            if (startAxis == Axis.Horizontal)
            {
                cellsPerCrossAxis = nHCount;
            }
            else
            {
                cellsPerCrossAxis = nVCount;
            }

            // Corner values pack the horizontal side in bit 0 and the vertical side in bit 1:
            // LowerRight (3) gives x 1 and y 1, UpperRight (1) gives x 1 and y 0.
            int startCornerX = (int)startCorner % 2;
            int startCornerY = (int)startCorner / 2;

            int startCornerOnAxis;
            if (axis == 0)
            {
                startCornerOnAxis = startCornerX;
            }
            else
            {
                startCornerOnAxis = startCornerY;
            }

            // Span of the occupied cells on this axis: 3 cells of 100 with spacing 10 give 320;
            // GetStartOffset places that span within the padded rect according to childAlignment.
            var totalSize = cellSize[axis] * cellsPerMainAxis + spacing[axis] * (cellsPerMainAxis - 1);
            var offset = GetStartOffset(axis, totalSize);

            for (int i = 0; i < rectChildren.Count; i++)
            {
                int fixPosition;
                // With a horizontal start axis and 3 columns, child 4 sits in column 4 % 3 = 1 and
                // row 4 / 3 = 1.
                if (axis == (int)startAxis)
                    fixPosition = i % cellsPerCrossAxis;
                else
                    fixPosition = i / cellsPerCrossAxis;

                if (startCornerOnAxis == 1)
                {
                    // Mirrors the index when starting from the far side: with 3 columns, column 0
                    // becomes 2 and column 2 becomes 0.
                    fixPosition = cellsPerMainAxis - 1 - fixPosition;
                }

                // The target is written by SetChildAlongAxis, read back, and then the saved
                // position is restored, so the child stays in place until FixedUpdate moves it.
                oldPosition[i][axis] = rectChildren[i].anchoredPosition[axis];
                SetChildAlongAxis(rectChildren[i], axis, offset + (cellSize[axis] + spacing[axis]) * fixPosition, cellSize[axis]);
                newPosition[i][axis] = rectChildren[i].anchoredPosition[axis];
                rectChildren[i].anchoredPosition = oldPosition[i];
            }

        }

        private void FixedUpdate()
        {
            if (m_Progress < 1)
            {
                // Raising progress by a tenth of the fixed timestep adds 0.002 per step at 0.02 s,
                // so a full move from 0 takes about 500 steps, roughly 10 seconds.
                m_Progress += (Time.fixedDeltaTime * 0.1f);
                UpdateChild();
            }
            else if (progress > 1)
            {
                // Clamps an overshoot to exactly 1 so children end at their targets; when progress
                // equals 1 neither branch runs.
                progress = 1;
                UpdateChild();
            }
        }

        private void UpdateChild()
        {
            for (var i = 0; i < rectChildren.Count; i++)
            {
                var x = Mathf.Lerp(oldPosition[i].x, newPosition[i].x, progress);
                var y = Mathf.Lerp(oldPosition[i].y, newPosition[i].y, progress);

                rectChildren[i].anchoredPosition = new Vector2(x, y);
            }

            // Requests a layout rebuild, so the next SetCellsAlongAxis pass records each child's
            // current, partly moved position as its new old position.
            SetDirty();
        }
    }
}
