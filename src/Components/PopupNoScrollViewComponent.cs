/*
 * Sizes a popup to Width×Height, or to 85% of the screen on an axis where the screen is smaller
 * than the fixed 500×350 thresholds, and repeats this every frame while AutoResize is on.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace Assets.Scripts.Components
{
    public class PopupNoScrollViewComponent : MonoBehaviour
    {
        public GameObject Content;
        public Text title;
        public RectTransform popupRectTransform;
        public float Width = 500f;
        public float Height = 350f;
        public bool AutoResize = true;
        public UnityEvent onDestroy;

        private float _width;
        private float _height;

        void Start()
        {
            // The thresholds are the literals 500 and 350, not the Width and Height fields; for
            // example a 400-pixel-wide screen gives 340.
            _width = Screen.width < 500f ? Screen.width * 0.85f : Width;
            _height = Screen.height < 350f ? Screen.height * 0.85f : Height;

            popupRectTransform.sizeDelta = new Vector2(_width, _height);
        }

        void Update()
        {
            if (AutoResize)
            {
                _width = Screen.width < 500f ? Screen.width * 0.85f : Width;
                _height = Screen.height < 350f ? Screen.height * 0.85f : Height;

                popupRectTransform.sizeDelta = new Vector2(_width, _height);
            }
        }

        /// <summary>
        /// Public wrapper so UI events can close the popup; onDestroy listeners fire when Unity
        /// destroys it.
        /// </summary>
        public void Destroy()
        {
            Destroy(gameObject);
        }

        void OnDestroy()
        {
            if (onDestroy != null)
                onDestroy.Invoke();
        }
    }
}
