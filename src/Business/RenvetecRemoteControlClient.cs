/*
 * Sends remote-control commands over HTTP to the host in Target from a Unity coroutine and reports
 * the outcome through a callback. Press builds the URL from Api plus the command, while
 * SendCustomCommand takes a full URL and no callback. Both end in the same Get coroutine, which
 * waits for the request to finish and sorts the result into NoError, Timeout or EXCEPTION.
 */
using System;
using System.Collections;
using Assets.Scripts.Helpers;
using Renvetec.Api.Common;

namespace Assets.Scripts.Business
{
    internal class RenvetecRemoteControlClient
    {
        private const string requestformat = "http://{0}:8080/remoteCmd?id=0&command=";

        public static string Api
        {
            // Formatted on every read, so Target must be set before Press, and a later change
            // applies to the next call.
            get { return string.Format(requestformat, Target); }
        }

        public static string Target { get; set; }

        public static IEnumerator Press(
            string command, int timeout, Action<ErrorCode> onResult)
        {
            // The command is appended as given after the format's trailing command= parameter.
            return Get(Api, command, timeout, onResult);
        }

        public static IEnumerator SendCustomCommand(string url, int timeout)
        {
            // With no callback, the outcome is only logged.
            return Get(url, timeout, null);
        }

        private static IEnumerator Get(
            string api, string function, int timeout, Action<ErrorCode> onResult)
        {
            var url = api + function;
            return Get(url, timeout, onResult);
        }

        private static IEnumerator Get(string url, int timeout, Action<ErrorCode> onResult)
        {
            var stopwatch = new System.Diagnostics.Stopwatch();
            stopwatch.Start();

            byte[] response = null;

            var threadedMethod = new ThreadedMethod(() =>
                                                    {
                                                        var webRequestHelper = new WebRequestHelper();
                                                        // timeout is in seconds here and is scaled by 1000
                                                        // for GetData, so 5 becomes 5000.
                                                        response = webRequestHelper.GetData(url, null, timeout: timeout*1000);
                                                    });

            var waitThreadOver = threadedMethod.WaitThreadOver();
            // Yields null once per step of WaitThreadOver, so the caller's frames keep running
            // until that enumerator ends.
            while (waitThreadOver.MoveNext())
                yield return null;

            stopwatch.Stop();

            // A null response counts as a timeout only when at least timeout seconds have passed,
            // e.g. 5 s or more for timeout 5. A faster failure (refused, unreachable) falls through
            // and is reported as EXCEPTION.
            if (response == null)
            {
                if (stopwatch.Elapsed.TotalSeconds >= timeout)
                {
                    Debug.LogWarning("Timeout : " + url);
                    if (onResult != null)
                        onResult(ErrorCode.Timeout);

                    yield break;
                }
            }

            Debug.LogWarning(url + " : " + stopwatch.Elapsed + " Error : " + (response == null));

            if (onResult != null)
                onResult(response == null ? ErrorCode.EXCEPTION : ErrorCode.NoError);
        }
    }
}
