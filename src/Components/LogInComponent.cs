/*
 * Drives a login popup made of two input fields, an error label, and buttons to log in, create an
 * account, reset a password or go back. API error codes and timeout types map to localization
 * codes, which SetErrorMessage translates into the label, or it hides the label when there is no
 * error. Account creation and password reset load a view from an asset bundle, give it this
 * component as parent, and hide the popup. SetActive(true) later shows the popup again and returns
 * focus to its view.
 */
using System.Collections;
using Assets.Scripts.Business.Enum;
using Assets.Scripts.Components.NavigationHelpers;
using Assets.Scripts.Controllers;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using InputField = UnityEngine.UI.InputField;
using Text = UnityEngine.UI.Text;

namespace Assets.Scripts.Components
{
    public class LogInComponent : MonoBehaviour
    {
        public InputField Email;
        public InputField Password;
        public UnityEvent OnLogin;
        public GameObject LoginPopup;

        public Text ErrorCodeMessage;

        public void Start()
        {
            // Both fields validate each typed character through ValidateNoNewLine. This is
            // assigned in Start, so it applies only from then on.
            Email.onValidateInput = InputFieldExtension.ValidateNoNewLine;
            Password.onValidateInput = InputFieldExtension.ValidateNoNewLine;
        }

        public void SetErrorMessage(Renvetec.Api.Common.ErrorCode errorCode)
        {
            // NoError hides the label, the three listed codes get their own messages, and any
            // other code falls back to LogInPopup.Failed.
            switch (errorCode)
            {
                case Renvetec.Api.Common.ErrorCode.NoError:
                    SetErrorMessage((string)null);
                    break;
                case Renvetec.Api.Common.ErrorCode.MissingParameter:
                    SetErrorMessage("LogInPopup.MissingParameter");
                    break;
                case Renvetec.Api.Common.ErrorCode.BadApiKey:
                    SetErrorMessage("LogInPopup.BadApiKey");
                    break;
                case Renvetec.Api.Common.ErrorCode.BadCredentials:
                    SetErrorMessage("LogInPopup.BadCredentials");
                    break;
                default:
                    SetErrorMessage("LogInPopup.Failed");
                    break;
            }
        }

        public void SetErrorMessage(TimeoutTypes timeoutType)
        {          
            switch(timeoutType)
            {
                case TimeoutTypes.CloudDown:
                    SetErrorMessage("LogInPopup.CloudDown");
                    break;
                // NoInternet and any unlisted timeout type share the no-internet message.
                case TimeoutTypes.NoInternet:
                default:
                        SetErrorMessage("LogInPopup.NoInternet");
                    break;
            }
        }

        private void SetErrorMessage(string uid)
        {
            // A null or empty uid hides the label instead of showing empty text.
            if (!string.IsNullOrEmpty(uid))
            {
                ErrorCodeMessage.text = LocalizationComponent.TranslateText(uid);
                ErrorCodeMessage.gameObject.SetActive(true);
            }
            else
            {
                ErrorCodeMessage.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// OnLogin listeners run before this object is destroyed, so they must read Email and
        /// Password during the call.
        /// </summary>
        public void LogIn()
        {
            if(OnLogin != null)
                OnLogin.Invoke();
            Destroy(gameObject);
        }

        public void CreateAccount()
        {
            StartCoroutine(ShowCreateAccountWindowCoroutine());
        }

        /// <summary>
        /// Waits for the prefab to load. A null result leaves the login popup visible and
        /// unchanged.
        /// </summary>
        private IEnumerator ShowCreateAccountWindowCoroutine()
        {
            NewAccountComponent newAccountComponent = null;

            yield return StartCoroutine(Prefabs.Instance.InstanciateAssetBundleView<NewAccountComponent>("ContextualViews/prefabs/accountmanaging/NewAccount", RootController.Instance.CurrentApplication.Canvas, (result) => { newAccountComponent = result; }));
            if (newAccountComponent == null)
                yield break;

            // The popup is only hidden, not destroyed, so the new view can reach it through Parent
            // and show it again.
            newAccountComponent.Parent = this;

            SetActive(false);
        }

        public void RemovePassword()
        {
            StartCoroutine(ShowRemovePasswordCoroutine());
        }

        private IEnumerator ShowRemovePasswordCoroutine()
        {
            ResetPasswordComponent resetPasswordComponent = null;

            yield return StartCoroutine(Prefabs.Instance.InstanciateAssetBundleView<ResetPasswordComponent>("ContextualViews/prefabs/accountmanaging/ResetPasswordPopup", RootController.Instance.CurrentApplication.Canvas, (result) => { resetPasswordComponent = result; }));
            if (resetPasswordComponent == null)
                yield break;

            resetPasswordComponent.Parent = this;

            SetActive(false);
        }

        /// <summary>
        /// Showing the popup also returns navigation focus to this view, which needs a
        /// ViewComponent on the same object.
        /// </summary>
        public void SetActive(bool value)
        {
            LoginPopup.SetActive(value);
            if (value)
            {
                GetComponent<ViewComponent>().FocusIn();
            }
        }

        /// <summary>
        /// Fills the fields with the new account's credentials and then logs in, which destroys
        /// this object.
        /// </summary>
        public void NewUser(string email, string password)
        {
            Email.text = email;
			Password.text = password;
            LogIn();
        }

        public void Back()
        {
            // Back delegates to the view's cancel action, if one is set.
            var viewComponent = GetComponent<ViewComponent>();
            if (viewComponent.OnCancel != null)
                viewComponent.OnCancel.Invoke();
        }
    }
}
