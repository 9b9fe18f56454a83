using Assets.Scripts.Business;
using Assets.Scripts.Business.Results;
using Assets.Scripts.Components;
using System.Collections;
using System.Runtime.InteropServices;
using UnityEngine;

namespace Assets.Scripts.Framework.PluginIOS
{
    /// <summary>
    /// Le composant permettant de récupérer les messages envoyés par le plugin IOS de mise à jour du son.
    /// </summary>
    public class IOSMessageReceiverComponent : MonoBehaviour
    {
        /// <summary>
        /// Initie le plugin IOS de mise à jour du son.
        /// </summary>
        [DllImport("__Internal")]
        private static extern void InitPluginIos();

        /// <summary>
        /// Start de Unity.
        /// </summary>
        private void Start()
        {
            // The DllImport uses "__Internal", so the native function is linked into the iOS build
            // and must exist there.
            InitPluginIos();
        }

        /// <summary>
        /// Change le son au niveau du player.
        /// </summary>
        /// <param name="message"> Le résultat renvoyé par le plugin IOS. </param>
        public IEnumerator VolumeChangeFromIos(string message)
        {
            AdjustVolumeResult result = null;

            // Waits until the HTTP call ends; result is only set by the callback.
            yield return StartCoroutine(RenvetecHttpClient.AdjustVolume(message, (r) =>
            {
                result = r;
            }));

            // Listeners get the volume the server reports back, not the raw message from the
            // plugin; a failed call or an error result passes nothing on.
            if (result != null && result.ErrorCode == API.ErrorCode.None)
                MusicManager.Instance.OnVolumeChanged.Invoke(result.CurrentVolume);
        }

        /// <summary>
        /// Change le son au niveau du player.
        /// </summary>
        /// <param name="result"> Le résultat renvoyé par le plugin IOS. </param>
        private void VolumeChangedOnPlayer(AdjustVolumeResult result)
        {
            if (result.ErrorCode == API.ErrorCode.None)
                StartCoroutine(MusicManager.Instance.ChangeVolume(result.CurrentVolume));
        }
    }
}
