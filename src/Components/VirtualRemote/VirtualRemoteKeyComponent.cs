using Assets.Scripts.Business;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components.VirtualRemote
{
    /// <summary>
    /// One key of the on-screen remote: a click of its Button sends Command to the selected
    /// player's remoteCmd service.
    /// </summary>
    public class VirtualRemoteKeyComponent : MonoBehaviour
    {
        /// <summary>The remoteCmd command name, sent as it is.</summary>
        public string Command;
        public int Timeout = 5;

        private void Start()
        {
            var button = GetComponent<Button>();
            if (button != null)
            {
                button.onClick.AddListener(Press);
            }
        }

        public void Press()
        {
            if (RenvetecHttpClient.selectedPlayer == null || string.IsNullOrEmpty(Command))
            {
                return;
            }
            RenvetecRemoteControlClient.Target = RenvetecHttpClient.selectedPlayer.CleanIp;
            StartCoroutine(RenvetecRemoteControlClient.Press(Command, Timeout, null));
        }
    }
}
