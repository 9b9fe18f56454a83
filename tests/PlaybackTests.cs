/*
 * Plays music on a PlayerStandIn named "Salon" through the remote's music view and checks what the
 * player does and what the two player panels show. The constructor rebuilds the "playback-music"
 * folder on every test: an album of three placeholder FLAC files with a cover beside the second, a
 * "Short" folder with a three-second WAV, and two playlists stored as JSON lists of MusicTrack.
 * Tests drive the UI through Scene and Program, then poll the player with PlayerPlays and the
 * panels with Label or RemoteShows, because states travel between the two as datagrams. Dispose
 * stops the player.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Assets.Scripts.Business;
using Assets.Scripts.Business.Enum;
using Assets.Scripts.Business.UDPMessages;
using Assets.Scripts.Components;
using Assets.Scripts.Components.GridWorld;
using Assets.Scripts.Framework.PluginIOS;
using Program = Host.Program;
using JsonFx.Json;
using Stubs.Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Playback and the now-playing panels behind the licence gate, with the stand-in player playing
    /// its music folder: the fixture opens the music view as the remote does after a successful check.
    /// </summary>
    public class PlaybackTests : IDisposable
    {
        // A 1x1 PNG, the cover beside a track.
        private const string Cover = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==";
        /// <summary>
        /// Root of the music folder the player serves; deleted and rebuilt by each test's
        /// constructor.
        /// </summary>
        private readonly string _music;
        /// <summary>
        /// Full path of the album folder, also used to build the playlists' track paths.
        /// </summary>
        private readonly string _album;
        private readonly PlayerStandIn _player;

        public PlaybackTests()
        {
            _music = Path.Combine(Scene.DataPath, "playback-music");
            // Deleting first removes files left by an earlier run, so the explorer lists only what
            // this constructor writes.
            if (Directory.Exists(_music))
            {
                Directory.Delete(_music, true);
            }
            _album = Directory.CreateDirectory(Path.Combine(_music, "Miles Davis", "Kind of Blue")).FullName;
            foreach (var title in new[] { "01 So What", "02 Freddie Freeloader", "03 Blue in Green" })
            {
                // Each track is 100 zero bytes; the tests need the files present and named, not
                // playable content.
                File.WriteAllBytes(Path.Combine(_album, title + ".flac"), new byte[100]);
            }
            // The cover has the same base name as track 02, which is what lets the thumbnail test
            // find it.
            File.WriteAllBytes(Path.Combine(_album, "02 Freddie Freeloader.png"), Convert.FromBase64String(Cover));
            var shortTrack = Path.Combine(Directory.CreateDirectory(Path.Combine(_music, "Short")).FullName, "01 One.wav");
            // Three seconds is short enough for the play test to wait for the track to end and the
            // player to stop.
            File.WriteAllBytes(shortTrack, Wav(3));
            Directory.CreateDirectory(Path.Combine(_music, ".playlists"));
            // Evening lists tracks 02 and 03, so its first track is "Freddie Freeloader" and Next
            // leads to "Blue in Green".
            File.WriteAllText(Path.Combine(_music, ".playlists", "Evening.zplaylist"), JsonWriter.Serialize(new[]
            {
                new MusicTrack(Path.Combine(_album, "02 Freddie Freeloader.flac"), null),
                new MusicTrack(Path.Combine(_album, "03 Blue in Green.flac"), null)
            }));
            File.WriteAllText(Path.Combine(_music, ".playlists", "Short.zplaylist"), JsonWriter.Serialize(new[] { new MusicTrack(shortTrack, null) }));
            // The name set here is what the phone layout's switch-player entry shows.
            _player = new PlayerStandIn(_music) { Name = "Salon" };
        }

        public void Dispose()
        {
            _player.Dispose();
        }

        /// <summary>A mono 8 kHz 8-bit WAV of that many seconds.</summary>
        private static byte[] Wav(int seconds)
        {
            // One byte per sample at 8000 samples a second, so 3 seconds gives 24000 data bytes.
            var data = new byte[8000 * seconds];
            var header = new MemoryStream();
            var writer = new BinaryWriter(header);
            writer.Write(Encoding.ASCII.GetBytes("RIFF"));
            // RIFF size is the 36 header bytes after this field plus the data, 24036 for 3
            // seconds; BinaryWriter writes it little-endian as the format requires.
            writer.Write(36 + data.Length);
            writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            // A 16-byte PCM format chunk follows: format 1, one channel, 8000 Hz.
            writer.Write(16);
            writer.Write((short)1);
            writer.Write((short)1);
            writer.Write(8000);
            // Byte rate 8000 = 8000 samples × 1 channel × 1 byte, with block align 1 and 8 bits
            // per sample.
            writer.Write(8000);
            writer.Write((short)1);
            writer.Write((short)8);
            writer.Write(Encoding.ASCII.GetBytes("data"));
            // The data chunk's size, then the samples; the file totals 44 header bytes plus the
            // data.
            writer.Write(data.Length);
            writer.Write(data);
            return header.ToArray();
        }

        /// <summary>
        /// Returns null when nothing exists at the path, so polling callers can wait for a panel to
        /// appear.
        /// </summary>
        private static string Label(string path) => Scene.Find(path)?.GetComponent<Text>().text;

        private static void Click(string path)
        {
            // Waits up to 2 seconds for the object, so a click on a panel still being built fails
            // with the path named rather than a null.
            Assert.True(Scene.RunUntil(() => Scene.Find(path) != null, 2), "nothing at " + path);
            Program.Click(Scene.Find(path));
            // Half a second of frames after each click lets the remote send its request before the
            // caller checks the player.
            Scene.RunUntil(() => false, 0.5f);
        }

        /// <summary>The player panel's playlist button, then a pick in its list.</summary>
        private void PlayPlaylist(string caption, string firstTrack)
        {
            Click("PlayerControl/ChoosePlaylist");
            Scene.Click(caption);
            // The player is checked first, then both panels, since the panels only change once the
            // player's state datagram arrives.
            Assert.True(PlayerPlays(firstTrack));
            Assert.True(RemoteShows("h"));
        }

        /// <summary>
        /// The remote has taken the player's last state: its datagrams are read on another thread, and a
        /// second one arriving while the first is applied is taken as applied.
        /// </summary>
        private static bool RemoteShows(string playPauseGlyph) =>
            Scene.RunUntil(() => Label("AltPlayerControl/PlayPause/Glyph") == playPauseGlyph && Label("PlayerControl/PlayPause/Glyph") == playPauseGlyph, 5);

        /// <summary>
        /// The `== true` keeps a null CurrentTrack from counting as a match; the mode defaults to
        /// Playing.
        /// </summary>
        private bool PlayerPlays(string file, MusicPlaybackStateEnum mode = MusicPlaybackStateEnum.Playing) =>
            Scene.RunUntil(() => _player.PlaybackMode == mode && _player.CurrentTrack?.EndsWith(file) == true, 5);

        [Fact]
        public void ATapOnAPlaylistsTrackOrAFoldersTrackPlaysIt()
        {
            Assert.True(Scene.StartMusicView(_player));
            Scene.Click("Playlists");
            Scene.Click("Evening");
            Scene.Click("Blue in Green");
            // A tap on a playlist's track plays that track, not the playlist's first.
            Assert.True(PlayerPlays("03 Blue in Green.flac"));

            Scene.Click("Home");
            Scene.Click("Local drives");
            Scene.Click("playback-music");
            Scene.Click("Miles Davis");
            Scene.Click("Kind of Blue");
            Scene.Click("So What");
            Assert.True(PlayerPlays("01 So What.flac"));
            // The panel shows the title without the number prefix or extension.
            Assert.True(Scene.RunUntil(() => Label("PlayerControl/TrackName") == "So What"));
        }

        [Fact]
        public void APlaylistPickedOnThePlayerPanelPlaysAndThePanelsShowItsTrack()
        {
            Assert.True(Scene.StartMusicView(_player));
            PlayPlaylist("Evening (2 tracks)", "02 Freddie Freeloader.flac");

            Assert.True(Scene.RunUntil(() => Label("PlayerControl/TrackName") == "Freddie Freeloader"));
            Assert.Equal("Miles Davis - Kind of Blue", Label("PlayerControl/ArtistAndAlbum"));
            Assert.Equal("FLAC 16-Bit / 44 kHz / 900 kbps / 2.0", Label("PlayerControl/MusicData"));
            Assert.Equal("Freddie Freeloader", Label("Infos/TrackName"));
            // The end time shows the track's length of three minutes.
            Assert.Equal("03:00", Label("Infos/EndTime"));
            Assert.True(Scene.RunUntil(() => Label("Infos/CurrentTime") == "00:01"), "the timer runs");
            // Both panels show a thumbnail once the cover beside track 02 is loaded.
            Assert.True(Scene.RunUntil(() => Scene.Find("PlayerControl/Thumbnail") != null && Scene.Find("AltPlayerControl/Thumbnail") != null));
            Assert.Equal("h", Label("PlayerControl/PlayPause/Glyph"));

            // A state from another address than the player's is not shown.
            var state = new PlayerAppState
            {
                Identifier = Guid.NewGuid(),
                CurrentMusic = new MusicTrack("/elsewhere/Intruder.flac", null),
                PlaybackMode = MusicPlaybackStateEnum.Playing,
                StateTime = DateTime.UtcNow.Ticks * 2,
                CurrentLength = 1000,
                LastTime = DateTime.UtcNow
            };
            using (var other = new UdpClient(new IPEndPoint(IPAddress.Parse("127.0.0.2"), 0)))
            {
                // A state datagram is the message name, a semicolon, then the JSON body.
                var datagram = Encoding.UTF8.GetBytes("PlayerAppState;" + JsonWriter.Serialize(state));
                other.Send(datagram, datagram.Length, new IPEndPoint(IPAddress.Loopback, PlayerStandIn.StatePort));
            }
            // The title must not change for a full second, and nothing may have been logged as an
            // error.
            Assert.False(Scene.RunUntil(() => Label("PlayerControl/TrackName") != "Freddie Freeloader", 1));
            Assert.Empty(StandIn.Errors);
        }

        [Fact]
        public void PlayAndPauseFromBothPanelsAndThePlayKeyAndPlayStartsAStoppedPlayer()
        {
            Assert.True(Scene.StartMusicView(_player));
            // Short holds one three-second WAV, so the end-of-track part below is reached quickly.
            PlayPlaylist("Short (1 tracks)", "01 One.wav");

            // Pause and play alternate between the main panel's button, the other panel's button
            // and the Play key, and each change must reach both panels.
            Click("PlayerControl/PlayPause");
            Assert.True(PlayerPlays("01 One.wav", MusicPlaybackStateEnum.Paused));
            Assert.True(RemoteShows("g"));
            Click("AltPlayerControl/PlayPause");
            Assert.True(PlayerPlays("01 One.wav"));
            Assert.True(RemoteShows("h"));
            Scene.Press("Play");
            Assert.True(PlayerPlays("01 One.wav", MusicPlaybackStateEnum.Paused));
            Assert.True(RemoteShows("g"));
            Scene.Press("Play");
            Assert.True(PlayerPlays("01 One.wav"));

            // The track ends and the player stops; Play starts it again.
            Assert.True(Scene.RunUntil(() => _player.PlaybackMode == MusicPlaybackStateEnum.Stopped, 5));
            // A stopped player shows an empty title.
            Assert.True(Scene.RunUntil(() => Label("PlayerControl/TrackName") == string.Empty));
            // Play on a stopped player starts the current track again rather than doing nothing.
            Scene.Press("Play");
            Assert.True(PlayerPlays("01 One.wav"));
        }

        [Fact]
        public void NextAndPreviousFromTheButtonsAndTheMediaKeys()
        {
            Assert.True(Scene.StartMusicView(_player));
            PlayPlaylist("Evening (2 tracks)", "02 Freddie Freeloader.flac");

            // Evening has two tracks, so Next and Previous alternate between 02 and 03 from the
            // main panel, the other panel and the media keys.
            Click("PlayerControl/Next");
            Assert.True(PlayerPlays("03 Blue in Green.flac"));
            Click("PlayerControl/Previous");
            Assert.True(PlayerPlays("02 Freddie Freeloader.flac"));
            Click("AltPlayerControl/NextTrack");
            Assert.True(PlayerPlays("03 Blue in Green.flac"));
            Scene.Press("PreviousMedia");
            Assert.True(PlayerPlays("02 Freddie Freeloader.flac"));
            Scene.Press("NextMedia");
            Assert.True(PlayerPlays("03 Blue in Green.flac"));
            Assert.True(Scene.RunUntil(() => Label("Infos/TrackName") == "Blue in Green"));
        }

        [Fact]
        public void TheNumberKeysAndTheProgressBarSeek()
        {
            Assert.True(Scene.StartMusicView(_player));
            PlayPlaylist("Evening (2 tracks)", "02 Freddie Freeloader.flac");

            // Key 5 lands halfway through the 3:00 track, 90000 ms; the upper bound allows for
            // playback running on before the check.
            Scene.Press("key_5");
            Assert.True(Scene.RunUntil(() => _player.PositionMs >= 90000 && _player.PositionMs < 95000));
            // The timer shows one second past the jump, 01:31.
            Assert.True(Scene.RunUntil(() => Label("Infos/CurrentTime") == "01:31"));

            // A press on the first quarter of the bar.
            var bar = Scene.Find("Infos/ProgressBar").GetComponent<Slider>();
            // A quarter of 180000 ms is 45000, so the player should land between 45000 and 50000.
            bar.normalizedValue = 0.25f;
            Program.Click(bar.gameObject);
            Assert.True(Scene.RunUntil(() => _player.PositionMs >= 45000 && _player.PositionMs < 50000));
        }

        [Fact]
        public void TheVolumeIsReadFromThePlayerAndSetByTheSliderAndTheHardwareKeys()
        {
            Assert.True(Scene.StartMusicView(_player));
            var slider = Scene.Find("PlayerControl/Volume").GetComponent<Slider>();
            // The slider's normalized value is the player's volume out of 15; the player starts at
            // 8.
            Assert.True(Scene.RunUntil(() => Math.Abs(slider.normalizedValue - 8 / 15f) < 0.001f));

            // A press on the slider, then a second of the player's datagrams, which set the slider and must not
            // send the volume back (here and after the key).
            slider.normalizedValue = 12 / 15f;
            Program.Click(slider.gameObject);
            Assert.True(Scene.RunUntil(() => _player.Volume == 12));
            // A second of incoming state datagrams sets the slider; if they sent the volume back,
            // the check after the next key would catch the change.
            Scene.RunUntil(() => false, 1f);

            // The Android plug-in's key, sent to the helper object the view names.
            Program.Run("send MusicBusinessHelper VolumeChangeFromAndroid Up");
            // One Up step takes the volume from 12 to 13 and moves the slider to match.
            Assert.True(Scene.RunUntil(() => _player.Volume == 13 && Math.Abs(slider.normalizedValue - 13 / 15f) < 0.001f));
            Scene.RunUntil(() => false, 1f);
            // Still 13 after a second of datagrams, so updating the slider sent nothing back.
            Assert.Equal(13, _player.Volume);

            // The iOS plug-in's receiver; its Start starts the native plug-in, which only an iOS build holds.
            var ios = new GameObject("IOSMessageReceiver").AddComponent<IOSMessageReceiverComponent>();
            // A disabled component gets no Start, so the native plug-in is not started, and
            // SendMessage still reaches its methods.
            ios.enabled = false;
            ios.gameObject.SendMessage("VolumeChangeFromIos", "Down");
            Assert.True(Scene.RunUntil(() => _player.Volume == 12 && Math.Abs(slider.normalizedValue - 12 / 15f) < 0.001f));
            Assert.Empty(StandIn.Errors);

            // Keys while the player does not answer: each request fails after its attempts, no
            // volume is passed on, and the volume stays as it was.
            _player.Stop();
            Program.Run("send MusicBusinessHelper VolumeChangeFromAndroid Up");
            // Each key produces exactly one failure log, counted so the second key can be told
            // apart from the first.
            Assert.True(Scene.RunUntil(() => StandIn.Errors.Count(e => e.Contains("AdjustVolume] failed")) == 1));
            ios.gameObject.SendMessage("VolumeChangeFromIos", "Down");
            Assert.True(Scene.RunUntil(() => StandIn.Errors.Count(e => e.Contains("AdjustVolume] failed")) == 2));
            Scene.RunUntil(() => false, 0.5f);
            // A failed request must not lead to a null dereference afterwards.
            Assert.DoesNotContain(StandIn.Errors, e => e.Contains("NullReferenceException"));
            // The slider keeps 12/15, compared to three decimals.
            Assert.Equal(12 / 15f, slider.normalizedValue, 3);
        }

        [Fact]
        public void TheModeAndFavouriteButtonsChangeThePlayerAndTheirGlyphsFollow()
        {
            Assert.True(Scene.StartMusicView(_player));
            PlayPlaylist("Evening (2 tracks)", "02 Freddie Freeloader.flac");

            Click("PlayerControl/ToggleLoop");
            Click("PlayerControl/ToggleRandom");
            Click("PlayerControl/ToggleChained");
            // Loop and random start off and chained starts on, so one click each gives this
            // combination.
            Assert.True(Scene.RunUntil(() => _player.LoopMode && _player.RandomMode && !_player.ChainedMode));
            // The glyphs follow the player's state once it comes back, so the first check waits
            // and the others read directly.
            Assert.True(Scene.RunUntil(() => Label("ToggleChained/Glyph") == ((char)GlyphIconEnum.NoChained).ToString()));
            Assert.Equal(((char)GlyphIconEnum.Loop).ToString(), Label("ToggleLoop/Glyph"));
            Assert.Equal(((char)GlyphIconEnum.Random).ToString(), Label("ToggleRandom/Glyph"));

            var favorite = Scene.Find("PlayerControl/ToggleFavorite").GetComponent<Button>();
            var colors = ThemeColorManager.Instance.ThemesColor;
            // Each click moves the favourite state one step: loved, then excluded, then none, each
            // with its theme colour.
            foreach (var (glyph, color) in new[]
            {
                (GlyphIconEnum.HeartFilled, colors.FavoriteModeIsLoved),
                (GlyphIconEnum.Excluded, colors.FavoriteModeIsExcluded),
                (GlyphIconEnum.HeartEmpty, colors.FavoriteModeIsNone)
            })
            {
                Click("PlayerControl/ToggleFavorite");
                Assert.True(Scene.RunUntil(() => Label("ToggleFavorite/Glyph") == ((char)glyph).ToString()), glyph.ToString());
                // The colour is checked on the button's normal state, the one shown when it is not
                // hovered or pressed.
                Assert.Equal(color, favorite.colors.normalColor);
            }
        }

        [Fact]
        public void OnAPhoneTheButtonsAndASwipeDownSwitchBetweenThePlayerAndTheExplorer()
        {
            // On the phone layout the player panel starts at (0, 12), with the explorer showing
            // and the track info hidden.
            Assert.True(Scene.StartMusicView(_player, phone: true));
            var player = PlayerControlComponent.Instance.GetComponent<GridElement>();
            Assert.Equal(new Vector2(0, 12), player.RelativePosition);
            Assert.True(Scene.RunUntil(() => Scene.Find("Infos/TrackName") == null && Scene.Find("InfosRemoteExplorer/SwitchPlayer") != null));

            // ShowPlayer moves the panel to (0, 0) and brings the track info in.
            Click("AltPlayerControl/ShowPlayer");
            Assert.True(Scene.RunUntil(() => player.RelativePosition == Vector2.zero && Scene.Find("Infos/TrackName") != null));
            // A swipe down sends the panel back to (0, 12).
            Program.Run("swipe down");
            Assert.True(Scene.RunUntil(() => player.RelativePosition == new Vector2(0, 12) && Scene.Find("Infos/TrackName") == null));

            Click("AltPlayerControl/ShowPlayer");
            Assert.True(Scene.RunUntil(() => player.RelativePosition == Vector2.zero));
            // The player panel's own button also returns to the explorer.
            Click("PlayerControl/TogglePlayerRemote");
            Assert.True(Scene.RunUntil(() => player.RelativePosition == new Vector2(0, 12)));
        }

        [Fact]
        public void TheSwitchPlayerEntryShowsTheChooserAndThePickedPlayerIsConnected()
        {
            using var kitchen = new PlayerStandIn(_music) { Name = "Cuisine", Address = IPAddress.Parse("127.0.0.2") };
            // The entry shows on a phone's layout only: the tablet's hides it as the view opens.
            Assert.True(Scene.StartMusicView(_player, phone: true));
            // The entry shows the connected player's name; the label is passed as the failure
            // message.
            Assert.True(Scene.RunUntil(() => Label("SwitchPlayer/Text") == "Salon"), Label("SwitchPlayer/Text"));
            kitchen.Start();
            // Broadcasting discovery on the loopback network lets the chooser find the kitchen
            // player, started only after the view opened.
            RenvetecBusiness.Instance.Configuration.DiscoveryAddress = "127.255.255.255";

            // The chooser lists each found player as "name - address".
            Click("SwitchPlayer");
            Assert.True(Scene.RunUntil(() => Scene.FindText("Cuisine - 127.0.0.2") != null));
            Scene.Click("Cuisine - 127.0.0.2");

            // Picking a player starts the licence check against it, seen as a CheckToken request.
            Assert.True(Scene.RunUntil(() => kitchen.Requests.Any(r => r.Contains("CheckToken"))));
            // The old player's music view is gone.
            Assert.True(RenvetecMusicViewComponent.Instance == null, "the music view is torn down");
            // The setup screen appears while the new player is not set up.
            Assert.True(Scene.RunUntil(() => Scene.FindText("Player setup required") != null));
        }
    }
}
