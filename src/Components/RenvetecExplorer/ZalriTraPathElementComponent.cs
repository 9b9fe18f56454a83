/*
 * One clickable element of the path trail. It shows Item.TextInPathList, and a click asks
 * MusicViewParent to navigate to that item. It takes the focused colour while selected. Otherwise
 * it is bold in the current colour when it is the last element under PathPanelParent, and normal
 * in the previous colour when it is not.
 */
using System.Linq;
using Assets.Scripts.Business.MusicExplorerItem;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Assets.Scripts.Components.RenvetecExplorer
{ 
    public class ZalriTraPathElementComponent : Button {

        public static ZalriTraPathElementComponent Current;

        #region Public variables & properties

        public Text Separator;
        public Text PathText;
        public HorizontalLayoutGroup ContentLayout;

        public PathPanelComponent PathPanelParent;
        public RenvetecMusicViewComponent MusicViewParent;

        /// <summary>
        /// Written by PathPanelComponent.SaveLandmark on the last element only.
        /// </summary>
        public int LandmarkIndex { get; set; }
        public AbstractItem Item { get; set; }
        #endregion

        #region Public methods

        void Start()
        {
            onClick.AddListener(Onclick);
            // Item must be set before Start runs, which AddNewZalriTraPathElement does right after
            // instantiating.
            PathText.text = Item.TextInPathList;

            RefeshColors();
        }

        /// <summary>
        /// Focus changes only the text colour; deselecting restores the position-based colour
        /// through RefeshColors.
        /// </summary>
        public override void OnSelect(BaseEventData eventData)
        {
            PathText.color = ThemeColorManager.Instance.ThemesColor.FocusedElementInPathList;
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            RefeshColors();
        }

        #endregion

        #region Private methods

        private void Onclick()
        {
            StartCoroutine(MusicViewParent.OnSelectFromPathList(Item));
        }

        /// <summary>
        /// Returns early until PathPanelParent is set. PathPanelComponent sets it right after
        /// instantiation and then recolours every element itself.
        /// </summary>
        public void RefeshColors()
        {
            if (PathPanelParent == null)
            {
                return;
            }

            // The last element found under the panel is the current level, so each call recomputes
            // the styling from the element's position.
            var lastInPathList = PathPanelParent.GetComponentsInChildren<ZalriTraPathElementComponent>().LastOrDefault();

            if (lastInPathList == this)
            {
                PathText.color = ThemeColorManager.Instance.ThemesColor.CurrentElementInPathList;
                PathText.fontStyle = FontStyle.Bold;
            }
            else
            {
                PathText.color = ThemeColorManager.Instance.ThemesColor.PreviousElementInPathList;
                PathText.fontStyle = FontStyle.Normal;
            }
        }

        #endregion
    }
}
