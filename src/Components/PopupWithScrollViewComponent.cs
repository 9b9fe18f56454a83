/*
 * Popup shell that hides its close button unless the attached ViewComponent has DestroyOnFocusOut
 * set. Every frame it checks whether the content is taller than the container. It raises onDestroy
 * whenever the object is destroyed, whether through the public Destroy method or any other path.
 */
using Assets.Scripts.Components.NavigationHelpers;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Assets.Scripts.Components
{
    public class PopupWithScrollViewComponent : MonoBehaviour
    {
        public GameObject Content;
        public Text title;
        public UnityEvent onDestroy;
        public RectTransform Container;
        public Scrollbar Scrollbar;
        public GameObject CloseButton;

        private bool _enableScrollbar;

        private void Start()
        {
            if (!GetComponent<ViewComponent>().DestroyOnFocusOut)
                CloseButton.SetActive(false);
        }

        private void Update()
        {
            CheckDimensionsChanges();
        }

        private void CheckDimensionsChanges()
        {
            if(Container != null)
            {
                // True when the content is taller than the container; for example, a 400-high
                // container with 650-high content gives true. The check is skipped while Container
                // is unassigned.
                _enableScrollbar = Container.rect.height < Content.GetComponent<RectTransform>().rect.height;
            }
        }

        public void Destroy()
        {
            Destroy(gameObject);
        }

        private void OnDestroy()
        {
            if (onDestroy != null)
            {
                onDestroy.Invoke();
            }
        }
    }
}
