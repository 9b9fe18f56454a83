// Root of the Notifications prefab: one status message that destroys itself after lifetime seconds.
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components.StatusMessage
{
    public class StatusMessageComponent : MonoBehaviour
    {
        /// <summary>Seconds left on screen; MessagesQueueService sets it right after instantiation.</summary>
        public float lifetime = 3;
        public Text Status;

        private void Update()
        {
            lifetime -= Time.deltaTime;
            if (lifetime <= 0)
            {
                Destroy(gameObject);
            }
        }
    }
}
