/*
 * Sizes and positions a UI element on a grid laid over a parent RectTransform, in edit mode as
 * well as at runtime. Awake and Update both run ConfigureMyWorldProperties, which divides the
 * parent's size into cell sizes, and then BuildMe, which converts RelativeSize and
 * RelativePosition from cell units into pixels. Update repeats the pair only when the parent's
 * size has changed since the last pass or ForceUpdate is set.
 */
using Assets.Scripts.Controllers;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components.GridWorld
{
    [ExecuteInEditMode]
    public class GridElement : MonoBehaviour
    {
        public bool ForceUpdate = true;
        public bool ParentIsMainView;
        public RectTransform Parent;
        public float HorizontalCells;
        public float VerticalCells;
        public bool ScaleOnly;
        public Vector2 RelativePosition;
        public bool IgnoreYAxis; // Use for scroll view
        public Vector2 RelativeSize;
        public bool IgnoreXAxisScale; //Use for scroll view
        public bool IgnoreYAxisScale; //Use for scroll view
        public bool AspectMode;

        /// <summary>
        /// Working copies of the cell counts, set once in Awake, with 0 replaced by 1 so the
        /// cell-size division never divides by zero.
        /// </summary>
        private float _horiCells;
        private float _vertCells;
        private float _cellSizeX;
        private float _cellSizeY;

        private Vector2 _lastSize;

        private void Awake()
        {
            _horiCells = HorizontalCells;
            _vertCells = VerticalCells;

            if (_horiCells == 0)
                _horiCells = 1;
            if (_vertCells == 0)
                _vertCells = 1;

            ConfigureMyWorldProperties();
            BuildMe();
        }

        private void Update()
        {
            if (Parent && (Parent.rect.size != _lastSize || ForceUpdate))
            {
                ConfigureMyWorldProperties();
                BuildMe();
            }
        }

        private void ConfigureMyWorldProperties()
        {
            // With ParentIsMainView set, Parent is replaced on every pass by the main view's safe
            // area, so any Inspector value in Parent is overwritten.
            if(ParentIsMainView && RenvetecMusicViewComponent.Instance != null)
                Parent = RenvetecMusicViewComponent.Instance.SafeArea.GetComponent<RectTransform>();

            // _lastSize records the size used here so Update can detect a resize. Example: a
            // 1000x600 parent with 10 horizontal and 6 vertical cells gives 100x100 cells.
            _lastSize = Parent.rect.size;
            _cellSizeX = _lastSize.x / _horiCells;
            _cellSizeY = _lastSize.y / _vertCells;
        }

        private void BuildMe()
        {
            //Applique la taille du nouveau "Cell"
            var tempRt = GetComponent<RectTransform>();
            var tempWidth = tempRt.sizeDelta.x;
            var tempHeight = tempRt.sizeDelta.y;
            // An axis whose Ignore flag is set keeps its current sizeDelta, so something else,
            // such as a scroll view, can size that axis.
            if (!IgnoreXAxisScale)
                tempWidth = _cellSizeX * RelativeSize.x;
            if (!IgnoreYAxisScale)
                tempHeight = _cellSizeY * RelativeSize.y;
            

            // AspectMode makes the element square using the computed height: RelativeSize (3,2)
            // with 100x100 cells gives 200x200 instead of 300x200.
            if (AspectMode)
            {
                tempWidth = tempHeight;
            }

            // With a LayoutElement present, the size goes into its min and preferred values so a
            // layout group applies it; otherwise sizeDelta is written directly.
            if (GetComponent<LayoutElement>())
            {
                GetComponent<LayoutElement>().minWidth = GetComponent<LayoutElement>().preferredWidth = tempWidth;
                GetComponent<LayoutElement>().minHeight = GetComponent<LayoutElement>().preferredHeight = tempHeight;
            }
            else
            {
                tempRt.sizeDelta = new Vector2(tempWidth, tempHeight);
            }

            if (!ScaleOnly)
            {
                //Set position depuis COIN SUPERIEUR GAUCHE PAR RAPPORT AU PARENT
                Vector3 tempPos = Parent.transform.position;
                // The offset is counted in cells from the parent's transform position, with x to
                // the right and y downward. For example, RelativePosition (2,1) with 100x100 cells
                // gives +200 x and -100 y. IgnoreYAxis keeps the current y.
                if (!IgnoreYAxis)
                {
                    transform.position = new Vector2(
                        tempPos.x + (RelativePosition.x * _cellSizeX),
                        tempPos.y - (RelativePosition.y * _cellSizeY));
                }
                else
                {
                    transform.position = new Vector2(
                        tempPos.x + (RelativePosition.x * _cellSizeX),
                        transform.position.y);
                }
            }
        }
    }
}
