/*
 * Tests that open the music view on a PlayerStandIn and run menu actions on its rows: play all,
 * playlists, shortcuts, selection, copy, cut and paste, rename, delete and new folder. The
 * constructor rebuilds the action-music folder with Album 9 and two empty tracks each time, so
 * every test starts from the same files. The helpers are used in order: OpenMusicFolder or
 * OpenPlaylists opens the view, Menu long-presses a row found by its text and clicks an item, and
 * Name answers the naming popup. Rows and Selected read the list's rows by index, and results are
 * checked on screen, in the player's files and in its requests.
 */
using System;
using System.IO;
using System.Linq;
using Assets.Scripts.Business;
using Assets.Scripts.Components;
using Assets.Scripts.Components.ScrollList;
using Stubs.Player;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The menu bar's actions on the music view's rows (a long press on a row opens its menu), behind
    /// the licence gate, acting on the stand-in player's folder, playlists and shortcuts.
    /// </summary>
    public class MenuActionTests : IDisposable
    {
        /// <summary>
        /// Set as the theme's selection colour in the selection test, so Selected can recognise
        /// selected rows by the colour of their main line.
        /// </summary>
        private static readonly Color Red = new Color(1, 0, 0, 1);
        private readonly string _music;
        private readonly string _album;
        private readonly PlayerStandIn _player;

        public MenuActionTests()
        {
            _music = Path.Combine(Scene.DataPath, "action-music");
            // Deleting whatever a previous test left behind limits each test's files to Album 9
            // and its two tracks.
            if (Directory.Exists(_music))
            {
                Directory.Delete(_music, true);
            }
            _album = Directory.CreateDirectory(Path.Combine(_music, "Album 9")).FullName;
            foreach (var track in new[] { "1 First.flac", "2 Second.flac" })
            {
                // The tracks are empty, so after a cut with Replace the target file's content is
                // the empty string.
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
            // StartMusicView opens the music view on the player; then Local drives and the
            // folder's name lead to its content.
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
            // The player's track must be Album 9's first file; on failure, the message shows the
            // current track and StandIn's errors.
            Assert.True(Scene.RunUntil(() => _player.CurrentTrack == Path.Combine(_album, "1 First.flac")), _player.CurrentTrack + string.Join("\n", UnityEngine.StandIn.Errors));
        }

        [Fact]
        public void AddToPlaylistAddsTheTrackToAPickedPlaylistOrToANewOneButNotToANamelessOne()
        {
            Directory.CreateDirectory(Path.Combine(_music, ".playlists"));
            File.WriteAllText(Path.Combine(_music, ".playlists", "Road.zplaylist"), "[]");
            // A custom playlist named as the Favorites playlist shows: both are offered.
            File.WriteAllText(Path.Combine(_music, ".playlists", "Favorites.zplaylist"), "[]");
            OpenMusicFolder();
            Scene.Click("Album 9");

            Menu("First", "Add to playlist");
            Assert.True(Scene.RunUntil(() => Scene.FindText("Choose a playlist") != null));
            // The chooser offers a new playlist and the built-in ones.
            foreach (var entry in new[] { "New playlist", "Favorites (0 tracks)", "Excluded (0 tracks)" })
            {
                Assert.NotNull(Scene.FindText(entry));
            }
            // Splitting the screen dump on the quoted label gives one part more than the label
            // occurs: 3 parts means 2 rows, the built-in Favorites and the custom one.
            Assert.Equal(2, Scene.Screen().Split("\"Favorites (0 tracks)\"").Length - 1);
            Scene.Click("Road (0 tracks)");
            // The picked playlist's file gets the track, and then the chooser closes.
            Assert.True(Scene.RunUntil(() => File.ReadAllText(Path.Combine(_music, ".playlists", "Road.zplaylist")).Contains("First.flac")));
            Assert.True(Scene.RunUntil(() => Scene.FindText("Choose a playlist") == null));

            Menu("Second", "Add to playlist");
            Scene.Click("New playlist");
            Name("Mix");
            Assert.True(Scene.RunUntil(() => Scene.FindText("Playlist created") != null));
            Assert.Contains("Second.flac", File.ReadAllText(Path.Combine(_music, ".playlists", "Mix.zplaylist")));

            Menu("Second", "Add to playlist");
            Scene.Click("New playlist");
            // An empty name is refused and no file is written; the folder still holds just the
            // three playlists, sorted by name.
            Name("");
            Assert.True(Scene.RunUntil(() => Scene.FindText("Unable to create the playlist") != null));
            Assert.Equal(new[] { "Favorites.zplaylist", "Mix.zplaylist", "Road.zplaylist" }, Directory.GetFiles(Path.Combine(_music, ".playlists")).Select(Path.GetFileName).OrderBy(n => n));

            // The player panel's list of playlists offers both too.
            Host.Program.Click(Scene.Find("PlayerControl/ChoosePlaylist"));
            Assert.True(Scene.RunUntil(() => Scene.FindText("Recently played (0 tracks)") != null));
            Assert.Equal(2, Scene.Screen().Split("\"Favorites (0 tracks)\"").Length - 1);
        }

        [Fact]
        public void ThePlayerPanelsButtonAddsThePlayingTrackToThePickedPlaylist()
        {
            OpenMusicFolder();
            Menu("Album 9", "Play all");
            // Waits for playback and for the panel's track name to read First before using its
            // button.
            Assert.True(Scene.RunUntil(() => _player.CurrentTrack != null && Scene.FindText("First") != null && Scene.Find("PlayerControl/TrackName").GetComponent<UnityEngine.UI.Text>().text == "First"));

            Host.Program.Click(Scene.Find("PlayerControl/AddToPlaylist"));
            Scene.Click("Favorites (0 tracks)");
            // Picking Favorites sends SwitchFavorite to the player and closes the chooser.
            Assert.True(Scene.RunUntil(() => _player.Requests.Any(r => r.Contains("SwitchFavorite")) && Scene.FindText("Choose a playlist") == null));

            // The chooser offers Favorites only for a track that is not in it yet.
            Host.Program.Click(Scene.Find("PlayerControl/AddToPlaylist"));
            Assert.True(Scene.RunUntil(() => Scene.FindText("Excluded (0 tracks)") != null));
            // With the track now a favourite, no Favorites row of any count is listed.
            Assert.DoesNotContain("\"Favorites (", Scene.Screen());
        }

        [Fact]
        public void RenamingAPlaylistRenamesItOnThePlayerAndInTheList()
        {
            OpenPlaylists("Road", "Trip");

            Menu("Road", "Rename");
            Name("Holiday");
            Assert.True(Scene.RunUntil(() => Rows().Contains("Holiday") && !Rows().Contains("Road")), string.Join(",", Rows()));
            // The playlist's file is renamed in the player's folder.
            Assert.True(File.Exists(Path.Combine(_music, ".playlists", "Holiday.zplaylist")));
        }

        [Fact]
        public void DeletingAPlaylistAsksFirstThenDeletesItOnThePlayerAndInTheList()
        {
            OpenPlaylists("Road", "Trip");

            Menu("Road", "Delete");
            Assert.True(Scene.RunUntil(() => Scene.FindText("Confirm deletion") != null));
            Scene.Click("Delete");
            Assert.True(Scene.RunUntil(() => !Rows().Contains("Road") && Rows().Contains("Trip")), string.Join(",", Rows()));
            Assert.False(File.Exists(Path.Combine(_music, ".playlists", "Road.zplaylist")));
        }

        [Fact]
        public void AnEditablePlaylistsItemsMoveAndGoOnThePlayerAndOnScreen()
        {
            // Four tracks of Album 9, written straight into the playlist file as JSON in this
            // order.
            var tracks = new[] { "1 One.flac", "2 Two.flac", "3 Three.flac", "4 Four.flac" }.Select(t => new MusicTrack(Path.Combine(_album, t))).ToArray();
            Directory.CreateDirectory(Path.Combine(_music, ".playlists"));
            File.WriteAllText(Path.Combine(_music, ".playlists", "Road.zplaylist"), JsonFx.Json.JsonWriter.Serialize(tracks));
            OpenPlaylists("Road");
            Scene.Click("Road");
            Assert.True(Scene.RunUntil(() => Rows().Contains("Four")));

            // Each step gives the row to hold, the item to pick and the order expected afterwards;
            // for example, Move up on Two turns One,Two,Three,Four into Two,One,Three,Four. The
            // list's first row is left out of the comparison.
            foreach (var (row, item, order) in new[]
            {
                ("Two", "Move up", "Two,One,Three,Four"),
                ("One", "Move down", "Two,Three,One,Four"),
                ("Four", "Move to top", "Four,Two,Three,One"),
                ("Two", "Move to bottom", "Four,Three,One,Two"),
                ("Three", "Remove from playlist", "Four,One,Two")
            })
            {
                Menu(row, item);
                Assert.True(Scene.RunUntil(() => string.Join(",", Rows().Skip(1)) == order), item + ": " + string.Join(",", Rows()));
            }
            var stored = JsonFx.Json.JsonReader.Deserialize<MusicTrack[]>(File.ReadAllText(Path.Combine(_music, ".playlists", "Road.zplaylist")));
            // The stored file keeps the order shown on screen after the last step.
            Assert.Equal(new[] { "4 Four.flac", "1 One.flac", "2 Two.flac" }, stored.Select(t => Path.GetFileName(t.Path)));
        }

        [Fact]
        public void AFolderATrackAndAShareGoToTheShortcutsOnTheHomeList()
        {
            OpenMusicFolder();
            Menu("Album 9", "Add to shortcuts");
            Assert.True(Scene.RunUntil(() => Scene.FindText("Added to shortcuts") != null));
            Scene.Click("Album 9");
            Menu("First", "Add to shortcuts");
            Scene.Click("Home");
            Scene.Click("Network devices");
            // The third shortcut is the Music folder listed under Network devices and NAS.
            Scene.Click("NAS");
            Menu("Music", "Add to shortcuts");
            Scene.Click("Home");

            Assert.True(Scene.RunUntil(() => Rows().Contains("Music") && Rows().Contains("Filter")), string.Join(",", Rows()));
            // The home list has seven fixed rows before the shortcuts, so from the eighth row on
            // the shortcuts appear in the order they were added.
            Assert.Equal(new[] { "Album 9", "First", "Music" }, Rows().Skip(7));
        }

        [Fact]
        public void AShortcutIsRemovedAloneOrAllAfterTheConfirmationAndAFolderShortcutPlaysAll()
        {
            // An empty second folder, so one shortcut remains after Album 9's is removed.
            Directory.CreateDirectory(Path.Combine(_music, "Album 10"));
            OpenMusicFolder();
            Menu("Album 9", "Add to shortcuts");
            Menu("Album 10", "Add to shortcuts");
            Scene.Click("Home");
            Assert.True(Scene.RunUntil(() => Rows().Contains("Album 10")));

            // Play all on a folder shortcut plays Album 9's first track.
            Menu("Album 9", "Play all");
            Assert.True(Scene.RunUntil(() => _player.CurrentTrack == Path.Combine(_album, "1 First.flac")), _player.CurrentTrack);
            Menu("Album 9", "Remove from shortcuts");
            Assert.True(Scene.RunUntil(() => Scene.FindText("Removed from shortcuts") != null && !Rows().Contains("Album 9")));
            Menu("Album 10", "Remove all shortcuts");
            Assert.True(Scene.RunUntil(() => Scene.FindText("Remove shortcuts") != null));
            Scene.Click("Remove all");
            Assert.True(Scene.RunUntil(() => Scene.FindText("All shortcuts removed") != null && !Rows().Contains("Album 10")));
            // Once every shortcut is removed, only the seven fixed rows of the home list are left.
            Assert.Equal(7, Rows().Length);
        }

        [Fact]
        public void SelectedRowsShowTheSelectionColourUntilTheyAreDeselected()
        {
            OpenMusicFolder();
            Scene.Click("Album 9");
            // The scene's theme is blank: the test's theme gives the selection a colour of its own.
            ThemeColorManager.Instance.ThemesColor.ScrolllistElementMainlineSelected = Red;

            // Select marks one row, Select all marks both, Deselect unmarks First only, and
            // Deselect all clears the rest.
            Menu("First", "Select");
            Assert.True(Scene.RunUntil(() => Selected().SequenceEqual(new[] { "First" })), string.Join(",", Selected()));
            Menu("First", "Select all");
            Assert.True(Scene.RunUntil(() => Selected().SequenceEqual(new[] { "First", "Second" })), string.Join(",", Selected()));
            Menu("First", "Deselect");
            Assert.True(Scene.RunUntil(() => Selected().SequenceEqual(new[] { "Second" })), string.Join(",", Selected()));
            Menu("Second", "Deselect all");
            Assert.True(Scene.RunUntil(() => !Selected().Any()), string.Join(",", Selected()));
        }

        /// <summary>The main lines of the rows shown in the selection colour, in order.</summary>
        private static string[] Selected() => Scene.Find("Explorer/Results/Content").GetComponentsInChildren<ScrollListElementMusicExplorerComponent>()
            .Where(r => r.MainLine.color.Equals(Red)).OrderBy(r => r.Index).Select(r => r.MainLine.text).ToArray();

        [Fact]
        public void APasteAsksWhetherToReplaceThenCopiesOrMovesTheFiles()
        {
            var other = Directory.CreateDirectory(Path.Combine(_music, "Album 10")).FullName;
            // Album 10 already holds a First track containing "old", so pasting there raises the
            // replace question.
            File.WriteAllText(Path.Combine(other, "1 First.flac"), "old");
            OpenMusicFolder();

            Scene.Click("Album 9");
            Menu("First", "Copy");
            Paste("Skip");
            Assert.True(Scene.RunUntil(() => _player.Requests.Any(r => r.StartsWith("POST /PasteFiles"))));
            // Half a second more, so that any write of the skipped file would show up before the
            // check that it still holds "old".
            Scene.RunUntil(() => false, 0.5f);
            Assert.Equal("old", File.ReadAllText(Path.Combine(other, "1 First.flac")));
            Assert.True(File.Exists(Path.Combine(_album, "1 First.flac")));

            Scene.Click("action-music");
            Scene.Click("Album 9");
            Menu("First", "Cut");
            Paste("Replace");
            // Cut with Replace moves the file: it leaves Album 9, and the target now holds its
            // empty content.
            Assert.True(Scene.RunUntil(() => !File.Exists(Path.Combine(_album, "1 First.flac"))));
            Assert.Equal("", File.ReadAllText(Path.Combine(other, "1 First.flac")));
        }

        /// <summary>From a folder of the music folder to Album 10: the paste, and that answer to the question.</summary>
        private static void Paste(string answer)
        {
            // From whatever folder is open, back to action-music and into Album 10; its First row
            // shows that the folder has loaded.
            Scene.Click("action-music");
            Scene.Click("Album 10");
            Assert.True(Scene.RunUntil(() => Rows().Contains("First")));
            // Paste is in the menu of the Previous folder row, and the existing track raises the
            // question answered here.
            Menu("Previous folder", "Paste");
            Assert.True(Scene.RunUntil(() => Scene.FindText("File already exists") != null));
            Scene.Click(answer);
        }

        [Fact]
        public void RenamingAFolderRenamesItUnlessTheNameExists()
        {
            Directory.CreateDirectory(Path.Combine(_music, "Album 10"));
            OpenMusicFolder();

            Menu("Album 9", "Rename");
            Name("Album 10");
            // Renaming to an existing folder's name is refused with a message; the second try then
            // succeeds.
            Assert.True(Scene.RunUntil(() => Scene.FindText("A file with this name already exists") != null));
            Menu("Album 9", "Rename");
            Name("Album 8");
            Assert.True(Scene.RunUntil(() => Rows().Contains("Album 8") && !Rows().Contains("Album 9")), string.Join(",", Rows()));
            // The tracks moved with the renamed folder.
            Assert.True(File.Exists(Path.Combine(_music, "Album 8", "1 First.flac")));
        }

        [Fact]
        public void DeletingTheSelectedFilesAsksFirst()
        {
            File.WriteAllText(Path.Combine(_album, "3 Third.flac"), "");
            OpenMusicFolder();
            Scene.Click("Album 9");

            Menu("First", "Select");
            Menu("Third", "Select");
            // Delete in one selected row's menu acts on every selected row once confirmed, here
            // First and Third.
            Menu("First", "Delete");
            Assert.True(Scene.RunUntil(() => Scene.FindText("Confirm deletion") != null));
            Scene.Click("Delete");
            Assert.True(Scene.RunUntil(() => Rows().Contains("Second") && !Rows().Contains("First") && !Rows().Contains("Third")), string.Join(",", Rows()));
            Assert.Equal(new[] { "2 Second.flac" }, Directory.GetFiles(_album).Select(Path.GetFileName));
        }

        [Fact]
        public void ANewFolderIsCreatedInTheCurrentFolderUnlessItExists()
        {
            OpenMusicFolder();
            Scene.Click("Album 9");

            // New folder, in the menu of the Previous folder row, creates the folder inside the
            // one that is open.
            Menu("Previous folder", "New folder");
            Name("CD 1");
            Assert.True(Scene.RunUntil(() => Rows().Contains("CD 1")));
            Assert.True(Directory.Exists(Path.Combine(_album, "CD 1")));
            Menu("Previous folder", "New folder");
            Name("CD 1");
            // A second folder with the same name is refused.
            Assert.True(Scene.RunUntil(() => Scene.FindText("A folder with this name already exists") != null));
        }

        /// <summary>The playlists list, with these custom playlists on the player (empty unless written).</summary>
        private void OpenPlaylists(params string[] names)
        {
            Directory.CreateDirectory(Path.Combine(_music, ".playlists"));
            // Only missing files are written, so a playlist filled beforehand keeps its tracks.
            foreach (var name in names.Where(n => !File.Exists(Path.Combine(_music, ".playlists", n + ".zplaylist"))))
            {
                File.WriteAllText(Path.Combine(_music, ".playlists", name + ".zplaylist"), "[]");
            }
            Assert.True(Scene.StartMusicView(_player));
            Scene.Click("Playlists");
            // Waits on the first name, so at least one name must be passed.
            Assert.True(Scene.RunUntil(() => Rows().Contains(names[0])));
        }

        /// <summary>Types the name into the naming popup, once it shows, and confirms it.</summary>
        private static void Name(string name)
        {
            // Waits for the popup, then a tenth of a second more so that its field takes input.
            Assert.True(Scene.RunUntil(() => Scene.Find("SimpleNamer(Clone)/Input") != null));
            Scene.RunUntil(() => false, 0.1f);
            Host.Program.Run("select SimpleNamer(Clone)/Input");
            // Cleared directly, so the typed name replaces any text the field already held.
            Scene.Find("SimpleNamer(Clone)/Input").GetComponent<UnityEngine.UI.InputField>().text = string.Empty;
            Host.Program.Run("type " + name);
            Scene.RunUntil(() => false, 0.1f);
            Host.Program.Click(Scene.Find("SimpleNamer(Clone)/Ok"));
        }

        /// <summary>A long press on the row that shows that text, then a click on the menu item.</summary>
        private static void Menu(string row, string item)
        {
            // Fails with the row's text if that row does not show within two seconds.
            Assert.True(Scene.RunUntil(() => Scene.FindText(row) != null, 2), "no row " + row);
            // A new row takes a touch from its first frame on.
            Scene.RunUntil(() => false, 0.5f);
            // Host.Program.Hold long-presses the row, which opens its menu.
            Host.Program.Hold(Scene.FindText(row));
            if (!Scene.RunUntil(() => Scene.FindText(item) != null, 1))
            {
                // The list was refreshed (its rows replaced) while the row was held: a user holds the new row.
                Host.Program.Hold(Scene.FindText(row));
            }
            Scene.Click(item);
        }

        /// <summary>The main lines of the list's rows, in order.</summary>
        private static string[] Rows() => Scene.Find("Explorer/Results/Content").GetComponentsInChildren<ScrollListElementMusicExplorerComponent>()
            .OrderBy(r => r.Index).Select(r => r.MainLine.text).ToArray();
    }
}
