/*
 * Posts typed requests as JSON over HTTP and turns the responses back into typed results for
 * coroutine callers. The typed Get derives the endpoint from the request's type name and wraps the
 * byte-level Get. That Get serializes the body, runs the blocking web call on a worker thread
 * while yielding frames, and retries as a GetConfiguration allows. Callbacks fire only on success,
 * and failures surface through onTimeout, a log entry and optionally an on-screen error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Text;
using Assets.Scripts.Components;
using Assets.Scripts.Controllers;
using Assets.Scripts.Helpers;
using JsonFx.Json;

namespace Assets.Scripts.Business
{
    /// <summary>
    /// Per-call options; the defaults are a 60 second timeout, two attempts, error display on and
    /// no loading bar.
    /// </summary>
    public class GetConfiguration
    {
        public GetConfiguration()
        {
            DisplayError = true;
            ShowLoadingBar = false;
            Timeout = 60;
            Attempts = 2;
        }

        public int Timeout { get; set; }
        public bool DisplayError { get; set; }
        public bool ShowLoadingBar { get; set; }
        public int Attempts { get; set; }
    }

    abstract class AbstractRenvetecClient
    {
        /// <summary>
        /// Filled with a host and port, and the cloud variant also appends the versioned API path.
        /// </summary>
        protected const string ApiFormat = "http://{0}:{1}/";

        protected const string ApiCloudFormat = "http://{0}:{1}/api/1.2/";

        protected static readonly Guid ApiKey = new Guid("00000000-0000-0000-0000-000000000000");

        public static Guid GetApiKey()
        {
            return ApiKey;
        }

        protected static RenvetecBusiness RenvetecBusiness
        {
            get { return RenvetecBusiness.Instance; }
        }

        private static IEnumerator EmptyCoroutine()
        {
            yield break;
        }

        protected static IEnumerator Get<T, TRequest>(string api, TRequest request, Action<T> onGet, Action onTimeout = null, GetConfiguration config = null, Action<WebHeaderCollection> responseHeader = null)
            where T : class
        {
            // With no base address, the callback gets null at once and an already finished
            // coroutine is returned, so callers can still yield it.
            if (string.IsNullOrEmpty(api))
            {
                if (onGet != null) onGet(null);
                return EmptyCoroutine();
            }

            // Every "Request" in the type name is removed, so ConnectionDetailsRequest posts to
            // api + "ConnectionDetails".
            var function = request.GetType().Name.Replace("Request", string.Empty);
            return Get<TRequest>(api, function, request, (data, resHeader) =>
            {
                // This branch is only reached on success, because the byte-level Get calls back
                // only when data arrived; a failed call never reaches onGet.
                if (data != null)
                {
                    T obj = null;
                    try
                    {
                        if (responseHeader != null)
                        {
                            responseHeader(resHeader);
                        }
                        var str = Encoding.UTF8.GetString(data);
                        if (typeof(T) == typeof(string))
                        {
                            obj = str as T;
                        }
                        else if (typeof(T) == typeof(byte[]))
                        {
                            obj = data as T;
                        }
                        else
                        {
                            // Type hints are read from "__type", the same name used when writing
                            // requests.
                            var readerSettings = new JsonReaderSettings();
                            readerSettings.TypeHintName = "__type";
                            var reader = new JsonReader(str, readerSettings);
                            obj = reader.Deserialize<T>();
                        }
                    }
                    catch (Exception ex)
                    {
                        UnityEngine.Debug.LogException(ex);
                        // deserialization failed
                    }
                    // A failed deserialization still reports null to onGet. Exceptions thrown by
                    // onGet are logged so they do not end the coroutine.
                    try
                    {
                        if (onGet != null)
                        {
                            onGet(obj);
                        }
                    }
                    catch (Exception ex)
                    {
                        UnityEngine.Debug.LogException(ex);
                        // onGet execution failed
                    }
                }
            }, config, onTimeout);
        }

        /// <summary>
        /// Posts the request as JSON and retries up to config.Attempts times. onTimeout runs on
        /// every failed attempt, and a single error message is shown only after all attempts fail,
        /// unless config.DisplayError is off.
        /// </summary>
        protected static IEnumerator Get<TRequest>(string api, string function, TRequest request, Action<byte[], WebHeaderCollection> onGet, GetConfiguration config, Action onTimeout = null)
        {
            if (config == null) config = new GetConfiguration();
            var url = api + function;
        var sb = new StringBuilder();
        var settings = JsonDataWriter.CreateSettings(true);
        settings.TypeHintName = "__type";
        var writer = new JsonWriter(sb, settings);
        writer.Write(request);

            var data = Encoding.UTF8.GetBytes(sb.ToString());
            var headers = new Dictionary<HttpRequestHeader, string>();

            headers.Add(HttpRequestHeader.ContentType, "application/json");

            byte[] response = null;
            var count = 0;
            // Each pass is one attempt. The loop exits on the first usable response or after
            // config.Attempts tries, and a value below two still gives exactly one attempt.
            while (true)
            {
                response = null;
                var stopwatch = new Stopwatch();
                stopwatch.Start();

                WebHeaderCollection responseHeader = null;
                // The blocking call runs off the main thread. response and responseHeader are
                // closure variables written there and read only after the thread finishes.
                var threadedMethod = new ThreadedMethod(() =>
                {
                    var webRequest = new WebRequestHelper();
                    if (config.ShowLoadingBar)
                    {
                        long size = 0;
                        // OnStart supplies the total size that OnProgress then reports to the
                        // loading bar.
                        webRequest.OnStart += (l) => size = l;
                        webRequest.OnProgress += (l) => RootController.Instance.SetLoadingBarValue(l, size, url);
                    }
                    try
                    {
                        // Timeout is set in seconds but passed in milliseconds, so the default of
                        // 60 becomes 60000.
                        response = webRequest.GetData(url, null, data, config.Timeout * 1000, "application/json", headers, ref responseHeader);
                    }
                    catch
                    {
                        // ignored
                        response = null;
                    }
                });
                var wait = threadedMethod.WaitThreadOver();
                // Yields one frame per check until the worker is done, which keeps the game loop
                // running.
                while (wait.MoveNext())
                {
                    yield return null;
                }
                stopwatch.Stop();
                // A response that arrives at or after the timeout is also discarded; for example,
                // one taking 60.5 s under the default timeout counts as a failed attempt.
                if (response == null || stopwatch.Elapsed.TotalSeconds >= config.Timeout)
                {
                    response = null;
                    UnityEngine.Debug.LogWarning("Timeout : " + url);
                    if (onTimeout != null)
                    {
                        onTimeout();
                    }
                }
                else if (response != null)
                {
                    if (onGet != null)
                    {
                        onGet(response, responseHeader);
                    }
                    break;
                }
                if (++count >= config.Attempts)
                {
                    break;
                }
            }
            // Null here means every attempt failed, so the error is logged once and shown for five
            // seconds unless DisplayError is off.
            if (response == null)
            {
                UnityEngine.Debug.LogError("Request : [" + url + "] failed after " + config.Attempts + " attempts");
                if (config.DisplayError)
                    RootController.Instance.DisplayMessage(LocalizationComponent.TranslateText("Messages.TimeOutRequest"), 5f, StatusMessageType.Error);
            }
            yield break;
        }
    }
}
