/*
 * Holds references to a canvas, its GraphicRaycaster and RectTransform, plus an index and state
 * flags for one wrapped UI element.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Prototype
{
    public class CanvasWrapperComponent : MonoBehaviour
    {
        public Canvas Canvas;
        public GraphicRaycaster GraphicRaycaster;
        public RectTransform RectTransform;

        public int Index;

        public GameObject WrappedUiElement { get; set; }
        public bool IsActive { get; set; }
        public bool HasFocus { get; set; }
        
        void Start()
        {
            // GraphicRaycaster must be assigned in the Inspector, or Start throws
            // NullReferenceException.
            GraphicRaycaster.enabled = true;
        }

        void Update()
        {
        }
    }
}
