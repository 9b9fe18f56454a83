using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading;
using Assets.Scripts.Business;
using Assets.Scripts.Controllers;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The main scene as host/ builds it, for tests that run jobs from the start: frames are
    /// stepped at the app's frame rate in real time, because the app waits on the network.
    /// </summary>
    public static class Scene
    {
        public static readonly string DataPath = Path.Combine(Path.GetTempPath(), "remote-tests-" + Environment.ProcessId);

        /// <summary>
        /// Before any test: the app's data folder, and a proxy on this machine where nothing
        /// listens, so the internet check and the cloud calls never leave it (the app is offline).
        /// </summary>
        [ModuleInitializer]
        internal static void Setup()
        {
            StandIn.PersistentDataPath = Directory.CreateDirectory(DataPath).FullName;
            StandIn.LogToConsole = false;
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:9", true, new[] { "127\\..*" });
        }

        /// <summary>A start of the app in English, searching this machine for players.</summary>
        public static RootController Start(string discovery = "127.0.0.1")
        {
            RenvetecBusiness.Instance.Configuration.LastCultureUsed = "en-US";
            RenvetecBusiness.Instance.Configuration.DiscoveryAddress = discovery;
            return Restart();
        }

        /// <summary>
        /// Starts the stand-in player and the app, and runs until the app has connected to the
        /// player and asked its licence: tests of what lies behind the licence gate go on from there
        /// by starting RenvetecMusicController.StartRenvetecMusic themselves.
        /// </summary>
        public static bool StartConnectedTo(Stubs.Player.PlayerStandIn player, bool phone = false)
        {
            player.Start();
            Start();
            if (phone)
            {
                // A phone's screen (5.5 in), which the app measures as it starts.
                StandIn.SetScreen(1080, 1920, 400);
            }
            return RunUntil(() => player.Requests.Any(r => r.Contains("CheckToken")));
        }

        /// <summary>
        /// Connects to the stand-in player up to its licence check and its refusal, closes the connect
        /// view and opens the music view as the remote does after a successful check, and runs until
        /// the home list shows.
        /// </summary>
        public static bool StartMusicView(Stubs.Player.PlayerStandIn player, bool phone = false)
        {
            if (!StartConnectedTo(player, phone) || !RunUntil(() => FindText("Player setup required") != null))
            {
                return false;
            }
            // A successful check ends the connect view (MusicRemoteAuthSequenceComponent destroys itself).
            foreach (Transform view in RenvetecMusicController.Instance.Canvas.transform)
            {
                UnityEngine.Object.Destroy(view.gameObject);
            }
            RenvetecMusicController.Instance.StartCoroutine(RenvetecMusicController.Instance.StartRenvetecMusic());
            return RunUntil(() => FindText("Recent tracks") != null);
        }

        /// <summary>A new start of the app with the configuration it has.</summary>
        public static RootController Restart()
        {
            StandIn.Reset();
            return MainScene.Build();
        }

        /// <summary>Steps frames until the condition holds; false after the time is out.</summary>
        public static bool RunUntil(Func<bool> condition, float seconds = 20)
        {
            for (float elapsed = 0; elapsed < seconds; elapsed += 1 / 30f)
            {
                if (condition())
                {
                    return true;
                }
                StandIn.Step(1 / 30f);
                Thread.Sleep(33);
            }
            return condition();
        }

        public static GameObject Find(string path) => Program.Find(path);

        /// <summary>The active object whose Text shows exactly that text, or null.</summary>
        public static GameObject FindText(string text) =>
            StandIn.Roots.SelectMany(r => r.GetComponentsInChildren<Text>()).FirstOrDefault(t => t.text == text)?.gameObject;

        /// <summary>The caption of the selected object (its own or its first child Text).</summary>
        public static string Selected()
        {
            var selected = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
            return selected == null ? null : selected.GetComponentInChildren<Text>().text;
        }

        /// <summary>Presses a key, then lets the app react for a moment.</summary>
        public static void Press(string key)
        {
            StandIn.Press(key);
            RunUntil(() => false, 0.8f);
        }

        /// <summary>A click on the object that shows that text (its button reacts), once it shows.</summary>
        public static void Click(string text)
        {
            Assert.True(RunUntil(() => FindText(text) != null, 2), "nothing shows " + text);
            // A user sees the object one frame later at the earliest: its Start has run.
            RunUntil(() => false, 0.05f);
            Program.Click(FindText(text));
        }

        public static string Screen() => Program.Screen();
    }
}
