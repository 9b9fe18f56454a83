/*
 * Tests that drive the app's scene through the work that needs the cloud service: the offline
 * warning, the internet check, version offers for the remote and the player, account creation,
 * password reset, log-in and the splash list. Each test's setup starts a CloudStandIn and points
 * WebRequest.DefaultWebProxy at its port, so the app's web requests reach it and are recorded in
 * its Requests; Dispose puts the earlier proxy back. Tests stop and restart the cloud to make it
 * unreachable, then check the texts on screen or the cloud's recorded requests, accounts and
 * mails. OpenLogIn and Type wrap the host's open, select and type commands.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using Assets.Scripts.Business;
using Assets.Scripts.Business.Enum;
using Assets.Scripts.Components;
using Assets.Scripts.Controllers;
using Renvetec.Api.Common;
using Stubs.Cloud;
using Program = Host.Program;
using Stubs.Player;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The jobs that need the maker's cloud, with the cloud stand-in behind the app's proxy setting.
    /// </summary>
    public class CloudTests : IDisposable
    {
        private const string NoInternet = "No internet connection";
        /// <summary>
        /// Created once for the class under Scene.DataPath and handed to the PlayerStandIn as its
        /// music folder; CreateDirectory leaves an existing folder as it is.
        /// </summary>
        private static readonly string Music = Directory.CreateDirectory(Path.Combine(Scene.DataPath, "music")).FullName;
        private readonly CloudStandIn _cloud = new CloudStandIn();
        /// <summary>
        /// Field initialisers run before the constructor body, so this holds the proxy in force
        /// before the constructor replaces it, and Dispose restores it.
        /// </summary>
        private readonly IWebProxy _previous = WebRequest.DefaultWebProxy;
        /// <summary>
        /// Only the player-update test creates a player, hence the null check in Dispose.
        /// </summary>
        private PlayerStandIn _player;

        public CloudTests()
        {
            _cloud.Start();
            // Web requests go through the cloud's port. BypassOnLocal and the pattern for hosts
            // starting with "127." keep loopback traffic, such as the players' own addresses, off
            // the proxy.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + _cloud.Port, true, new[] { "127\\..*" });
            // Every test starts with no skipped version and the Release channel, so neither a skip
            // nor a channel set in an earlier test can hide an offer.
            RenvetecBusiness.Instance.Configuration.IgnoreVersion = null;
            RenvetecBusiness.Instance.Configuration.VersionChannel = VersionChannel.Release;
        }

        public void Dispose()
        {
            WebRequest.DefaultWebProxy = _previous;
            _cloud.Dispose();
            _player?.Dispose();
            // Cleared again so a version skipped during a test does not carry over in memory to
            // the next one.
            RenvetecBusiness.Instance.Configuration.IgnoreVersion = null;
        }

        [Fact]
        public void TheOfflineWarningGoesWhenTheCloudComesBack()
        {
            // With the cloud stopped from the start, the first internet check fails, and the
            // warning shows next to the player search.
            _cloud.Stop();
            Scene.Start();
            Assert.True(Scene.RunUntil(() => Scene.FindText(NoInternet) != null && Scene.FindText("Searching for players…") != null));

            _cloud.Start();
            // Seven seconds give the app's repeated check time to reach the cloud again and remove
            // the warning.
            Assert.True(Scene.RunUntil(() => Scene.FindText(NoInternet) == null, 7));
            // The HEAD request arrived through the proxy, which shows that the internet check is
            // what cleared the warning.
            Assert.Contains(_cloud.Requests, r => r.StartsWith("HEAD http://google.com/"));
        }

        [Fact]
        public void TheInternetCheckGoesOnAfterTheUpdateScreenStoppedOneMidway()
        {
            _cloud.Stop();
            Scene.Start();
            Assert.True(Scene.RunUntil(() => Scene.FindText(NoInternet) != null && Scene.FindText("Searching for players…") != null));

            // A proxy that takes the next check's connection and never answers, so the check is running
            // when the update screen opens (nothing in the remote opens it yet: the test does).
            var silent = new System.Net.Sockets.TcpListener(IPAddress.Loopback, _cloud.Port);
            silent.Start();
            try
            {
                // Pending turns true once the app's next check has connected to the port. The
                // update screen is opened only after that, so it opens while that check is still
                // waiting.
                Assert.True(Scene.RunUntil(silent.Pending, 7));
                Assert.True(RootController.Instance.InstanciateUpdateController(new Renvetec.Api.Common.Results.VersionInfo { Version = "1.0.19" }, null));
            }
            finally
            {
                // Stopping the listener drops the connection that was still waiting to be
                // accepted.
                silent.Stop();
            }

            _cloud.Start();
            // A new HEAD request reaching the restarted cloud shows that the checks went on after
            // the update screen interrupted one of them.
            Assert.True(Scene.RunUntil(() => _cloud.Requests.Any(r => r.StartsWith("HEAD http://google.com/")), 7));
        }

        [Fact]
        public void ATimeoutCheckWaitsForTheInternetCheckAndTellsTheInternetIsGone()
        {
            Scene.Start();
            Assert.True(Scene.RunUntil(() => Scene.FindText("Searching for players…") != null));
            // With the cloud up, the check at start marks the internet as active, so the result
            // below can only come from a new check.
            Assert.True(RenvetecBusiness.Instance.IsInternetActive);

            _cloud.Stop();
            TimeoutTypes? timeout = null;
            // CheckConnection is a coroutine, so it runs on a live MonoBehaviour; its callback
            // receives the timeout type once the check it waits on has finished.
            RootController.Instance.StartCoroutine(RenvetecBusiness.Instance.CheckConnection(t => timeout = t));
            Assert.True(Scene.RunUntil(() => timeout != null, 7));
            // The cloud was stopped after start, so the check fails and the reported type is
            // NoInternet.
            Assert.Equal(TimeoutTypes.NoInternet, timeout);
        }

        [Fact]
        public void ANewerRemoteOnItsChannelIsOfferedAndAnIgnoredOneIsNotAskedAgain()
        {
            // Only 1.0.19 is on the Release channel set in the constructor. The Dev 1.0.30 must
            // not be offered, and the skip below stores 1.0.19.
            _cloud.AddVersion("RenvetecMusicControl", "Android", "1.0.19", VersionChannel.Release);
            _cloud.AddVersion("RenvetecMusicControl", "Android", "1.0.30", VersionChannel.Dev);
            Scene.Start();

            Assert.True(Scene.RunUntil(() => Scene.FindText("New version available") != null && Scene.FindText("Later") != null));
            // Update now opens the store page, which StandIn records in OpenedUrls, and the app
            // then goes on to the player search.
            Scene.Click("Update now");
            Assert.True(Scene.RunUntil(() => Scene.FindText("Searching for players…") != null));
            Assert.Equal(new[] { "https://play.google.com/store/apps/details?id=com.example.musiccontrol" }, StandIn.OpenedUrls);
            Assert.Null(Scene.FindText(NoInternet));

            // Restart starts the app again over the same data folder; the offer shows again
            // because it was not skipped.
            Scene.Restart();
            Scene.Click("Skip this version");
            Assert.True(Scene.RunUntil(() => Scene.FindText("Searching for players…") != null));
            // The skip is saved in the configuration file as JSON, and the next restart reads it
            // from there.
            Assert.Contains("\"IgnoreVersion\":\"1.0.19\"", File.ReadAllText(Path.Combine(Scene.DataPath, "configuration.dat")));

            Scene.Restart();
            bool asked = false;
            Assert.True(Scene.RunUntil(() =>
            {
                // Or-ing the check over every frame catches an offer that shows even briefly
                // before the search screen.
                asked |= Scene.FindText("New version available") != null;
                return Scene.FindText("Searching for players…") != null;
            }));
            Assert.False(asked);
            // Each start sends one version request: the start plus two restarts make 3. The
            // skipped version is still fetched, it is just not offered.
            Assert.Equal(3, _cloud.Requests.Count(r => r.Contains("/api/1.2/AvailableVersion")));
        }

        [Fact]
        public void ATooOldPlayerIsUpdatedByTheRemoteAndConnectedAfterItsRestart()
        {
            // For the player app, the Release 1.0.18 is the version expected after the update, not
            // the Beta 1.0.25.
            _cloud.AddVersion("RenvetecMusic", "Android", "1.0.18", VersionChannel.Release);
            _cloud.AddVersion("RenvetecMusic", "Android", "1.0.25", VersionChannel.Beta);
            // A player reporting 1.0.10 is too old, so the remote offers a player update instead
            // of connecting.
            _player = new PlayerStandIn(Music) { ServerVersion = "1.0.10" };
            _player.Start();
            Scene.Start();

            Assert.True(Scene.RunUntil(() => Scene.FindText("Player update") != null));
            Scene.Click("Update now");
            // Forty seconds cover the player's update and restart; a CheckToken request shows that
            // the remote connected again.
            Assert.True(Scene.RunUntil(() => _player.Requests.Any(r => r.Contains("CheckToken")), 40));

            Assert.Equal("1.0.18", _player.ServerVersion);
            // UDP discovery entries are left out. Each remaining entry is split at the arrow into
            // the request and its answer.
            var requests = _player.Requests.Where(r => !r.StartsWith("UDP")).Select(r => r.Split(" -> ")).ToList();
            int update = requests.FindIndex(r => r[0] == "POST /UpdateFromRemote");
            // The player's platform must have been requested before the update request.
            Assert.True(requests.FindIndex(r => r[0] == "POST /GetPlayerPlatform") is int platform && platform >= 0 && platform < update);
            Assert.Contains(requests.Skip(update), r => r[0] == "POST /UpdateState");
            // After the update, the remote reconnects: it sends UpdateState and an IsMusicAlive
            // request that got None as its answer.
            Assert.Contains(requests.Skip(update), r => r[0] == "POST /IsMusicAlive" && r[1] == "None");
            Assert.Contains(_cloud.Requests, r => r.Contains("/api/1.2/AvailableVersion"));
        }

        [Fact]
        public void AnAccountIsCreatedAfterTheEulaAndAKnownEmailIsRefused()
        {
            // The existing account makes the second registration below fail.
            _cloud.AddAccount("known@example.com", "secret1");
            OpenLogIn();

            Program.Click(Scene.Find("LogInPopup(Clone)/Popup/CreateAccount"));
            // The log-in popup must be gone once the account form shows.
            Assert.True(Scene.RunUntil(() => Scene.Find("NewAccount(Clone)/Register") != null && Scene.Find("LogInPopup(Clone)/Popup") == null, 2));
            Type("NewAccount(Clone)/Email", "new@example");
            Program.Click(Scene.Find("NewAccount(Clone)/Register"));
            Assert.True(Scene.RunUntil(() => Scene.FindText("Invalid email address") != null, 2));
            // Type adds at the end of the field, so this completes the address that was refused
            // above.
            Type("NewAccount(Clone)/Email", ".com");
            Type("NewAccount(Clone)/FirstName", "Ada");
            Type("NewAccount(Clone)/LastName", "Lovelace");
            Type("NewAccount(Clone)/Password", "secret2");
            Type("NewAccount(Clone)/RPassword", "secret2");
            Program.Click(Scene.Find("NewAccount(Clone)/Register"));
            Assert.True(Scene.RunUntil(() => Scene.Find("ClufView(Clone)/Accept") != null, 2));
            Program.Click(Scene.Find("ClufView(Clone)/Accept"));
            // After the EULA is accepted, the registration goes to the cloud; StandIn.Step(5) is
            // run before the result message is awaited.
            StandIn.Step(5);
            Assert.True(Scene.RunUntil(() => Scene.FindText("Your account has been created") != null, 5));
            // The cloud now holds the new account, and both the form and the log-in popup are
            // closed.
            Assert.True(_cloud.HasAccount("new@example.com"));
            Assert.Null(Scene.Find("NewAccount(Clone)"));
            Assert.Null(Scene.Find("LogInPopup(Clone)"));

            // The app is already running, so only the popup is opened again.
            OpenLogIn(false);
            Program.Click(Scene.Find("LogInPopup(Clone)/Popup/CreateAccount"));
            Assert.True(Scene.RunUntil(() => Scene.Find("NewAccount(Clone)/Register") != null, 2));
            // Each entry is a field name and its text joined by a colon. None of the texts
            // contains a colon, so the split gives exactly two parts.
            foreach (var field in new[] { "Email:known@example.com", "FirstName:Ada", "LastName:Lovelace", "Password:secret2", "RPassword:secret2" })
            {
                Type("NewAccount(Clone)/" + field.Split(':')[0], field.Split(':')[1]);
            }
            Program.Click(Scene.Find("NewAccount(Clone)/Register"));
            Assert.True(Scene.RunUntil(() => Scene.Find("ClufView(Clone)/Accept") != null, 2));
            Program.Click(Scene.Find("ClufView(Clone)/Accept"));
            StandIn.Step(5);
            // The cloud refuses the known email, and the message includes the reason for the
            // refusal.
            Assert.True(Scene.RunUntil(() => Scene.FindText("Account creation failed (BadCredentials)") != null, 5));
            // The EULA view closes but the form stays open, so the entries can be changed.
            Assert.Null(Scene.Find("ClufView(Clone)"));
            Assert.NotNull(Scene.Find("NewAccount(Clone)/Register"));
        }

        [Fact]
        public void ALongEmailWithoutAnAtSignIsRefusedAtOnce()
        {
            OpenLogIn();
            Program.Click(Scene.Find("LogInPopup(Clone)/Popup/CreateAccount"));
            Assert.True(Scene.RunUntil(() => Scene.Find("NewAccount(Clone)/Register") != null, 2));
            // Twenty-eight characters with no at sign; the address must be refused.
            Type("NewAccount(Clone)/Email", new string('a', 28));

            var watch = Stopwatch.StartNew();
            Program.Click(Scene.Find("NewAccount(Clone)/Register"));
            Assert.True(Scene.RunUntil(() => Scene.FindText("Invalid email address") != null, 2));
            // The Stopwatch checks that the refusal came within two seconds of the click; the
            // failure message reports the time taken.
            Assert.True(watch.Elapsed < TimeSpan.FromSeconds(2), "the check took " + watch.Elapsed);
        }

        [Fact]
        public void APasswordResetIsSentOnlyToAKnownEmailAndLogInClosesThePopup()
        {
            _cloud.AddAccount("known@example.com", "secret1");
            OpenLogIn();

            Program.Click(Scene.Find("LogInPopup(Clone)/Popup/ResetPassword"));
            Assert.True(Scene.RunUntil(() => Scene.Find("ResetPasswordPopup(Clone)/Send") != null, 2));
            Type("ResetPasswordPopup(Clone)/Email", "nobody@example.com");
            Program.Click(Scene.Find("ResetPasswordPopup(Clone)/Send"));
            // No account has this email, so nothing is sent and the popup says so.
            Assert.True(Scene.RunUntil(() => Scene.FindText("The email could not be sent") != null, 5));
            // Eighteen backspaces erase the unknown email typed before, which is eighteen
            // characters long, leaving only the known one.
            Type("ResetPasswordPopup(Clone)/Email", new string('\b', 18) + "known@example.com");
            Program.Click(Scene.Find("ResetPasswordPopup(Clone)/Send"));
            StandIn.Step(5);
            Assert.True(Scene.RunUntil(() => Scene.FindText("An email has been sent to reset your password") != null, 5));
            // Only the known email got a mail; the first request sent none.
            Assert.Equal(new[] { "known@example.com" }, _cloud.SentMails);
            // The cloud gone: no answer counts as not sent.
            _cloud.Stop();
            Program.Click(Scene.Find("ResetPasswordPopup(Clone)/Send"));
            // With the cloud gone, the timeout message shows first, and after Step(5) the not-sent
            // message follows.
            Assert.True(Scene.RunUntil(() => Scene.FindText("The request timed out.") != null, 5));
            StandIn.Step(5);
            Assert.True(Scene.RunUntil(() => Scene.FindText("The email could not be sent") != null, 2));
            Program.Click(Scene.Find("ResetPasswordPopup(Clone)/Back"));
            // Back returns to the log-in popup and closes the reset popup.
            Assert.True(Scene.RunUntil(() => Scene.Find("LogInPopup(Clone)/Popup/LogIn") != null && Scene.Find("ResetPasswordPopup(Clone)") == null, 2));

            var loggedIn = false;
            // The listener is added before logging in, to show that OnLogin fires as the popup
            // closes.
            Scene.Find("LogInPopup(Clone)").GetComponent<LogInComponent>().OnLogin.AddListener(() => loggedIn = true);
            Type("LogInPopup(Clone)/Popup/Email", "known@example.com");
            Type("LogInPopup(Clone)/Popup/Password", "secret1");
            Program.Click(Scene.Find("LogInPopup(Clone)/Popup/LogIn"));
            Assert.True(Scene.RunUntil(() => Scene.Find("LogInPopup(Clone)") == null, 2));
            Assert.True(loggedIn);
        }

        [Fact]
        public void TheSplashListGivesAnEntryOfTheLanguageOrElseAnEnglishOne()
        {
            // There is no German entry, so the German culture must fall back on one of the two
            // English ones.
            _cloud.Splashes.AddRange(new[] { "en-welcome.png", "en-summer.png", "fr-bienvenue.png" });
            Scene.Start();
            // The coroutines run on the RootController; a set CurrentApplication shows the app is
            // up.
            Assert.True(Scene.RunUntil(() => RootController.Instance != null && RootController.Instance.CurrentApplication != null));

            string french = null, german = null;
            RootController.Instance.StartCoroutine(SplashScreenManager.GetRandomUrl(new System.Globalization.CultureInfo("fr-FR"), url => french = url));
            RootController.Instance.StartCoroutine(SplashScreenManager.GetRandomUrl(new System.Globalization.CultureInfo("de-DE"), url => german = url));

            Assert.True(Scene.RunUntil(() => french != null && german != null, 5));
            Assert.Equal("fr-bienvenue.png", french);
            // Either English splash may be chosen, so only the prefix is checked.
            Assert.StartsWith("en-", german);
        }

        /// <summary>The sign-in popup, opened by host/'s command on a started app.</summary>
        private static void OpenLogIn(bool start = true)
        {
            // Passing false reuses an app that is already running, as the account test does for
            // its second form.
            if (start)
            {
                Scene.Start();
                Assert.True(Scene.RunUntil(() => Scene.FindText("Searching for players…") != null));
            }
            // The host's open command instantiates the popup prefab at this path, which gives the
            // LogInPopup(Clone) object.
            Program.Run("open ContextualViews/prefabs/accountmanaging/LogInPopup");
            Assert.True(Scene.RunUntil(() => Scene.Find("LogInPopup(Clone)/Popup/LogIn") != null, 2));
        }

        /// <summary>Selects the field and types the text at its end, as the host's select and type commands do.</summary>
        private static void Type(string field, string text)
        {
            Program.Run("select " + field);
            Program.Run("type " + text);
            // The condition never holds, so this only runs the scene for 0.2 seconds, letting the
            // field take the text before the next step.
            Scene.RunUntil(() => false, 0.2f);
        }
    }
}
