using System;
using System.IO;
using System.Linq;
using Assets.Scripts.Components.ScrollList;
using Stubs.Player;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The menu bar's actions on the music view's rows (a long press on a row opens its menu), behind
    /// the licence gate, acting on the stand-in player's folder, playlists and shortcuts.
    /// </summary>
    public class MenuActionTests : IDisposable
    {
        private readonly string _music;
        private readonly string _album;
        private readonly PlayerStandIn _player;

        public MenuActionTests()
        {
            _music = Path.Combine(Scene.DataPath, "action-music");
            if (Directory.Exists(_music))
            {
                Directory.Delete(_music, true);
            }
            _album = Directory.CreateDirectory(Path.Combine(_music, "Album 9")).FullName;
            foreach (var track in new[] { "1 First.flac", "2 Second.flac" })
            {
                File.WriteAllText(Path.Combine(_album, track), "");
            }
            _player = new PlayerStandIn(_music);
        }

        public void Dispose()
        {
            _player.Dispose();
        }

        /// <summary>The music view open on the stand-in's folder (Local drives, then the folder).</summary>
        private void OpenMusicFolder()
        {
            Assert.True(Scene.StartMusicView(_player));
            Scene.Click("Local drives");
            Scene.Click("action-music");
            Assert.True(Scene.RunUntil(() => Rows().Contains("Album 9")));
        }

        [Fact]
        public void PlayAllOnAFolderLoadsItsTracksOnThePlayer()
        {
            OpenMusicFolder();

            Menu("Album 9", "Play all");
            Assert.True(Scene.RunUntil(() => _player.CurrentTrack == Path.Combine(_album, "1 First.flac")), _player.CurrentTrack + string.Join("\n", UnityEngine.StandIn.Errors));
        }

        /// <summary>A long press on the row that shows that text, then a click on the menu item.</summary>
        private static void Menu(string row, string item)
        {
            Assert.True(Scene.RunUntil(() => Scene.FindText(row) != null, 2), "no row " + row);
            // A new row takes a touch from its first frame on.
            Scene.RunUntil(() => false, 0.5f);
            Host.Program.Hold(Scene.FindText(row));
            Scene.Click(item);
        }

        /// <summary>The main lines of the list's rows, in order.</summary>
        private static string[] Rows() => Scene.Find("Explorer/Results/Content").GetComponentsInChildren<ScrollListElementMusicExplorerComponent>()
            .OrderBy(r => r.Index).Select(r => r.MainLine.text).ToArray();
    }
}
