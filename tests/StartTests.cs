/*
 * Starts the app with no player and covers the language choice, the offline warning, status toasts
 * and the empty player search. Each test relies on the scene setup's data folder and proxy. The
 * offline test swaps in its own TCP listener as the proxy, logs the first line of each proxied
 * request, and restores the previous proxy afterwards.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Assets.Scripts.Business;
using Assets.Scripts.Controllers;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The start of the app up to the player search, with no player, no internet and no cloud.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void FirstStartAsksTheLanguageAndTheNextStartUsesTheSavedOne()
        {
            // Both the saved file and the in-memory culture are cleared so that the restart has no
            // language to use.
            File.Delete(Path.Combine(Scene.DataPath, "configuration.dat"));
            RenvetecBusiness.Instance.Configuration.LastCultureUsed = null;
            Scene.Restart();

            Assert.True(Scene.RunUntil(() => Scene.FindText("English (United States)") != null && Scene.Selected() != null));
            Assert.NotNull(Scene.FindText("français (France)"));
            // Moves down one entry per press until the French entry is selected; Scene.Press lets
            // the app react for 0.8 s after each press.
            while (Scene.Selected() != "français (France)")
            {
                Scene.Press("DownArrow");
            }
            Scene.Press("Submit");

            Assert.True(Scene.RunUntil(() => Scene.FindText("Recherche des lecteurs…") != null));
            // Choosing the language saves it as fr-FR in configuration.dat.
            Assert.Contains("\"LastCultureUsed\":\"fr-FR\"", File.ReadAllText(Path.Combine(Scene.DataPath, "configuration.dat")));

            Scene.Restart();
            bool pickerShown = false;
            Assert.True(Scene.RunUntil(() =>
            {
                // The picker is sampled on every frame until the search text shows, so even a
                // brief display is caught.
                pickerShown |= Scene.FindText("English (United States)") != null;
                return Scene.FindText("Recherche des lecteurs…") != null;
            }));
            Assert.False(pickerShown);
        }

        [Fact]
        public void OfflineStartShowsTheWarningAndMakesNoCloudCall()
        {
            var requests = new List<string>();
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint
            // below.
            var proxy = new TcpListener(IPAddress.Loopback, 0);
            proxy.Start();
            new Thread(() =>
            {
                try
                {
                    // Each connection is accepted, its first line logged under the lock, and
                    // closed without a reply; Stop makes AcceptTcpClient throw a SocketException,
                    // which ends the thread.
                    while (true)
                    {
                        using (var client = proxy.AcceptTcpClient())
                        {
                            // For a proxied HTTP request the first line holds the method and the
                            // absolute URL.
                            var line = new StreamReader(client.GetStream()).ReadLine();
                            lock (requests)
                            {
                                requests.Add(line);
                            }
                        }
                    }
                }
                catch (SocketException)
                {
                }
            }) { IsBackground = true }.Start();
            var previous = WebRequest.DefaultWebProxy;
            // Loopback still bypasses the proxy, so only outside requests arrive at the listener.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)proxy.LocalEndpoint).Port, true, new[] { "127\\..*" });
            try
            {
                Scene.Start();

                Assert.True(Scene.RunUntil(() => Scene.FindText("No internet connection") != null && Scene.FindText("Searching for players…") != null));
                lock (requests)
                {
                    // The internet check arrives as a HEAD request through the proxy, while no
                    // logged request names the cloud.
                    Assert.Contains(requests, r => r.StartsWith("HEAD http://google.com/"));
                    Assert.DoesNotContain(requests, r => r.Contains("cloud"));
                }
            }
            finally
            {
                WebRequest.DefaultWebProxy = previous;
                proxy.Stop();
            }
        }

        [Fact]
        public void StatusToastsShowTheirTextAndGoAfterTheirLifetime()
        {
            Scene.Start();
            Assert.True(Scene.RunUntil(() => RootController.Instance != null && RootController.Instance.CurrentApplication != null));

            // The message key is looked up and shown as an error with a 1 s lifetime.
            RootController.Instance.DisplayMessage("Messages.TimeOutRequest", 1f, StatusMessageType.Error);

            Assert.True(Scene.RunUntil(() => Scene.FindText("The request timed out.") != null, 2));
            // The toast must go within 3 s of showing, past its 1 s lifetime.
            Assert.True(Scene.RunUntil(() => Scene.FindText("The request timed out.") == null, 3));
        }

        [Fact]
        public void WithNoPlayerTheSearchOffersToLearnMoreOrRefresh()
        {
            Scene.Start();
            Assert.True(Scene.RunUntil(() => Scene.FindText("Searching for players…") != null));
            Assert.True(Scene.RunUntil(() => Scene.FindText("No player found") != null));

            Scene.Click("Learn more");
            Scene.RunUntil(() => false, 0.5f);
            // The URL is recorded rather than opened, and the no-player screen stays.
            Assert.Equal(new[] { "http://www.player-maker.example" }, StandIn.OpenedUrls);
            Assert.NotNull(Scene.FindText("No player found"));

            Scene.Click("Refresh");
            // Refresh restarts the search, so the searching text returns before the no-player
            // result comes back.
            Assert.True(Scene.RunUntil(() => Scene.FindText("No player found") == null && Scene.FindText("Searching for players…") != null, 2));
            Assert.True(Scene.RunUntil(() => Scene.FindText("No player found") != null));
        }
    }
}
