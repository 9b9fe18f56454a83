/*
 * Holds the scene references a multi-action popup view needs and forwards destruction of its
 * GameObject to the owning MultiActionPopup.
 */
using Assets.Scripts.Helpers;
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components.PopupComponents
{
    public class MultiActionPopupComponent : MonoBehaviour
    {
        public GameObject MultiActionPopupTabPrefab;
        public GameObject TabContainer;
        public GameObject ButtonContainer;
        public GameObject ActionAndChoiceSeparator;
        public TriggerSelectable.TriggerSelectableComponent OnLeft;
        public TriggerSelectable.TriggerSelectableComponent OnRight;
        public Text Header;

        public MultiActionPopup Parent;

        /// <summary>
        /// Only the button container is emptied; tabs and header stay in place.
        /// </summary>
        public void ClearChilds()
        {
            ButtonContainer.ClearChilds();
        }

        /// <summary>
        /// Unity calls this on destroy, which makes Parent.OnDestroy run.
        /// </summary>
        private void OnDestroy()
        {
            Parent.OnDestroy();
        }
    }
}
