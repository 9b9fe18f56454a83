// The status line of the auth view: Show writes a message in its Text child, Clear empties it, Hide hides it.
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components
{
    public class StatusManager : MonoBehaviour
    {
        /// <summary>The Text that shows the status; the first Text child when not set.</summary>
        public Text Status;

        private Text Text => Status != null ? Status : (Status = GetComponentInChildren<Text>(true));

        public void Show(string message)
        {
            Text.text = message;
            Text.gameObject.SetActive(true);
        }

        public void Clear()
        {
            Text.text = string.Empty;
        }

        public void Hide()
        {
            Text.gameObject.SetActive(false);
        }
    }
}
