/*
 * Implements the music-browsing operations by handing each one to a RenvetecHttpClient coroutine.
 * Each coroutine runs through the base class's StartCoroutine and is yielded on, so the caller's
 * coroutine waits until the request finishes. Most methods pass the client's result straight to
 * onCompleted from inside the client's callback, and skip that call when onCompleted is null. The
 * two playlist-edit methods instead keep the result in a local variable and call onCompleted after
 * the inner coroutine ends. GetPlaylistContent also records the requested name on the shared
 * RenvetecMusicViewComponent instance.
 */
using System;
using System.Collections;
using Assets.Scripts.Business;
using Assets.Scripts.Business.MusicExplorerItemModels;
using Assets.Scripts.Business.Results;
using Assets.Scripts.Components;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Helpers.BrowsingHelpers
{
    public class RemoteMusicBrowsingHelper : AbstractMusicBrowsingHelper
    {
        /// <summary>
        /// Because the inner coroutine is yielded on, onCompleted runs before this coroutine
        /// resumes. If the client never calls back, onCompleted is never called.
        /// </summary>
        public override IEnumerator GetHomeContent(Action<HomeContentResult> onCompleted)
        {
            yield return StartCoroutine(RenvetecHttpClient.GetHomeContent(result =>
            {
                if (onCompleted != null)
                    onCompleted(result);
            }));
        }

        public override IEnumerator GetLocalDrivesContent(Action<LocalDrivesContentResult> onCompleted)
        {
            yield return StartCoroutine(RenvetecHttpClient.GetLocalDrivesContent(result =>
            {
                if (onCompleted != null)
                    onCompleted(result);
            }));
        }

        public override IEnumerator GetNetworkDevices(Action<NetworkDevicesContentResult> onCompleted)
        {
            yield return StartCoroutine(RenvetecHttpClient.GetNetworkDevicesContent(result =>
            {
                if (onCompleted != null)
                    onCompleted(result);
            }));
        }


        /// <summary>
        /// The ModelsContainer is passed through unchanged; this method does not inspect it.
        /// </summary>
        public override IEnumerator GetLocalFolderContent(ModelsContainer modelsContainer,
            Action<LocalFolderContentResult> onCompleted)
        {
            yield return StartCoroutine(RenvetecHttpClient.GetLocalFolderContent(modelsContainer, result =>
            {
                if (onCompleted != null)
                    onCompleted(result);
            }));
        }

        public override IEnumerator GetShortcutContent(ModelsContainer modelsContainer,
            Action<ShortcutContentResult> onCompleted)
        {
            yield return StartCoroutine(RenvetecHttpClient.GetShortcutContent(modelsContainer, result =>
            {
                if (onCompleted != null)
                    onCompleted(result);
            }));
        }

        public override IEnumerator GetRenvetecShareDevices(Action<RenvetecSharesContentResult> onCompleted)
        {
            yield return StartCoroutine(RenvetecHttpClient.GetRenvetecSharesContent(result =>
            {
                if (onCompleted != null)
                    onCompleted(result);
            }));
        }

        /// <summary>
        /// Forwards to the client's GetNetworkDeviceContent and reports a
        /// NetworkDeviceContentResult, the same as the per-device listing.
        /// </summary>
        public override IEnumerator GetShareFoldersWithCredentials(ModelsContainer modelsContainer,
            Action<NetworkDeviceContentResult> onCompleted)
        {
            yield return StartCoroutine(RenvetecHttpClient.GetNetworkDeviceContent(modelsContainer, result =>
            {
                if (onCompleted != null)
                    onCompleted(result);
            }));
        }

        public override IEnumerator GetNetworkFolder(ModelsContainer modelsContainer,
            Action<NetworkFolderContentResult> onCompleted)
        {
            yield return
                StartCoroutine(RenvetecHttpClient.GetNetworkFolderContent(modelsContainer, result =>
                {
                    if (onCompleted != null)
                        onCompleted(result);
                }));
        }

        public override IEnumerator GetPlaylistContent(string name,
            Action<PlaylistContentResult> onCompleted)
        {
            yield return
                StartCoroutine(RenvetecHttpClient.GetPlaylistContent(name, result =>
                {
                    // The name is stored before onCompleted runs, so a handler that reads
                    // PlaylistUsedName sees the playlist just requested. It is set whenever the
                    // client calls back, whatever the result holds.
                    RenvetecMusicViewComponent.Instance.PlaylistUsedName = name;
                    if (onCompleted != null)
                        onCompleted(result);
                }));
        }

        public override IEnumerator SetLastCredentials(Credential credential,
            Action<SetLastCredentialsResult> onCompleted)
        {
            yield return StartCoroutine(RenvetecHttpClient.SetLastCredentials(credential, result =>
            {
                if (onCompleted != null)
                    onCompleted(result);
            }));
        }

        public override IEnumerator GetRenvetecPlaylists(Action<RenvetecPlaylistsContentResult> onCompleted)
        {
            yield return
                StartCoroutine(RenvetecHttpClient.GetRenvetecPlaylists(result =>
                {
                    if (onCompleted != null)
                        onCompleted(result);
                }));
        }

        /// <summary>
        /// Sends the same request as GetPlaylistContent but leaves PlaylistUsedName unchanged.
        /// </summary>
        public override IEnumerator GetUserPlaylistContent(string name, Action<PlaylistContentResult> onCompleted)
        {
            yield return
                StartCoroutine(RenvetecHttpClient.GetPlaylistContent(name, result =>
                {
                    if (onCompleted != null)
                        onCompleted(result);
                }));
        }

        public override IEnumerator MoveMusicItemFromPlaylist(string playlistName, int index, int destination,
            Action<MovePlaylistMusicItemResult> onCompleted)
        {
            // Filled in by the client's callback. onCompleted runs only after the request
            // coroutine has ended, and it receives this default value if the client never called
            // back.
            var result = default(MovePlaylistMusicItemResult);
            var CurrentSelected =
                RootController.Instance.MenuBar.ContextHolder.GetComponent
                    <Components.ScrollList.ScrollListElementMusicExplorerComponent>();
            yield return StartCoroutine(RenvetecHttpClient.MoveMusicItem(playlistName, index, destination, k =>
            {
                result = k;
            }));
            if (onCompleted != null)
                onCompleted(result);
        }

        /// <summary>
        /// onCompleted defaults to null. In that case the removal still runs and its result is
        /// dropped.
        /// </summary>
        public override IEnumerator RemoveMusicItemFromPlaylist(string playlistName, int index,
            Action<RemovePlaylistMusicItemResult> onCompleted = null)
        {
            var result = default(RemovePlaylistMusicItemResult);
            var CurrentSelected =
                RootController.Instance.MenuBar.ContextHolder.GetComponent
                    <Components.ScrollList.ScrollListElementMusicExplorerComponent>();
            yield return
                StartCoroutine(RenvetecHttpClient.RemoveMusicItemFromPlaylist(playlistName, index, k =>
                {
                    result = k;
                }));
            if (onCompleted != null)
                onCompleted(result);
        }


        /// <summary>
        /// Always returns null and leaves reloadVolumeLabels as the caller passed it.
        /// </summary>
        public override string GetLabelIfAny(string path, ref bool reloadVolumeLabels)
        {
            return null;
        }
    }
}
