/*
 * Tests that start the app against PlayerStandIn players on loopback addresses and check
 * discovery, the player list and the order of the connection requests. xUnit builds a new instance
 * for each test, so each test gets a fresh Salon player; the second player is created only by the
 * two-player test, and Dispose disposes both. Checks read each player's recorded "request ->
 * answer" entries, with UDP discovery entries filtered out, and the texts on screen. One test
 * drives ZmcNetworkAnalyse and UPnPNetworkAnalyse directly, without the scene.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Assets.Scripts.Business;
using Assets.Scripts.Business.NetworkAnalyses;
using Assets.Scripts.Components;
using Stubs.Player;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Discovering players and connecting to one, with the stand-in player(s) on this machine.
    /// </summary>
    public class ConnectTests : IDisposable
    {
        private static readonly string Music = Directory.CreateDirectory(Path.Combine(Scene.DataPath, "music")).FullName;
        private readonly PlayerStandIn _salon = new PlayerStandIn(Music) { Name = "Salon" };
        private PlayerStandIn _kitchen;

        public void Dispose()
        {
            _salon.Dispose();
            _kitchen?.Dispose();
        }

        [Fact]
        public void OnePlayerIsConnectedAtOnce()
        {
            Assert.True(Scene.StartConnectedTo(_salon));
            // The exact non-UDP requests, in order: launch the player app, then IsMusicAlive,
            // UpdateState and CheckToken. No Refresh button shows, so the player list is not on
            // screen.
            Assert.Equal(new[] { "GET /remoteCmd?id=0&launch=com.elvenix.renvetecmusic", "POST /IsMusicAlive", "POST /UpdateState", "POST /CheckToken" },
                _salon.Requests.Where(r => !r.StartsWith("UDP")).Select(r => r.Split(" -> ")[0]));
            Assert.Null(Scene.FindText("Refresh"));
        }

        [Fact]
        public void TheRefusedLicenceAsksToRetryOrCancelAndTheMusicViewStaysClosed()
        {
            Assert.True(Scene.StartConnectedTo(_salon));
            // After CheckToken, the setup message appears.
            Assert.True(Scene.RunUntil(() => Scene.FindText("Player setup required") != null));

            Scene.Click("Retry");
            // Retry sends CheckToken a second time, and the message comes back.
            Assert.True(Scene.RunUntil(() => _salon.Requests.Count(r => r.Contains("CheckToken")) == 2 && Scene.FindText("Player setup required") != null));
            Scene.Click("Cancel");
            Assert.True(Scene.RunUntil(() => Scene.FindText("Salon - 127.0.0.1") != null && Scene.FindText("Refresh") != null));
            // Cancel returns to the player list, and the music view is never created.
            Assert.True(RenvetecMusicViewComponent.Instance == null);
        }

        [Fact]
        public void APlayerTooOldForTheRemoteAsksForItsUpdate()
        {
            _salon.ServerVersion = "1.0.10";
            _salon.Start();
            Scene.Start();

            // A player at 1.0.10 is too old; with no update found, this message shows and no
            // CheckToken is sent.
            Assert.True(Scene.RunUntil(() => Scene.FindText("No update available") != null, 20));
            Assert.DoesNotContain(_salon.Requests, r => r.Contains("CheckToken"));
            Scene.Click("Back to player list");
            Assert.True(Scene.RunUntil(() => Scene.FindText("Salon - 127.0.0.1") != null));
        }

        [Fact]
        public void APlayerNeedingANewerRemoteAsksToUpdateTheRemote()
        {
            // The player requires a remote of at least 1.0.20, so the remote offers to update
            // itself before connecting.
            _salon.UnityVersionRequired = "1.0.20";
            _salon.Start();
            Scene.Start();

            Assert.True(Scene.RunUntil(() => Scene.FindText("New version available") != null, 20));
            Scene.Click("Update now");
            // Update now opens one URL, and the app goes back to the list without connecting.
            Assert.True(Scene.RunUntil(() => StandIn.OpenedUrls.Count == 1 && Scene.FindText("Salon - 127.0.0.1") != null));
            Assert.DoesNotContain(_salon.Requests, r => r.Contains("CheckToken"));
        }

        [Fact]
        public void ALostPlayerAsksToSearchAgain()
        {
            Assert.True(Scene.StartConnectedTo(_salon));
            Assert.True(Scene.RunUntil(() => Scene.FindText("Player setup required") != null));

            _salon.Stop();
            // Up to 31 steps of one, stopping as soon as the message shows; the RunUntil below
            // then allows one last second of frames.
            for (int second = 0; second < 31 && Scene.FindText("Player disconnected") == null; second++)
            {
                StandIn.Step(1);
            }
            Assert.True(Scene.RunUntil(() => Scene.FindText("Player disconnected") != null, 1));
            Scene.Click("Search for players");
            Assert.True(Scene.RunUntil(() => Scene.FindText("Searching for players…") != null && Scene.FindText("Player disconnected") == null, 2));
        }

        [Fact]
        public void ASecondSearchOnTheSameAnalysersFindsThePlayerAgainAndClosingThemEndsTheirReceiving()
        {
            _salon.Start();
            // Discovery is sent to the loopback address, so the local player answers.
            RenvetecBusiness.Instance.Configuration.DiscoveryAddress = "127.0.0.1";
            // Port 1900 is the SSDP port, so binding it on loopback receives the UPnP analyser's
            // M-SEARCH. The 2000 ms receive timeout makes Receive throw instead of hanging.
            using (var ssdp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 1900)))
            {
                ssdp.Client.ReceiveTimeout = 2000;
                var zmc = new ZmcNetworkAnalyse();
                var upnp = new UPnPNetworkAnalyse();
                // The same two analysers search twice, to show that a second search still works.
                for (int search = 1; search <= 2; search++)
                {
                    zmc.StartBroadcast();
                    upnp.StartBroadcast();
                    // SpinWait polls for up to 3000 ms until the ZMC analyser lists Salon; the
                    // message names which search failed.
                    Assert.True(SpinWait.SpinUntil(() => zmc.PlayerDiscovered.Any(p => p.Name == "Salon"), 3000), "search " + search);
                    IPEndPoint from = null;
                    Assert.StartsWith("M-SEARCH", Encoding.ASCII.GetString(ssdp.Receive(ref from)));
                }

                // Their receives are pending: an exception escaping them would end the test run.
                zmc.Close();
                upnp.Close();
                // Half a second for the receives ended by Close to finish while the test is still
                // running.
                Thread.Sleep(500);
            }
        }

        [Fact]
        public void TwoPlayersAreListedAndThePickedOneIsConnected()
        {
            _kitchen = new PlayerStandIn(Music) { Name = "Cuisine", Address = IPAddress.Parse("127.0.0.2") };
            _salon.Start();
            _kitchen.Start();
            Scene.Start("127.255.255.255");

            Assert.True(Scene.RunUntil(() => Scene.FindText("Salon - 127.0.0.1") != null && Scene.FindText("Cuisine - 127.0.0.2") != null));
            // The selection starts on Refresh, and the presses below move it down into the list.
            Assert.True(Scene.RunUntil(() => Scene.Selected() == "Refresh"));
            // The players are listed in the order their answers came.
            Scene.Press("DownArrow");
            if (Scene.Selected() != "Cuisine - 127.0.0.2")
            {
                Scene.Press("DownArrow");
            }
            // One or two presses reach Cuisine, whichever order the answers came in.
            Assert.Equal("Cuisine - 127.0.0.2", Scene.Selected());
            Scene.Press("Submit");

            Assert.True(Scene.RunUntil(() => _kitchen.Requests.Any(r => r.Contains("CheckToken"))));
            Assert.Contains(_kitchen.Requests, r => r.Contains("launch="));
            // Only the picked player was connected; Salon never got IsMusicAlive.
            Assert.DoesNotContain(_salon.Requests, r => r.Contains("IsMusicAlive"));
        }
    }
}
