/*
 * Runs the user-facing flow for updating a remote player device through Unity coroutines: it finds
 * an acceptable newer version, asks the user, starts the install over HTTP and follows its
 * progress by polling the remote update state. Most steps show a question popup built by
 * generateStateUpdatePopUp and wait on its WaitForClose, and results go back through Action<bool>
 * callbacks rather than return values. AskUpdatePlayer picks a version with
 * GetAcceptableNewVersion and, on confirmation, runs InstallUpdateOnPlayerAndWait.
 * UpdateInProgress and FollowUpdateProgression then read the state the player reports. The
 * popUpActive field is shared by these coroutines so that whichever runs next can destroy the
 * status popup the previous one left open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Business;
using Assets.Scripts.Business.Enum;
using Assets.Scripts.Business.Request;
using Assets.Scripts.Business.Result;
using Assets.Scripts.Business.Results;
using Assets.Scripts.Components;
using Assets.Scripts.Components.NavigationHelpers;
using Assets.Scripts.Components.Popups;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Popups;
using UnityEngine;
using Renvetec.Api.Common;
using Renvetec.Api.Common.Results;

namespace Assets.Scripts.Helpers.UpdateHelpers
{
    internal abstract class AbstractRemoteUpdateHelper : AbstractUpdateHelper
    {
        /// <summary>
        /// Holds the most recent status popup opened by the private popup coroutines
        /// (wait-for-player, no-update, download, error, cancel, downloaded). The polling methods
        /// destroy it before opening the next one, so only one status popup stays on screen. The
        /// confirmation popups in UpdateRemote and AskUpdatePlayer are never stored here.
        /// </summary>
        private SimpleFlexibleQuestionPopupComponent popUpActive;

        protected AbstractRemoteUpdateHelper()
        {
        }

        /// <summary>
        /// Shows a single informational popup and finishes only once it closes. The caller learns
        /// the outcome only through isUpdate, which each answer that closes the popup reports as
        /// false.
        /// </summary>
        public override IEnumerator UpdateRemote(string version, GameObject canvas, VersionChannel playerVersionChannel, Action<bool> isUpdate)
        {
            SimpleFlexibleQuestionPopupComponent confirmPop = null;
            List<SimpleFlexibleAnswerModel> answers;
            string title;
            string body;

            // The enum's zero value gets the release wording and buttons. Any other channel gets
            // the beta variant, which adds a button to the beta process page.
            if (playerVersionChannel == default(VersionChannel))
            {
                ButtonAndTextWhenPlayerIsInRelease(isUpdate, out answers, out title, out body);
            }
            else
            {
                ButtonAndTextWhenPlayerIsInBeta(isUpdate, out answers, out title, out body);
            }

            // confirmPop is filled by the callback, so it can only be awaited after the creation
            // coroutine has completed.
            yield return generateStateUpdatePopUp(canvas, title, body, answers, k => { confirmPop = k; }); 
            yield return RootController.Instance.StartCoroutine(confirmPop.WaitForClose());
        }

        /// <summary>
        /// Builds the answers for a player on the default channel. Both answers report false, so
        /// opening the store page tells the caller that no update is proceeding inside this flow.
        /// </summary>
        private void ButtonAndTextWhenPlayerIsInRelease(Action<bool> isUpdate, out List<SimpleFlexibleAnswerModel> answers, out string title, out string body)
        {
            answers = new List<SimpleFlexibleAnswerModel>();
            answers.Add(new SimpleFlexibleAnswerModel
            {
                DefaultSelected = true,
                OnSelected = () =>
                {
                    // UrlStore comes from the base class. The store page opens outside the app,
                    // and then the flow reports that nothing is updating here.
                    UnityEngine.Application.OpenURL(this.UrlStore);
                    isUpdate(false);
                },
                AnswerValue = "Update.NowButton"
            });
            answers.Add(new SimpleFlexibleAnswerModel
            {
                OnSelected = () => { isUpdate(false); },
                AnswerValue = "Update.BackToServerList"
            });

            title = this.UpdateTitle;
            body = this.UpdateBody;
        }

        private void ButtonAndTextWhenPlayerIsInBeta(Action<bool> isUpdate, out List<SimpleFlexibleAnswerModel> answers, out string title, out string body)
        {
            answers = new List<SimpleFlexibleAnswerModel>();
            // DestroyOnSelect is false, so the popup stays open after the beta page opens. This
            // answer never calls isUpdate, so the user still has to pick one of the other two
            // answers to finish the flow.
            answers.Add(new SimpleFlexibleAnswerModel
            {
                OnSelected = () =>
                {
                    UnityEngine.Application.OpenURL("https://support.example/knowledgebase/articles/1118725-how-to-become-a-beta-tester");
                },
                DestroyOnSelect = false,
                AnswerValue = "Update.BetaProcess"
            });
            answers.Add(new SimpleFlexibleAnswerModel
            {
                DefaultSelected = true,
                OnSelected = () =>
                {
                    UnityEngine.Application.OpenURL(this.UrlStore);
                    isUpdate(false);
                },
                AnswerValue = "Update.NowButton"
            });
            answers.Add(new SimpleFlexibleAnswerModel
            {
                OnSelected = () => { isUpdate(false); },
                AnswerValue = "Update.BackToServerList"
            });

            // These are passed on as keys, the same way UpdateTitle and UpdateBody are supplied in
            // the release branch.
            title = "Update.RemoteNeedSwitchToBetaTitle";
            body = "Update.RemoteNeedSwitchToBetaBody";
        }

        /// <summary>
        /// Asks whether to update the player and stays running until endOfPopUp becomes true.
        /// endOfPopUp is set by the back answer, by the wait popup's back answer, or when the
        /// install request returns. Closing the confirmation popup alone therefore does not end
        /// this coroutine.
        /// </summary>
        public override IEnumerator AskUpdatePlayer(GameObject canvas, string playerVersion, VersionChannel playerVersionChannel, string playerPlatform, Action<bool> updateLaunch)
        {
            bool endOfPopUp = false;
            SimpleFlexibleQuestionPopupComponent confirmPop = null;
            var answers = new List<SimpleFlexibleAnswerModel>();
            VersionInfo lastVersion = null;
            string title;
            string body;

            // lastVersion stays null when no channel yields an acceptable version, because
            // GetAcceptableNewVersion then never invokes its callback.
            yield return RootController.Instance.StartCoroutine(GetAcceptableNewVersion(playerVersion, playerVersionChannel, playerPlatform, k => { lastVersion = k; }));
            if (lastVersion == null)
            {                
                // In this branch the method ends as soon as the no-update popup closes. That
                // popup's answer reports false to updateLaunch.
                yield return RootController.Instance.StartCoroutine(NoUpdateFoundForPlayer(canvas, updateLaunch));
            }
            else
            {
                answers.Add(new SimpleFlexibleAnswerModel
                    {
                        DefaultSelected = true,
                        OnSelected = () => { RootController.Instance.StartCoroutine(InstallUpdateOnPlayerAndWait(canvas, updateLaunch, lastVersion, k => { endOfPopUp = k; })); },
                        AnswerValue = "Update.NowButton"
                    });
                // DestroyOnSelect is false, so viewing the changelog leaves the confirmation popup
                // open for another choice.
                answers.Add(new SimpleFlexibleAnswerModel
                    {
                        OnSelected = () => { RenvetecBusiness.ShowChangelog(); },
                        DefaultSelected = true,
                        DestroyOnSelect = false,
                        AnswerValue = "Update.Changelog"
                    });
                answers.Add(new SimpleFlexibleAnswerModel
                {
                    OnSelected = () =>
                    {
                        endOfPopUp = true;
                        updateLaunch(false);
                    },
                    AnswerValue = "Update.BackToServerList"
                });

                // The chosen version can only be on a higher channel than the player when
                // GetAcceptableNewVersion moved past the player's own channel. That can only
                // happen when maxChannel lies above it, so the text warns that the channel will
                // change.
                if (lastVersion.Channel > playerVersionChannel)
                {
                    title = LocalizationComponent.TranslateText("Messages.UpdateOnPlayerWithSwitchChannelTitle");
                    body = LocalizationComponent.TranslateText("Messages.UpdateOnPlayerWithSwitchChannelBody");
                }
                else
                {
                    title = LocalizationComponent.TranslateText("Messages.UpdateOnPlayerTitle");
                    body = LocalizationComponent.TranslateText("Messages.UpdateOnPlayerBody");
                }
                 
                yield return generateStateUpdatePopUp(canvas, title, body, answers, k => { confirmPop = k; }); 
                yield return RootController.Instance.StartCoroutine(confirmPop.WaitForClose());
                // Polls every 0.1 seconds because endOfPopUp is set from answer handlers and from
                // a separately started coroutine, not from anything this method awaits.
                while (!endOfPopUp)
                {
                    yield return new WaitForSeconds(0.1f);
                }                
            }
        }

        /// <summary>
        /// Pairs the install request with a waiting popup. The popup runs alongside and is not
        /// awaited, so the user can back out while the request is still pending. Either that back
        /// answer or the end of the request sets endOfPopUp to true, and either one releases
        /// AskUpdatePlayer.
        /// </summary>
        private IEnumerator InstallUpdateOnPlayerAndWait(GameObject canvas, Action<bool> updateLaunch, VersionInfo lastVersion, Action<bool> endOfPopUp)
        {
            RootController.Instance.StartCoroutine(PopUpWaitForPlayer(canvas, updateLaunch, endOfPopUp));

            // On success, InstallUpdateOnPlayer has already passed UpdateLaunch to updateLaunch
            // when this line resumes. On error, this line resumes only after the error popup has
            // closed.
            yield return RootController.Instance.StartCoroutine(InstallUpdateOnPlayer(canvas, lastVersion, updateLaunch));
            endOfPopUp(true);
        }

        private IEnumerator PopUpWaitForPlayer(GameObject canvas, Action<bool> updateLaunch, Action<bool> endOfPopUp)
        {
            SimpleFlexibleQuestionPopupComponent confirmPop = null;
            var answers = new List<SimpleFlexibleAnswerModel>();
            answers.Add(new SimpleFlexibleAnswerModel
            {
                OnSelected = () =>
                {
                    updateLaunch(false);
                    endOfPopUp(true);
                    
                },
                DefaultSelected = true,
                DestroyOnSelect = true,
                AnswerValue = "Update.BackToServerList"
            });

            string title = LocalizationComponent.TranslateText("Messages.WaitForPlayerTitle");
            string body = LocalizationComponent.TranslateText("Messages.WaitForPlayerBody");

            yield return generateStateUpdatePopUp(canvas, title, body, answers, k => { confirmPop = k; });
            // Stored so a later UpdateInProgress or FollowUpdateProgression call can destroy this
            // waiting popup when the remote state changes.
            popUpActive = confirmPop;
            yield return RootController.Instance.StartCoroutine(confirmPop.WaitForClose());
        }
       
        /// <summary>
        /// Walks upward from the player's channel to maxChannel and reports the first channel whose
        /// latest version parses and is at least both the player's current version and the required
        /// version. Channels with no version, an unparsable version or an older version are
        /// skipped. If none qualifies, the callback is never called.
        /// </summary>
        private IEnumerator GetAcceptableNewVersion(string playerVersion, VersionChannel channel, string playerPlatform, Action<VersionInfo> result)
        {
            AvailableVersionResult availableVersionResult = null;
            // If the version fetch returns nothing, availableVersionResult stays null and is still
            // handed to GetLastVersion.
            yield return RootController.Instance.StartCoroutine(GetAllPlayerVersion(playerPlatform, k => { availableVersionResult = k; }));

            var maxChannel = VersionChannel.Release;
            // Players already on Beta, and admin users, may be offered versions up to Beta.
            // Everyone else is limited to Release.
            if (channel == VersionChannel.Beta || RenvetecBusiness.Instance.IsAdminUser)
            {
                maxChannel = VersionChannel.Beta;
            }

            while (channel <= maxChannel)
            {
                VersionInfo lastVersion = GetLastVersion(channel, availableVersionResult);
                if (lastVersion == null)
                {
                    channel = channel + 1;
                    continue;
                }

                Version versionSortable;
                Version versionPlayerSortable;
                Version versionPlayerRequired;
                try
                {
                    // System.Version throws on malformed text and on a single number such as "2",
                    // which needs at least major.minor. Such a channel is skipped rather than
                    // aborting the search.
                    versionSortable = new Version(lastVersion.Version);
                    versionPlayerSortable = new Version(playerVersion);
                    versionPlayerRequired = new Version(DeviceVersion.PlayerVersionRequired);
                }
                catch (Exception)
                {
                    channel = channel + 1;
                    continue; //Test the next channel if there is one
                }

                // Equal versions pass, because only strictly smaller is rejected. For example,
                // latest "1.4.0" against player "1.4.0" and required "1.2.0" is accepted, while
                // player "1.5.0" skips the channel. Component counts matter: "1.4" is less than
                // "1.4.0" because an absent build number counts as -1.
                if (versionSortable < versionPlayerSortable || versionSortable < versionPlayerRequired)
                {
                    channel = channel + 1;
                    continue; //Test the next channel if there is one
                }

                result(lastVersion);
                yield break;
            }
        }

        /// <summary>
        /// Fetches the versions published for this platform. If the client returns null, the
        /// callback is skipped and the caller keeps its own null.
        /// </summary>
        private IEnumerator GetAllPlayerVersion(string platform, Action<AvailableVersionResult> onGetAllVersions)
        {
            AvailableVersionResult allVersions = null;
            yield return RootController.Instance.StartCoroutine(RenvetecCloudClient.GetAvailableVersions("RenvetecMusic", platform, k => { allVersions = k; }));

            if (allVersions == null)
            {
                yield break;
            }

            if (onGetAllVersions != null)
            {
                onGetAllVersions(allVersions);
            }
        }

        /// <summary>
        /// Tells the user no acceptable version exists. Its only answer reports false to
        /// updateLaunch.
        /// </summary>
        private IEnumerator NoUpdateFoundForPlayer(GameObject canvas, Action<bool> updateLaunch)
        {
            SimpleFlexibleQuestionPopupComponent confirmPop = null;
            var answers = new List<SimpleFlexibleAnswerModel>();
            answers.Add(new SimpleFlexibleAnswerModel
            {
                OnSelected = () =>
                {
                    updateLaunch(false);
                },
                DefaultSelected = true,
                DestroyOnSelect = true,
                AnswerValue = "Update.BackToServerList"
            });

            string title = LocalizationComponent.TranslateText("Messages.NoUpdateFoundForPlayerTitle");
            string body = LocalizationComponent.TranslateText("Messages.NoUpdateFoundForPlayerBody");

            yield return generateStateUpdatePopUp(canvas, title, body, answers, k => { confirmPop = k; });
            popUpActive = confirmPop;
            yield return RootController.Instance.StartCoroutine(confirmPop.WaitForClose());
        }

        /// <summary>
        /// Sends the chosen version to the player. Any error code other than None shows the error
        /// popup, and updateIsLaunch is then called (with false) only when the user answers that
        /// popup.
        /// </summary>
        private IEnumerator InstallUpdateOnPlayer(GameObject canvas, VersionInfo lastVersion, Action<bool> updateIsLaunch)
        {
            UpdateFromRemoteResult update = new UpdateFromRemoteResult();
            // update starts as a fresh result, so if the client never calls back, the error check
            // reads the default ErrorCode of an empty result.
            yield return RootController.Instance.StartCoroutine(RenvetecHttpClient.UpdateFromRemote(lastVersion, result => { update = result; }));
            if (update.ErrorCode != API.ErrorCode.None)
            {
                yield return RootController.Instance.StartCoroutine(DealWithUpdateError(canvas, updateIsLaunch));
                yield break;
            }

            // On success, the player's own UpdateLaunch flag decides what the caller is told.
            updateIsLaunch(update.UpdateLaunch);
        }

        /// <summary>
        /// Makes one state query and reports true for any state other than NoUpdate. On a missing
        /// reply or an error code it shows a failure popup with a null callback, so
        /// isUpdateInProgress is never called on those paths.
        /// </summary>
        public override IEnumerator UpdateInProgress(GameObject canvas, Action<bool> isUpdateInProgress)
        {
            UpdateStateResult updateState = new UpdateStateResult();
            yield return RootController.Instance.StartCoroutine(RenvetecHttpClient.UpdateState(result => { updateState = result; }));
            // A null result means the request produced no reply. The lingering status popup is
            // closed first so the failure popup does not stack on top of it.
            if (updateState == null)
            {
                if (popUpActive != null)
                {
                    popUpActive.DestroyThis();
                }
                yield return RootController.Instance.StartCoroutine(ConnectionFailWithPlayer(canvas, null));
                yield break;
            }

            if (updateState.ErrorCode != API.ErrorCode.None)
            {
                if (popUpActive != null)
                {
                    popUpActive.DestroyThis();
                }
                yield return RootController.Instance.StartCoroutine(DealWithUpdateError(canvas, null));
                yield break;
            }

            if (updateState.updateState !=
                UpdateStateEnum.NoUpdate)
            {
                isUpdateInProgress(true);
                yield break;
            }

            isUpdateInProgress(false);
        }

        /// <summary>
        /// Polls the player's update state every five seconds while yielding every 0.1 seconds. It
        /// opens a new status popup only when the state changes from the previous poll. It ends on
        /// a terminal state, on a request failure, or when the user backs out of a download popup,
        /// which sets goToServerSelect.
        /// </summary>
        public override IEnumerator FollowUpdateProgression(GameObject canvas, Action<bool> isItUpdate)
        {
            UpdateStateResult updateState = new UpdateStateResult();
            var lastState = UpdateStateEnum.NoUpdate;
            bool goToServerSelect = false;
            // Backdated by five seconds so the first state query runs almost at once instead of
            // after a full interval.
            float startTime = Time.time -5f;
            while (goToServerSelect == false)
            {
                if (Time.time - startTime > 5f)
                {
                    startTime = Time.time;
                    // Cleared before each request so a request that never calls back is treated as
                    // a connection failure rather than reusing the previous poll's result.
                    updateState = null;
                    yield return RootController.Instance.StartCoroutine(RenvetecHttpClient.UpdateState(result => updateState = result));
                    if (updateState == null)
                    {
                        if (popUpActive != null)
                        {
                            popUpActive.DestroyThis();
                        }
                        yield return RootController.Instance.StartCoroutine(ConnectionFailWithPlayer(canvas, isItUpdate));
                        yield break;
                    }

                    if (updateState.ErrorCode != API.ErrorCode.None)
                    {
                        if (popUpActive != null)
                        {
                            popUpActive.DestroyThis();
                        }
                        yield return RootController.Instance.StartCoroutine(DealWithUpdateError(canvas, isItUpdate));
                        yield break;
                    }

                    switch (updateState.updateState)
                    {
                        case UpdateStateEnum.NoUpdate:
                        {
                            // Reaching NoUpdate after some other state, with a popup still open,
                            // means the update ended, so the popup is closed and false is
                            // reported. NoUpdate on the first poll, when lastState is still its
                            // initial NoUpdate, reports true.
                            if (lastState != UpdateStateEnum.NoUpdate && popUpActive != null)
                            {
                                popUpActive.DestroyThis();
                                isItUpdate(false);
                            }
                            else
                            {
                                isItUpdate(true);
                            }
                            yield break;
                        }
                        case UpdateStateEnum.UpdateSet:
                        {
                            // Comparing with lastState stops repeated UpdateSet polls from opening
                            // a new popup every five seconds.
                            if (lastState != UpdateStateEnum.UpdateSet)
                            {
                                if (popUpActive != null)
                                {
                                    popUpActive.DestroyThis();
                                }
                                // Started without awaiting so polling continues while the popup is
                                // shown. Its back answer ends the loop through goToServerSelect
                                // and reports false.
                                RootController.Instance.StartCoroutine(DownloadIsStarting(canvas, isItUpdate, k => { goToServerSelect = k; }));
                            }
                            break;
                        }
                        case UpdateStateEnum.UpdateDownloadStart:
                        {
                            if (lastState != UpdateStateEnum.UpdateDownloadStart)
                            {
                                if (popUpActive != null)
                                {
                                    popUpActive.DestroyThis();
                                }
                                // Same pattern as UpdateSet: polling continues, and the popup's
                                // back answer ends the loop.
                                RootController.Instance.StartCoroutine(DownloadInProgress(canvas, isItUpdate, k => { goToServerSelect = k; }));
                            }
                            break;
                        }
                        // Fail, Cancel and DownloadFinish are terminal. Each one closes the
                        // current popup, shows its own popup and ends polling, so lastState is not
                        // updated for them.
                        case UpdateStateEnum.UpdateFail:
                        {
                            if (popUpActive != null)
                            {
                                popUpActive.DestroyThis();
                            }
                            yield return RootController.Instance.StartCoroutine(DealWithUpdateError(canvas, isItUpdate));
                            yield break;
                        }
                        case UpdateStateEnum.UpdateCancel:
                        {
                            if (popUpActive != null)
                            {
                                popUpActive.DestroyThis();
                            }
                            yield return RootController.Instance.StartCoroutine(UpdateCanceled(canvas, isItUpdate));
                            yield break;
                        }

                        case UpdateStateEnum.UpdateDownloadFinish:
                        {
                            if (popUpActive != null)
                            {
                                popUpActive.DestroyThis();
                            }
                            yield return RootController.Instance.StartCoroutine(UpdateDownloaded(canvas, isItUpdate));
                            yield break;
                        }
                    }
                    // Only reached for UpdateSet, UpdateDownloadStart and states not listed in the
                    // switch. The other cases leave the method first.
                    lastState = updateState.updateState;
                }
                // goToServerSelect is checked only at the top of the loop, so a back answer takes
                // effect after this short wait.
                yield return new WaitForSeconds(0.1f);
            }
        }

        /// <summary>
        /// Shown when the player has accepted the update. It only returns control through its back
        /// answer, which reports false and releases FollowUpdateProgression.
        /// </summary>
        private IEnumerator DownloadIsStarting(GameObject canvas, Action<bool> isUpdateDownload, Action<bool> goToSelectServer)
        {
            SimpleFlexibleQuestionPopupComponent confirmPop = null;
            var answers = new List<SimpleFlexibleAnswerModel>();
            answers.Add(new SimpleFlexibleAnswerModel
            {
                OnSelected = () =>
                {
                    isUpdateDownload(false);
                    goToSelectServer(true);
                },
                DefaultSelected = true,
                DestroyOnSelect = true,
                AnswerValue = "Update.BackToServerList"
            });

            string title = LocalizationComponent.TranslateText("Messages.DownloadIsStartingTitle");
            string body = LocalizationComponent.TranslateText("Messages.DownloadIsStartingBody");

            yield return generateStateUpdatePopUp(canvas, title, body, answers, k => { confirmPop = k; });
            popUpActive = confirmPop;
            yield return RootController.Instance.StartCoroutine(confirmPop.WaitForClose());
        }

        /// <summary>
        /// Same contract as DownloadIsStarting, with the download-in-progress text.
        /// </summary>
        private IEnumerator DownloadInProgress(GameObject canvas, Action<bool> isUpdateDownload, Action<bool> goToSelectServer)
        {
            SimpleFlexibleQuestionPopupComponent confirmPop = null;
            var answers = new List<SimpleFlexibleAnswerModel>();
            answers.Add(new SimpleFlexibleAnswerModel
            {
                OnSelected = () =>
                {
                    isUpdateDownload(false);
                    goToSelectServer(true);
                },
                DefaultSelected = true,
                DestroyOnSelect = true,
                AnswerValue = "Update.BackToServerList"
            });

            string title = LocalizationComponent.TranslateText("Messages.DownloadInProgressTitle");
            string body = LocalizationComponent.TranslateText("Messages.DownloadInProgressBody");

            yield return generateStateUpdatePopUp(canvas, title, body, answers, k => { confirmPop = k; });
            popUpActive = confirmPop;
            yield return RootController.Instance.StartCoroutine(confirmPop.WaitForClose());
        }

        /// <summary>
        /// isUpdateDownload may be null, as when UpdateInProgress calls it. In that case the answer
        /// only closes the popup.
        /// </summary>
        private IEnumerator ConnectionFailWithPlayer(GameObject canvas, Action<bool> isUpdateDownload)
        {
            SimpleFlexibleQuestionPopupComponent confirmPop = null;
            var answers = new List<SimpleFlexibleAnswerModel>();
            answers.Add(new SimpleFlexibleAnswerModel
            {
                OnSelected = () =>
                {
                    if (isUpdateDownload != null)
                    {
                        isUpdateDownload(false);
                    }
                },
                DefaultSelected = true,
                DestroyOnSelect = true,
                AnswerValue = "Update.BackToServerList"
            });

            string title = LocalizationComponent.TranslateText("Messages.ConnectionFailWithPlayerTitle");
            string body = LocalizationComponent.TranslateText("Messages.ConnectionFailWithPlayerBody");

            yield return generateStateUpdatePopUp(canvas, title, body, answers, k => { confirmPop = k; });
            popUpActive = confirmPop;
            yield return RootController.Instance.StartCoroutine(confirmPop.WaitForClose());
        }

        /// <summary>
        /// Shared error popup for failed install requests, error codes and the UpdateFail state. It
        /// accepts a null callback the same way ConnectionFailWithPlayer does.
        /// </summary>
        private IEnumerator DealWithUpdateError(GameObject canvas, Action<bool> isUpdateDownload)
        {
            SimpleFlexibleQuestionPopupComponent confirmPop = null;
            var answers = new List<SimpleFlexibleAnswerModel>();
            answers.Add(new SimpleFlexibleAnswerModel
            {
                OnSelected = () =>
                {
                    if (isUpdateDownload != null)
                    {
                        isUpdateDownload(false);
                    }
                },
                DefaultSelected = true,
                DestroyOnSelect = true,
                AnswerValue = "Update.BackToServerList"
            });

            string title = LocalizationComponent.TranslateText("Messages.DealWithUpdateErrorTitle");
            string body = LocalizationComponent.TranslateText("Messages.DealWithUpdateErrorBody");

            yield return generateStateUpdatePopUp(canvas, title, body, answers, k => { confirmPop = k; });
            popUpActive = confirmPop;
            yield return RootController.Instance.StartCoroutine(confirmPop.WaitForClose());
        }

        /// <summary>
        /// Unlike the two popups above, this one calls isUpdateDownload without a null check, so
        /// callers must pass a callback.
        /// </summary>
        private IEnumerator UpdateCanceled(GameObject canvas, Action<bool> isUpdateDownload)
        {
            SimpleFlexibleQuestionPopupComponent confirmPop = null;
            var answers = new List<SimpleFlexibleAnswerModel>();
            answers.Add(new SimpleFlexibleAnswerModel
            {
                OnSelected = () =>
                {
                    isUpdateDownload(false);
                },
                DefaultSelected = true,
                DestroyOnSelect = true,
                AnswerValue = "Update.BackToServerList"
            });

            string title = LocalizationComponent.TranslateText("Messages.UpdateCanceledTitle");
            string body = LocalizationComponent.TranslateText("Messages.UpdateCanceledBody");

            yield return generateStateUpdatePopUp(canvas, title, body, answers, k => { confirmPop = k; });
            popUpActive = confirmPop;
            yield return RootController.Instance.StartCoroutine(confirmPop.WaitForClose());
        }

        /// <summary>
        /// Shows the downloaded popup and keeps polling the player while it is open. Once the
        /// player reports NoUpdate again, this method waits for the player to answer and reports
        /// true only if the versions it returns are compatible. If the user closes the popup first,
        /// its answer reports false.
        /// </summary>
        private IEnumerator UpdateDownloaded(GameObject canvas, Action<bool> isUpdateDownload)
        {
            SimpleFlexibleQuestionPopupComponent confirmPop = null;
            var answers = new List<SimpleFlexibleAnswerModel>();
            answers.Add(new SimpleFlexibleAnswerModel
            {
                OnSelected = () =>
                {
                    isUpdateDownload(false);
                },
                DefaultSelected = true,
                DestroyOnSelect = true,
                AnswerValue = "Update.BackToServerList"
            });

            string title = LocalizationComponent.TranslateText("Messages.UpdateDownloadedTitle");
            string body = LocalizationComponent.TranslateText("Messages.UpdateDownloadedBody");

            yield return generateStateUpdatePopUp(canvas, title, body, answers, k => { confirmPop = k; });
            popUpActive = confirmPop;

            var updateState = new UpdateStateResult();
            
            var startTime = Time.time - 5f;
            // WaitForClose is stepped by hand with MoveNext instead of through StartCoroutine, so
            // this loop can poll between steps. Anything the inner enumerator yields is discarded,
            // and only the 0.1-second wait below paces it. MoveNext returning false ends the loop
            // once the popup has closed.
            var WaitPopUpClose = confirmPop.WaitForClose(); 
            while (WaitPopUpClose.MoveNext())
            {
                if (Time.time - startTime > 5f)
                {
                    startTime = Time.time;
                    updateState = null;
                    yield return RootController.Instance.StartCoroutine(RenvetecHttpClient.UpdateState(result => updateState = result));

                    // A null result here just waits for the next poll instead of showing a
                    // connection-failure popup.
                    if (updateState != null && updateState.updateState == UpdateStateEnum.NoUpdate)
                    {
                        string playerVersion = string.Empty;
                        string remoteVersion = string.Empty;
                        var isAlive = false;
                        // Retries every two seconds with no limit until the player answers with
                        // ErrorCode.None; a player that never comes back keeps this coroutine
                        // running.
                        while (isAlive == false)
                        {
                            yield return RootController.Instance.StartCoroutine(RenvetecHttpClient.IsMusicAlive(isMusicAliveCompleted =>
                                {
                                    if (isMusicAliveCompleted.ErrorCode == API.ErrorCode.None)
                                    {
                                        playerVersion = isMusicAliveCompleted.ServerVersion;
                                        remoteVersion = isMusicAliveCompleted.UnityVersionRequired;
                                        isAlive = true;
                                    }
                                }));
                            if (isAlive == false)
                            {
                                yield return new WaitForSeconds(2f);
                            }
                        }
                        // Compares the version the player now runs with the version it requires on
                        // this side. Only Compatibility.Ok reports true; any other result reports
                        // false.
                        var compatibility = NetworkAnalyse.IsCompatible(playerVersion, remoteVersion);
                        if (compatibility == Compatibility.Ok)
                        {
                            isUpdateDownload(true);     
                        }
                        else
                        {
                            isUpdateDownload(false);
                        }
                        // The popup is destroyed here because no answer was chosen, so its own
                        // answer handler never runs on this path.
                        confirmPop.DestroyThis();
                        yield break;
                    }
                }
                yield return new WaitForSeconds(0.1f);
            }
        }

        /// <summary>
        /// Loads the popup prefab from an asset bundle under the canvas and sets it up with the
        /// answers and texts. It passes the popup's DestroyThis as the close action and hands the
        /// component back through popUp. If loading yields null, popUp is never invoked and the
        /// caller's variable stays null.
        /// </summary>
        private IEnumerator generateStateUpdatePopUp(GameObject canvas, string title, string body, List<SimpleFlexibleAnswerModel> answers, Action<SimpleFlexibleQuestionPopupComponent> popUp)
        {
            SimpleFlexibleQuestionPopupComponent confirmPop = null;
            // Every popup created here, informational ones included, also writes UpdateFail into
            // the shared business UpdateState.
            RenvetecBusiness.Instance.UpdateState = UpdateStateEnum.UpdateFail;
            yield return RootController.Instance.StartCoroutine(
            Prefabs.Instance.InstanciateAssetBundleView<SimpleFlexibleQuestionPopupComponent>(
                "ContextualViews/prefabs/popupwindows/SimpleFlexibleQuestionPopup", canvas, result => { confirmPop = result; })
            );
            if (confirmPop == null)
            {
                yield break;
            }
            ViewComponent view = confirmPop.GetComponent<ViewComponent>();
            // Keeps the screen saver from covering these popups while the user waits on a long
            // update.
            view.ForbidScreenSaver = true;
            // The list is copied to an array, so changing answers after this call does not affect
            // the popup.
            confirmPop.Init(answers.ToArray(), title, body, confirmPop.DestroyThis);
            popUp(confirmPop);
        }
        
        /// <summary>
        /// Overrides the base body text. It is translated on every read, so a language change takes
        /// effect the next time a popup is built.
        /// </summary>
        protected override string UpdateBody { get { return LocalizationComponent.TranslateText("Update.UpdateRemote"); } }

        /// <summary>
        /// Overrides the base class's application name with this fixed value.
        /// </summary>
        protected override string Application
        {
            get { return "RenvetecMusicControl"; }
        }
    }
}
