using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Assets.Scripts.API;
using Assets.Scripts.Business;
using Assets.Scripts.Business.Results;
using Assets.Scripts.Components.Service;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The player's side of the music API (RenvetecHttpService on *:8991) run in a test scene, with
    /// no player stand-in listening there, asked the way the remote asks.
    /// </summary>
    public class ServiceTests
    {
        [Fact]
        public void TheServiceRefusesTheLicenceUnknownKeysAndUnknownRequests()
        {
            var root = Scene.Start();
            Assert.True(Scene.RunUntil(() => !RenvetecBusiness.Instance.IsInternetActive));
            var service = new GameObject("RenvetecHttpService").AddComponent<RenvetecHttpService>();
            try
            {
                // The service listens once its Start has run on a thread: a remote asks a running player only.
                Assert.True(Scene.RunUntil(Listens), "the service does not listen on 8991");
                RenvetecHttpClient.SelectPlayer(new Player4KInfoResult { Ip = BitConverter.ToUInt32(IPAddress.Loopback.GetAddressBytes(), 0) });
                CheckTokenResult token = null;
                root.StartCoroutine(RenvetecHttpClient.CheckToken(r => token = r));
                Assert.True(Scene.RunUntil(() => token != null));
                Assert.Equal(ErrorCode.Failed, token.ErrorCode);

                var unknownKey = Post("CheckToken", "{\"ApiKey\":\"" + Guid.NewGuid() + "\"}");
                Assert.True(Scene.RunUntil(() => unknownKey.IsCompleted));
                var answer = new JsonFx.Json.JsonReader(unknownKey.Result.Content.ReadAsStringAsync().Result, new JsonFx.Json.JsonReaderSettings { TypeHintName = "__type" });
                Assert.Equal(ErrorCode.BadApiKey, answer.Deserialize<CheckTokenResult>().ErrorCode);

                var unknownName = Post("NoSuch", "{}");
                Assert.True(Scene.RunUntil(() => unknownName.IsCompleted));
                Assert.Equal(HttpStatusCode.NotFound, unknownName.Result.StatusCode);
                Assert.Equal("API call not found", unknownName.Result.ReasonPhrase);

                // The other calls refuse an unknown key too: here the NAS statistics, with no player selected to ask.
                RenvetecHttpClient.SelectPlayer(null);
                var unknownKeyStats = Post("NasStats", "{\"ApiKey\":\"" + Guid.NewGuid() + "\"}");
                Assert.True(Scene.RunUntil(() => unknownKeyStats.IsCompleted));
                var stats = new JsonFx.Json.JsonReader(unknownKeyStats.Result.Content.ReadAsStringAsync().Result, new JsonFx.Json.JsonReaderSettings { TypeHintName = "__type" });
                Assert.Equal(ErrorCode.BadApiKey, stats.Deserialize<NasStatsResult>().ErrorCode);
            }
            finally
            {
                // Nothing in the code stops the service: the test closes its listener, so that 8991 is free again.
                var server = (Assets.Scripts.Framework.HttpServer.HttpServer)typeof(AbstractService)
                    .GetField("_httpServer", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(service);
                server?.Stop();
                UnityEngine.Object.DestroyImmediate(service.gameObject);
            }
        }

        private static bool Listens()
        {
            try
            {
                using var client = new TcpClient("127.0.0.1", 8991);
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        private static Task<HttpResponseMessage> Post(string name, string json)
        {
            var client = new HttpClient(new HttpClientHandler { UseProxy = false });
            return client.PostAsync("http://127.0.0.1:8991/" + name, new StringContent(json, Encoding.UTF8));
        }
    }
}
