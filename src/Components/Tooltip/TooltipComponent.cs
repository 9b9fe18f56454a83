using Assets.Scripts.Controllers;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components.Tooltip
{
    /// <summary>
    /// One shown tooltip (Tooltip prefab): the text "Tooltips.&lt;id&gt;" placed beside its target.
    /// A click on its Button closes it.
    /// </summary>
    public class TooltipComponent : MonoBehaviour
    {
        public Text Text;

        public Tooltips TooltipId { get; private set; }

        /// <summary>
        /// Expects to be a child of target, both with centred anchors and pivots.
        /// </summary>
        public void Init(Tooltips tooltipId, GameObject target, TooltipPosition position)
        {
            TooltipId = tooltipId;
            if (Text != null)
            {
                Text.text = LocalizationComponent.TranslateText("Tooltips." + tooltipId);
            }

            var rect = transform as RectTransform;
            var targetRect = target.transform as RectTransform;
            if (rect != null && targetRect != null)
            {
                // The two centres sit half of both sizes apart, on the given side.
                var gap = (targetRect.rect.size + rect.rect.size) / 2;
                switch (position)
                {
                    case TooltipPosition.UP:
                        rect.anchoredPosition = new Vector2(0, gap.y);
                        break;
                    case TooltipPosition.DOWN:
                        rect.anchoredPosition = new Vector2(0, -gap.y);
                        break;
                    case TooltipPosition.LEFT:
                        rect.anchoredPosition = new Vector2(-gap.x, 0);
                        break;
                    default:
                        rect.anchoredPosition = new Vector2(gap.x, 0);
                        break;
                }
            }

            var button = GetComponent<Button>();
            if (button != null)
            {
                button.onClick.AddListener(Close);
            }
        }

        public void Close()
        {
            Destroy(gameObject);
        }
    }
}
