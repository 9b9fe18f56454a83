/*
 * Popup that registers a manually entered host and its shared folder in the saved configuration.
 * OnPressOK checks the host field, then creates or updates the Credential keyed by the upper-cased
 * host text and saves the configuration. It then raises OnConfirm and destroys itself, while
 * Destroy raises OnCancel instead.
 */
using Assets.Scripts.Business;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Assets.Scripts.Components.FolderMobile
{
    class PopupFolderAdvancedAddDeviceComponent : MonoBehaviour
    {
        public Text title;
        public InputField Ip;
        public InputField SharedFolder;
        public Text ErrorText;
        public RectTransform popupRectTransform;
        public UnityEvent OnConfirm;
        public UnityEvent OnCancel;


        private float _width;
        private float _height;

        void Start()
        {
            // Example: a 400-pixel-wide screen gives 340, and a 1080-wide one gives 500. Width and
            // height are capped separately.
            _width = Screen.width < 500 ? Screen.width * 0.85f : 500;
            _height = Screen.height < 350 ? Screen.height * 0.85f : 350;

            popupRectTransform.sizeDelta = new Vector2(_width, _height);

            Ip.interactable = true;
            Ip.onValidateInput = InputFieldExtension.ValidateNoNewLine;
            SharedFolder.interactable = true;
            SharedFolder.onValidateInput = InputFieldExtension.ValidateNoNewLine;
        }


        /// <summary>
        /// Recomputed every frame so the popup follows changes in screen size or orientation.
        /// </summary>
        void Update()
        {
            _width = Screen.width < 500 ? Screen.width * 0.85f : 500;
            _height = Screen.height < 350 ? Screen.height * 0.85f : 350;
            popupRectTransform.sizeDelta = new Vector2(_width, _height);
        }

        public void OnPressOK()
        {
            // Whitespace-only input counts as empty. The error is shown and the popup stays open.
            if (string.IsNullOrEmpty(Ip.text.Trim()))
            {
                ErrorText.text = LocalizationComponent.TranslateText("PopupFolderAdvanced.ErrorAddDevice");
                ErrorText.gameObject.SetActive(true);
                return;
            }

            try
            {
                // The key is the upper-cased but untrimmed text, so "host" and "HOST" share one
                // credential while surrounding spaces make a different key.
                var credentials = RenvetecBusiness.Instance.Configuration.GetCredential(Ip.text.ToUpper());
                if (credentials != null)
                {
                    // An existing entry keeps its other fields; only the manual flag and the
                    // folder are overwritten.
                    credentials.IsHostNameManual = true;
                    credentials.SharedFolder = SharedFolder.text;

                }
                else
                {
                    var credential = new Credential {IsHostNameManual = true, SharedFolder = SharedFolder.text};
                    RenvetecBusiness.Instance.Configuration.AddCredentials(Ip.text.ToUpper(), credential);
                }
                RenvetecBusiness.Instance.SaveConfiguration();
            }
            catch
            {
                // Any exception from the lookup, the add or the save shows the same message and
                // keeps the popup open without raising OnConfirm.
                ErrorText.text = LocalizationComponent.TranslateText("PopupFolderAdvanced.ErrorAddDevice");
                ErrorText.gameObject.SetActive(true);
                return;
            }
            OnConfirm?.Invoke();
            Destroy(gameObject);
        }

        public void OnChangeValueinputField()
        {
            // Restores the host text to white whenever the field changes.
            Ip.textComponent.color = Color.white;
        }


        public void Destroy()
        {
            OnCancel?.Invoke();
            Destroy(gameObject);
        }
    }
}
