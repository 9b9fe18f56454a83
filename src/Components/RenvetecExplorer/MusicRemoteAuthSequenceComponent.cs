/*
 * Finds media players on the local network, connects to one, and then hands control to the music
 * controller. SearchPlayersCoroutine runs two broadcast analysers for three seconds and merges
 * their replies by IP. It then either picks the single player found or shows a chooser popup, and
 * CheckConnection follows. CheckConnectionCoroutine asks whether the player is alive, and
 * SearchUpdateAndConnectToPlayer reconciles the remote and player versions through an update
 * helper before validating a token. Every failed step calls SearchPlayers(true), so the user gets
 * the player list again. Success destroys this component's GameObject.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Collections;
using System;
using Assets.Scripts.Helpers.BrowsingHelpers;
using Assets.Scripts.Business.NetworkAnalyses;
using Assets.Scripts.Components.Elements;
using Assets.Scripts.Business.Results;
using Assets.Scripts.Business;
using Assets.Scripts.Helpers.UpdateHelpers;
using System.Linq;
using Assets.Scripts.Components.NavigationHelpers;
using Assets.Scripts.Components.Popups;
using UnityEngine.UI;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Popups;
using Assets.Scripts.Helpers;
using Renvetec.Api.Common;

namespace Assets.Scripts.Components.RenvetecExplorer
{
    public class MusicRemoteAuthSequenceComponent : MonoBehaviour {

        /// <summary>
        /// Used without null checks by every coroutine here, so it must be assigned before Start
        /// runs.
        /// </summary>
        public StatusManager StatusManager;
        /// <summary>
        /// When true, cancelling the player list popup destroys this GameObject. When false, the
        /// popup is shown with its second argument set to false instead.
        /// </summary>
        public bool DestroyOnCancel;

        /// <summary>
        /// Discovery starts as soon as the component starts, with forceDisplay false, so a lone
        /// player is connected without asking.
        /// </summary>
        void Start()
        {
            SearchPlayers();
        }

        /// <summary>
        /// A true forceDisplay skips the single-player shortcut and always shows the chooser. The
        /// failure paths pass true so the user is not sent back to the same player automatically.
        /// </summary>
        private void SearchPlayers(bool forceDisplay = false)
        {
            StartCoroutine(SearchPlayersCoroutine(forceDisplay));
        }

        private IEnumerator SearchPlayersCoroutine(bool forceDisplay = false)
        {
            StatusManager.Show(LocalizationComponent.TranslateText("Status.SearchingPlayers"));

            ZmcNetworkAnalyse networkAnalyse = new ZmcNetworkAnalyse();
            UPnPNetworkAnalyse upnpNetworkAnalyse = new UPnPNetworkAnalyse();

            List<Player4KInfoResult> renvetecDevices = new List<Player4KInfoResult>();

            bool searchRunning;
            try
            {
                searchRunning = true;

                if (networkAnalyse != null)
                {
                    networkAnalyse.Close();
                }
                networkAnalyse = new ZmcNetworkAnalyse();
                networkAnalyse.StartBroadcast();

                if (upnpNetworkAnalyse != null)
                {
                    upnpNetworkAnalyse.Close();
                }
                upnpNetworkAnalyse = new UPnPNetworkAnalyse();
                upnpNetworkAnalyse.StartBroadcast();

            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }

            // Both analysers collect replies during this fixed three-second window only; a player
            // answering later is missed until the user refreshes.
            yield return new WaitForSeconds(3);
            
            try
            {
                // Merges the two result lists keyed by Ip. Zmc results are added first, so when
                // both analysers report the same Ip, only the Zmc entry is kept.
                renvetecDevices = new List<Player4KInfoResult>();
                if (networkAnalyse != null)
                {
                    foreach (Player4KInfoResult device in networkAnalyse.PlayerDiscovered)
                    {
                        if (!renvetecDevices.Any(d => d.Ip == device.Ip))
                        {
                            renvetecDevices.Add(device);
                        }
                    }
                }

                if (upnpNetworkAnalyse != null)
                {
                    foreach (Player4KInfoResult device in upnpNetworkAnalyse.PlayerDiscovered)
                    {
                        if (!renvetecDevices.Any(d => d.Ip == device.Ip))
                        {
                            renvetecDevices.Add(device);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
            finally
            {
                searchRunning = false;
            }

            // Example: one device found with forceDisplay false selects it, shows its Name and
            // CleanIp in the status, and checks the connection. Two devices, or one device with
            // forceDisplay true, go to the chooser instead.
            if(renvetecDevices.Count == 1 && forceDisplay == false)
            {
                RenvetecHttpClient.SelectPlayer(renvetecDevices[0]);
                StatusManager.Show(string.Format(LocalizationComponent.TranslateText("AuthView.ConnectToServer"), renvetecDevices[0].Name, renvetecDevices[0].CleanIp));
                CheckConnection();
            }
            else
            {
                // Reached with zero devices, several devices, or a forced display; the status line
                // is cleared before a popup replaces it.
                StatusManager.Clear();
                if (renvetecDevices.Any())
                {
                    var listPlayerPopup = new ActionPopup()
                    {
                        ActionElements = new List<UiElement>()
                    };
                    // The refresh entry is added first so it sits ahead of the player entries. It
                    // closes this popup before searching again, so the next search's popup does
                    // not stack on it.
                    var refresh = new UiElement()
                    {
                        Caption = "Connect.RefreshServers",
                        Type = UiElementTypes.Button,
                        OnClickAction = () =>
                        {
                            listPlayerPopup.Close();
                            SearchPlayers();
                        }
                    };
                    listPlayerPopup.ActionElements.Add(refresh);

                    var dict = new Dictionary<string, Player4KInfoResult>();
                    for (int i = 0; i < renvetecDevices.Count; i++)
                    {
                        var player = renvetecDevices[i];
                        // Player.Ip is formatted through IPAddress for display. Because the list
                        // was already deduplicated by Ip, the keys built from name plus address
                        // cannot collide in Dictionary.Add.
                        var ip = new IPAddress(player.Ip).ToString();
                        dict.Add(player.Name + " - " + ip, player);
                    }

                    listPlayerPopup.Fill(dict, "Connect.ChooseServer");
                    listPlayerPopup.SetSelectedKey();
                    // Popup only becomes non-null some frames after Show, so the coroutine waits
                    // for it before attaching the cancel listener that destroys this GameObject.
                    if (DestroyOnCancel)
                    {
                        listPlayerPopup.Show(null, true);
                        yield return new WaitUntil(() => listPlayerPopup.Popup != null);
                        listPlayerPopup.Popup.GetComponent<ViewComponent>().OnCancel.AddListener(() =>
                        {
                            Destroy(gameObject);
                        });
                    }
                    else
                    {
                        listPlayerPopup.Show(null, false);
                    }

                    // Any non-null choice selects that player and starts CheckConnection. It also
                    // destroys any existing music view and helpers so they are rebuilt for the new
                    // player; the single-player shortcut above does not do this.
                    listPlayerPopup.SelectedValueChanged += value =>
                    {
                        if (value != null)
                        {
                            RenvetecHttpClient.SelectPlayer(listPlayerPopup.SelectedValue as Player4KInfoResult);
                            var ip = new IPAddress((listPlayerPopup.SelectedValue as Player4KInfoResult).Ip).ToString();
                            StatusManager.Show(string.Format(LocalizationComponent.TranslateText("AuthView.ConnectToServer"), string.Empty, ip));
                            CheckConnection();
                            DestroyRenvetecMusicIfAny();
                        }
                    };
                }
                else
                {
                    // No player found: the question popup is loaded from an asset bundle, and its
                    // instance is delivered through the callback.
                    SimpleFlexibleQuestionPopupComponent confirmPop = null;

                    yield return StartCoroutine(Prefabs.Instance.InstanciateAssetBundleView<SimpleFlexibleQuestionPopupComponent>("ContextualViews/prefabs/popupwindows/SimpleFlexibleQuestionPopup", RootController.Instance.CurrentApplication.Canvas, result =>
                    {
                        confirmPop = result;
                    }));
                    if (confirmPop == null)
                    {
                        yield break; // impossible to have retry button, no need to wait for a Player
                    }

                    // The first answer keeps the popup open and opens an external page. The second
                    // answer is preselected, closes the popup and restarts discovery with
                    // forceDisplay false.
                    confirmPop.Init(
                        new SimpleFlexibleAnswerModel[] {
                            new SimpleFlexibleAnswerModel() { AnswerValue = "Connect.SeeMore", DestroyOnSelect = false, OnSelected = () => { Application.OpenURL("http://www.player-maker.example"); } },
                            new SimpleFlexibleAnswerModel() { AnswerValue = "Connect.RefreshServers", DefaultSelected = true, DestroyOnSelect = true, OnSelected = () => { SearchPlayers(); } }
                        },
                        "Messages.NoRenvetecPlayerFoundTitle",
                        "Messages.NoRenvetecPlayerFoundMessage");
                }
            }
        }

        /// <summary>
        /// Destroys the GameObjects of the music view and the two helper singletons, each only when
        /// its Instance is set.
        /// </summary>
        private void DestroyRenvetecMusicIfAny()
        {
            if (RenvetecMusicViewComponent.Instance != null)
            {
                Destroy(RenvetecMusicViewComponent.Instance.gameObject);
            }

            if (AbstractMusicBrowsingHelper.Instance != null)
            {
                Destroy(AbstractMusicBrowsingHelper.Instance.gameObject);
            }

            if(Helpers.MusicBusinessHelper.AbstractMusicBusinessHelper.Instance != null)
            {
                Destroy(Helpers.MusicBusinessHelper.AbstractMusicBusinessHelper.Instance.gameObject);
            }
        }

        /// <summary>
        /// Public so the licence retry answer below can restart the check; the work runs as a
        /// coroutine on this component.
        /// </summary>
        public void CheckConnection()
        {
            StartCoroutine(CheckConnectionCoroutine());
        }

        /// <summary>
        /// VersionChannel is reset to None before the check, so a player that does not answer
        /// leaves no channel from a previous player. Only a reply with ErrorCode None counts as
        /// alive and supplies the server version, the required remote version and the channel.
        /// </summary>
        public IEnumerator CheckConnectionCoroutine()
        {
            var isAlive = false;
            var playerVersion = string.Empty;
            var remoteVersion = string.Empty;

            RenvetecBusiness.Instance.Configuration.VersionChannel = VersionChannel.None;
            yield return StartCoroutine(RenvetecHttpClient.LaunchRenvetecMusic());
            
            yield return StartCoroutine(RenvetecHttpClient.IsMusicAlive((isMusicAliveCompleted) =>
            {
                if (isMusicAliveCompleted.ErrorCode == API.ErrorCode.None)
                {
                    playerVersion = isMusicAliveCompleted.ServerVersion;
                    remoteVersion = isMusicAliveCompleted.UnityVersionRequired;
                    RenvetecBusiness.Instance.Configuration.VersionChannel = isMusicAliveCompleted.VersionChannel;
                    isAlive = true;
                }
            }));

            // A dead player sends the user back to the forced list. A live one continues in a
            // separate coroutine, so this one ends here.
            if (!isAlive)
            {
                SearchPlayers(true);
            }
            else
            {
                StartCoroutine(SearchUpdateAndConnectToPlayer(playerVersion, remoteVersion));
            }
        }

        /// <summary>
        /// Decides whether the remote, the player or neither needs updating, runs that update, then
        /// validates the token. Any unfinished step falls through to SearchPlayers(true).
        /// </summary>
        private IEnumerator SearchUpdateAndConnectToPlayer(string playerVersion, string remoteVersion)
        {
            StatusManager.Show(LocalizationComponent.TranslateText("Status.SearchUpdate"));

            var downloadFinish = false;
            // Stays null if UpdateInProgress never reports. In that case the switch is skipped,
            // downloadFinish stays false, and the user is sent back to the list.
            bool? downloadInProgress = null;

            AbstractUpdateHelper updateHelper = UpdateHelperFactory.Create();
            yield return StartCoroutine(updateHelper.UpdateInProgress(RootController.Instance.CurrentApplication.Canvas, k => downloadInProgress = k));

            if (downloadInProgress != null){
                // While an update is already downloading, versions are not compared and the player
                // is treated as needing an update. That way the code below follows the running
                // update instead of starting another.
                Compatibility compatibility = downloadInProgress == false
                    ? NetworkAnalyse.IsCompatible(playerVersion, remoteVersion)
                    : Compatibility.UpdatePlayerNeeded;

                switch (compatibility)
                {
                    case Compatibility.Ok:
                        downloadFinish = true;
                        break;
                    case Compatibility.UpdateRemoteNeeded:
                        yield return StartCoroutine(updateHelper.UpdateRemote(Business.DeviceVersion.Version, RootController.Instance.CurrentApplication.Canvas, RenvetecBusiness.Instance.Configuration.VersionChannel, (k) => downloadFinish = k));
                        break;
                    case Compatibility.UpdatePlayerNeeded:
                        // With no update running, the player platform is fetched and the user is
                        // asked to confirm the update. With one already running, updateLaunch is
                        // set directly and only the progress is followed.
                        var updateLaunch = false;
                        if (downloadInProgress == false)
                        {
                            var playerPlatform = string.Empty;
                            yield return StartCoroutine(RenvetecHttpClient.GetPlayerPlatform((k) =>
                            {
                                playerPlatform = k.PlayerPlatform;
                            }));
                            // playerPlatform starts empty, so both an empty reply and a callback
                            // that never runs count as a failed connection.
                            if (playerPlatform.Equals(string.Empty))
                            {
                                RootController.Instance.DisplayMessage("Messages.ConnectionFailWithPlayer", 3F, StatusMessageType.Error);
                                SearchPlayers(true);
                                yield break;
                            }
                            yield return StartCoroutine(updateHelper.AskUpdatePlayer(RootController.Instance.CurrentApplication.Canvas, playerVersion, RenvetecBusiness.Instance.Configuration.VersionChannel, playerPlatform, (k) => updateLaunch = k));
                        }
                        else
                        {
                            updateLaunch = true;
                        }
                        if (updateLaunch)
                        {
                            StatusManager.Show(LocalizationComponent.TranslateText("Status.UpdateInProgress"));
                            yield return StartCoroutine(updateHelper.FollowUpdateProgression(RootController.Instance.CurrentApplication.Canvas, (k) => downloadFinish = k));
                        }
                        break;

                    // Unreachable or unknown compatibility shows an error for three seconds and
                    // returns to the forced list.
                    case Compatibility.NotReachable:
                    default:
                        RootController.Instance.DisplayMessage("Messages.ConnectionFailWithPlayer", 3F, StatusMessageType.Error);
                        SearchPlayers(true);
                        yield break;
                }
            }

            // Covers a declined update, a failed download and the skipped switch; only Ok or a
            // finished update continue.
            if (!downloadFinish)
            {
                SearchPlayers(true);
                yield break;
            }

            // The licence flag is reset to false before CheckToken, so only a non-null result with
            // ErrorCode None marks it valid.
            RenvetecBusiness.Instance.HasFinishedInitialisation = true;
            RenvetecBusiness.Instance.IsLicenceValid = false;
            CheckTokenResult checkTokenResult = null;
            yield return StartCoroutine(RenvetecHttpClient.CheckToken((checkTokenComplete) => checkTokenResult = checkTokenComplete));
            if(checkTokenResult != null && checkTokenResult.ErrorCode == API.ErrorCode.None)
            {
                RenvetecBusiness.Instance.IsLicenceValid = true;
            }

            // An invalid licence offers two answers: retrying the whole connection check, or going
            // back to the forced player list.
            if (!RenvetecBusiness.Instance.IsLicenceValid)
            {
                StatusManager.Show(LocalizationComponent.TranslateText("Status.FailedConnect"));
                StatusManager.Hide();

                SimpleFlexibleQuestionPopupComponent confirmPop = null;

                yield return StartCoroutine(Prefabs.Instance.InstanciateAssetBundleView<SimpleFlexibleQuestionPopupComponent>("ContextualViews/prefabs/popupwindows/SimpleFlexibleQuestionPopup", RootController.Instance.CurrentApplication.Canvas, result => {
                    confirmPop = result;
                }));
                if (confirmPop == null)
                {
                    yield break;
                }
                
                confirmPop.Init(
                    new SimpleFlexibleAnswerModel[] {
                        new SimpleFlexibleAnswerModel() { AnswerValue = "Button.Retry", DefaultSelected = true, DestroyOnSelect = true, OnSelected = () => { CheckConnection(); } },
                        new SimpleFlexibleAnswerModel() { AnswerValue = "Button.Cancel", DefaultSelected = true, DestroyOnSelect = true, OnSelected = () => { SearchPlayers(true); } }
                    },
                    "Messages.ConfigureRenvetecMusicPlayerTitle",
                    "Messages.ConfigureRenvetecMusicPlayer");
            }
            else
            {
                StatusManager.Clear();
                // These coroutines run on RootController and RenvetecMusicController rather than
                // on this component. Unity stops a component's coroutines when its GameObject is
                // destroyed, which happens on the next line.
                RootController.Instance.StartCoroutine(RootController.Instance.GetRipAudioCodecHelperStatus());
                RenvetecMusicController.Instance.StartCoroutine(RenvetecMusicController.Instance.StartRenvetecMusic());
                Destroy(gameObject);
            }
        }
    }
}
