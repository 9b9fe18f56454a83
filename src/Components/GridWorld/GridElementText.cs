/*
 * Sets a Text's font size to a fraction of one row's height in a parent RectTransform, in edit
 * mode as well as at runtime. Start computes the row height and applies it. Update recomputes when
 * the parent's size changes or ForceUpdate is set.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Components.GridWorld
{
    [ExecuteInEditMode]
    class GridElementText : MonoBehaviour
    {
        [Header( "Force Update" )]
        public bool ForceUpdate = true;

        public bool ParentIsMainView;

        [Header( "Sur quel RectTransform je dois me baser pour appliquer ma déformation ?" )]
        public RectTransform Parent;

        [Header( "How many lines?" )]
        public float VerticalCells;
        public float RelativeSizeText;

        private float _vertCells;
        private float _cellSizeY;

        private Vector2 _lastSize;

        private void Start()
        {
            // A VerticalCells of 0 is treated as 1 so the row height never divides by zero.
            _vertCells = VerticalCells;

            if( _vertCells == 0 )
                _vertCells = 1;

            ConfigureMyWorldProperties();
            BuildMe();
        }

        private void Update()
        {
            if( Parent && ( Parent.rect.size != _lastSize || ForceUpdate ) )
            {
                ConfigureMyWorldProperties();
                BuildMe();
            }
        }

        private void ConfigureMyWorldProperties()
        {
            // The main view's own RectTransform is used here, not its safe area as in GridElement.
            if( ParentIsMainView && RenvetecMusicViewComponent.Instance != null )
                Parent = RenvetecMusicViewComponent.Instance.GetComponent<RectTransform>();

            _lastSize = Parent.rect.size;
            _cellSizeY = _lastSize.y / _vertCells;
        }

        private void BuildMe()
        {
            // The result is truncated to an int: a 600-high parent, 10 lines and RelativeSizeText
            // 0.5 give 30.
            this.GetComponent<Text>().fontSize = ( int )( _cellSizeY * RelativeSizeText );
        }
    }
}
