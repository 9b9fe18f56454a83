/*
 * Platform-neutral contract for playback actions: opening a URL in the default system app,
 * launching one music file and reporting success, and stopping playback.
 */
using Assets.Scripts.API;
using Assets.Scripts.Business;
using Assets.Scripts.Controllers;
using Assets.Scripts.Framework;
using Assets.Scripts.Helpers.PathHelpers;
using UnityEngine;
using Debug = System.Diagnostics.Debug;

namespace Assets.Scripts.Helpers.PlayerHelpers
{
    public abstract class AbstractPlayerHelper
    {
        public abstract void OpenWithDefaultSystemApplication(string url);
        /// <summary>
        /// Launch a music
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public abstract bool LaunchSingleMusic(string path);
        public abstract void Stop();
    }
}
