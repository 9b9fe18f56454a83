/*
 * Popup that offers a choice between local storage and a network share. The choice is stored in
 * FolderShareType, OnConfirm is raised, and the popup destroys itself, while Destroy closes it
 * without raising any event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Assets.Scripts.Components.FolderMobile
{
    class PopupFolderInternalOrNetwork : MonoBehaviour
    {
        public Text title;
        public UnityEvent OnConfirm;
        /// <summary>
        /// Decides what the network button yields: SmbShare when true, SmbShareViaUnity otherwise.
        /// </summary>
        public bool IsFromGtk { get; set; }
        public RectTransform popupRectTransform;
        public FolderShareType FolderShareType;


        private float _width;
        private float _height;

        void Start()
        {
            _width = Screen.width < 500 ? Screen.width * 0.85f : 500;
            _height = Screen.height < 350 ? Screen.height * 0.85f : 350;

            popupRectTransform.sizeDelta = new Vector2(_width, _height);
        }


        void Update()
        {
            _width = Screen.width < 500 ? Screen.width * 0.85f : 500;
            _height = Screen.height < 350 ? Screen.height * 0.85f : 350;
            popupRectTransform.sizeDelta = new Vector2(_width, _height);
        }

        public void OnInternalPress()
        {
            FolderShareType = FolderShareType.LocalStorage;
            // FolderShareType is set before OnConfirm so listeners read the chosen value.
            OnConfirm?.Invoke();
            Destroy(gameObject);
        }

        public void OnExternalPress()
        {
            FolderShareType = IsFromGtk ? FolderShareType.SmbShare : FolderShareType.SmbShareViaUnity;
            OnConfirm?.Invoke();
            Destroy(gameObject);
        }

        public void Destroy()
        {
            Destroy(gameObject);
        }

    }
}
