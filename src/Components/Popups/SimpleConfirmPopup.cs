/*
 * Yes/no confirmation popup. Refresh rebuilds both buttons so each runs its optional callback and
 * then destroys the popup, and WaitForClose lets a coroutine wait for that destruction. Callers
 * set OnYes and OnNo before Start, or call Refresh again after changing them.
 */
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Components.Popups
{
    public class SimpleConfirmPopup : MonoBehaviour
    {
        public Text Title;
        public Text Disclaimer;

        public Button YesButton;

        public Button NoButton;

        public UnityAction OnYes;
        public UnityAction OnNo;

        private bool _isDisposed;

        private void Start()
        {
            Refresh();
        }

        public void Refresh()
        {
            // Replacing the event drops listeners from any earlier Refresh, so repeated calls
            // never double the callbacks. The callback is added before DestroyThis so it runs
            // first.
            YesButton.onClick = new Button.ButtonClickedEvent();
            if (OnYes != null)
            {
                YesButton.onClick.AddListener(OnYes);
            }
            YesButton.onClick.AddListener(DestroyThis);

            NoButton.onClick = new Button.ButtonClickedEvent();
            if (OnNo != null)
            {
                NoButton.onClick.AddListener(OnNo);
            }
            NoButton.onClick.AddListener(DestroyThis);

            // The No button holds the initial selection.
            GetComponent<NavigationHelpers.ViewComponent>().SelectedElement = NoButton.gameObject;
        }

            public void DestroyThis()
            {
            Destroy(gameObject);
            }

        private void OnDestroy()
        {
            _isDisposed = true;
        }

        private void Update()
        {
            
        }

        /// <summary>
        /// Yields one frame at a time until OnDestroy sets the flag.
        /// </summary>
        public IEnumerator WaitForClose()
        {
            while (!_isDisposed)
                yield return null;
        }
    }
}
