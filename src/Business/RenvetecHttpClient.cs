/*
 * Wraps the remote music player's HTTP API as static Unity coroutine factories. A caller first
 * stores a player with SelectPlayer. Each request method then reads Api, which builds the base URL
 * from that player's address and port 8991. It hands that URL, a typed request object and a result
 * callback to the inherited Get helper, and returns Get's enumerator for the caller to run as a
 * coroutine. Most methods also pass an action from RestartRenvetecMusic; that action starts
 * LaunchRenvetecMusic, which sends a launch command to the player on port 8080 and waits without
 * blocking the frame.
 */
using System;
using System.Collections;
using System.Net;
using Assets.Scripts.Business.Enum;
using Assets.Scripts.Business.MusicExplorerItemModels;
using Assets.Scripts.Business.Request;
using Assets.Scripts.Business.Requests;
using Assets.Scripts.Business.Result;
using Assets.Scripts.Business.Results;
using Assets.Scripts.Controllers;
using Assets.Scripts.Helpers;
using Renvetec.Api.Common.Results;

namespace Assets.Scripts.Business
{
    /// <summary>
    /// Every member is static, so the selected player and the URL it yields are shared by all
    /// callers of this class.
    /// </summary>
    internal class RenvetecHttpClient : AbstractRenvetecClient
    {
        /// <summary>
        /// Private, so the type is reached only through its static members.
        /// </summary>
        private RenvetecHttpClient()
        {
        }

        /// <summary>
        /// Public and mutable: SelectPlayer writes it, while Api and LaunchRenvetecMusic read it.
        /// Until it is set, every request method throws as soon as it is called, because Api is
        /// read while the method builds its Get arguments.
        /// </summary>
        public static Player4KInfoResult selectedPlayer;

        /// <summary>
        /// Replaces the player for all later calls. Enumerators already returned keep the URL
        /// string built when their method ran, because Api is evaluated before Get is called.
        /// </summary>
        public static void SelectPlayer(Player4KInfoResult player)
        {
            selectedPlayer = player;
        }
        
        

        /// <summary>
        /// Base URL shared by every request method; it is rebuilt from selectedPlayer on each read,
        /// so it always follows the latest SelectPlayer call.
        /// </summary>
        private static string Api
        {
            get
            {
                if (selectedPlayer != null)
                {
                    // string.Format uses the IPAddress's string form as the first argument and the
                    // literal port "8991" as the second, inside the inherited ApiFormat pattern.
                    return string.Format(ApiFormat, new IPAddress(selectedPlayer.Ip), "8991");
                }

                // Reached when no player has been selected. Because the request methods read Api
                // eagerly rather than inside an iterator, the exception surfaces at the call site,
                // not later inside the coroutine.
                throw new Exception("Set a Player before using it !");
            }
        }

        /// <summary>
        /// Sends only the API key and passes no restart action, unlike most request methods below.
        /// </summary>
        public static IEnumerator CheckToken(Action<CheckTokenResult> onCheckToken)
        {
        
            return Get(
                Api,
                new CheckTokenRequest
                {
                    ApiKey = ApiKey
                },
                onCheckToken
            );
        }

        /// <summary>
        /// Passes null in the restart slot and a GetConfiguration with Attempts set to 10. This is
        /// the only method here that supplies a configuration, so every other call relies on Get's
        /// defaults.
        /// </summary>
        public static IEnumerator IsMusicAlive(Action<IsMusicAliveResult> onIsAlive)
        {
            
            return Get(
                Api,
                new IsMusicAliveRequest
                {
                    ApiKey = ApiKey
                },
                onIsAlive,
                null,
                new GetConfiguration
                {
                    Attempts = 10
                }
            );
        }

        /// <summary>
        /// Key-only request with no restart action; the platform details arrive as a
        /// GetPlayerPlatformResult.
        /// </summary>
        public static IEnumerator GetPlayerPlatform(Action<GetPlayerPlatformResult> onGetPlayerPlatform)
        {
            return Get(
                Api,
                new GetPlayerPlatformRequest
                {
                    ApiKey = ApiKey
                },
                onGetPlayerPlatform
            );
        }

        /// <summary>
        /// Coroutine that asks the player's remote-command service on port 8080 to launch the music
        /// app, then ends. It reads selectedPlayer directly instead of going through Api. With no
        /// player selected it therefore fails with a NullReferenceException on its first step, not
        /// with Api's exception.
        /// </summary>
        public static IEnumerator LaunchRenvetecMusic()
        {
            // The app package is passed as the launch query parameter of remoteCmd. The address
            // uses the same IPAddress conversion that Api uses.
            var url = $"http://{new IPAddress(selectedPlayer.Ip)}:8080/remoteCmd?id=0&launch=com.elvenix.renvetecmusic";
            // Written inside the lambda below and read only after WaitThreadOver's enumerator has
            // finished.
            byte[] response = null;

            // The blocking web call is wrapped in a ThreadedMethod so that the coroutine body
            // itself only polls.
            var threadedMethod = new ThreadedMethod(() =>
            {
                var webRequestHelper = new WebRequestHelper();
                
                
                // A new WebRequestHelper is created for each launch. GetData receives null for
                // both middle arguments and 3000 as its last argument.
                response = webRequestHelper.GetData(url, null, null, 3000);
            });
            
            var waitThread = threadedMethod.WaitThreadOver();
            // Stepping WaitThreadOver by hand and yielding null after each step lets Unity resume
            // this coroutine on a later frame. The main thread is not held while the command is in
            // flight.
            while (waitThread.MoveNext())
            {
                yield return null;
            }

            // A null response ends the coroutine early. Otherwise it also ends here, since no
            // statements follow.
            if (response == null)
            {
                yield break;
            }
        }
        
        /// <summary>
        /// Key-only request with no restart action; the statistics arrive as a NasStatsResult.
        /// </summary>
        public static IEnumerator ShowNasStats(Action<NasStatsResult> onResult)
        {
            return Get(
                Api,
                new NasStatsRequest
                {
                    ApiKey = ApiKey
                },
                onResult
            );
        }

        /// <summary>
        /// MetadataRequest carries only the path, with no ApiKey set, and no restart action is
        /// passed.
        /// </summary>
        public static IEnumerator GetMetadata(string path, Action<MetadataResult> onGetMetadata)
        {
            return Get(
                Api,
                new MetadataRequest
                {
                    Path = path
                },
                onGetMetadata
            );
        }

        /// <summary>
        /// Uses Get's byte-array form: the raw picture bytes go to onGetMetadataPicture and the
        /// response headers go to onResponseHeader. The headers callback comes after a null
        /// configuration. The inline restart lambda does the same as RestartRenvetecMusic, and the
        /// request carries no ApiKey.
        /// </summary>
        public static IEnumerator GetMetadataPicture(string path, Action<byte[]> onGetMetadataPicture, Action<WebHeaderCollection> onResponseHeader)
        {
            return Get(
                Api,
                new MetadataPictureRequest
                {
                    Path = path
                },
                onGetMetadataPicture,
                () =>
                {
                    RootController.Instance.StartCoroutine(LaunchRenvetecMusic());
                },
                null,
                onResponseHeader
            );
        }
        
        /// <summary>
        /// Same shape as GetMetadataPicture but builds a DefaultFolderPictureRequest. Like it, it
        /// sends only the path, without an ApiKey.
        /// </summary>
        public static IEnumerator GetDefaultFolderPicture(string path, Action<byte[]> onGetMetadataPicture, Action<WebHeaderCollection> onResponseHeader)
        {
            return Get(
                Api,
                new DefaultFolderPictureRequest
                {
                    Path = path
                },
                onGetMetadataPicture,
                () =>
                {
                    RootController.Instance.StartCoroutine(LaunchRenvetecMusic());
                },
                null,
                onResponseHeader
            );
        }
        

        /// <summary>
        /// index is sent as Target and destination as Destination, both positions within the named
        /// playlist. No range check happens here, and no restart action is passed.
        /// </summary>
        public static IEnumerator MoveMusicItem(string playlistName, int index, int destination, 
            Action<MovePlaylistMusicItemResult> onResult)
        {
            return Get(
                Api,
                new MovePlaylistMusicItemRequest
                {
                    ApiKey = ApiKey,
                    PlaylistName = playlistName,
                    Target = index,
                    Destination = destination
                },
                onResult
            );
        }
        
        /// <summary>
        /// Key-only status query without a restart action.
        /// </summary>
        public static IEnumerator RipAudioCodecHelperStatus(Action<RipAudioCodecHelperStatusResult> onResult)
        {
            return Get(
                Api,
                new RipAudioCodecHelperStatusRequest
                {
                    ApiKey = ApiKey
                },
                onResult
            );
        }
        
        /// <summary>
        /// Sends the codec enum value and the requested enabled flag unchanged, with no restart
        /// action.
        /// </summary>
        public static IEnumerator SetCodecStatus(CodecAudioEnum codecName, bool enabled, Action<SetCodecStatusResult> onResult)
        {
            return Get(
                Api,
                new SetCodecStatusRequest
                {
                    ApiKey = ApiKey,
                    CodecName = codecName,
                    Enabled = enabled
                },
                onResult
            );
        }

        /// <summary>
        /// index is sent as Target, the same field MoveMusicItem uses for the item being moved. No
        /// restart action is passed.
        /// </summary>
        public static IEnumerator RemoveMusicItemFromPlaylist(string playlistName, int index, Action<RemovePlaylistMusicItemResult> onResult)
        {
            return Get(
                Api,
                new RemovePlaylistMusicItemRequest
                {
                    ApiKey = ApiKey,
                    PlaylistName = playlistName,
                    Target = index
                },
                onResult
            );
        }

        /// <summary>
        /// Takes the volume as a string and sends it without an ApiKey. RemoteSetVolume, by
        /// contrast, sends an int together with the key; both pass the restart action.
        /// </summary>
        public static IEnumerator AdjustVolume(string volume, Action<AdjustVolumeResult> onAdjustVolume)
        {
            return Get(
                Api,
                new AdjustVolumeRequest
                {
                    Volume = volume
                },
                onAdjustVolume,
                RestartRenvetecMusic()
            );
        }

        /// <summary>
        /// The int volume is forwarded as is; any range limit is left to the receiving side.
        /// </summary>
        public static IEnumerator RemoteSetVolume(int volume,
            Action<SetVolumeResult> onResult)
        {
            return Get(
                Api,
                new SetVolumeRequest
                {
                    ApiKey = ApiKey,
                    Volume = volume
                },
                onResult,
                RestartRenvetecMusic()
            );
        }

        /// <summary>
        /// Key-only read of the current volume, with the restart action.
        /// </summary>
        public static IEnumerator RemoteGetVolume(Action<GetVolumeResult> onResult)
        {
            return Get(
                Api,
                new GetVolumeRequest
                {
                    ApiKey = ApiKey
                },
                onResult,
                RestartRenvetecMusic()
            );
        }

        /// <summary>
        /// Path-only request like GetMetadata, with no ApiKey and no restart action.
        /// </summary>
        public static IEnumerator GetTechnicalInfo(string path,
            Action<TechnicalInformationResult> onGetTechnicalInfo)
        {
            return Get(
                Api,
                new TechnicalInformationRequest
                {
                    Path = path
                },
                onGetTechnicalInfo
            );
        }

        /// <summary>
        /// Sends the whole MusicTrack object in the request, not only its path.
        /// </summary>
        public static IEnumerator RemoteLoadMusic(MusicTrack musicTrack,
            Action<LoadMusicResult> onResult)
        {
            return Get(
                Api,
                new LoadMusicRequest
                {
                    ApiKey = ApiKey,
                    MusicTrack = musicTrack
                },
                onResult,
                RestartRenvetecMusic()
            );
        }

        /// <summary>
        /// Reads playlist.Name and playlist.Type at call time, so a null playlist throws before any
        /// request exists. The three RemoteLoadPlaylistFrom methods reuse the same
        /// LoadPlaylistRequest type but set different fields.
        /// </summary>
        public static IEnumerator RemoteLoadPlaylist(Playlist playlist, 
            Action<LoadPlaylistResult> onResult)
        {
            return Get(
                Api,
                new LoadPlaylistRequest
                {
                    ApiKey = ApiKey,
                    PlaylistName = playlist.Name,
                    Type = playlist.Type
                },
                onResult,
                RestartRenvetecMusic()
            );
        }
        
        /// <summary>
        /// Here the fallback lambda first starts LaunchRenvetecMusic and then calls onTimeOut.
        /// onTimeOut is not null-checked, so a null argument throws when the lambda runs, after the
        /// launch coroutine has already been started.
        /// </summary>
        public static IEnumerator RemotePlayPause(Action<PlayPauseResult> onResult,
            Action onTimeOut)
        {
            return Get(
                Api,
                new PlayPauseRequest
                {
                    ApiKey = ApiKey
                },
                onResult,
                () =>
                {
                    RootController.Instance.StartCoroutine(LaunchRenvetecMusic());
                    onTimeOut();
                }
            );
        }

        /// <summary>
        /// positionRequest is sent unchanged as Position.
        /// </summary>
        public static IEnumerator RemoteSetPosition(int positionRequest,
            
            Action<SetPositionResult> onResult)
        {
            return Get(
                Api,
                new SetPositionRequest
                {
                    ApiKey = ApiKey,
                    Position = positionRequest
                },
                onResult,
                RestartRenvetecMusic()
            );
        }
        
        /// <summary>
        /// systemOnly defaults to false and is sent as SystemOnly.
        /// </summary>
        public static IEnumerator GetStoredPlaylists(Action<StoredPlaylistsResult> onResult, bool systemOnly = false)
        {
            return Get(
                Api,
                new StoredPlaylistsRequest
                {
                    ApiKey = ApiKey,
                    SystemOnly = systemOnly
                },
                onResult,
                RestartRenvetecMusic()
            );
        }


        /// <summary>
        /// Sends the full Playlist object, whereas RemoteLoadPlaylist sends only its name and type.
        /// </summary>
        public static IEnumerator SavePlaylist(Playlist playlist, Action<SavePlaylistResult> onResult)
        {
            return Get(
                Api,
                new SavePlaylistRequest()
                {
                    ApiKey = ApiKey,
                    Playlist = playlist
                },
                onResult,
                RestartRenvetecMusic()
            );
        }

        /// <summary>
        /// Identifies the playlist to delete by name alone.
        /// </summary>
        public static IEnumerator DeletePlaylist(string name, Action<DeletePlaylistResult> onResult)
        {
            return Get(
                Api,
                new DeletePlaylistRequest()
                {
                    ApiKey = ApiKey,
                    Name = name
                },
                onResult,
                RestartRenvetecMusic()
            );
        }
        
        /// <summary>
        /// Sends the requested chained value rather than a toggle command, so the caller must pass
        /// the state it wants.
        /// </summary>
        public static IEnumerator RemoteSwitchChainedMode(bool newChainedMode, Action<SwitchChainedResult> onResult)
        {
            return Get(
                Api,
                new SwitchChainedRequest
                {
                    ApiKey = ApiKey,
                    Chained = newChainedMode
                },
                onResult,
                RestartRenvetecMusic()
            );
        }
        
        /// <summary>
        /// As with chained mode, the desired random state is sent as given.
        /// </summary>
        public static IEnumerator RemoteSwitchRandom(bool random, Action<SwitchRandomResult> onResult)
        {
            return Get(
                Api,
                new SwitchRandomRequest
                {
                    ApiKey = ApiKey,
                    Random = random
                },
                onResult,
                RestartRenvetecMusic()
            );
        }

        /// <summary>
        /// Sends both the new favorite state and the track it applies to in one request.
        /// </summary>
        public static IEnumerator RemoteSwitchFavorite(MusicTrackFavoriteStateEnum newFavoriteState, 
            MusicTrack musicTrack, 
            Action<SwitchFavoriteResult> onResult)
        {
            return Get(
                Api,
                new SwitchFavoriteRequest
                {
                    ApiKey = ApiKey,
                    FavMode = newFavoriteState,
                    MusicTrack = musicTrack
                },
                onResult,
                RestartRenvetecMusic()
            );
        }
        
        /// <summary>
        /// Key-only command with the restart action; RemotePreviousTrack below has the same shape.
        /// </summary>
        public static IEnumerator RemoteNextTrack(Action<NextTrackResult> onResult)
        {
            return Get(
                Api,
                new NextTrackRequest
                {
                    ApiKey = ApiKey
                },
                onResult,
                RestartRenvetecMusic()
            );
        }
        
        public static IEnumerator RemotePreviousTrack(Action<PreviousTrackResult> onResult)
        {
            return Get(
                Api,
                new PreviousTrackRequest
                {
                    ApiKey = ApiKey
                },
                onResult,
                RestartRenvetecMusic()
            );
        }
        
        /// <summary>
        /// Sets only FilePath on LoadPlaylistRequest, leaving PlaylistName, Type and FolderPath
        /// unset.
        /// </summary>
        public static IEnumerator RemoteLoadPlaylistFromTrack(string filePath, Action<LoadPlaylistResult> onResult)
        {
            return Get(
                Api,
                new LoadPlaylistRequest
                {
                    ApiKey = ApiKey,
                    FilePath = filePath
                },
                onResult,
                RestartRenvetecMusic()
            );
        }
        
        /// <summary>
        /// Sets FilePath and PlaylistName together: musicPath goes to FilePath, and playlistName
        /// names the playlist it belongs to.
        /// </summary>
        public static IEnumerator RemoteLoadPlaylistFromPlaylistAndMusic(string playlistName, string musicPath, Action<LoadPlaylistResult> onResult)
        {
            return Get(
                Api,
                new LoadPlaylistRequest
                {
                    ApiKey = ApiKey,
                    FilePath = musicPath,
                    PlaylistName = playlistName
                },
                onResult,
                RestartRenvetecMusic()
            );
        }
        
        /// <summary>
        /// Sets only FolderPath, so the request identifies a folder rather than a file or playlist.
        /// </summary>
        public static IEnumerator RemoteLoadPlaylistFromFolder(string folderPath, Action<LoadPlaylistResult> onResult)
        {
            return Get(
                Api,
                new LoadPlaylistRequest
                {
                    ApiKey = ApiKey,
                    FolderPath = folderPath
                },
                onResult,
                RestartRenvetecMusic()
            );
        }

        /// <summary>
        /// Sends the requested loop state as given.
        /// </summary>
        public static IEnumerator RemoteSwitchLoopMode(bool newLoopMode, Action<SwitchLoopResult> onResult)
        {
            return Get(
                Api,
                new SwitchLoopRequest
                {
                    ApiKey = ApiKey,
                    LoopMode = newLoopMode
                },
                onResult,
                RestartRenvetecMusic()
            );
        }

        /// <summary>
        /// Key-only browsing call. The content methods that follow repeat this pattern, each with
        /// its own request and result type and the restart action.
        /// </summary>
        public static IEnumerator GetHomeContent(Action<HomeContentResult> onCompleted)
        {
            return Get(
                Api,
                new HomeContentRequest
                {
                    ApiKey = ApiKey
                },
                onCompleted,
                RestartRenvetecMusic()
            );
        }
        
        public static IEnumerator GetRenvetecPlaylists(Action<RenvetecPlaylistsContentResult> onCompleted)
        {
            return Get(
                Api,
                new RenvetecPlaylistsContentRequest
                {
                    ApiKey = ApiKey
                },
                onCompleted,
                RestartRenvetecMusic()
            );
        }

        public static IEnumerator GetLocalDrivesContent(Action<LocalDrivesContentResult> onCompleted)
        {
            return Get(
                Api,
                new LocalDrivesContentRequest
                {
                    ApiKey = ApiKey
                },
                onCompleted,
                RestartRenvetecMusic()
            );
        }
        public static IEnumerator GetNetworkDevicesContent(Action<NetworkDevicesContentResult> onCompleted)
        {
            return Get(
                Api,
                new NetworkDevicesContentRequest
                {
                    ApiKey = ApiKey
                },
                onCompleted,
                RestartRenvetecMusic()
            );
        }

        /// <summary>
        /// Passes the caller's ModelsContainer inside the request, as the network device, network
        /// folder and shortcut content calls also do.
        /// </summary>
        public static IEnumerator GetLocalFolderContent(ModelsContainer modelsContainer, Action<LocalFolderContentResult> onCompleted)
        {
            return Get(
                Api,
                new LocalFolderContentRequest
                {
                    ApiKey = ApiKey,
                    ModelsContainer = modelsContainer
                },
                onCompleted,
                RestartRenvetecMusic()
            );
        }
        

        public static IEnumerator GetRenvetecSharesContent(Action<RenvetecSharesContentResult> onCompleted)
        {
            return Get(
                Api,
                new RenvetecSharesContentRequest
                {
                    ApiKey = ApiKey
                },
                onCompleted,
                RestartRenvetecMusic()
            );
        }

        public static IEnumerator GetNetworkDeviceContent(ModelsContainer modelsContainer,
            Action<NetworkDeviceContentResult> onCompleted)
        {
            return Get(
                Api,
                new NetworkDeviceContentRequest
                {
                    ApiKey = ApiKey,
                    ModelsContainer = modelsContainer
                },
                onCompleted,
                RestartRenvetecMusic()
            );
        }
        
        public static IEnumerator GetNetworkFolderContent(ModelsContainer modelsContainer,
            Action<NetworkFolderContentResult> onCompleted)
        {
            return Get(
                Api,
                new NetworkFolderContentRequest
                {
                    ApiKey = ApiKey,
                    ModelsContainer = modelsContainer
                },
                onCompleted,
                RestartRenvetecMusic()
            );
        }

        /// <summary>
        /// Sends the Credential object as given, with the key.
        /// </summary>
        public static IEnumerator SetLastCredentials(Credential credential, Action<SetLastCredentialsResult> onCompleted)
        {
            return Get(
                Api,
                new SetLastCredentialsRequest
                {
                    ApiKey = ApiKey,
                    Credential = credential
                },
                onCompleted,
                RestartRenvetecMusic()
            );
        }

        /// <summary>
        /// Looks up the playlist's content by its name.
        /// </summary>
        public static IEnumerator GetPlaylistContent(string name, Action<PlaylistContentResult> onCompleted)
        {
            return Get(
                Api,
                new PlaylistContentRequest
                {
                    ApiKey = ApiKey,
                    Name = name
                },
                onCompleted,
                RestartRenvetecMusic()
            );
        }
        
        public static IEnumerator GetShortcutContent(ModelsContainer modelsContainer, Action<ShortcutContentResult> onCompleted)
        {
            return Get(
                Api,
                new ShortcutContentRequest
                {
                    ApiKey = ApiKey,
                    ModelsContainer = modelsContainer
                },
                onCompleted,
                RestartRenvetecMusic()
            );
        }
        
        
        /// <summary>
        /// Sends the caller's VersionInfo as LastVersion. Like UpdateState, it passes no restart
        /// action.
        /// </summary>
        public static IEnumerator UpdateFromRemote(VersionInfo lastVersion, Action<UpdateFromRemoteResult> onResult)
        {
            return Get(
                Api,
                new UpdateFromRemoteRequest
                {
                    ApiKey = ApiKey,
                    LastVersion = lastVersion
                },
                onResult
            );
        }
        
        public static IEnumerator UpdateState(Action<UpdateStateResult> onResult)
        {
            return Get(
                Api,
                new UpdateStateRequest
                {
                    ApiKey = ApiKey
                },
                onResult
            );
        }
        
        /// <summary>
        /// The new folder's full path is sent as one string.
        /// </summary>
        public static IEnumerator CreateFolder(string newFolderPath, Action<CreateFolderResult> onResult)
        {
            return Get(
                Api,
                new CreateFolderRequest
                {
                    ApiKey = ApiKey,
                    NewFolderPath = newFolderPath
                },
                onResult,
                RestartRenvetecMusic()
            );
        }
        
        /// <summary>
        /// Both the old and new full paths are sent in one request.
        /// </summary>
        public static IEnumerator RenameFile(string oldPath, string newPath, Action<RenameFileResult> onResult)
        {
            return Get(
                Api,
                new RenameFileRequest
                {
                    ApiKey = ApiKey,
                    OldPath = oldPath,
                    NewPath = newPath
                },
                onResult,
                RestartRenvetecMusic()
            );
        }
        
        
        /// <summary>
        /// The playlist is renamed by name, both old and new, not by an id.
        /// </summary>
        public static IEnumerator RenamePlaylist(string oldName, string newName, Action<RenamePlaylistResult> onResult)
        {
            return Get(
                Api,
                new RenamePlaylistRequest
                {
                    ApiKey = ApiKey,
                    OldName = oldName,
                    NewName = newName
                },
                onResult,
                RestartRenvetecMusic()
            );
        }
        
        /// <summary>
        /// The whole array is sent in a single request as Paths.
        /// </summary>
        public static IEnumerator DeleteFiles(string[] files, Action<DeleteFilesResult> onResult)
        {
            return Get(
                Api,
                new DeleteFilesRequest
                {
                    ApiKey = ApiKey,
                    Paths = files
                },
                onResult,
                RestartRenvetecMusic()
            );
        }
        
        /// <summary>
        /// isCutFiles and replaceFiles are forwarded unchanged, together with the source paths and
        /// the destination folder.
        /// </summary>
        public static IEnumerator PasteFiles(string[] files, string destinationPath, bool isCutFiles, bool replaceFiles, Action<PasteFilesResult> onResult)
        {
            return Get(
                Api,
                new PasteFilesRequest
                {
                    ApiKey = ApiKey,
                    Paths = files,
                    DestinationPath = destinationPath,
                    IsCutFiles = isCutFiles,
                    ReplaceFiles = replaceFiles
                },
                onResult,
                RestartRenvetecMusic()
            );
        }
        
        /// <summary>
        /// mainline is sent as MainLine along with the container.
        /// </summary>
        public static IEnumerator AddToShortcuts(string mainline, ModelsContainer modelsContainer, Action<AddToShortcutsResult> onResult)
        {
            return Get(
                Api,
                new AddToShortcutsRequest
                {
                    ApiKey = ApiKey,
                    MainLine = mainline,
                    ModelsContainer = modelsContainer
                },
                onResult,
                RestartRenvetecMusic()
            );
        }
        
        /// <summary>
        /// The shortcut is identified by its Guid.
        /// </summary>
        public static IEnumerator RemoveFromShortcuts(Guid id, Action<RemoveFromShortcutsResult> onResult)
        {
            return Get(
                Api,
                new RemoveFromShortcutsRequest
                {
                    ApiKey = ApiKey,
                    Id = id
                },
                onResult,
                RestartRenvetecMusic()
            );
        }
        
        public static IEnumerator RemoveAllShortcuts(Action<RemoveAllShortcutsResult> onResult)
        {
            return Get(
                Api,
                new RemoveAllShortcutsRequest
                {
                    ApiKey = ApiKey
                },
                onResult,
                RestartRenvetecMusic()
            );
        }


        /// <summary>
        /// Builds a new action on each call; it takes no arguments and captures nothing.
        /// </summary>
        private static Action RestartRenvetecMusic()
        {
            return () =>
            {
                // RootController.Instance is read when the action runs, not when it is created,
                // and the launch coroutine is hosted on that controller.
                RootController.Instance.StartCoroutine(LaunchRenvetecMusic());
            };
        }
    }
}
