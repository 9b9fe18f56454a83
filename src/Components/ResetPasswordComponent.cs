/*
 * Password reset form shown in place of the login component. ResetPassword runs a coroutine that
 * sends the entered email through the cloud client and shows a sent or not-sent message for five
 * seconds. Leaving, whether through BackToAuth or any other destruction, reactivates Parent.
 */
using System.Collections;
using Assets.Scripts.Business;
using Assets.Scripts.Components.NavigationHelpers;
using Assets.Scripts.Controllers;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components
{
    public class ResetPasswordComponent : MonoBehaviour
    {
        public InputField Email;
        public LogInComponent Parent;

        public void Start()
        {
            Email.onValidateInput = InputFieldExtension.ValidateNoNewLine;
        }

        public void ResetPassword()
        {
            StartCoroutine(ResetPasswordCoroutine());
        }

        public IEnumerator ResetPasswordCoroutine()
        {
            // An empty email sends no request and shows no message.
            if (string.IsNullOrEmpty(Email.text))
                yield break;

            Renvetec.Api.Common.Results.ErrorCodeResult resetPasswordResult = null;
            yield return StartCoroutine(RenvetecCloudClient.ResetPassword(Email.text, (result) =>
            {
                resetPasswordResult = result;
            }));

            // Waits until the request coroutine has finished; the callback has assigned the result,
            // or none when the cloud was not reached, which counts as not sent.
            if (resetPasswordResult == null || resetPasswordResult.ErrorCode != Renvetec.Api.Common.ErrorCode.Ok)
            {
                RootController.Instance.DisplayMessage("SignIn.EmailNotSent", 5f, StatusMessageType.Error);
            }
            else
            {
                RootController.Instance.DisplayMessage("SignIn.EmailSent", 5f, StatusMessageType.Info);
            }
        }

        public void BackToAuth()
        {
            Parent.SetActive(true);
            Destroy(gameObject);
        }

        private void OnDestroy()
        {
            // Reactivating Parent here as well covers destruction by any path other than
            // BackToAuth.
            Parent.SetActive(true);
        }
    }
}
