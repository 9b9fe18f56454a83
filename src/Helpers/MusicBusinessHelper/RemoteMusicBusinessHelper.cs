/*
 * Sends each music operation to a remote player box. Each coroutine starts a RenvetecHttpClient
 * coroutine, waits on it with yield return, keeps what its callback delivers and passes that to
 * the caller's callback, which may be null and is then skipped. The two picture methods also store
 * the downloaded bytes with their hash in RootController's image bank. The Android volume message
 * updates MusicManager instead of a caller. Most commands seed their result with a default
 * instance, while operations with no remote counterpart return -1, do nothing or show an info
 * message.
 */
using Assets.Scripts.Business;
using Assets.Scripts.Business.Enum;
using Assets.Scripts.Business.MusicExplorerItemModels;
using Assets.Scripts.Business.Results;
using Assets.Scripts.Components;
using Assets.Scripts.Controllers;
using System;
using System.Collections;
using System.IO;

namespace Assets.Scripts.Helpers.MusicBusinessHelper
{
    /// <summary>
    /// The class has no fields, so all request state lives in the locals of each coroutine and
    /// separate calls share no data.
    /// </summary>
    class RemoteMusicBusinessHelper : AbstractMusicBusinessHelper
    {
        #region Constructors and dispose

        public RemoteMusicBusinessHelper() : base()
        {
        }
        #endregion

        #region Public

        #region API music methods

        /// <summary>
        /// The client's result object is forwarded as received. A caller that yields on this
        /// enumerator resumes only after the client's coroutine has ended.
        /// </summary>
        public override IEnumerator GetMetadata(string path, Action<MetadataResult> onCompleted)
        {
            yield return StartCoroutine(RenvetecHttpClient.GetMetadata(path, delegate (MetadataResult GetMetadaFinished) {
                if (onCompleted != null)
                    onCompleted(GetMetadaFinished);
            }));  // end of  callBack
        }

        /// <summary>
        /// The picture is cached in the image bank under the track path, together with the hash the
        /// box sends in the "renvetec-picture-hash" response header. The hash stays null when no
        /// headers came back.
        /// </summary>
        public override IEnumerator GetPictureFromMedata(string path, Action<byte[], string> onCompleted)
        {
            // Filled by the two client callbacks below, one for the bytes and one for the response
            // headers; each stays null if the client does not call it.
            byte[] data = null;
            System.Net.WebHeaderCollection responseHeader = null;

            yield return StartCoroutine(RenvetecHttpClient.GetMetadataPicture(path, delegate (byte[] d) {
                data = d;
            }, delegate (System.Net.WebHeaderCollection h) {
                responseHeader = h;
            }));  // end of callBack

            string hash = null;
            if (responseHeader != null)
                hash = responseHeader["renvetec-picture-hash"];

            // Stores only when the bank has nothing under this path, so a cached picture and its
            // hash are never replaced. The caller still gets the bytes and hash just downloaded.
            if (RootController.Instance.ImageBank.GetImageFromPath(path) == null)
            {
                RootController.Instance.ImageBank.Add(data, path, hash);
            }

            if (onCompleted != null)
                onCompleted(data, hash);
        }

        /// <summary>
        /// Same flow as GetPictureFromMedata, but it fetches the default folder picture and reads
        /// the same hash header.
        /// </summary>
        public override IEnumerator GetDefaultFolderImage(string path, Action<byte[], string> onCompleted)
        {
            byte[] data = null;
            System.Net.WebHeaderCollection responseHeader = null;

			yield return StartCoroutine(Business.RenvetecHttpClient.GetDefaultFolderPicture(path, delegate (byte[] d) {
                data = d;
            }, delegate (System.Net.WebHeaderCollection h) {
                responseHeader = h;
            }));  // end of callBack

            string hash = null;
			if (responseHeader != null)
				hash = responseHeader["renvetec-picture-hash"];

            // The picture is keyed by the parent directory of path, so all tracks of one folder
            // share a single bank entry and only the first download for that folder is stored.
            var directory = System.IO.Path.GetDirectoryName(path);
            if (RootController.Instance.ImageBank.GetImageFromPath(directory) == null)
            {
				RootController.Instance.ImageBank.Add(data, directory, hash);
			}

            if (onCompleted != null)
                onCompleted(data, hash);
        }

        /// <summary>
        /// Pass-through like GetMetadata: the client's result goes to onCompleted unchanged.
        /// </summary>
        public override IEnumerator GetTechnicalInformation(string path, Action<TechnicalInformationResult> onCompleted)
        {
            yield return StartCoroutine(RenvetecHttpClient.GetTechnicalInfo(path, delegate (TechnicalInformationResult GetTechnicalInformationFinished) {
                if (onCompleted != null)
                    onCompleted(GetTechnicalInformationFinished);
            }));  // end of  callBack
        }


        #endregion

        #region Playlist

        /// <summary>
        /// systemOnly is forwarded unchanged as the client's last argument.
        /// </summary>
        public override IEnumerator GetStoredPlaylists(Action<StoredPlaylistsResult> onCompleted, bool systemOnly = false)
        {
            yield return StartCoroutine(RenvetecHttpClient.GetStoredPlaylists(delegate (StoredPlaylistsResult GetStoredPlaylistsFinished) {
                if (onCompleted != null)
                    onCompleted(GetStoredPlaylistsFinished);
            }, systemOnly));  // end of  callBack
        }

        public override IEnumerator SavePlaylist(Playlist playlist, Action<SavePlaylistResult> onCompleted)
        {
            yield return StartCoroutine(RenvetecHttpClient.SavePlaylist(playlist, delegate (SavePlaylistResult SavePlaylistFinished) {
                if (onCompleted != null)
                    onCompleted(SavePlaylistFinished);
            }));  // end of callBack
        }

        public override IEnumerator DeletePlaylist(string name, Action<DeletePlaylistResult> onCompleted)
        {
            yield return StartCoroutine(RenvetecHttpClient.DeletePlaylist(name, delegate (DeletePlaylistResult DeletePlaylistFinished) {
                if (onCompleted != null)
                    onCompleted(DeletePlaylistFinished);
            }));
        }

        /// <summary>
        /// Both names go to the client unchanged, and success or failure comes back only through
        /// the RenamePlaylistResult.
        /// </summary>
        public override IEnumerator RenamePlaylist(string oldName, string newName, Action<RenamePlaylistResult> onCompleted)
        {
            yield return StartCoroutine(RenvetecHttpClient.RenamePlaylist(oldName, newName, delegate (RenamePlaylistResult result) {
                if (onCompleted != null)
                    onCompleted(result);
            }));
        }

        #endregion

        #region Remote Music Player

        public override IEnumerator PlayPause(Action<PlayPauseResult> onResult)
        {
            // Only play/pause listens for a timeout: the client's second callback sets timeOut.
            PlayPauseResult result = null;
            var timeOut = false;

            yield return StartCoroutine(RenvetecHttpClient.RemotePlayPause(delegate (PlayPauseResult r)
            {
                result = r;
            }, delegate ()
            {
                timeOut = true;
            }));
            // On timeout, or when no result arrived, the coroutine ends without calling onResult,
            // so the caller hears nothing. The other commands here call their callback either way.
            if (result == null || timeOut) yield break;

            if (onResult != null)
                onResult(result);
        }

        public override IEnumerator SetPosition(int currentTimePosition, Action<SetPositionResult> onResult)
        {
            // Starts null, unlike SetVolume and the commands further down, so onResult receives
            // null if the client never calls back.
            SetPositionResult result = null;

            yield return StartCoroutine(RenvetecHttpClient.RemoteSetPosition(currentTimePosition, delegate (SetPositionResult r)
            {
                result = r;
            }));

            if (onResult != null)
                onResult(result);
        }


        public override IEnumerator SetVolume(int volume, Action<SetVolumeResult> onResult)
        {
            // A default instance, so the caller still gets a SetVolumeResult when the client does
            // not call back.
            SetVolumeResult result = new SetVolumeResult();
            yield return StartCoroutine(RenvetecHttpClient.RemoteSetVolume(volume, delegate (SetVolumeResult r) { result = r; }));
            if (onResult != null)
                onResult(result);
        }


        /// <summary>
        /// The whole MusicTrack is handed to the client's load request, and the reply replaces the
        /// default result.
        /// </summary>
        public override IEnumerator LaunchSingleMusic(Business.MusicTrack musicTrack, Action<LoadMusicResult> onResult)
        {
            LoadMusicResult result = new LoadMusicResult();
            yield return StartCoroutine(RenvetecHttpClient.RemoteLoadMusic(musicTrack, delegate (LoadMusicResult r) { result = r; }));
            if (onResult != null)
                onResult(result);
        }


        /// <summary>
        /// The message is ignored, and the user sees an info notice for 3 seconds.
        /// </summary>
        public override void MusicPlayerStateChangeFromAndroid(string message)
        {
            RootController.Instance.DisplayMessage("Feature is not available yet.", 3f, StatusMessageType.Info);
        }


        /// <summary>
        /// Only a successful reply is pushed to the music manager. A failed request (no reply) or
        /// an error code leaves the volume as it was.
        /// </summary>
        public override IEnumerator VolumeChangeFromAndroid(string message)
        {
            Business.Results.AdjustVolumeResult result = null;
            // The Android message is passed unchanged to the client's AdjustVolume request.
            yield return StartCoroutine(RenvetecHttpClient.AdjustVolume(message, delegate (Business.Results.AdjustVolumeResult r)
            {
                result = r;
            }));
            if (result != null && result.ErrorCode == API.ErrorCode.None)
                MusicManager.Instance.OnVolumeChanged(result.CurrentVolume);
        }

        /// <summary>
        /// Reads result.ErrorCode without a null check, so it needs a non-null result. It calls
        /// ChangeVolume, where VolumeChangeFromAndroid calls OnVolumeChanged.
        /// </summary>
        void VolumeChangedOnPlayer(Business.Results.AdjustVolumeResult result)
        {
            if (result.ErrorCode == API.ErrorCode.None)
                MusicManager.Instance.ChangeVolume(result.CurrentVolume);
        }
        public override IEnumerator GetVolume(Action<GetVolumeResult> onResult)
        {
            // A default instance is kept when the client never replies.
            GetVolumeResult result = new GetVolumeResult();

            yield return StartCoroutine(RenvetecHttpClient.RemoteGetVolume(delegate (GetVolumeResult r) { result = r; }));
            if (onResult != null)
                onResult(result);
        }


        #region SetMusicPlayerCallbacks
        /// <summary>
        /// The message is ignored, and the same 3-second info notice is shown.
        /// </summary>
        public override void TrackPlayedChangeFromUnity(string message)
        {
            RootController.Instance.DisplayMessage("Feature is not available yet.", 3f, StatusMessageType.Info);
        }
        #endregion SetMusicPlayerCallbacks

        #endregion

        #region NOT IMPLEMENTED API METHODS
        /// <summary>
        /// Always -1, because this helper holds no duration or position for the remote track.
        /// </summary>
        public override int GetDuration()
        {
            return -1;
        }
        public override int GetPosition()
        {
            return -1;
        }
        /// <summary>
        /// These overrides only return: state broadcast, history, favourite status and time
        /// position are not handled here.
        /// </summary>
        public override void UpdatePlayerStateBroadcast()
        {
            return;
        }
        public override void SendState()
        {
            return;
        }

        public override void UpdateMusicCandidateForHistoricalStorage()
        {
            return;
        }
        public override void GetFavoriteStatus()
        {
            return;
        }

        public override void UpdateCurrentMusicTimePosition()
        {
            return;
        }

        #endregion
        #endregion

        #region Commands

        /// <summary>
        /// The favourite mode and the track go to the client together. If no reply replaces the
        /// default result, the caller gets that default.
        /// </summary>
        public override IEnumerator SwitchFavMode(MusicTrackFavoriteStateEnum newFavMode, Business.MusicTrack musicTrack, Action<SwitchFavoriteResult> onCompleted)
        {
            var result = new SwitchFavoriteResult();
            yield return StartCoroutine(RenvetecHttpClient.RemoteSwitchFavorite(newFavMode, musicTrack, delegate (SwitchFavoriteResult r)
            {
                result = r;
            }));
            if (onCompleted != null)
                onCompleted(result);
        }

        /// <summary>
        /// The random, loop and chained switches follow the same pattern, each forwarding one bool.
        /// </summary>
        public override IEnumerator SwitchRandomMode(bool random, Action<SwitchRandomResult> onCompleted)
        {
            var result = new SwitchRandomResult();
            yield return StartCoroutine(RenvetecHttpClient.RemoteSwitchRandom(random, delegate (SwitchRandomResult r)
            {
                result = r;
            }));
            if (onCompleted != null)
                onCompleted(result);
        }

        public override IEnumerator SwitchLoopMode(bool newLoopMode, Action<SwitchLoopResult> onCompleted)
        {
            var result = new SwitchLoopResult();
            yield return StartCoroutine(RenvetecHttpClient.RemoteSwitchLoopMode(newLoopMode, delegate (SwitchLoopResult r){ result = r; }));
            if (onCompleted != null)
                onCompleted(result);
        }

        public override IEnumerator SwitchChainedMode(bool newChainedMode, Action<SwitchChainedResult> onCompleted)
        {
            var result = new SwitchChainedResult();
            yield return StartCoroutine(RenvetecHttpClient.RemoteSwitchChainedMode(newChainedMode, delegate (SwitchChainedResult r) { result = r; }));
            if (onCompleted != null)
                onCompleted(result);
        }

        /// <summary>
        /// Next and previous take no arguments, so only the reply fills the result.
        /// </summary>
        public override IEnumerator SetNextTrack(Action<NextTrackResult> onCompleted)
        {
            var result = new NextTrackResult();
            yield return StartCoroutine(RenvetecHttpClient.RemoteNextTrack(delegate (NextTrackResult r) { result = r; }));
            if (onCompleted != null)
                onCompleted(result);
        }

        public override IEnumerator SetPreviousTrack(Action<PreviousTrackResult> onCompleted)
        {
            var result = new PreviousTrackResult();
            yield return StartCoroutine(RenvetecHttpClient.RemotePreviousTrack(delegate (PreviousTrackResult r) { result = r; }));
            if (onCompleted != null)
                onCompleted(result);
        }

        /// <summary>
        /// There are three ways to load a playlist on the box: by playlist name plus the file to
        /// start from, from one track path, or from a folder path. All three deliver a
        /// LoadPlaylistResult.
        /// </summary>
        public override IEnumerator LoadPlaylist(string playlistName, string musicFilename, Action<LoadPlaylistResult> onCompleted)
        {
            var result = new LoadPlaylistResult();
            yield return StartCoroutine(RenvetecHttpClient.RemoteLoadPlaylistFromPlaylistAndMusic(playlistName, musicFilename, delegate (LoadPlaylistResult r) { result = r; }));
            if (onCompleted != null)
                onCompleted(result);
        }

        public override IEnumerator LoadPlaylistFromTrack(string filePath, Action<LoadPlaylistResult> onCompleted)
        {
            var result = new LoadPlaylistResult();
            yield return StartCoroutine(RenvetecHttpClient.RemoteLoadPlaylistFromTrack(filePath, delegate (LoadPlaylistResult r) { result = r; }));
            if (onCompleted != null)
                onCompleted(result);
        }

        public override IEnumerator LoadPlaylistFromFolder(string folderPath, Action<LoadPlaylistResult> onCompleted)
        {
            var result = new LoadPlaylistResult();
            yield return StartCoroutine(RenvetecHttpClient.RemoteLoadPlaylistFromFolder(folderPath, delegate (LoadPlaylistResult r) { result = r; }));
            if (onCompleted != null)
                onCompleted(result);
        }

        /// <summary>
        /// No stop request is sent to the box.
        /// </summary>
        public override void StopMusic()
        {
            return;
        }

        #endregion

        #region Shortcuts
        /// <summary>
        /// The name and the models container are forwarded together, and the reply replaces the
        /// default result.
        /// </summary>
        public override IEnumerator AddToShortcuts(string name, ModelsContainer modelsContainer, Action<AddToShortcutsResult> onCompleted)
        {
            var result = new AddToShortcutsResult();
            yield return StartCoroutine(RenvetecHttpClient.AddToShortcuts(name, modelsContainer, delegate (AddToShortcutsResult r)
            {
                result = r;
            }));
            if (onCompleted != null)
                onCompleted(result);
        }

        /// <summary>
        /// Removes one shortcut by its Guid; RemoveAllShortcuts below takes no key.
        /// </summary>
        public override IEnumerator RemoveFromShortcuts(System.Guid shortcutId, Action<RemoveFromShortcutsResult> onCompleted)
        {
            var result = new RemoveFromShortcutsResult();
            yield return StartCoroutine(RenvetecHttpClient.RemoveFromShortcuts(shortcutId, delegate (RemoveFromShortcutsResult r)
            {
                result = r;
            }));
            if (onCompleted != null)
                onCompleted(result);
        }

        public override IEnumerator RemoveAllShortcuts(Action<RemoveAllShortcutsResult> onCompleted)
        {
            var result = new RemoveAllShortcutsResult();
            yield return StartCoroutine(RenvetecHttpClient.RemoveAllShortcuts(delegate (RemoveAllShortcutsResult r)
            {
                result = r;
            }));
            if (onCompleted != null)
                onCompleted(result);
        }
        #endregion

    }
}
