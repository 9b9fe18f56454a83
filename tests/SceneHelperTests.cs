/*
 * Exercises helpers the main scene builds: a hidden key sequence detector, the full-screen switch
 * with the log reporter, and the tooltip sequence controller. Behaviour that depends only on time
 * is driven by stepping the engine without sleeping. Waits on real work use the scene's real-time
 * loop instead.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.Business;
using Assets.Scripts.Components.Tooltip;
using Assets.Scripts.Controllers;
using Assets.Scripts.Helpers;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The helpers the main scene holds beside the views: hidden key sequences, full screen and the
    /// log viewer, tooltips. Frames are stepped faster than real time where only time counts.
    /// </summary>
    public class SceneHelperTests
    {
        [Fact]
        public void AHiddenKeySequenceFiresOnlyWhenTypedRightAndInTime()
        {
            Scene.Start();
            // The scene holds several KceeHelper components; Single picks the one whose key codes
            // equal the read-only code and throws if none or more than one match.
            var kcee = Scene.Find("KceeHelper").GetComponents<KceeHelper>().Single(k => k.keycodes.SequenceEqual(KceeHelper.GetReadOnlyCode()));
            int fired = 0;
            kcee.onKc.AddListener(() => fired++);

            // A wrong last key must not fire.
            Keys(0.3f, "Up", "key_3", "key_3", "key_8", "key_2");
            Assert.Equal(0, fired);
            // With 0.3 s between keys the right sequence fires exactly once.
            Keys(0.3f, "Up", "key_3", "key_3", "key_8", "key_1");
            Assert.Equal(1, fired);
            // Neither the 2.5 s nor the 1.5 s gap fires, so the allowed time is exceeded at 1.5 s
            // gaps but not at 0.3 s.
            Keys(2.5f, "Up", "key_3", "key_3", "key_8", "key_1");
            Keys(1.5f, "Up", "key_3", "key_3", "key_8", "key_1");
            Assert.Equal(1, fired);
        }

        [Fact]
        public void FullScreenSwitchesBothWaysAndTheLogViewerListsTheAppLog()
        {
            Scene.Start();
            // The scene starts in full screen, so the first switch leaves it and the second
            // returns to it.
            Program.Run("send RootController SwitchFullScreenMode");
            Assert.False(Screen.fullScreen);
            Program.Run("send RootController SwitchFullScreenMode");
            Assert.True(Screen.fullScreen);

            var reporter = Scene.Find("Reporter").GetComponent<Reporter>();
            Assert.True(Scene.RunUntil(() =>
            {
                // The log list is locked while read because entries may be appended from other
                // threads.
                lock (reporter.logs)
                {
                    return reporter.logs.Any(l => l.logType == LogType.Log && l.condition == "StartThread");
                }
            }));
        }

        [Fact]
        public void ATooltipSequenceShowsItsTooltipsInTurnAndIsSavedAsDone()
        {
            // Marking the sequence as not done makes the controller show it; the second
            // registration at the end checks that it is skipped once saved as done.
            RenvetecBusiness.Instance.Configuration.UpdateSequenceState(TooltipSequences.FirstLogin.ToString(), false);
            Scene.Start();
            Assert.True(Scene.RunUntil(() => TooltipController.Instance != null && Scene.FindText("Refresh") != null));
            var elements = new List<SequenceElement>
            {
                new SequenceElement { TooltipId = Tooltips.ChooseServer, Target = Scene.FindText("Refresh"), Position = TooltipPosition.DOWN },
                new SequenceElement { TooltipId = Tooltips.PageButtonHelper, Target = Scene.Find("Canvas/NoInternetWarner"), Position = TooltipPosition.UP }
            };
            // The tooltips show one at a time in list order, each after the previous one is
            // clicked.
            TooltipController.Instance.RegisterTooltipSequence(TooltipSequences.FirstLogin, Scene.Find("Canvas"), elements);

            Assert.True(Scene.RunUntil(() => Scene.FindText("Choose the player to control") != null, 2));
            Assert.Null(Scene.FindText("Press left or right to change page"));
            Program.Click(Scene.FindText("Choose the player to control"));
            Assert.True(Scene.RunUntil(() => Scene.FindText("Press left or right to change page") != null, 2));
            Assert.Null(Scene.FindText("Choose the player to control"));
            Program.Click(Scene.FindText("Press left or right to change page"));
            // The done state is persisted as JSON in configuration.dat under the sequence's name.
            Assert.True(Scene.RunUntil(() => File.ReadAllText(Path.Combine(Scene.DataPath, "configuration.dat")).Contains("\"FirstLogin\":true"), 2));

            TooltipController.Instance.RegisterTooltipSequence(TooltipSequences.FirstLogin, Scene.Find("Canvas"), elements);
            // Registering the finished sequence again shows nothing within a second.
            Assert.False(Scene.RunUntil(() => Scene.FindText("Choose the player to control") != null, 1));
        }

        /// <summary>Presses the keys one after the other, the given seconds apart.</summary>
        private static void Keys(float gap, params string[] keys)
        {
            // Each key is followed by the gap in 0.1 s engine steps with no real sleep, so a 0.3 s
            // gap runs about three steps.
            foreach (var key in keys)
            {
                StandIn.Press(key);
                for (float t = 0; t < gap; t += 0.1f)
                {
                    StandIn.Step(0.1f);
                }
            }
        }
    }
}
