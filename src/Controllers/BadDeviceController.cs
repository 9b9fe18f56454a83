/*
 * Shows a bad-device screen on the canvas and turns Cancel into a two-step exit. The first press
 * shows an error status message, and a later press while a status message is still on the current
 * application's canvas calls OnExit.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Components.StatusMessage;
using Assets.Scripts.Helpers;
using Assets.Scripts.Components;


namespace Assets.Scripts.Controllers
{
    public class BadDeviceController : AbstractApplicationController
    {
        public GameObject BadDevicePrefab;
        private float lifetime = 4.0f;
        private bool FirstCancel;


        void Start()
        {
            BadDeviceComponent comp = GUIHelper.Instanciate(BadDevicePrefab, Canvas).GetComponentInChildren<BadDeviceComponent>();
            comp.Devicename = "Renvetec Player 4K";
            setCanvasRaycasterActive(RootController.Instance.IsMouseEnabled);
            OnExit = QuitApp;
        }

        void Update()
        {
            if (Input.GetButtonDown("Cancel")
                    && OnExit != null)
            {
                // lifetime only counts down by one frame's deltaTime on each Cancel press, not
                // every frame. Once it reaches zero, the next press clears FirstCancel, so that
                // press shows the message again instead of exiting.
                if (lifetime > 0)
                    lifetime -= Time.deltaTime;
                else if (FirstCancel)
                    FirstCancel = false;
                if (FirstCancel && RootController.Instance.CurrentApplication.Canvas.GetComponentInChildren<StatusMessageComponent>() != null)
                    OnExit();
                else
                {
                    FirstCancel = true;
                    RootController.Instance.DisplayMessage(LocalizationComponent.TranslateText("Messages.ExitRenvetecMusic"), 4.0f, StatusMessageType.Error);
                    lifetime = 4.0f;
                }
            }

        }

        public override void setCanvasRaycasterActive(bool enable)
        {
            GraphicRaycaster graphicRaycaster = Canvas.GetComponent<GraphicRaycaster>();
            graphicRaycaster.enabled = enable;
        }
    }
}
