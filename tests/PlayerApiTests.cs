/*
 * Checks the local-folder call from end to end against a one-shot HttpListener on loopback port
 * 8991. The listener callback records the request path and body and answers with the canned
 * listing. Meanwhile the test selects a loopback player and drives the client's coroutine by hand
 * until it ends. It then asserts on both the captured request and the decoded result. The path and
 * body are written on the listener's callback thread and read by the asserts only after the
 * coroutine has finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Assets.Scripts.API;
using Assets.Scripts.Business;
using Assets.Scripts.Business.Enum;
using Assets.Scripts.Business.MusicExplorerItemModels;
using Assets.Scripts.Business.Results;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A listing asked of the player the way the remote asks it: the request is posted as JSON with
    /// "__type" hints and the answer's models come back as their own classes.
    /// </summary>
    public class PlayerApiTests
    {
        /// <summary>
        /// Each element carries a "__type" hint so the reader can build the right subclass: a bare
        /// BaseModel whose Type 14 the test reads back as GoToPrevious, a folder, and a track with
        /// nested metadata.
        /// </summary>
        private const string Listing = @"{""__type"":""Assets.Scripts.Business.Results.LocalFolderContentResult, Assembly-CSharp"",""ErrorCode"":0,""ScrollContent"":[
 {""__type"":""Assets.Scripts.Business.MusicExplorerItemModels.BaseModel, Assembly-CSharp"",""Type"":14},
 {""__type"":""Assets.Scripts.Business.MusicExplorerItemModels.LocalFolderModel, Assembly-CSharp"",""Type"":0,""FolderName"":""Album""},
 {""__type"":""Assets.Scripts.Business.MusicExplorerItemModels.TrackModel, Assembly-CSharp"",""Type"":1,""FileName"":""01 Intro.flac"",
  ""Metadata"":{""__type"":""Assets.Scripts.Business.Metadata, Assembly-CSharp"",""Title"":""Intro"",""Artist"":""Band""}}]}";

        [Fact]
        public void LocalFolderListingIsPostedWithHintsAndReadAsModels()
        {
            string path = null, body = null;
            using (var listener = new HttpListener())
            {
                // The client addresses the selected player on this port, so the prefix must match
                // for the callback to see the request.
                listener.Prefixes.Add("http://127.0.0.1:8991/");
                listener.Start();
                // Only one context is accepted, so the exchange under test is the single request
                // the client makes here.
                listener.BeginGetContext(ar =>
                {
                    var context = listener.EndGetContext(ar);
                    path = context.Request.Url.AbsolutePath;
                    body = new StreamReader(context.Request.InputStream).ReadToEnd();
                    var answer = Encoding.UTF8.GetBytes(Listing);
                    context.Response.OutputStream.Write(answer, 0, answer.Length);
                    // Closing the response sends it and ends the exchange, which lets the client's
                    // request complete.
                    context.Response.Close();
                }, null);

                // Ip is the loopback address packed into a uint from its four bytes 127, 0, 0, 1,
                // read by BitConverter in the machine's byte order.
                RenvetecHttpClient.SelectPlayer(new Player4KInfoResult { Ip = BitConverter.ToUInt32(IPAddress.Loopback.GetAddressBytes(), 0), Name = "Test" });
                // The last path model names the folder to list, so the posted body is expected to
                // carry that LocalFolderModel with its hint and FolderName "Music".
                var container = new ModelsContainer { PathModels = new List<BaseModel> { new BaseModel(ModelEnum.Home), new LocalFolderModel { FolderName = "Music" } } };
                LocalFolderContentResult result = null;
                Run(RenvetecHttpClient.GetLocalFolderContent(container, r => result = r));

                Assert.Equal("/LocalFolderContent", path);
                Assert.Contains(@"""__type"": ""Assets.Scripts.Business.Request.LocalFolderContentRequest, Assembly-CSharp""", body);
                Assert.Contains(@"""__type"": ""Assets.Scripts.Business.MusicExplorerItemModels.LocalFolderModel, Assembly-CSharp""", body);
                Assert.Contains(@"""FolderName"": ""Music""", body);
                Assert.Equal(ErrorCode.None, result.ErrorCode);
                Assert.Equal(ModelEnum.GoToPrevious, result.ScrollContent[0].Type);
                Assert.Equal("Album", Assert.IsType<LocalFolderModel>(result.ScrollContent[1]).FolderName);
                Assert.Equal("Intro", Assert.IsType<TrackModel>(result.ScrollContent[2]).Metadata.Title);
            }
        }

        /// <summary>
        /// Drives a coroutine outside any engine loop: each MoveNext advances it one step and the 5
        /// ms sleep gives the network time between steps. Yielded values are not inspected.
        /// </summary>
        private static void Run(IEnumerator routine)
        {
            while (routine.MoveNext())
            {
                Thread.Sleep(5);
            }
        }
    }
}
