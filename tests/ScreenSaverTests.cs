/*
 * Checks the screen saver with a cloud service object listening locally and set as the default
 * proxy, so that update-check requests can be counted. The constructor starts it and swaps the
 * proxy in. Dispose restores the previous proxy before stopping the cloud object.
 */
using System;
using System.Linq;
using System.Net;
using Assets.Scripts.Components.ScreenSaver;
using Assets.Scripts.Controllers;
using Stubs.Cloud;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The screen saver after the idle time, with the cloud stand-in online so that the update check
    /// on waking is seen; idle frames are stepped faster than real time.
    /// </summary>
    public class ScreenSaverTests : IDisposable
    {
        private readonly CloudStandIn _cloud = new CloudStandIn();
        /// <summary>
        /// Captured at construction, before the constructor replaces it, so that Dispose can
        /// restore it.
        /// </summary>
        private readonly IWebProxy _previous = WebRequest.DefaultWebProxy;

        public ScreenSaverTests()
        {
            _cloud.Start();
            // Addresses matching 127.* bypass the proxy, so loopback calls go direct and only
            // outside calls reach the cloud object.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + _cloud.Port, true, new[] { "127\\..*" });
        }

        public void Dispose()
        {
            WebRequest.DefaultWebProxy = _previous;
            _cloud.Dispose();
        }

        [Fact]
        public void TheSaverShowsAfterTheIdleTimeAKeyWakesItAndAForbiddingViewKeepsItAway()
        {
            var root = Scene.Start();
            Assert.True(Scene.RunUntil(() => Scene.FindText("Refresh") != null && _cloud.Requests.Any(r => r.Contains("AvailableVersion"))));
            // These are the canvas groups fully shown before idling: the saver is expected to fade
            // them to 0 and waking to restore them to 1.
            var shown = root.CurrentApplication.GetComponentsInChildren<CanvasGroup>().Where(g => g.alpha >= 1).ToList();
            Assert.NotEmpty(shown);

            // The saver is absent after 490 s idle but present after 510 s, so the idle time lies
            // between the two.
            Idle(490);
            Assert.Null(root.GetComponentInChildren<ScreenSaverComponent>());
            Idle(20);
            Assert.NotNull(root.GetComponentInChildren<ScreenSaverComponent>());
            Assert.All(shown, g => Assert.Equal(0, g.alpha));

            // Counting the checks before waking lets the wait require a new check caused by the
            // wake.
            int checks = _cloud.Requests.Count(r => r.Contains("AvailableVersion"));
            StandIn.Press("Options");
            Assert.True(Scene.RunUntil(() => root.GetComponentInChildren<ScreenSaverComponent>() == null
                && _cloud.Requests.Count(r => r.Contains("AvailableVersion")) > checks));
            Assert.All(shown, g => Assert.Equal(1, g.alpha));

            // With the current view forbidding the saver, 510 s of idling no longer brings it up.
            NavigationController.Instance.CurrentActiveView.ForbidScreenSaver = true;
            Idle(510);
            Assert.Null(root.GetComponentInChildren<ScreenSaverComponent>());
        }

        /// <summary>Frames without a key for that many seconds, stepped faster than real time.</summary>
        private static void Idle(float seconds)
        {
            // Steps of 0.5 s with no sleep, so 490 s takes 980 frames.
            for (float t = 0; t < seconds; t += 0.5f)
            {
                StandIn.Step(0.5f);
            }
        }
    }
}
