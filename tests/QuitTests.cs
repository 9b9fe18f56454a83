using System;
using System.IO;
using Assets.Scripts.Framework;
using Assets.Scripts.Models;
using Stubs.Player;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Quitting: Escape (QuitOnEscape in the scene), and the double back at the music view's root
    /// while client tasks run, which first asks whether to cancel them.
    /// </summary>
    public class QuitTests : IDisposable
    {
        private static readonly string Music = Directory.CreateDirectory(Path.Combine(Scene.DataPath, "quit-music")).FullName;
        private readonly PlayerStandIn _player = new PlayerStandIn(Music);

        public void Dispose()
        {
            _player.Dispose();
        }

        [Fact]
        public void EscapeQuitsTheApp()
        {
            Scene.Start();
            StandIn.Step(1 / 30f);
            Assert.False(StandIn.QuitRequested);
            StandIn.Press("Escape");
            StandIn.Step(1 / 30f);
            Assert.True(StandIn.QuitRequested);
        }

        [Fact]
        public void TheDoubleBackWithATaskRunningAsksBeforeQuitting()
        {
            Assert.True(Scene.StartMusicView(_player));
            using (new ClientTask(new TaskItemModel { Id = "paste", Info = "Paste" }))
            {
                // The navigation ignores keys for 20 frames after a view takes the focus.
                Scene.RunUntil(() => false, 1);
                Scene.Press("Cancel");
                Assert.True(Scene.RunUntil(() => Scene.FindText("Press Back again to exit Renvetec Music") != null));
                Scene.Press("Cancel");
                Assert.True(Scene.RunUntil(() => Scene.FindText("Tasks in progress") != null));
                Assert.False(StandIn.QuitRequested);

                Scene.Click("No");
                Assert.True(Scene.RunUntil(() => Scene.FindText("Tasks in progress") == null, 2));
                Assert.False(StandIn.QuitRequested);

                Scene.Press("Cancel");
                Scene.Press("Cancel");
                Scene.Click("Quit");
                Assert.True(Scene.RunUntil(() => StandIn.QuitRequested, 2));
            }
        }
    }
}
