/*
 * Tests the on-screen remote's keys against a player object that logs each request and keeps a
 * playback state. The first test writes two small files, starts the app connected, and loads the
 * folder as a playlist through the player's API. It then clicks Play and Next and waits for both
 * the logged remoteCmd requests and the player's changed state. The second test points the remote
 * control client at loopback, where nothing accepts the command, and pumps its Press enumerator by
 * hand to read the error it reports.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using Assets.Scripts.Business;
using Assets.Scripts.Components.VirtualRemote;
using Assets.Scripts.Business.Enum;
using ErrorCode = Renvetec.Api.Common.ErrorCode;
using Program = Host.Program;
using Stubs.Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The on-screen remote's keys (VirtualRemoteKeyComponent), clicked with the stand-in player
    /// connected: each sends its command to the player's remoteCmd on TCP 8080.
    /// </summary>
    public class RemoteKeyTests : IDisposable
    {
        private static readonly string Music = Directory.CreateDirectory(Path.Combine(Scene.DataPath, "keys")).FullName;
        private readonly PlayerStandIn _player = new PlayerStandIn(Music);

        public void Dispose()
        {
            _player.Dispose();
        }

        [Fact]
        public void AKeyClickSendsItsCommandToThePlayerWhichActsOnIt()
        {
            // Two files are needed so that Next can move off the first track.
            File.WriteAllBytes(Path.Combine(Music, "01 a.mp3"), new byte[16]);
            File.WriteAllBytes(Path.Combine(Music, "02 b.mp3"), new byte[16]);
            Assert.True(Scene.StartConnectedTo(_player));
            using (var client = new HttpClient(new HttpClientHandler { UseProxy = false }))
            {
                var json = "{\"FolderPath\":\"" + Music + "\"}";
                client.PostAsync($"http://127.0.0.1:{PlayerStandIn.ApiPort}/LoadPlaylist", new StringContent(json, Encoding.UTF8)).Result.EnsureSuccessStatusCode();
            }
            // Loading the playlist starts playback, so the Play key below toggles it to Paused.
            Assert.Equal(MusicPlaybackStateEnum.Playing, _player.PlaybackMode);

            var play = Key("Play");
            var next = Key("Next");
            // One frame lets the new keys' components run their start before they are clicked.
            StandIn.Step(1 / 30f);
            Program.Click(play);
            // The command goes out as a GET with id 0; the request log fills asynchronously, hence
            // the wait.
            Assert.True(Scene.RunUntil(() => _player.Requests.Any(r => r.StartsWith("GET /remoteCmd?id=0&command=Play"))));
            Assert.Equal(MusicPlaybackStateEnum.Paused, _player.PlaybackMode);

            Program.Click(next);
            Assert.True(Scene.RunUntil(() => _player.Requests.Any(r => r.StartsWith("GET /remoteCmd?id=0&command=Next"))));
            // Only leaving the first track is checked, not which track follows.
            Assert.NotEqual(Path.Combine(Music, "01 a.mp3"), _player.CurrentTrack);
        }

        [Fact]
        public void AKeyThePlayerRefusesAtOnceIsNotReportedAsSent()
        {
            // Nothing listens on the player's command port.
            RenvetecRemoteControlClient.Target = "127.0.0.1";
            ErrorCode? result = null;
            // The callback receives the outcome; the enumerator is pumped by hand because no scene
            // is running.
            var press = RenvetecRemoteControlClient.Press("Play", 5, r => result = r);
            while (press.MoveNext())
            {
                Thread.Sleep(10);
            }
            // A connection refused at once is reported as EXCEPTION rather than as a sent key.
            Assert.Equal(ErrorCode.EXCEPTION, result);
        }

        /// <summary>A key of the on-screen remote as its view would hold it: a Button with its command.</summary>
        private static GameObject Key(string command)
        {
            // Builds a key as its view would: a RectTransform under the Canvas, a Button for the
            // click, and the command set on the key component.
            var key = new GameObject(command);
            key.AddComponent<RectTransform>();
            // Passing false keeps the local position instead of preserving the world position.
            key.transform.SetParent(Scene.Find("Canvas").transform, false);
            key.AddComponent<Button>();
            key.AddComponent<VirtualRemoteKeyComponent>().Command = command;
            return key;
        }
    }
}
