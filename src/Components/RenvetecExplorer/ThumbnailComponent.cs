/*
 * Shows a sprite in Picture, sets the AspectRatioFitter to the texture's width-to-height ratio,
 * and makes the canvas group fully opaque.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Controllers;
using Assets.Scripts.Components.Popups;
using Assets.Scripts.Models.Popups;
using Assets.Scripts.Components.Elements;

namespace Assets.Scripts.Components.RenvetecExplorer
{
    public class ThumbnailComponent : MonoBehaviour {

        #region Public variables & properties

        public AspectRatioFitter AspectRatioFitter;
        public Image Picture;
        public CanvasGroup MyCanvasGroup;

        #endregion

        #region Public methods

        public void SetPicture(Sprite sprite)
        {
            // A null sprite leaves the picture, ratio and alpha exactly as they were.
            if(sprite == null) { return; }
            // The cast avoids integer division; e.g. 1920/1080 gives about 1.78 rather than 1.
            AspectRatioFitter.aspectRatio = (float)sprite.texture.width / sprite.texture.height;
            Picture.sprite = sprite;
            MyCanvasGroup.alpha = 1F;
        }

        #endregion
    }
}
