// Plain stand-in for Unity's WWW (stubs/UnityEngine): an HTTP GET on HttpClient (honours HttpClient.DefaultProxy).
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly Task _request;
        private byte[] _bytes;

        public WWW(string url) => _request = Task.Run(() => Get(url));

        public bool isDone => _request.IsCompleted;
        public string error { get; private set; }
        public byte[] bytes => _bytes ?? Array.Empty<byte>();
        public string text => System.Text.Encoding.UTF8.GetString(bytes);
        public override bool keepWaiting => !isDone;

        public Texture2D textureNonReadable
        {
            get
            {
                var texture = new Texture2D(2, 2);
                texture.LoadImage(bytes);
                return texture;
            }
        }

        /// <summary>
        /// Does nothing, so the request keeps running, while Unity's Dispose aborts a download that
        /// is still in progress.
        /// </summary>
        public void Dispose()
        {
        }

        private async Task Get(string url)
        {
            try
            {
                using var client = new HttpClient();
                using HttpResponseMessage response = await client.GetAsync(url);
                _bytes = await response.Content.ReadAsByteArrayAsync();
                if (!response.IsSuccessStatusCode)
                {
                    error = $"{(int)response.StatusCode} {response.ReasonPhrase}";
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }
    }
}
