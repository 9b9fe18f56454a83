/*
 * Queues status messages and shows them one at a time on Canvas. DisplayMessage only enqueues.
 * Update dequeues at most one message per frame, and only once the previous message's lifetime has
 * passed. It then instantiates the notification prefab with the message's text, colour and
 * lifetime.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Components.StatusMessage;
using Assets.Scripts.Helpers;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class MessagesQueueService : MonoBehaviour
    {
        private class StatusMessage
        {
            #region Properties

            public string Message { get; set; }
            public float Lifetime { get; set; }
            public StatusMessageType Type { get; set; }

            #endregion Properties
        }

        private readonly Queue<StatusMessage> _messageQueue = new Queue<StatusMessage>();

        private double _nextMessageTime;
        public GameObject Canvas;

        public void DisplayMessage(string message, float lifetime, StatusMessageType type)
        {
            var newStatusMessage = new StatusMessage { Message = message, Lifetime = lifetime, Type = type };
            _messageQueue.Enqueue(newStatusMessage);
        }

        private IEnumerator ShowMessageCoroutine(StatusMessage message)
        {
            var statusMessageComponent = GUIHelper.Instanciate<StatusMessageComponent>(Prefabs.Instance.Notifications, Canvas);

            var color = Color.black;
            // Info and any type not listed here keep black; Error and Admin get their own colours.
            switch (message.Type)
            {
                case StatusMessageType.Info:
                    color = Color.black;
                    break;
                case StatusMessageType.Error:
                    color = new Color(0.9215686f, 0.5058824f, 0.1098039f);
                    break;
                case StatusMessageType.Admin:
                    color = new Color(0.5f, 0, 0);
                    break;
            }

            statusMessageComponent.lifetime = message.Lifetime;
            statusMessageComponent.Status.color = color;
            statusMessageComponent.Status.text = message.Message;
            // The coroutine does all its work before its first yield, so the notification is fully
            // set up within the StartCoroutine call in Update.
            yield break;
        }

        private void Update()
        {
            if (_messageQueue.Count > 0 && Time.time > _nextMessageTime)
            {
                var message = _messageQueue.Dequeue();
                StartCoroutine(ShowMessageCoroutine(message));
                // Spacing follows the shown message's lifetime. With A (4 s) and B (2 s) queued at
                // time 0, A shows on the next frame and B on the first frame after time 4.
                _nextMessageTime = Time.time + message.Lifetime;
            }
        }
    }
}
