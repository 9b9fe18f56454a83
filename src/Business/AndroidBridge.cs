/*
 * Wraps calls from Unity C# into a static Java bridge class of the Android plugin through JNI,
 * covering device information, package checks, media playback, file operations, SMB share browsing
 * and network mounts. Most methods catch any exception raised by the Java side, log it, and return
 * a fallback value (null, false, -1 or -2) instead of letting it reach the caller. Longer native
 * work follows a start-then-poll pattern inside coroutines. JavaCall, Mount, WaitForTask and
 * GetRtkSmbShares start a native task, yield one frame between status queries, and report through
 * a callback. The Java class and the current activity are looked up on first use and cached per
 * instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.Business.MusicExplorerItemModels;
using Assets.Scripts.Components.UI;
using Assets.Scripts.Controllers;
using Assets.Scripts.Framework;
using Assets.Scripts.Helpers.BrowsingHelpers;
using Assets.Scripts.Helpers.PathHelpers;
using UnityEngine;

namespace Assets.Scripts.Business
{
    internal class AndroidBridge
    {
        /// <summary>
        /// Cached JNI handles, filled lazily by the properties below so the lookups happen only on
        /// first use per instance.
        /// </summary>
        private AndroidJavaClass _androidJC;
        private AndroidJavaObject _activity;
        private AndroidJavaClass _bridge;
        private AndroidJavaClass _openSubtitles;


        #region AndroidJavaClass & AndroidJavaObject Declaration

        /// <summary>
        /// AndroidJavaClass
        /// </summary>
        private AndroidJavaClass AndroidJC
        {
            get
            {
                // Lazy creation: the UnityPlayer class is resolved once, and later reads reuse the
                // same handle.
                if (_androidJC == null)
                {
                    _androidJC = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                }
                return _androidJC;
            }
        }

        private AndroidJavaObject Activity
        {
            get
            {
                // The current activity is read from UnityPlayer's static field once and then
                // reused; most bridge calls pass it as their first argument.
                if (_activity == null)
                {
                    _activity = AndroidJC.GetStatic<AndroidJavaObject>("currentActivity");
                }
                return _activity;
            }
        }

        private AndroidJavaClass Bridge
        {
            get
            {
                // The plugin's bridge class is resolved once; every instance method below calls
                // its static methods through this handle.
                if (_bridge == null)
                {
                    _bridge = new AndroidJavaClass("com.elvenix.zmc4k.pluginandroid.Bridge");
                }
                return _bridge;
            }
        }

        #endregion AndroidJavaClass & AndroidJavaObject Declaration

        #region Activity

        /// <summary>
        /// Start Default App with url
        /// </summary>
        /// <param name="url"></param>
        public void GotoUrlWithDefaultAndroidApp(string url)
        {
            try
            {
                Bridge.CallStatic("GotoUrlWithDefaultAndroidApp", Activity, url);
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
        }

        /// <summary>
        /// Gets the usb list.
        /// </summary>
        /// <returns>The usb list.</returns>
        public string GetUsbList()
        {
            try
            {
                // Returns whatever string the plugin produces, unparsed; null means the JNI call
                // threw.
                string usbList = Bridge.CallStatic<string>("GetUsbList", Activity);
                return usbList;
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                return null;
            }
        }

        /// <summary>
        /// Gets the name of the device.
        /// </summary>
        /// <returns>The device name.</returns>
        public string GetDeviceName()
        {
            try
            {
                // Called without the activity, unlike the activity-based getters; the value is
                // logged before it is returned.
                string retVal = Bridge.CallStatic<string>("GetDeviceName");

                Debug.Log("DeviceName : " + retVal);
                return retVal;
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                return null;
            }
        }

        /// <summary>
        /// Gets the current android device user email.
        /// </summary>
        /// <returns>The current android device user email.</returns>
        public string GetCurrentAndroidDeviceUserEmail()
        {
            try
            {
                string retVal = Bridge.CallStatic<string>("GetCurrentAndroidDeviceUserEmail", Activity);

                Debug.Log("CurrentAndroidDeviceUserEmail : " + retVal);
                return retVal;
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                return null;
            }
        }

        /// <summary>
        /// Gets the host name.
        /// </summary>
        /// <returns>The host name.</returns>
        public string GetHostName()
        {
            try
            {
                return Bridge.CallStatic<string>("GetHostName", Activity);
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                return null;
            }
        }

        /// <summary>
        /// Launchs the single music.
        /// </summary>
        /// <returns><c>true</c>, if single music was launched , <c>false</c> otherwise.</returns>
        /// <param name="path">Path.</param>
        public bool LaunchSingleMusic(string path)
        {
            try
            {
                // The boolean comes straight from the Java LaunchMusic method; false also covers a
                // thrown exception.
                return Bridge.CallStatic<bool>("LaunchMusic", Activity, path);
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// Launchs the next media.
        /// </summary>
        /// <returns><c>true</c>, if next media was launched , <c>false</c> otherwise.</returns>
        public bool NextMedia()
        {
            try
            {
                // True only means the JNI call did not throw; it does not confirm that the track
                // changed. The exception is swallowed without logging.
                Bridge.CallStatic("NextMedia", Activity);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Launch the Previous Media.
        /// </summary>
        /// <returns><c>true</c> if previous was launched , <c>false</c> otherwise.</returns>
        public bool PreviousMedia()
        {
            try
            {
                Bridge.CallStatic("PreviousMedia", Activity);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Sets the shuffle mode i.e shuffle on or off
        /// </summary>
        /// <returns><c>true</c> if launched , <c>false</c> otherwise.</returns>
        public bool SetShuffleMode(bool val)
        {
            try
            {
                // Passes the flag through unchanged, with true turning shuffle on; the return
                // value only reports whether the call threw.
                Bridge.CallStatic("SetShuffle", Activity, val);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the name of the model.
        /// </summary>
        /// <returns>The model name.</returns>
        public string GetModelName()
        {
            try
            {
                string retVal = Bridge.CallStatic<string>("GetModelName");

                Debug.Log("ModelName : " + retVal);
                return retVal;
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                return null;
            }
        }

        /// <summary>
        /// Gets the name of the Mac address.
        /// </summary>
        /// <returns>The model name.</returns>
        public string GetAddressMacName()
        {
            try
            {
                // Unlike the neighbouring getters, this value is not logged.
                string retVal = Bridge.CallStatic<string>("GetAddressMacName");

                return retVal;
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                return null;
            }
        }

        /// <summary>
        /// Gets the name of the hardware.
        /// </summary>
        /// <returns>The hardware name.</returns>
        public string GetHardwareName()
        {
            try
            {
                string retVal = Bridge.CallStatic<string>("GetHardwareName");

                Debug.Log("HardwareName : " + retVal);
                return retVal;
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                return null;
            }
        }

        /// <summary>
        /// Gets the name of the identifier.
        /// </summary>
        /// <returns>The identifier name.</returns>
        public string GetIdName()
        {
            try
            {
                string retVal = Bridge.CallStatic<string>("GetIdName");

                Debug.Log("IdName : " + retVal);
                return retVal;
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                return null;
            }
        }

        /// <summary>
        /// Starts the change log.
        /// </summary>
        /// <param name="url">URL.</param>
        public void StartChangeLog(string url)
        {
            try
            {
                Bridge.CallStatic("StartChangeLog", Activity, url);
                Debug.Log("StartChangeLog : ");

            }
            catch (Exception exc)
            {
                Debug.LogException(exc);
            }
        }

        /// <summary>
        /// Gets the name of the manufacturer.
        /// </summary>
        /// <returns>The manufacturer name.</returns>
        public static string GetManufacturerName()
        {
            try
            {
                // Being static, this method cannot use the cached Bridge property, so it resolves
                // the Java class itself on every call.
                AndroidJavaClass bridge = new AndroidJavaClass("com.elvenix.zmc4k.pluginandroid.Bridge");
                string retVal = bridge.CallStatic<string>("GetManufacturerName");

                Debug.Log("ManufacturerName : " + retVal);
                return retVal;
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                return null;
            }
        }

        /// <summary>
        /// Gets the name of the product.
        /// </summary>
        /// <returns>The product name.</returns>
        public string GetProductName()
        {
            try
            {
                string retVal = Bridge.CallStatic<string>("GetProductName");

                Debug.Log("ProductName : " + retVal);
                return retVal;
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                return null;
            }
        }

        /// <summary>
        /// Gets the name of the display.
        /// </summary>
        /// <returns>The display name.</returns>
        public string GetDisplayName()
        {
            try
            {
                string retVal = Bridge.CallStatic<string>("GetDisplayName");

                Debug.Log("DisplayName : " + retVal);
                return retVal;
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                return null;
            }
        }

        /// <summary>
        /// Gets the name of the version.
        /// </summary>
        /// <returns>The version name.</returns>
        public string GetVersionName()
        {
            try
            {
                // Errors here go to Debug.LogError rather than LogException, so only the
                // exception's string form is logged.
                return Bridge.CallStatic<string>("GetVersionName", this.Activity);
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
                return null;
            }
        }

        /// <summary>
        /// Gets the name of the build.
        /// </summary>
        /// <returns>The build name.</returns>
        public string GetAndroidBuildNumber()
        {
            try
            {
                // A null result makes Split throw, and the catch below turns that into a null
                // return.
                string versionName = Bridge.CallStatic<string>("GetAndroidBuildNumber");
                string[] tok = versionName.Split('/');

                // Only the fifth slash-separated field is returned. For example, "a/b/c/d/e/f"
                // yields "e", and a string with fewer than five fields yields null.
                if (tok.Length >= 5)
                {
                    return tok[4];
                }

                return null;
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
                return null;
            }
        }

        /// <summary>
        /// Checks if renvetec explorer is installed.
        /// </summary>
        /// <returns>true if renvetec explorer is installed</returns>
        public bool IsRenvetecExplorerInstalled()
        {
            try
            {
                // The same IsPackageInstalled call is used by the next two methods with a
                // different package name; any exception is treated as not installed.
                bool retVal = Bridge.CallStatic<bool>("IsPackageInstalled", this.Activity, "com.elvenix.renvetecexplorer");
                return retVal;
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);

            }
            return false;
        }

        /// <summary>
        /// Checks if renvetec service is installed.
        /// </summary>
        /// <returns>true if renvetec service is installed</returns>
        public bool IsRenvetecServiceInstalled()
        {
            try
            {
                bool retVal = Bridge.CallStatic<bool>("IsPackageInstalled", this.Activity, "com.elvenix.renvetecservice");
                return retVal;
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
            }
            return false;
        }

        /// <summary>
        /// Checks if renvetec media center installed.
        /// </summary>
        /// <returns>true if renvetec media center is installed</returns>
        public bool IsRenvetecMediaCenterInstalled()
        {
            try
            {
                bool retVal = Bridge.CallStatic<bool>("IsPackageInstalled", this.Activity, "com.elvenix.zmc4k");
                return retVal;
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);

            }
            return false;
        }

        /// <summary>
        /// Starts the renvetec explorer download.
        /// </summary>
        public void DownloadRenvetecExplorer()
        {
            try
            {
                // Hands a market details URI to the plugin's UpdateMe method, which receives the
                // activity to act on it.
                Bridge.CallStatic("UpdateMe", Activity, "market://details?id=com.elvenix.renvetecexplorer");
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
            }

        }
        #endregion Activity

        #region ApkInfo Reader Stuff

        /// <summary>
        /// Coroutine to be run with StartCoroutine. It starts a native media action for the file,
        /// polls once per frame until the plugin reports it finished, then passes the resulting
        /// string to fileInfoParsed.
        /// </summary>
        public IEnumerator JavaCall(string filename, Action<string> fileInfoParsed)
        {
            Debug.LogError("***** JavaCall ");

            Debug.LogError("AndroidMediaInfoHelperJAVA MediaAction");
            try
            {
                // A failed start is only logged; polling still proceeds afterwards.
                Bridge.CallStatic("MediaAction", filename);
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
            }

            var cond = true;
            do
            {
                Debug.LogError("***** JavaCall Waiting ");
                // Yielding before the first poll gives the native task at least one frame before
                // its status is checked.
                yield return null;
                try
                {
                    // There is no timeout; the loop only ends when the plugin reports the action
                    // finished or the status call throws, which breaks out of the loop.
                    cond = Bridge.CallStatic<bool>("IsMediaActionRunning");
                }
                catch (Exception ex)
                {
                    Debug.LogError(ex);
                    break;
                }
            } while (cond);

            Debug.LogError("AndroidMediaInfoHelperJAVA GetMediaAction");
            // Called outside a try, so an exception here propagates out of the coroutine, and the
            // callback is not invoked.
            fileInfoParsed(Bridge.CallStatic<string>("GetMediaAction"));
        }
        #endregion ApkInfo Reader Stuff

        #region Player

        public bool AddTracksToPlaylist(string[] playlist)
        {
            try
            {
                // The string array crosses JNI as many local references, so a frame with room for
                // 200 is pushed around the call and popped to free them, also when the call throws.
                AndroidJNI.PushLocalFrame(200);
                try
                {
                    Bridge.CallStatic("AddTracksToPlaylist", Activity, playlist);
                }
                finally
                {
                    // Popping with IntPtr.Zero discards every local reference created inside the
                    // frame and returns no surviving object.
                    AndroidJNI.PopLocalFrame(IntPtr.Zero);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool LaunchPlaylist(int position)
        {
            try
            {
                Bridge.CallStatic("LaunchPlaylist", Activity, position);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool TogglePause()
        {
            try
            {
                Bridge.CallStatic("TogglePause", Activity);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public int GetCurrentMediaPosition()
        {
            try
            {
                // Returns -1 when the call throws, which callers can tell apart from a real
                // position.
                return Bridge.CallStatic<int>("GetMediaPosition", Activity);
            }
            catch
            {
                return -1;
            }

        }

        public void SetPosition(int position)
        {
            try
            {
                Bridge.CallStatic("SetPosition", Activity, position);
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
            }
        }

        public void SetVolume(int volume)
        {
            try
            {
                Bridge.CallStatic("SetVolume", Activity, volume);
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
            }
        }

        public void IncreaseVolume()
        {
            try
            {
                Bridge.CallStatic("IncreaseVolume", Activity);
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
            }
        }

        public void DecreaseVolume()
        {
            try
            {
                Bridge.CallStatic("DecreaseVolume", Activity);
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
            }
        }

        public int GetVolume()
        {
            try
            {
               // On failure this returns -2 rather than -1. It also shows the exception message
               // through RootController before logging it.
               return Bridge.CallStatic<int>("GetVolume", Activity);
            }
            catch (Exception ex)
            {
                RootController.Instance.DisplayMessage(ex.Message, 3, StatusMessageType.Error);
                Debug.LogError(ex);
                return -2;
            }
        }

        public int GetCurrentMediaDuration()
        {
            try
            {
                return Bridge.CallStatic<int>("GetMediaDuration", Activity);
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
            }

            // Reached only after the catch, so -1 signals a failed duration query.
            return -1;
        }

        public bool PlayerStop()
        {
            try
            {
                Bridge.CallStatic("PlayerStop", Activity);
                return true;
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
                return false;
            }
        }

        #endregion Player

        #region File Actions
        public bool PasteFiles(string[] sourceFolders, string[] destinationFolders, string[] sourceFiles, string[] destinationFiles, bool keepOriginalFiles, bool isCutOperation, string taskId, int indice, int max)
        {
            try
            {
                // A larger frame of 400 local references is reserved because four string arrays
                // cross JNI in one call. It is popped in finally so the references are freed even
                // if PasteFiles throws.
                AndroidJNI.PushLocalFrame(400);
                try
                {
                    Bridge.CallStatic("PasteFiles", Activity, sourceFolders, destinationFolders, sourceFiles, destinationFiles, keepOriginalFiles, isCutOperation, taskId, indice, max);
                }
                finally
                {
                    AndroidJNI.PopLocalFrame(IntPtr.Zero);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool DeleteFiles(string[] files)
        {
            try
            {
                // A frame of 200 local references is reserved for the file array and popped after
                // the call.
                AndroidJNI.PushLocalFrame(200);
                Bridge.CallStatic("DeleteFiles", Activity, files);
                AndroidJNI.PopLocalFrame(IntPtr.Zero);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool RenameFile(string oldPath, string newPath)
        {
            try
            {
                // Identical paths, including both null, count as success without calling the
                // plugin; this check runs before the null or empty test.
                if (oldPath == newPath)
                {
                    return true;
                }

                // An empty or missing path on either side is rejected here before it reaches Java.
                if (string.IsNullOrEmpty(oldPath) || string.IsNullOrEmpty(newPath))
                {
                    return false;
                }

                Bridge.CallStatic("RenameFile", Activity, oldPath, newPath);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool CreateNewFolder(string folderpath)
        {
            try
            {
                // A null or empty folder path returns false without any JNI call.
                if (string.IsNullOrEmpty(folderpath))
                {
                    return false;
                }

                Bridge.CallStatic("CreateNewFolder", Activity, folderpath);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool OpenFile(string filePath)
        {
            try
            {
                Bridge.CallStatic("OpenFile", Activity, filePath);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion

        #region Application
        public bool LaunchApkInstall(string apkPath)
        {
            try
            {
                Bridge.CallStatic("LaunchApkInstall", Activity, apkPath);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool CancelFileTask(string taskId)
        {
            try
            {
                // The taskId is the same string passed to PasteFiles, so the plugin can find that
                // operation and cancel it.
                Bridge.CallStatic("CancelFileTask", Activity, taskId);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion

        #region Networking
        /// <summary>
        /// Coroutine that mounts an SMB share and reports a MountResult through the callback on
        /// every exit path. The path is split on both slash kinds: the second segment is the share
        /// and any later segments form a subfolder appended to the mount point. For example,
        /// "//srv/music/rock/2000" gives the share "music" and the subfolder "rock/2000".
        /// </summary>
        public IEnumerator Mount(string path, string host, string username, string password, Action<MountResult> mountResultAction)
        {
            var result = new MountResult();

            var tokens = path.Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries);
            var shareFolderName = tokens.Skip(1).FirstOrDefault();
            // The mount point is a /tmp directory named from the first 8 characters of a SHA-1
            // over host, share, user and password. The same share and credentials therefore always
            // map to the same directory, which lets the next check spot an earlier mount.
            result.MountedPath = "/tmp/renvetec_" + Sha1Helper.ComputeSHA1FromUTF8(host + shareFolderName + username + password).Substring(0, 8);

            // An existing directory is taken as an earlier successful mount, so the result is
            // reported as Mounted without calling the plugin again.
            if (Directory.Exists(result.MountedPath))
            {
                var sub = string.Join("/", tokens.Skip(2).ToArray());
                if (!string.IsNullOrEmpty(sub))
                {
                    result.MountedPath = string.Format("{0}/{1}", result.MountedPath, sub);
                }

                result.MountErrorCode = MountErrorCode.Mounted;
                if (mountResultAction != null)
                {
                    mountResultAction(result);
                }
                yield break;
            }

            try
            {
                var bridge = new AndroidBridge();
                // Address resolution first tries the plugin's GetRtkIpAddress, then falls back to
                // the static GetIpAddresses. If both give nothing, the throw below reports Failed.
                var ip = bridge.GetRtkIpAddresses(host);
                if (string.IsNullOrEmpty(ip))
                {
                    ip = GetIpAddresses(host);
                }
                if (string.IsNullOrEmpty(ip))
                {
                    throw new Exception("Cannot resolve ip from Host");
                }

                // The plugin receives a "//ip/share" path, so the subfolder is not part of the
                // mount itself and is only appended to the local path afterwards.
                var smbPath = "//" + ip + "/" + shareFolderName;
                Bridge.CallStatic("Mount", Activity, smbPath, result.MountedPath, host, username, password);
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
                result.MountErrorCode = MountErrorCode.Failed;
                if (mountResultAction != null)
                {
                    mountResultAction(result);
                }
                yield break;
            }

            // Wait for the mount process to return a result with a  fixed time to prevent an infinite loop
            var timeout = 5.0f;
            // Time.time is scaled game time, so the 5-second limit stretches or stops along with
            // Time.timeScale.
            var startTime = Time.time;

            string mountResult = null;
            while (mountResult == null && (Time.time - startTime) < timeout)
            {
                try
                {
                    // GetMountResult is polled once per frame; a null return means the native
                    // mount has not answered yet.
                    mountResult = Bridge.CallStatic<string>("GetMountResult");
                }
                catch (Exception ex)
                {
                    Debug.LogError(ex);
                    result.MountErrorCode = MountErrorCode.Failed;
                    if (mountResultAction != null)
                    {
                        mountResultAction(result);
                    }
                    yield break;
                }
                yield return null;
            }

            try
            {
                // When the plugin gave no answer before the timeout, a mount point that already
                // holds files or folders is still accepted as mounted.
                if (string.IsNullOrEmpty(mountResult))
                {
                    // If the mount point was never created, Directory.GetDirectories throws, and
                    // the catch below turns that into Failed.
                    if (Directory.GetDirectories(result.MountedPath).Any() || Directory.GetFiles(result.MountedPath).Any())
                    {
                        mountResult = result.MountedPath;
                    }
                }

                // Success is signalled by the plugin echoing back the mount point; any other
                // non-null string is read as an error keyword.
                if (mountResult == result.MountedPath)
                {
                    var sub = string.Join("/", tokens.Skip(2).ToArray());
                    if (!string.IsNullOrEmpty(sub))
                    {
                        result.MountedPath = string.Format("{0}/{1}", result.MountedPath, sub);
                    }
                    result.MountErrorCode = MountErrorCode.Mounted;
                }
                else if (mountResult != null)
                {
                    // Each known keyword maps to a specific error code; "Operation" and any
                    // unknown word both become Failed.
                    switch (mountResult)
                    {
                        case "Permission":
                            result.MountErrorCode = MountErrorCode.BadCredentials;
                            break;

                        case "Invalid":
                            result.MountErrorCode = MountErrorCode.BadHostName;
                            break;

                        case "No":
                            result.MountErrorCode = MountErrorCode.BadSharedFolder;
                            break;

                        case "Operation":
                            result.MountErrorCode = MountErrorCode.Failed;
                            break;

                        default:
                            result.MountErrorCode = MountErrorCode.Failed;
                            break;
                    }
                }
                else
                {
                    result.MountErrorCode = MountErrorCode.Failed;
                }
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
                result.MountErrorCode = MountErrorCode.Failed;
            }

            if (mountResultAction != null)
            {
                mountResultAction(result);
            }
        }

        /// <summary>
        /// Generic start-then-poll helper. It calls the static Java method taskName with args, then
        /// polls GetTaskStatus(taskName) each frame until the status leaves 0 or the timeout
        /// passes. On status 1 it fetches taskName + "Result" and passes it to onResult; every
        /// failure path passes null instead.
        /// </summary>
        private IEnumerator WaitForTask<T>(string taskName, float timeout, Action<T> onResult, params object[] args) where T : class
        {
            // The LoadingItem is created up front and disposed on every exit path, including the
            // early exit when there is no callback.
            var loadingItem = new LoadingItem();

            if (onResult == null)
            {
                loadingItem.Dispose();
                yield break;
            }

            try
            {
                // The params array is forwarded as the Java method's argument list; no activity is
                // added automatically.
                Bridge.CallStatic(taskName, args);
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                onResult(null);
                loadingItem.Dispose();
                yield break;
            }

            var startTime = Time.time;
            int status = 0;

            while (status == 0 && (Time.time - startTime) < timeout)
            {
                try
                {
                    status = Bridge.CallStatic<int>("GetTaskStatus", taskName);
                }
                catch (Exception ex)
                {
                    Debug.LogError(ex);
                    onResult(null);
                    loadingItem.Dispose();
                    yield break;
                }
                yield return null;
            }

            // Any status other than 1 counts as failure. This includes 0 after a timeout, which is
            // also passed to PrepareErrorMessageIfNeeded.
            if (status != 1)
            {
                BrowsingErrorMessage.PrepareErrorMessageIfNeeded(status);
                onResult(null);
                loadingItem.Dispose();
                yield break;
            }

            try
            {
                // The result method name is derived by suffix. For example, the task
                // "GetRtkSmbShares" is read back through "GetRtkSmbSharesResult".
                var result = Bridge.CallStatic<T>(taskName + "Result");
                onResult(result);
                loadingItem.Dispose();
            }
            catch (Exception ex)
            {
                BrowsingErrorMessage.PrepareErrorMessageIfNeeded(ex);
                Debug.LogError(ex);
                onResult(null);
                loadingItem.Dispose();
            }
        }
        #endregion Networking

        #region SMB

        public NetworkDeviceModel[] GetListServersJoinable()
        {

            // Neither call is wrapped in a try, so a JNI failure propagates to the caller. A null
            // array from the second call makes Select throw.
            Bridge.CallStatic("GetRtkSmbServers");
            string[] nativeServers = Bridge.CallStatic<string[]>("GetRtkSmbServersResult");

            return nativeServers.Select(serverName => new NetworkDeviceModel(serverName, null)).ToArray();
        }

        /// <summary>
        /// Coroutine that lists the shares of an SMB device and passes them to onResult as
        /// ShareFolderModel items. It passes null when the address cannot be resolved, a call
        /// throws, or the task fails. If onResult is null, nothing is done at all.
        /// </summary>
        public IEnumerator GetRtkSmbShares(string device, string user, string password, string workgroup, Action<List<BaseModel>> onResult)
        {
            if (onResult == null)
            {
                yield break;
            }

            string ip = null;
            try
            {
                ip = GetRtkIpAddresses(device);
                if (ip == null)
                {
                    onResult(null);
                    yield break;
                }

                // Check for Guest
                if (string.IsNullOrEmpty(user))
                {
                    // An empty user name is replaced with a fixed guest account name. Null
                    // password and workgroup become empty strings so that no null is sent as a JNI
                    // argument.
                    user = "Guest_XXXXX";
                }

                password = password ?? string.Empty;
                workgroup = workgroup ?? string.Empty;

                Bridge.CallStatic("GetRtkSmbShares", ip, user, password, workgroup);
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                onResult(null);
                yield break;
            }

            string[] shares = null;
            // The nested helper is driven by hand, yielding one frame per step. It issues
            // GetRtkSmbShares again with the same arguments before polling for its status and
            // result.
            var enumerator = WaitForTask<string[]>("GetRtkSmbShares", 5.0f, r => { shares = r; }, ip, user, password, workgroup);
            while (enumerator.MoveNext())
            {
                yield return null;
            }

            if (shares == null)
            {
                onResult(null);
                yield break;
            }

            var shareModels = shares.Select(shareName => new ShareFolderModel(shareName)).Cast<BaseModel>().ToList();
            onResult(shareModels);
        }

        public string GetRtkIpAddresses(string hostname)
        {
            try
            {
                Debug.Log("GetRtkIpAddress : " + hostname);
                var ip = Bridge.CallStatic<string>("GetRtkIpAddress", hostname);
                // An empty or null address triggers the IP browsing error message, but the value
                // is still returned for the caller to test.
                if (string.IsNullOrEmpty(ip))
                {
                    BrowsingErrorMessage.PrepareErrorMessageIfNeeded(BrowsingError.IP);
                }

                return ip;
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                return null;
            }
        }

        private static string GetIpAddresses(string host)
        {
            try
            {
                Debug.Log("GetIpAddresses : " + host);
                // Static, so it resolves the bridge class itself; it calls the plugin's
                // GetIpAddress, the fallback used by Mount.
                AndroidJavaClass bridge = new AndroidJavaClass("com.elvenix.zmc4k.pluginandroid.Bridge");
                var ret = bridge.CallStatic<string>("GetIpAddress", host);
                return ret;
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                return null;
            }
        }
        #endregion

        public bool StartApk(string packageName)
        {
            // Not wrapped in a try, so a JNI exception reaches the caller instead of becoming
            // false.
            return Bridge.CallStatic<bool>("StartApk", Activity, packageName);
        }

        public string GetPackageVersion(string packageName)
        {
            try
            {
                var ret = Bridge.CallStatic<string>("GetPackageVersion", Activity, packageName);
                return ret;
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
            }
            return null;
        }
        public void ResetScreenSaverTimer()
        {
            try
            {
                Bridge.CallStatic("ResetScreenSaverTimer", Activity);
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
            }
        }
    }
}
