/*
 * Passes a blocking media-info request from another thread to a coroutine on Unity's main thread.
 * ComputeMediaInfo stores the path, raises a flag and waits on an AutoResetEvent. The next Update
 * starts ComputeCall, which gets JSON from AndroidBridge, deserializes it into Result, and signals
 * the event in its finally block to release the waiting caller.
 */
using JsonFx.Json;
using System;
using System.Collections;
using System.Threading;
using Assets.Scripts.Business;
using UnityEngine;

namespace Assets.Scripts.Components
{
    public class GetMediaInfoJavaComponent :MonoBehaviour
    {
        private string _filename;

        private AutoResetEvent _autoResetEvent;
        public AutoResetEvent AutoResetEvent
        {
            // Created lazily on first access in the non-signalled state, so WaitOne blocks until
            // Set is called.
            get { return _autoResetEvent ?? (_autoResetEvent = new AutoResetEvent(false)); }
        }

        private bool _hasToCompute;

        public JavaInfo Result;

        // Use this for initialization
        void Start ()
        {
            this.Result = null;
            _filename = null;
        }
	
        // Update is called once per frame
        void Update () {

            if (_hasToCompute)
            {
                _hasToCompute = false;
                StartCoroutine(ComputeCall());
            }
        }

        /// <summary>
        /// Must be called off the main thread, because it blocks until ComputeCall, driven by
        /// Update on the main thread, calls Set.
        /// </summary>
        public void ComputeMediaInfo(string path)
        {
            // Cleared first so that a failed call leaves Result null.
            this.Result = null;
            _filename = path;
            _hasToCompute = true;
            AutoResetEvent.WaitOne();
        }

        private IEnumerator ComputeCall()
        {
            var androidBridge = new AndroidBridge();

            Debug.Log("On est dans le Computecall");
            var fileInfoParsed = string.Empty;
            yield return StartCoroutine(androidBridge.JavaCall(_filename, result => { fileInfoParsed = result; }));
            try
            {
                // Empty output or the bridge's "Error PathInvalide" reply leaves Result null.
                if (fileInfoParsed != string.Empty && fileInfoParsed != "Error PathInvalide")
                    Result = JsonReader.Deserialize<JavaInfo>(fileInfoParsed);
                Debug.Log("La Duration est de " + Result.KEY_DURATION);
            }
            catch (Exception e)
            {
                Debug.LogError("AndroidMediaInfoHelperJAVA" + e);
            }
            finally
            {
                // Because this runs in finally, the caller is released even when parsing throws.
                _filename = null;
                AutoResetEvent.Set();
            }
        }
    }
}
