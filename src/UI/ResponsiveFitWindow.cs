/*
 * Fits a panel to small or crowded screens. Start runs as a coroutine: it lets any
 * ContentSizeFitter size the panel for one frame and then removes it so the size stays put, adds
 * extra padding on iPhone X, and calls Refresh. Each frame, Update passes control to
 * RefreshIfDeviceChanged from the base class.
 */
using System.Collections;
using Assets.Scripts.Components.CanvasScalers;
using Assets.Scripts.Helpers.ScreenHelpers;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    public class ResponsiveFitWindow : ResponsiveBase
    {
        public RectTransform SelectionPanel { get; set; }

        private IEnumerator Start()
        {
            SelectionPanel = GetComponent<RectTransform>();

            var sizeFitter = GetComponent<ContentSizeFitter>();
            if (sizeFitter != null)
            {
                //force evaluation of size
                yield return null;
                Destroy(sizeFitter);
            }

            if (ScreenHelper.IsIPhoneX())
            {
                var layoutGroup = GetComponent<HorizontalOrVerticalLayoutGroup>();
                if (layoutGroup != null)
                {
                    layoutGroup.padding.bottom = 20;
                    layoutGroup.padding.top = 50;
                }
            }

            Refresh();
        }

        private void Update()
        {
            RefreshIfDeviceChanged();
        }

        public override void Refresh()
        {
            // Refresh can be called before Start has set SelectionPanel, and then it does nothing.
            if (SelectionPanel == null)
            {
                return;
            }

            // The screen's pixels are compared in canvas units, as the panel's size is.
            if (ScreenHelper.CurrentDevice.Diagonal < 9.1  ||
                (Screen.width / ScreenDensityCanvasScaler.CanvasZoomFactor < SelectionPanel.sizeDelta.x || Screen.height / ScreenDensityCanvasScaler.CanvasZoomFactor < SelectionPanel.sizeDelta.y) ) // Computed height is bigger than screen size  OR device size is less than 9.1 inches
            {
                // Example: a 1080x1920 screen with a zoom factor of 2 gives 540x960 canvas units,
                // so a panel 600 units wide is resized to exactly 540x960.
                SelectionPanel.sizeDelta = new Vector2(Screen.width, Screen.height) / ScreenDensityCanvasScaler.CanvasZoomFactor;
            }
        }
    }
}
