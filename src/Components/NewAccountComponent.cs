/*
 * Handles the sign-up form. On request it checks the input fields in a fixed order and, if all
 * pass, loads the CLUF popup view and hands it the entered data and both parent components. Errors
 * are shown as translated status messages whose key is built from an enum value's name. InitFields
 * refills the form from a NewAccountInformation. Back returns to the login view, and BackFromCluf
 * refocuses this form on its register button.
 */
using Assets.Scripts.Components.NavigationHelpers;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Renvetec.Api.Common;
using Button = UnityEngine.UI.Button;

namespace Assets.Scripts.Components
{
    public class NewAccountComponent : MonoBehaviour
    {
        public InputField Email;
        public InputField Password;
        public InputField RPassword;

        public InputField FirstName;
        public InputField LastName;

        /// <summary>
        /// Login view that Back reactivates. It is also passed to the CLUF popup as LogInParent.
        /// </summary>
        public LogInComponent Parent;

        public GameObject RegisterPart;
        public GameObject ClufPart;

        public Button RegisterButton;

        /// <summary>
        /// Built anew on each run of GoToClufCoroutine that gets a popup, and handed to that popup.
        /// </summary>
        private NewAccountInformation _accountInformation;

        /// <summary>
        /// Called when this instance is loaded
        /// </summary>
        public void Start()
        {
            // The same onValidateInput callback goes on all five fields. Unity calls it for each
            // typed character and inserts the character it returns.
            Email.onValidateInput = InputFieldExtension.ValidateNoNewLine;
            Password.onValidateInput = InputFieldExtension.ValidateNoNewLine;
            RPassword.onValidateInput = InputFieldExtension.ValidateNoNewLine;
            FirstName.onValidateInput = InputFieldExtension.ValidateNoNewLine;
            LastName.onValidateInput = InputFieldExtension.ValidateNoNewLine;
        }

        /// <summary>
        /// Go and display the CLUF
        /// </summary>
        public void GoClufPart()
        {
            // Check entries
            if (!UserEntryFine())
            {
                // Nothing is loaded when a check fails, because UserEntryFine has already shown
                // the message.
                return;
            }

            StartCoroutine(GoToClufCoroutine());
        }

        /// <summary>
        /// Go to the CLUF part
        /// </summary>
        /// <returns></returns>
        public IEnumerator GoToClufCoroutine()
        {
            // Create a popup to show the CLUF
            ClufPopupComponent clufPopup = null;
            // Waits until the asset-bundle view is instantiated under the controller's canvas. The
            // result reaches this coroutine only through the callback writing the local.
            yield return StartCoroutine(
                Prefabs.Instance.InstanciateAssetBundleView<ClufPopupComponent>(
                   "ContextualViews/prefabs/accountmanaging/ClufView",
                   RenvetecMusicController.Instance.Canvas,
                   (ClufPopupComponent result) =>
                   {
                       clufPopup = result;
                   }));

            // A failed load leaves clufPopup null, so no account data is built or passed on.
            if (clufPopup == null)
            {
                yield break;
            }

            // Create the account information
            _accountInformation = new NewAccountInformation()
            {
                Email = Email.text,
                FirstName = FirstName.text,
                LastName = LastName.text,
                Password = Password.text,
                Error = ErrorCode.Success
            };

            // Show
            clufPopup.AccountInformation = _accountInformation;
            // The popup gets the data plus both parent components. No repeated password is stored,
            // since it had to equal Password to pass the checks.
            clufPopup.LogInParent = Parent;
            clufPopup.NewAccountParent = this;
        }

        /// <summary>
        /// Init fields with arguments if set
        /// </summary>
        /// <param name="accountInformation"></param>
        public void InitFields(NewAccountInformation accountInformation)
        {
            // Each field is null-checked on its own, so a form missing some fields is still partly
            // filled; accountInformation itself must not be null.
            if (Email != null)
            {
                Email.text = accountInformation.Email;
            }
            if (FirstName != null)
            {
                FirstName.text = accountInformation.FirstName;
            }
            if (LastName != null)
            {
                LastName.text = accountInformation.LastName;
            }
            if (Password != null)
            {
                Password.text = accountInformation.Password;
            }
            if (RPassword != null)
            {
                // The confirmation field gets the same password, so a refilled form passes the
                // mismatch check.
                RPassword.text = accountInformation.Password;
            }

            // Display error
            if (accountInformation.Error != ErrorCode.Success)
            {
                // The key is "ErrorCode." followed by the enum value's name, and it is translated
                // before display as an error message.
                RootController.Instance.DisplayMessage(LocalizationComponent.TranslateText(String.Format("ErrorCode.{0}", accountInformation.Error)),
                    5,
                    StatusMessageType.Error);
            }
        }

        /// <summary>
        /// Check user entry
        /// </summary>
        /// <returns></returns>
        private bool UserEntryFine()
        {
            // Email
            String email = Email.text;
            // Checks run in a fixed order and stop at the first failure, so only one message is
            // shown per attempt.
            if (string.IsNullOrEmpty(email))
            {
                DisplayErroMessage(AccountCreationError.EmailEmpty);
                return false;
            }

            // Check email validity
            if (!Regex.IsMatch(email, "^[A-Za-z0-9](([_\\.\\-]?[a-zA-Z0-9])*)@([A-Za-z0-9])(([\\.\\-??]?[a-zA-Z0-9])*)\\.([A-Za-z]{2,})$"))
            {
                // The local part must start with a letter or digit and may contain a single _, .
                // or - between letters or digits. After the @ comes a similar domain, ending in a
                // dot and at least two letters. A doubled separator or a one-letter ending fails.
                DisplayErroMessage(AccountCreationError.EmailWrongFormat);
                return false;
            }

            // First name 
            String firstName = FirstName.text;
            if (string.IsNullOrEmpty(firstName))
            {
                DisplayErroMessage(AccountCreationError.FirstNameEmpty);
                return false;
            }
            // Names must be 2 to 50 characters inclusive: "Al" passes, "A" gives FirstNameTooShort
            // and 51 characters give FirstNameTooLong.
            if (firstName.Length < 2)
            {
                DisplayErroMessage(AccountCreationError.FirstNameTooShort);
                return false;
            }
            if (firstName.Length > 50)
            {
                DisplayErroMessage(AccountCreationError.FirstNameTooLong);
                return false;
            }

            // Last name
            String lastName = LastName.text;
            if (string.IsNullOrEmpty(lastName))
            {
                DisplayErroMessage(AccountCreationError.LastNameEmpty);
                return false;
            }
            // Same 2 to 50 character limits as the first name.
            if (lastName.Length < 2)
            {
                DisplayErroMessage(AccountCreationError.LastNameTooShort);
                return false;
            }
            if (lastName.Length > 50)
            {
                DisplayErroMessage(AccountCreationError.LastNameTooLong);
                return false;
            }

            // Password
            String password = Password.text;
            if (string.IsNullOrEmpty(password))
            {
                DisplayErroMessage(AccountCreationError.PasswordEmpty);
                return false;
            }
            // Only a minimum of 6 characters is enforced: "abc12" fails and "abc123" passes, with
            // no upper limit.
            if (password.Length < 6)
            {
                DisplayErroMessage(AccountCreationError.PasswordTooShort);
                return false;
            }
            String rPassword = RPassword.text;
            // string.Equals compares ordinally and case-sensitively, so "Secret1" and "secret1"
            // count as a mismatch.
            if (!password.Equals(rPassword))
            {
                DisplayErroMessage(AccountCreationError.PasswordMismatch);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Display an error message
        /// </summary>
        /// <param name="error"></param>
        private void DisplayErroMessage(AccountCreationError error)
        {
            // The key is "AccountCreationError." followed by the enum name, such as
            // AccountCreationError.EmailEmpty, translated before display.
            RootController.Instance.DisplayMessage(LocalizationComponent.TranslateText(String.Format("AccountCreationError.{0}", error)),
                5,
                StatusMessageType.Error);
        }

        /// <summary>
        /// Back to the previous step
        /// </summary>
        public void Back()
        {
            if (Parent != null)
            {
                // Parent is reactivated before this object is destroyed. With no Parent, the form
                // just disappears.
                Parent.SetActive(true);
            }

            Destroy(this.gameObject);
        }

        /// <summary>
        /// Back from the cluf
        /// </summary>
        public void BackFromCluf()
        {
            // Refocuses this form's view and then selects the register button. A ViewComponent
            // must be on this object, or GetComponent returns null and the call throws.
            this.GetComponent<ViewComponent>().FocusIn();
            this.RegisterButton.Select();
        }
    }
}
