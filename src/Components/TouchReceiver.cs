// Receives the touch phases that TouchController sends to it; the touch raycast hits its child tagged "Collider".
using System;
using Assets.Scripts.Controllers;
using Assets.Scripts.Components.NavigationHelpers;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components
{
    public class TouchReceiver : MonoBehaviour
    {
        /// <summary>TouchController notifies no receiver behind this one.</summary>
        public bool StopRaycast;
        /// <summary>Touches arrive only while this view has the focus; without a view, always.</summary>
        public ViewComponent ParentView;

        public Action<Touch> OnFingerOut;
        public Action<Touch> OnTouchBegin;
        public Action<Touch> OnTouchStationary;
        public Action<Touch> OnTouchMove;
        public Action<Touch> OnTouchEnd;
        public Action<Touch> OnTouchCancelled;

        /// <summary>Adds a transparent, full-size child tagged "Collider" behind the others, unless one exists.</summary>
        public void Init()
        {
            foreach (Transform child in transform)
            {
                if (child.gameObject.tag == "Collider")
                {
                    return;
                }
            }
            var collider = new GameObject("Collider") { tag = "Collider" };
            collider.AddComponent<Image>().color = new Color(0, 0, 0, 0);
            var rect = (RectTransform)collider.transform;
            rect.SetParent(transform, false);
            rect.SetAsFirstSibling();
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.one;
            rect.sizeDelta = Vector2.zero;
            rect.anchoredPosition = Vector2.zero;
        }

        public bool HasFocus()
        {
            return ParentView == null || NavigationController.Instance == null || NavigationController.Instance.HasFocus(ParentView);
        }
    }
}
