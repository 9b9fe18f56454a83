/*
 * Popup in the account-creation flow. Start activates its content a few objects per frame.
 * CreateAccount sends the data in AccountInformation to the cloud client, and holding Up or Down
 * scrolls the text. On success the new user is passed to LogInParent, and both this popup and the
 * NewAccountParent object are destroyed. On failure the error code is stored in AccountInformation
 * and control returns to NewAccountParent.
 */
using System.Collections;
using Assets.Scripts.Business;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models;
using Renvetec.Api.Common;
using Renvetec.Api.Common.Results;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components
{
    public class ClufPopupComponent : MonoBehaviour
	{
	    public LogInComponent LogInParent;
        public NewAccountComponent NewAccountParent;
        public NewAccountInformation AccountInformation { get; set; }
	    public Transform ContentToLoad;
        public ScrollRect ScrollRect;

        private const float ScrollStep = 0.005f;

	    public void CreateAccount()
	    {
	        StartCoroutine(CreateCoroutine());
	    }

	    private IEnumerator Start()
	    {
	        if (ContentToLoad == null)
	            yield break;

	        var count = 0;
	        // Activates every Transform under ContentToLoad, including the container itself and
	        // inactive children, and waits for end of frame before every sixth one; for example,
	        // with 12 objects the waits come before the 6th and the 12th.
	        foreach (var clufContent in ContentToLoad.GetComponentsInChildren<Transform>(true))
	        {
	            count++;
	            if (count > 5)
	            {
	                yield return new WaitForEndOfFrame();
	                count = 0;
	            }
	            clufContent.gameObject.SetActive(true);
	        }
	    }
	
	    public IEnumerator CreateCoroutine()
	    {
	        RegisterResult create = null;
	        yield return StartCoroutine(RenvetecCloudClient.CreateAccount(AccountInformation.Email, AccountInformation.Password, AccountInformation.FirstName, AccountInformation.LastName, result => create = result));

            // If the callback never set a result, or set null, the call is treated as an EXCEPTION
            // error so the failure branch runs.
            if (create == null)
                create = new RegisterResult
                {
                    ErrorCode = ErrorCode.EXCEPTION
                };

	        if (create.ErrorCode == ErrorCode.NONE)
	        {
	            LogInParent.NewUser(AccountInformation.Email, AccountInformation.Password);
	            RootController.Instance.DisplayMessage(Assets.Scripts.Components.LocalizationComponent.TranslateText("Messages.NewAccount"), 3f, StatusMessageType.Info);
	            // Delete this gameObject, its job is finished.
	            Destroy(gameObject);

	            if (NewAccountParent != null)
	                Destroy(NewAccountParent.gameObject);
            }
	        else
	        {
	            RootController.Instance.DisplayMessage(string.Format(LocalizationComponent.TranslateText("Messages.NewAccountFailed"), create.ErrorCode), 5f, StatusMessageType.Error);
                AccountInformation.Error = create.ErrorCode;
                Back();
            }
        }

        /// <summary>
        /// Returns to the account form through NewAccountParent, which must be assigned here, and
        /// then removes the popup.
        /// </summary>
        public void Back()
        {
            NewAccountParent.BackFromCluf();
            Destroy(gameObject);
        }

        public void Update()
        {
            if (Input.GetButton("Down") && ScrollRect != null)
            {
                // Each frame a button is held moves the position by 0.005 of the full range,
                // clamped to 0..1 where 1 is the top, so the scroll speed depends on the frame
                // rate.
                ScrollRect.verticalNormalizedPosition = Mathf.Clamp(ScrollRect.verticalNormalizedPosition - ScrollStep, 0,1);
            }
            if (Input.GetButton("Up") && ScrollRect != null)
            {
                ScrollRect.verticalNormalizedPosition = Mathf.Clamp(ScrollRect.verticalNormalizedPosition + ScrollStep, 0,1);
            }
        }
	}
}
