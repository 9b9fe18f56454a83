/*
 * Android player helper that forwards each call to a newly created AndroidBridge, so it keeps no
 * state of its own. LaunchSingleMusic returns whatever the bridge reports.
 */
using Assets.Scripts.Business;
using Assets.Scripts.Framework;
using UnityEngine;

namespace Assets.Scripts.Helpers.PlayerHelpers
{
    public class RenvetecPlayerHelper : AbstractPlayerHelper
    {
        public override void OpenWithDefaultSystemApplication(string url)
        {
            var androidBridge = new AndroidBridge();
            androidBridge.GotoUrlWithDefaultAndroidApp(url);
        }

        public override bool LaunchSingleMusic(string path)
        {
            var androidBridge = new AndroidBridge();
            return androidBridge.LaunchSingleMusic(path);
        }

        public override void Stop()
        {
            var androidBridge = new AndroidBridge();
            androidBridge.PlayerStop();
        }
    }
}
