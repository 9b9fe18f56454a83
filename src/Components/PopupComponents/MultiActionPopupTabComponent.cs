/*
 * Represents one tab of a multi-action popup. The popup must call Init before Start runs,
 * otherwise Start destroys the tab; an initialised tab loads its icon from a bundle, and
 * SetTabActive switches its highlight colours.
 */
using System.Collections;
using Assets.Scripts.UI;
using Assets.Scripts.Business;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components.PopupComponents
{
    public class MultiActionPopupTabComponent : MonoBehaviour
    {
        public Button OnClickButton;
        public Image IconImage;
        public Image TabBackground;

        private bool _isInit = false;
        private MultiActionPopup _parent;

        public MultiActionTab TabData { get; private set; }

        public void Init(MultiActionTab multiActionTab, MultiActionPopup parent)
        {
            TabData = multiActionTab;
            _parent = parent;
            _isInit = true;
        }

        void Start()
        {
            // Destroy takes effect at frame end, so the method returns before LoadSprite would
            // read a null TabData.
            if (!_isInit) // not prepared
            {
                Destroy(gameObject);
                return;
            }

            StartCoroutine(LoadSprite());
        }

        /// <summary>
        /// Waits for the bundle callback; if no sprite comes back, the image keeps whatever sprite
        /// it already had.
        /// </summary>
        private IEnumerator LoadSprite()
        {
            Sprite s = null;
            yield return StartCoroutine(RenvetecBusiness.Instance.GetSpriteFromBundle(TabData.Icon, sprite =>
            {
                s = sprite;
            }));

            if (s != null)
                IconImage.sprite = s;
        }

        /// <summary>
        /// An active tab gets an almost opaque dark background and a white icon. An inactive tab
        /// gets a fully transparent background and a mid-grey icon.
        /// </summary>
        public void SetTabActive(bool isActive)
        {
            TabBackground.color = isActive ? new Color32(45, 45, 45, 250) : new Color32(0, 0, 0, 0);
            IconImage.color = isActive ? Color.white : new Color(0.5f, 0.5f, 0.5f, 1);
        }
    }
}
