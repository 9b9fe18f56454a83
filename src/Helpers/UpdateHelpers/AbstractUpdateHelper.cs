/*
 * Checks a server for newer app versions, asks the user whether to update, and can download and
 * install an installer package. CheckUpdateCoroutine refreshes the version channel, fetches all
 * versions through GetAllVersions, and picks the newest allowed one with GetLastVersion. If that
 * version beats the device version, it opens the AskUpdateUnity prompt. StartUpdate downloads the
 * package with WebRequestHelper, reports progress into a TaskItemModel, then writes the file to
 * disk and hands it to the subclass's Install. Subclasses supply the platform, application,
 * package name, store URL and body text. The static session flag and the configuration's ignored
 * version suppress later prompts.
 */
namespace Assets.Scripts.Helpers.UpdateHelpers
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Assets.Scripts.Business;
    using Assets.Scripts.Business.Enum;
    using Assets.Scripts.Components;
    using Assets.Scripts.Components.Elements;
    using Assets.Scripts.Components.NavigationHelpers;
    using Assets.Scripts.Components.Popups;
    using Assets.Scripts.Controllers;
    using Assets.Scripts.Models;
    using Assets.Scripts.Models.Popups;
    using Assets.Scripts.UI;

    using UnityEngine;

    using Renvetec.Api.Common;
    using Renvetec.Api.Common.Results;

    internal abstract class AbstractUpdateHelper
    {
        public void CancelDownload()
        {
            // _cancel is polled by the wait loop in StartUpdate, which aborts the download and
            // resets the flag. It affects only this instance.
            _cancel = true;
            RenvetecBusiness.Instance.UpdateState = UpdateStateEnum.UpdateCancel;
        }

        public IEnumerator CheckUpdateCoroutine(GameObject canvas, bool canIgnore)
        {
            // When canIgnore is false, neither being offline nor the session ignore flag stops the
            // check, so a forced check always reaches the server calls.
            if (!RenvetecBusiness.Instance.IsInternetActive && canIgnore)
            {
                yield break;
            }

            if (IgnoreUpdateThisSession && canIgnore)
            {
                yield break;
            }

            Debug.Log("CheckMinimumUpdateCoroutine");
            // The channel is refreshed first because GetLastVersion filters by the configured
            // VersionChannel, which is read just below.
            yield return RootController.Instance.StartCoroutine(this.UpdateVersionChannelFromServer());
            AvailableVersionResult availableVersionResult = null;

            yield return RootController.Instance.StartCoroutine(
                this.GetAllVersions(
                    k =>
                        {
                            // Stays null if the server call produced nothing, since GetAllVersions
                            // skips the callback in that case.
                            availableVersionResult = k;
                        }));

            // With no result, lastVersion is null, so reading lastVersion.Version below throws and
            // the catch ends the check quietly.
            var lastVersion = GetLastVersion(RenvetecBusiness.Instance.Configuration.VersionChannel, availableVersionResult);

            Version currentVersion = null;
            Version availableVersion = null;
            try
            {
                Debug.Log("currentVersionString : " + DeviceVersion.Version);
                // System.Version needs two to four numeric parts: "1.2" parses, but "1.2-beta"
                // throws and ends the check through the catch.
                currentVersion = new Version(DeviceVersion.Version);
                Debug.Log("availableVersionString : " + lastVersion);
                availableVersion = new Version(lastVersion.Version);
                Debug.Log("currentVersion : " + currentVersion);
                Debug.Log("availableVersion : " + availableVersion);
            }
            catch (Exception e)
            {
                Debug.Log("Unable to update : " + e);
                yield break;
            }

            // Example: device 1.4.0, ignored 1.5.0 and newest 1.5.0 stops here, while a newest
            // 1.5.1 passes on to the prompt. This parse sits outside the try, so a malformed
            // ignored version throws here.
            if (RenvetecBusiness.Instance.Configuration.IgnoreVersion != null && canIgnore)
            {
                var ignoreversion = new Version(RenvetecBusiness.Instance.Configuration.IgnoreVersion);
                if (availableVersion <= ignoreversion)
                {
                    yield break;
                }
            }

            // Version compares part by part numerically, so 1.10.0 counts as newer than 1.9.2. The
            // prompt opened from here is always the optional form.
            if (currentVersion < availableVersion)
            {
                Debug.Log("UpdateMe !");
                yield return
                    RootController.Instance.StartCoroutine(
                        this.AskUpdateUnity(lastVersion, false, canvas));
            }
        }

        /// <summary>
        /// The default does nothing and never calls isUpdate; overrides supply the remote update
        /// behaviour.
        /// </summary>
        public virtual IEnumerator UpdateRemote(string version, GameObject canvas, VersionChannel playerVersionChannel, Action<bool> isUpdate)
        {
            yield break;
        }

        public virtual IEnumerator AskUpdatePlayer(GameObject canvas, string playerVersion, VersionChannel playerVersionChannel, string playerPlatform, Action<bool> isItUpdate)
        {
            yield break;
        }

        /// <summary>
        /// Shows the update prompt and waits until it closes. The first answer opens UrlStore. A
        /// mandatory prompt adds only a Cancel answer. An optional one adds Later, which sets the
        /// static session flag, and Ignore, which records this version so later ignorable checks
        /// skip it and anything not newer.
        /// </summary>
        public IEnumerator AskUpdateUnity(VersionInfo version, bool isMandatory, GameObject canvas)
        {
            SimpleFlexibleQuestionPopupComponent confirmPop = null;
            yield return
                RootController.Instance.StartCoroutine(
                    Prefabs.Instance.InstanciateAssetBundleView<SimpleFlexibleQuestionPopupComponent>(
                     "ContextualViews/prefabs/popupwindows/SimpleFlexibleQuestionPopup",
                     canvas,
                     result =>
                         {
                             confirmPop = result;
                         }));
            // Prefab loading can fail, and without a popup there is nothing to show or wait for.
            if (confirmPop == null)
            {
                yield break;
            }

            var view = confirmPop.GetComponent<ViewComponent>();
            view.ForbidScreenSaver = true;

            var answers = new List<SimpleFlexibleAnswerModel>();
            answers.Add(
                new SimpleFlexibleAnswerModel
                    {
                        DefaultSelected = true,
                        DestroyOnSelect = true,
                        OnSelected = () =>
                        {
                            UnityEngine.Application.OpenURL(this.UrlStore);
                        },
                        AnswerValue = "Update.NowButton"
                    });
            if (isMandatory)
            {
                // The Cancel answer has no action, but DestroyOnSelect is still true through the
                // model's constructor default.
                answers.Add(
                    new SimpleFlexibleAnswerModel() { AnswerValue = "Button.Cancel" });
            }
            else
            {
                answers.Add(
                    new SimpleFlexibleAnswerModel
                        {
                            DestroyOnSelect = true,
                            OnSelected = () =>
                                {
                                    // This flag is static, so it suppresses ignorable checks from
                                    // every helper instance for the rest of the process.
                                    IgnoreUpdateThisSession = true;
                                },
                            AnswerValue = "Update.Later"
                        });
                answers.Add(
                    new SimpleFlexibleAnswerModel
                        {
                            DestroyOnSelect = true,
                            OnSelected = () =>
                                {
                                    RenvetecBusiness.Instance.IgnoreVersion(version);
                                },
                            AnswerValue = "Update.Ignore"
                        });
            }

            // DestroyThis is passed as the close callback, and WaitForClose keeps this coroutine
            // suspended until the user answers.
            confirmPop.Init(answers.ToArray(), this.UpdateTitle, this.UpdateBody, confirmPop.DestroyThis);
            yield return RootController.Instance.StartCoroutine(confirmPop.WaitForClose());
        }

        public abstract void SetVersionChannel(string versionChannel);

        /// <summary>
        /// Wraps the cloud call so callers get a callback only on success; a null result ends the
        /// coroutine without invoking onGetAllVersions.
        /// </summary>
        public IEnumerator GetAllVersions(Action<AvailableVersionResult> onGetAllVersions)
        {
            AvailableVersionResult availableVersionResult = null;
            yield
                return
                    RootController.Instance.StartCoroutine(
                        RenvetecCloudClient.GetAvailableVersions(this.Application, this.Platform, k => availableVersionResult = k));
            if (availableVersionResult == null)
            {
                yield break;
            }

            if (onGetAllVersions != null)
            {
                onGetAllVersions(availableVersionResult);
            }
        }

        /// <summary>
        /// Keeps versions whose channel is at or below the given channel in enum order, sorts them
        /// by parsed Version descending, and returns the first, or null if none match. Example:
        /// allowed versions 1.9.2 and 1.10.0 give 1.10.0. An unparseable version string throws when
        /// FirstOrDefault enumerates the query.
        /// </summary>
        public VersionInfo GetLastVersion(VersionChannel channel, AvailableVersionResult availableVersionResult)
        {
        if (availableVersionResult == null || availableVersionResult.Versions == null)
        {
            return null;
        }
        var availableVersions =
            availableVersionResult.Versions.Select(k => new {k, v = new Version(k.Version)})
                .Where(a => a.k.Channel <= channel)
                .OrderByDescending(a => a.v)
                .Select(a => a.k);
        return availableVersions.FirstOrDefault();
        }

        public virtual bool LaunchPlayerUpdateByRemote(VersionInfo lastVersion)
        {
            return false;
        }
        public abstract string Platform { get; }

        /// <summary>
        /// Returns 0, -1 or 1 like a comparer, or null when either string fails to parse, including
        /// null input.
        /// </summary>
        public Nullable<int> CompareVersion(string first, string second)
        {
            try
            {
                var v1 = new Version(first);
                var v2 = new Version(second);
                if (v1 == v2)
                {
                    return 0;
                }

                if (v1 < v2)
                {
                    return -1;
                }

                if (v1 > v2)
                {
                    return 1;
                }
            }
            catch
            {
                return null;
            }

            return null;
        }

        public virtual IEnumerator UpdateInProgress(GameObject canvas, Action<bool> isUpdateInProgress)
        {
            yield break;
        }

        public virtual IEnumerator FollowUpdateProgression(GameObject canvas, Action<bool> isUpdateDownload)
        {
            yield break;
        }

        /// <summary>
        /// The selected key matches a dictionary key because both come from
        /// VersionChannel.ToString.
        /// </summary>
        public void InitChooseChannelSourcePopUp(Popup popup)
        {
            Dictionary<string, object> availableUpdateChannels = GetAvailableUpdateChannels();
            popup.Fill(availableUpdateChannels, "Update.UpdateChannel");
            popup.gameObject.SetActive(true);
            var versionChannel = RenvetecBusiness.Instance.Configuration.VersionChannel;
            popup.SetSelectedKey(versionChannel.ToString(), false);
        }

        #region Methods
        /// <summary>
        /// Every file in the updates folder is deleted first, so only the new installer remains
        /// there.
        /// </summary>
        public IEnumerator StartUpdate(VersionInfo version, TaskItemModel itemModel, GameObject canvas)
        {
            var packageName = this.GetPackageName(version);
            var installerPath = BusinessPath.GetInstallerPath(packageName);

    // Delete other packages in updates folder
    var otherInstallers = Directory.GetFiles(BusinessPath.UpdatesPath);
            foreach (var otherInstaller in otherInstallers)
            {
                File.Delete(otherInstaller);
            }


    var url = BaseDownloadUrl + packageName;

    WebRequestHelper webRequest = null;
    byte[] response = null;
    // The body reports the content length to itemModel.ValueMax and the cumulative byte count to
    // ValueActuel through WebRequestHelper's events. response stays null if the request failed.
    var threadedMethod = new ThreadedMethod(
    () =>
        {
            webRequest = new WebRequestHelper();
            RenvetecBusiness.Instance.UpdateState = UpdateStateEnum.UpdateDownloadStart;
            webRequest.OnStart += l => itemModel.ValueMax = (int)l;
            webRequest.OnProgress += l => itemModel.ValueActuel = (int)l;
            response = webRequest.GetData(url, null);
        });
            // webRequest is assigned inside the body, so it may still be null when an abort
            // arrives.
            threadedMethod.OnAbort += () =>
                                 {
                                     if (webRequest != null)
                                     {
                                         webRequest.Abort();
                                     }
                                 };

            var threadResult = threadedMethod.WaitThreadOver();
            // Yields one frame per step of WaitThreadOver until it finishes or CancelDownload sets
            // _cancel.
            while (threadResult.MoveNext() && !this._cancel)
            {
                yield return null;
            }

            // The flag is reset before aborting, so a later StartUpdate on this instance is not
            // cancelled at once.
            if (this._cancel)
            {
                this._cancel = false;
                threadedMethod.Abort();
                yield break;
            }

            // A null response covers request failures, since GetData logs its exceptions and
            // returns null.
            if (response == null)
            {
                yield return RootController.Instance.StartCoroutine(this.DealWithError(canvas));
                yield break;
            }

            // Writes the whole file, replacing any existing one, then marks the download finished
            // and hands the path to the subclass installer.
            File.WriteAllBytes(installerPath, response);
            RenvetecBusiness.Instance.UpdateState = UpdateStateEnum.UpdateDownloadFinish;
            this.Install(installerPath);
        }

        /// <summary>
        /// Static, so all helper instances share it until the process ends; IsUpdateAvailable also
        /// reads it.
        /// </summary>
        protected static bool IgnoreUpdateThisSession { get; set; }

        protected abstract string GetPackageName(VersionInfo version);

        protected abstract void Install(string installerPackage);
        #endregion

        protected AbstractUpdateHelper()
        {
        }

        #region Attributes



        protected string UpdateTitle
        {
            get
            {
                return LocalizationComponent.TranslateText("Update.NewReleaseAvailable");
            }
        }



        /// <summary>
        /// Empty by default; subclasses return their store page, which the prompt's update answer
        /// opens.
        /// </summary>
        protected virtual string UrlStore
        {
            get
            {
                return string.Empty;
            }
        }



        /// <summary>
        /// Marks the update as failed before any UI work, so the state changes even if the popup
        /// cannot be loaded. The popup offers a single Cancel answer.
        /// </summary>
        private IEnumerator DealWithError(GameObject canvas)
        {
            SimpleFlexibleQuestionPopupComponent confirmPop = null;
            RenvetecBusiness.Instance.UpdateState = UpdateStateEnum.UpdateFail;
            yield return
                RootController.Instance.StartCoroutine(
                    Prefabs.Instance.InstanciateAssetBundleView<SimpleFlexibleQuestionPopupComponent>(
                     "ContextualViews/prefabs/popupwindows/SimpleFlexibleQuestionPopup",
                     canvas,
                     result =>
                         {
                             confirmPop = result;
                         }));
            if (confirmPop == null)
            {
                yield break;
            }

            var answers = new List<SimpleFlexibleAnswerModel>();
            answers.Add(
                new SimpleFlexibleAnswerModel()
                {
                    DefaultSelected = true,
                    DestroyOnSelect = true,
                    AnswerValue = "Button.Cancel"
                });

            var title = LocalizationComponent.TranslateText("Update.ErrorDownloadInstallerTitle");
            var body = LocalizationComponent.TranslateText("Update.ErrorDownloadInstaller");

            confirmPop.Init(answers.ToArray(), title, body, confirmPop.DestroyThis);
            yield return RootController.Instance.StartCoroutine(confirmPop.WaitForClose());
        }
        /// <summary>
        /// True when the user chose Later this session or the ignored version is above the device
        /// version. Example: ignored 2.1 with device 2.0 gives true, and ignored 2.0 with device
        /// 2.0 gives false.
        /// </summary>
        public static bool IsUpdateAvailable()
        {
            var isUpdateAvailable = false;
            if (!string.IsNullOrEmpty(RenvetecBusiness.Instance.Configuration.IgnoreVersion))
            {
                var ignoreVersion = new Version(RenvetecBusiness.Instance.Configuration.IgnoreVersion);
                var versionNumber = new Version(DeviceVersion.Version);
                isUpdateAvailable = ignoreVersion > versionNumber;
            }
            return IgnoreUpdateThisSession || isUpdateAvailable;
        }
        /// <summary>
        /// Keys are enum names and values are translated labels from keys such as
        /// Update.StableChannel. The Dev channel is offered only to admin users.
        /// </summary>
        public Dictionary<string, object> GetAvailableUpdateChannels()
        {
            var availableUpdateChannels = new Dictionary<string, object>();
            availableUpdateChannels.Add(VersionChannel.Stable.ToString(), LocalizationComponent.TranslateText(string.Format("Update.{0}Channel", VersionChannel.Stable)));
            availableUpdateChannels.Add(VersionChannel.BetaPoc.ToString(), LocalizationComponent.TranslateText(string.Format("Update.{0}Channel", VersionChannel.BetaPoc)));
            if (RenvetecBusiness.Instance.IsAdminUser)
            {
                availableUpdateChannels.Add(VersionChannel.Dev.ToString(), LocalizationComponent.TranslateText(string.Format("Update.{0}Channel", VersionChannel.Dev)));
            }

            return availableUpdateChannels;
        }
        protected abstract string UpdateBody { get; }

        /// <summary>
        /// Application and Platform are the two values passed to the cloud version query.
        /// </summary>
        protected abstract string Application { get; }

        private const string BaseDownloadUrl = "https://downloads.example/download/";

        /// <summary>
        /// Per-instance cancel request, set by CancelDownload and consumed by StartUpdate.
        /// </summary>
        private bool _cancel;

        protected abstract IEnumerator UpdateVersionChannelFromServer();
        #endregion
    }
}
