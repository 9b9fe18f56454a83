/*
 * Login popup that collects a user name and password for a network share. The caller may prefill
 * the fields through InitTextField. OnValidatePress copies both texts into UserResult and
 * PasswordResult before raising OnConfirm, so listeners can read them before Unity destroys the
 * object at the end of the frame. Destroy raises OnCancel instead, and sizing uses the same rule
 * as the other folder popups: 85% of the screen below 500×350, otherwise a fixed 500×350.
 */
using Assets.Scripts.Business;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Assets.Scripts.Components.FolderMobile
{
    class PopupFolderAdvancedSmbNfsComponent : MonoBehaviour
    {
        public Text title;
        public InputField Login;
        public InputField Password;
        public Text ErrorText;
        public RectTransform popupRectTransform;
        public UnityEvent OnConfirm;
        public UnityEvent OnCancel;
        public Button ButtonOk;


        /// <summary>
        /// Held for callers; nothing in this class reads it.
        /// </summary>
        public string Path { get; set; }
        public string UserResult { get; set; }
        public string PasswordResult { get; set; }

        private float _width;
        private float _height;

        void Start()
        {
            _width = Screen.width < 500 ? Screen.width * 0.85f : 500;
            _height = Screen.height < 350 ? Screen.height * 0.85f : 350;

            popupRectTransform.sizeDelta = new Vector2(_width, _height);

            Login.interactable = true;
            Password.interactable = true;

            Login.onValidateInput = InputFieldExtension.ValidateNoNewLine;
            Password.onValidateInput = InputFieldExtension.ValidateNoNewLine;
        }

        public void InitTextField(string user, string password)
        {
            // Null arguments become empty strings.
            Login.text = user?? string.Empty;
            Password.text = password?? string.Empty;
            // With a prefilled user, focus goes to the OK button so the user can confirm at once.
            // This needs a ViewComponent on the same GameObject.
            if (!string.IsNullOrEmpty(Login.text))
            {
                GetComponent<NavigationHelpers.ViewComponent>().SelectedElement = ButtonOk.gameObject;
            }
        }

        void Update()
        {
            _width = Screen.width < 500 ? Screen.width * 0.85f : 500;
            _height = Screen.height < 350 ? Screen.height * 0.85f : 350;
                popupRectTransform.sizeDelta = new Vector2(_width, _height);
        }

        public void OnValidatePress()
        {

            // Assigned before OnConfirm so listeners see the entered values.
            UserResult = Login.text;
            PasswordResult = Password.text;
            OnConfirm?.Invoke();
            Destroy(gameObject);
        }

        public void OnChangeValueinputField()
        {
            Login.textComponent.color = Color.white;
            Password.textComponent.color = Color.white;
        }


        public void Destroy()
        {
            OnCancel?.Invoke();
            Destroy(gameObject);
        }

    }
}
