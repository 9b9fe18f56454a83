/*
 * Performs blocking HTTP GET or POST requests and returns the response body as bytes or UTF-8
 * text, or null on failure. The shorter GetData overload chains to the full one. That overload
 * builds the request, writes any POST body, and reads the response through ReadFully, which raises
 * OnStart with the reported length and OnProgress with the running byte count. The last request is
 * kept in a field so Abort can stop it.
 */
namespace Assets.Scripts.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Net.Security;
    using System.Security.Cryptography.X509Certificates;
    using System.Text;

    using UnityEngine;

    public class WebRequestHelper
    {
        private HttpWebRequest _webRequest;

        /// <summary>
        /// Runs once before first use and replaces the process-wide ServicePointManager callback.
        /// After that, every HttpWebRequest in the app accepts a certificate only when it has no
        /// SSL policy errors.
        /// </summary>
        static WebRequestHelper()
        {
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) =>
                {
                    return errors == SslPolicyErrors.None;
                };
        }

        public event Action<long> OnStart;

        public event Action<long> OnProgress;

        public WebRequestHelper()
        {
        }

        public string GetStringUtf8(string url, string userAgent, byte[] data = null, int timeout = 30000, string contentType = null, Dictionary<HttpRequestHeader, string> httpRequestHeader = null)
        {
        // Returns null whenever GetData does, instead of decoding an empty array.
        var bytes = GetData(url, userAgent, data, timeout, contentType, httpRequestHeader);
        if (bytes == null)
        {
            return null;
        }
        return Encoding.UTF8.GetString(bytes);
        }

        public byte[] GetData(string url, string userAgent, byte[] data = null, int timeout = 30000, string contentType = null, Dictionary<HttpRequestHeader, string> httpRequestHeader = null)
        {
        WebHeaderCollection responseHeader = null;
        return GetData(url, userAgent, data, timeout, contentType, httpRequestHeader, ref responseHeader);
        }

        public byte[] GetData(string url, string userAgent, byte[] data, int timeout, string contentType, Dictionary<HttpRequestHeader, string> httpRequestHeader, ref WebHeaderCollection responseHeader)
        {
            // A null url returns null without raising; a malformed one throws from the Uri
            // constructor.
            if (url == null)
            {
                return null;
            }
            var uri = new Uri(url);
            this._webRequest = (HttpWebRequest)WebRequest.Create(uri);

            if (!string.IsNullOrEmpty(userAgent))
            {
                this._webRequest.UserAgent = userAgent;
            }

            if (httpRequestHeader != null)
            {
                // Only the Accept entry is applied; any other header key in the dictionary is
                // skipped.
                foreach (var kvp in httpRequestHeader)
                {
                    if (kvp.Key == HttpRequestHeader.Accept)
                    {
                        this._webRequest.Accept = kvp.Value;
                    }
                }
            }

            this._webRequest.Timeout = timeout;

            // A body switches the request to POST. It is written before the try, so errors while
            // sending it reach the caller instead of returning null.
            if (data != null)
            {
                this._webRequest.Method = "POST";
                this._webRequest.ContentType = contentType;
                this._webRequest.ContentLength = data.Length;
                using (var requestStream = this._webRequest.GetRequestStream())
                {
                    requestStream.Write(data, 0, data.Length);
                }
            }

            // Any failure while getting or reading the response, including a timeout or Abort, is
            // logged and turns into a null result.
            try
            {

                using (WebResponse response = this._webRequest.GetResponse())
                {
                    Stream stream = response.GetResponseStream();
                    responseHeader = response.Headers;
                    return this.ReadFully(stream, response.ContentLength);
                }
            }
            catch (Exception ex)
            {
                UnityEngine.Debug.Log(ex);
            }

            return null;
        }

        public void Abort()
        {
            if (this._webRequest != null)
            {
                this._webRequest.Abort();
            }
        }

        /// <summary>
        /// OnStart receives the raw length, which is -1 when the server sends none. The buffer then
        /// doubles as needed. With no length, 40000 incoming bytes fill 32768, one extra byte is
        /// probed, the buffer grows to 65536, and the result is trimmed to 40000.
        /// </summary>
        public byte[] ReadFully(Stream stream, long initialLength)
        {
            if (this.OnStart != null)
            {
                this.OnStart(initialLength);
            }

            // If we've been passed an unhelpful initial length, just
            // use 32K.
            if (initialLength < 1)
            {
                initialLength = 32768;
            }

            byte[] buffer = new byte[initialLength];
            int read = 0;

            int chunk;
            while ((chunk = stream.Read(buffer, read, buffer.Length - read)) > 0)
            {
                read += chunk;
                if (this.OnProgress != null)
                {
                    this.OnProgress(read);
                }

                // If we've reached the end of our buffer, check to see if there's
                // any more information
                if (read == buffer.Length)
                {
                    int nextByte = stream.ReadByte();

                    // End of stream? If so, we're done
                    if (nextByte == -1)
                    {
                        return buffer;
                    }

                    // Nope. Resize the buffer, put in the byte we've just
                    // read, and continue
                    byte[] newBuffer = new byte[buffer.Length * 2];
                    Array.Copy(buffer, newBuffer, buffer.Length);
                    newBuffer[read] = (byte)nextByte;
                    buffer = newBuffer;
                    read++;
                }
            }

            // Buffer is now too big. Shrink it.
            byte[] ret = new byte[read];
            Array.Copy(buffer, ret, read);
            return ret;
        }
    }
}
