/*
 * Drives the remote's menu bar through the scene helpers against a PlayerStandIn that serves a
 * "menu-music" folder holding one subfolder, "Rock". Most tests first pass the licence gate with
 * BehindTheGate, then open the menu and check that settings items (codecs, language, update
 * channel, tasks, NAS statistics, About, update) reach the player, the configuration file or the
 * platform bridge. Configuration lives on a process-wide business singleton, so Dispose puts back
 * the update channel and clears IgnoreVersion after each test.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using Assets.Scripts.Business;
using Assets.Scripts.Components.Crossbar;
using Assets.Scripts.Controllers;
using Assets.Scripts.Framework;
using Assets.Scripts.Models;
using Renvetec.Api.Common;
using Stubs.Cloud;
using Stubs.Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The remote's menu bar and its settings items, behind the licence gate with the stand-in player.
    /// </summary>
    public class MenuBarTests : IDisposable
    {
        /// <summary>
        /// CreateDirectory returns the info for "Rock", and its Parent is "menu-music", so the
        /// player's music root holds exactly one folder; being static, this runs once for the
        /// class.
        /// </summary>
        private static readonly string Music = Directory.CreateDirectory(Path.Combine(Scene.DataPath, "menu-music", "Rock")).Parent.FullName;
        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own player, disposed in
        /// Dispose.
        /// </summary>
        private readonly PlayerStandIn _player = new PlayerStandIn(Music);
        /// <summary>
        /// Captured when the test instance is built, before any test can change the channel, so
        /// Dispose can restore it.
        /// </summary>
        private readonly VersionChannel _channel = RenvetecBusiness.Instance.Configuration.VersionChannel;

        public void Dispose()
        {
            _player.Dispose();
            RenvetecBusiness.Instance.Configuration.VersionChannel = _channel;
            RenvetecBusiness.Instance.Configuration.IgnoreVersion = null;
        }

        /// <summary>Connected up to the licence gate, then what the remote does after a successful check.</summary>
        private static RootController BehindTheGate(PlayerStandIn player)
        {
            // Starting connected stops at the licence gate; the next two steps do by hand what a
            // successful check would trigger.
            Assert.True(Scene.StartConnectedTo(player));
            var root = RootController.Instance;
            root.StartCoroutine(root.GetRipAudioCodecHelperStatus());
            // Both the codec helper status and the menu bar must exist before a test can toggle
            // the menu or read codec flags.
            Assert.True(Scene.RunUntil(() => root.RipAudioCodecHelperInitialized && root.MenuBar != null));
            return root;
        }

        /// <summary>
        /// Panel titles come back in hierarchy order, so tests can compare the exact order of the
        /// menu's columns.
        /// </summary>
        private static string[] PanelTitles(RootController root) =>
            root.MenuBar.GetComponentsInChildren<CrossPanelComponent>().Select(p => p.Title.text).ToArray();

        /// <summary>
        /// The label sits inside the toggle, so the toggle is found by walking up from the text.
        /// </summary>
        private static Toggle CodecToggle(string label) =>
            Scene.FindText(label).GetComponentInParent<Toggle>();

        [Fact]
        public void TheMenuOpensFromTheOptionsRowAndFromALongPressOnARow()
        {
            // This test opens the music view without the gate helper and reaches the menu only
            // through the view's own rows.
            Assert.True(Scene.StartMusicView(_player));
            var root = RootController.Instance;
            // The predicate is never true, so this simply lets one second of frames run before the
            // first click.
            Scene.RunUntil(() => false, 1);
            Scene.Click("Options");
            Assert.True(Scene.RunUntil(() => Scene.FindText("Language") != null));
            // Opened from the Options row, the first column is "Actions".
            Assert.Equal(new[] { "Actions", "Settings", "Renvetec NAS" }, PanelTitles(root));
            // The wait gives the navigation time to take keys again before Cancel, as noted
            // further down.
            Scene.RunUntil(() => false, 0.7f);
            Scene.Press("Cancel");
            Assert.True(Scene.RunUntil(() => Scene.FindText("Language") == null));

            Scene.Click("Local drives");
            Assert.True(Scene.RunUntil(() => Scene.FindText("menu-music") != null));
            // A new row takes a tap from its first frame on.
            Scene.RunUntil(() => false, 0.5f);
            Scene.Click("menu-music");
            Assert.True(Scene.RunUntil(() => Scene.FindText("Rock") != null));
            Scene.RunUntil(() => false, 0.5f);
            // A long press on a folder row opens the menu for that row instead of entering the
            // folder.
            Host.Program.Hold(Scene.FindText("Rock"));
            Assert.True(Scene.RunUntil(() => Scene.FindText("Play all") != null));
            // For a row the first column becomes "File operations" while the other two stay the
            // same.
            Assert.Equal(new[] { "File operations", "Settings", "Renvetec NAS" }, PanelTitles(root));
            Assert.Equal("Play all", Scene.Selected());
            // The long press opened no folder: Rock is still a row, not the breadcrumb's last part.
            Assert.Equal("MainLine", Scene.FindText("Rock").name);
        }

        [Fact]
        public void TheCodecTogglesShowThePlayersStateAndAChangeReachesThePlayer()
        {
            var root = BehindTheGate(_player);
            root.MenuBar.Toggle();
            Assert.True(Scene.RunUntil(() => Scene.FindText("FLAC") != null));
            Assert.True(CodecToggle("FLAC").isOn);

            Scene.Click("FLAC");
            // The root's flag is set from the player's reply, not from the click, so waiting on it
            // proves the round trip.
            Assert.True(Scene.RunUntil(() => !root.CodecStatusFLAC), "the player's new state comes back");
            Assert.Contains(_player.Requests, r => r.Contains("SetCodecStatus"));

            // Closing and reopening rebuilds the toggles from the root's state, so this checks the
            // stored state rather than the clicked widget.
            root.MenuBar.Toggle();
            Assert.True(Scene.RunUntil(() => Scene.FindText("FLAC") == null));
            root.MenuBar.Toggle();
            Assert.True(Scene.RunUntil(() => Scene.FindText("FLAC") != null));
            Assert.False(CodecToggle("FLAC").isOn);
            // Only FLAC changed; MP3 keeps its enabled state.
            Assert.True(CodecToggle("MP3").isOn);
        }
    
        [Fact]
        public void ThePickedLanguageTranslatesTheScreenAgainAndIsSaved()
        {
            var root = BehindTheGate(_player);
            root.MenuBar.Toggle();
            Scene.Click("Language");
            Scene.Click("français (France)");

            // Both conditions are needed: the French label appearing and the English one gone
            // shows the visible text was retranslated, not just added to.
            Assert.True(Scene.RunUntil(() => Scene.FindText("Réessayer") != null && Scene.FindText("Retry") == null));
            // The configuration file is read from disk, so this proves the choice was persisted
            // and not only held in memory.
            Assert.Contains("fr-FR", File.ReadAllText(Path.Combine(Scene.DataPath, "configuration.dat")));
            Assert.False(root.MenuBar.IsVisible);
        }
    
        [Fact]
        public void TheUpdateChannelPopupListsTheChannelsAndKeepsThePick()
        {
            var root = BehindTheGate(_player);
            root.MenuBar.Toggle();
            // The channel item is labelled with the current channel, so clicking "Stable" opens
            // the channel popup.
            Scene.Click("Stable");
            Assert.True(Scene.RunUntil(() => Scene.FindText("Update channel") != null && Scene.FindText("Beta") != null));
            // The popup offers Beta but no "Development" entry.
            Assert.Null(Scene.FindText("Development"));

            Scene.Click("Beta");
            // The popup's title gone while "Beta" remains means the popup closed and the item now
            // shows the new channel.
            Assert.True(Scene.RunUntil(() => Scene.FindText("Update channel") == null && Scene.FindText("Beta") != null));
            Assert.Equal(VersionChannel.BetaPoc, RenvetecBusiness.Instance.Configuration.VersionChannel);
            // Deserializing the saved file checks that the pick was written, not only set on the
            // singleton.
            Assert.Equal(VersionChannel.BetaPoc, JsonFx.Json.JsonReader.Deserialize<Configuration>(
                File.ReadAllText(Path.Combine(Scene.DataPath, "configuration.dat"))).VersionChannel);
        }
    
        [Fact]
        public void TheTasksItemListsTheRunningClientTasks()
        {
            var root = BehindTheGate(_player);
            // Disposing the ClientTask at the end of the block removes the task, which the
            // assertion after the block relies on.
            using (new ClientTask(new TaskItemModel { Id = "Update", Info = "Downloading the update", ValueMax = 10, ValueActuel = 4 }))
            {
                root.MenuBar.Toggle();
                // With no tasks running the item reads "No tasks", and that label is what gets
                // clicked.
                Scene.Click("No tasks");
                Assert.True(Scene.RunUntil(() => Scene.FindText("Downloading the update") != null));
                // The task's progress slider takes ValueActuel directly, so 4 of 10 shows as the
                // value 4.
                Assert.Equal(4, Scene.FindText("Downloading the update").transform.parent.GetComponentInChildren<Slider>().value);
                Assert.Null(Scene.FindText("No tasks"));
            }
            // Once the task is disposed, the open view switches back to its empty label.
            Assert.True(Scene.RunUntil(() => Scene.FindText("No tasks") != null && Scene.FindText("Downloading the update") == null));
            // The navigation takes keys again a moment after a view takes the focus.
            Scene.RunUntil(() => false, 0.7f);
            Scene.Press("Cancel");
            // The tasks view is a prefab instance, so its "(Clone)" object disappearing shows
            // Cancel closed it.
            Assert.True(Scene.RunUntil(() => Scene.Find("TasksView(Clone)") == null));
        }
    
        [Fact]
        public void TheNasStatisticsLinkGoesToTheAndroidSide()
        {
            var root = BehindTheGate(_player);
            root.MenuBar.Toggle();
            Scene.Click("NAS statistics");

            // StandIn.AndroidCalls records each call made to the Android bridge, so the wait ends
            // once the change-log launcher was invoked.
            Assert.True(Scene.RunUntil(() => StandIn.AndroidCalls.Any(c => c.Contains("StartChangeLog"))));
            // The exact call text checks the activity argument and that the URL points at the
            // player's nasstats page.
            Assert.Contains("com.elvenix.zmc4k.pluginandroid.Bridge.StartChangeLog(com.unity3d.player.UnityPlayer.currentActivity, http://127.0.0.1:8080/nasstats)", StandIn.AndroidCalls);
            // The player also received a NasStats request, and the menu closed afterwards.
            Assert.Contains(_player.Requests, r => r.Contains("NasStats"));
            Assert.False(root.MenuBar.IsVisible);
        }
    
        [Fact]
        public void AboutShowsTheVersionLineAndBackClosesIt()
        {
            var root = BehindTheGate(_player);
            // SendMessage calls ShowAbout by name on the menu bar's components, so About opens
            // without a visible item to click.
            root.MenuBar.gameObject.SendMessage("ShowAbout");

            Assert.True(Scene.RunUntil(() => Scene.FindText("Unity 3D") != null && Scene.FindText("Alex MORIN") != null));
            Assert.NotNull(Scene.FindText($"Version {DeviceVersion.Version} \n(c) 2015 GROUPE ELVENIX, Inc."));
            // Same pause as in the other tests, so the Cancel key is taken.
            Scene.RunUntil(() => false, 0.7f);
            Scene.Press("Cancel");
            Assert.True(Scene.RunUntil(() => Scene.FindText("Alex MORIN") == null));
        }
    
        [Fact]
        public void TheUpdateItemShowsOnlyWhenAnUpdateIsKnownAndAsksTheUpdateQuestion()
        {
            // DefaultWebProxy is process-wide, so it is saved here and restored in the finally
            // block.
            var previousProxy = WebRequest.DefaultWebProxy;
            using var cloud = new CloudStandIn();
            // The cloud publishes release 1.0.19 for the Android app, so the remote's version
            // check finds an update.
            cloud.AddVersion("RenvetecMusicControl", "Android", "1.0.19", VersionChannel.Release);
            cloud.Start();
            // With bypassOnLocal set and a bypass list matching 127.x addresses, loopback requests
            // to the player go direct and only the other hosts go through the cloud's port.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + cloud.Port, true, new[] { "127\\..*" });
            try
            {
                // 1.0.19 was skipped earlier, so the start asks nothing.
                RenvetecBusiness.Instance.Configuration.IgnoreVersion = "1.0.19";
                var root = BehindTheGate(_player);
                // Cleared right after the start, so the following menu check runs with no skipped
                // version.
                RenvetecBusiness.Instance.Configuration.IgnoreVersion = null;
                root.MenuBar.Toggle();
                Assert.True(Scene.RunUntil(() => Scene.FindText("Language") != null));
                // With IgnoreVersion empty, the menu shows no update item.
                Assert.Null(Scene.FindText("Update Renvetec Music"));
                root.MenuBar.Toggle();

                // With the skipped version set again, the reopened menu has the update item, and
                // clicking it asks the update question and closes the menu.
                RenvetecBusiness.Instance.Configuration.IgnoreVersion = "1.0.19";
                root.MenuBar.Toggle();
                Scene.Click("Update Renvetec Music");
                Assert.True(Scene.RunUntil(() => Scene.FindText("New version available") != null && Scene.FindText("Skip this version") != null));
                Assert.False(root.MenuBar.IsVisible);
            }
            finally
            {
                WebRequest.DefaultWebProxy = previousProxy;
            }
        }
    }
}
