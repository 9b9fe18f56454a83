/*
 * Exposes the application's player, playlist, browsing, file, codec and update features as typed
 * request handlers on top of the HTTP service base class, as a Unity component. Each handler
 * builds a default reply and, in most of them, first passes the caller's API key to CheckApiKey,
 * returning early with BadApiKey or NotAllowed. It then runs a coroutine from a singleton helper,
 * manager or controller through StartCoroutineAndWait and returns whatever reply the coroutine's
 * callback left in the local variable. The static ThirdParties dictionary is the state shared by
 * all instances: it caches the keys the cloud check has accepted, and it is seeded with the
 * application's own key. Start and Update hook the component into Unity's frame loop so the base
 * class can initialise and process its queued coroutines.
 */
namespace Assets.Scripts.Components.Service
{
    /// <summary>
    /// Unity component whose public On overloads are the request entry points; Start and Update are
    /// invoked by the engine, not by callers.
    /// </summary>
    internal class RenvetecHttpService : AbstractService {
        /// <summary>
        /// Cache of known API keys mapped to their cloud check results. It is static, so every
        /// instance of the service shares it for the life of the process. Entries are only ever
        /// added, never removed, so a key stays cached once it has been accepted.
        /// </summary>
        private static readonly System.Collections.Generic.IDictionary<System.Guid, Renvetec.Api.Common.Results.CheckThirdPartyResult> ThirdParties;

        /// <summary>
        /// Runs once, before the first use of the type, so the application's own key is already in
        /// the cache by the time any handler runs.
        /// </summary>
        static RenvetecHttpService() {
            System.Guid ownApiKey = global::Assets.Scripts.Business.AbstractRenvetecClient.GetApiKey();
            ThirdParties = new System.Collections.Generic.Dictionary<System.Guid, Renvetec.Api.Common.Results.CheckThirdPartyResult>();
            // The application's own key is stored as allowed with ErrorCode None. CheckApiKey
            // therefore never makes a cloud call for it, and it always maps to ErrorCode.None.
            ThirdParties.Add(ownApiKey, new Renvetec.Api.Common.Results.CheckThirdPartyResult {
                Name = "Renvetec Music",
                IsAllowed = true,
                ThirdPartyApiKey = ownApiKey,
                ErrorCode = Renvetec.Api.Common.ErrorCode.None
            });
        }

        public RenvetecHttpService() {
        }

        /// <summary>
        /// Unity calls Start once, before the first Update, so Init from the base class is running
        /// as a coroutine before the per-frame queue processing starts.
        /// </summary>
        private void Start() {
            StartCoroutine(Init());
        }

        /// <summary>
        /// Unity calls Update once per frame. Each frame, the base class's StartCoroutinesInQueue
        /// runs, so the work it does is tied to the frame rate.
        /// </summary>
        private void Update() {
            StartCoroutinesInQueue();
        }

        /// <summary>
        /// Adds no behaviour of its own. Every message goes to the base implementation, which
        /// decides what to do with the uri and data.
        /// </summary>
        protected override HttpResult OnMessage(System.Uri uri, string data) {
            return base.OnMessage(uri, data);
        }

        /// <summary>
        /// Maps an API key to an API error code, using the static cache first and the cloud check
        /// only on a miss. Example: an unknown key whose cloud result has ErrorCode None and
        /// IsAllowed false is cached and returns NotAllowed, now and on every later call without
        /// another cloud request. A key whose cloud result is null or carries an error is not
        /// cached, so it returns BadApiKey and is checked against the cloud again on the next
        /// request.
        /// </summary>
        private global::Assets.Scripts.API.ErrorCode CheckApiKey(System.Guid apikey) {
            if (!ThirdParties.ContainsKey(apikey)) {
                Renvetec.Api.Common.Results.CheckThirdPartyResult checkResult = null;
                // checkResult starts as null and is only set if the cloud coroutine invokes its
                // callback. If it does not, the null check below treats the key as unknown.
                StartCoroutineAndWait(global::Assets.Scripts.Business.RenvetecCloudClient.CheckThirdParty(apikey, r => checkResult = r));
                // Only results the cloud reports without an error are cached. Failed lookups are
                // retried on the next call instead of being remembered as bad.
                if (checkResult != null && checkResult.ErrorCode == Renvetec.Api.Common.ErrorCode.None) {
                    ThirdParties.Add(apikey, checkResult);
                }
            }
            // Checks the cache a second time, so one path covers both a key that was cached before
            // and one added just above. A key still missing here was rejected or unreachable.
            if (!ThirdParties.ContainsKey(apikey)) {
                return global::Assets.Scripts.API.ErrorCode.BadApiKey;
            }
            // A cached key can still be refused: IsAllowed decides between None and NotAllowed,
            // while BadApiKey is kept for keys the cloud did not accept.
            return ThirdParties[apikey].IsAllowed
                ? global::Assets.Scripts.API.ErrorCode.None
                : global::Assets.Scripts.API.ErrorCode.NotAllowed;
        }

        /// <summary>
        /// Returns the platform string from the update helper factory. ErrorCode keeps the None set
        /// by the key check, because the callback only fills PlayerPlatform.
        /// </summary>
        public global::Assets.Scripts.Business.Results.GetPlayerPlatformResult On(global::Assets.Scripts.Business.Request.GetPlayerPlatformRequest request) {
            var result = new global::Assets.Scripts.Business.Results.GetPlayerPlatformResult();
            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != global::Assets.Scripts.API.ErrorCode.None) {
                return result;
            }
            // Starts as an empty string, so the reply carries an empty platform rather than null
            // if the callback does not run.
            string platform = string.Empty;
            StartCoroutineAndWait(global::Assets.Scripts.Helpers.UpdateHelpers.UpdateHelperFactory.GetPlatform(k => platform = k));
            result.PlayerPlatform = platform;
            return result;
        }

        /// <summary>
        /// Checks the licence, after the key check, through the business singleton's coroutine. The
        /// token itself is not read here.
        /// </summary>
        public global::Assets.Scripts.Business.Results.CheckTokenResult On(global::Assets.Scripts.Business.Request.CheckTokenRequest request) {
            var result = new global::Assets.Scripts.Business.Results.CheckTokenResult();
            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != global::Assets.Scripts.API.ErrorCode.None) {
                return result;
            }
            // false by default, so a coroutine that never calls back is reported as Failed.
            bool isLicenceValid = false;
            StartCoroutineAndWait(global::Assets.Scripts.Business.RenvetecBusiness.Instance.IsLicenceValidCoroutine(k => isLicenceValid = k));
            // The licence outcome replaces the None from the key check: a valid licence gives
            // None, anything else gives Failed.
            result.ErrorCode = isLicenceValid
                ? global::Assets.Scripts.API.ErrorCode.None
                : global::Assets.Scripts.API.ErrorCode.Failed;
            return result;
        }

        /// <summary>
        /// Fetches the metadata for request.Path from the music business helper.
        /// </summary>
        public global::Assets.Scripts.Business.Results.MetadataResult On(global::Assets.Scripts.Business.Request.MetadataRequest request) {
            var result = new global::Assets.Scripts.Business.Results.MetadataResult();
            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != global::Assets.Scripts.API.ErrorCode.None) {
                return result;
            }
            // The callback replaces the whole result object, so the reply, including its
            // ErrorCode, is the helper's object and no longer the one built above.
            StartCoroutineAndWait(global::Assets.Scripts.Helpers.MusicBusinessHelper.AbstractMusicBusinessHelper.Instance.GetMetadata(request.Path, r => result = r));
            return result;
        }

        /// <summary>
        /// Returns raw picture bytes for the file at request.Path in an HttpResult instead of a
        /// typed reply. A rejected key gives back the empty HttpResult with no error code, because
        /// HttpResult is not given one here.
        /// </summary>
        public HttpResult On(global::Assets.Scripts.Business.Request.MetadataPictureRequest request) {
            var result = new HttpResult();
            if (CheckApiKey(request.ApiKey) != global::Assets.Scripts.API.ErrorCode.None) {
                return result;
            }
            // Gets its value inside the callback together with result.Data. If the callback does
            // not run, both keep their defaults.
            string hash = null;
            StartCoroutineAndWait(global::Assets.Scripts.Helpers.MusicBusinessHelper.AbstractMusicBusinessHelper.Instance.GetPictureFromMedata(request.Path, (d, h) => {
                result.Data = d;
                hash = h;
            }));
            // The hash that came with the picture is sent to the client in the
            // renvetec-picture-hash header, next to the bytes in Data.
            result.Headers.Add("renvetec-picture-hash", hash);
            return result;
        }

        /// <summary>
        /// Works the same way as the metadata picture handler, but asks the helper for the default
        /// image of the folder at request.Path. It returns the bytes in Data and the hash in the
        /// same header name.
        /// </summary>
        public HttpResult On(global::Assets.Scripts.Business.Request.DefaultFolderPictureRequest request) {
            var result = new HttpResult();
            if (CheckApiKey(request.ApiKey) != global::Assets.Scripts.API.ErrorCode.None) {
                return result;
            }
            string hash = null;
            StartCoroutineAndWait(global::Assets.Scripts.Helpers.MusicBusinessHelper.AbstractMusicBusinessHelper.Instance.GetDefaultFolderImage(request.Path, (d, h) => {
                result.Data = d;
                hash = h;
            }));
            result.Headers.Add("renvetec-picture-hash", hash);
            return result;
        }

        /// <summary>
        /// Returns NAS statistics from the business singleton. The callback replaces result, so the
        /// helper's ErrorCode is what the caller sees.
        /// </summary>
        public global::Assets.Scripts.Business.Results.NasStatsResult On(global::Assets.Scripts.Business.Request.NasStatsRequest request) {
            var result = new global::Assets.Scripts.Business.Results.NasStatsResult();
            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != global::Assets.Scripts.API.ErrorCode.None) {
                return result;
            }
            StartCoroutineAndWait(global::Assets.Scripts.Business.RenvetecBusiness.Instance.ShowNasStats(r => result = r));
            return result;
        }

        /// <summary>
        /// Changes the volume through the helper's Android volume entry point, then reports the
        /// volume the music manager holds afterwards.
        /// </summary>
        public global::Assets.Scripts.Business.Results.AdjustVolumeResult On(global::Assets.Scripts.Business.Request.AdjustVolumeRequest request) {
            var result = new global::Assets.Scripts.Business.Results.AdjustVolumeResult();
            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != global::Assets.Scripts.API.ErrorCode.None) {
                return result;
            }
            try {
                StartCoroutineAndWait(global::Assets.Scripts.Helpers.MusicBusinessHelper.AbstractMusicBusinessHelper.Instance.VolumeChangeFromAndroid(request.Volume));
                // Read after the wait, so the reply carries the manager's normalized volume once
                // VolumeChangeFromAndroid has been run, not the value that was requested.
                result.CurrentVolume = MusicManager.Instance.CurrentPlayerAppState.CurrentVolumeNormalized;
                result.ErrorCode = global::Assets.Scripts.API.ErrorCode.None;
            } catch {
                // Any exception from the helper or from the MusicManager.Instance chain lands here
                // and turns the reply into a zero volume with Failed.
                result.CurrentVolume = 0f;
                result.ErrorCode = global::Assets.Scripts.API.ErrorCode.Failed;
            }
            return result;
        }

        /// <summary>
        /// Enables or disables one audio codec through the root controller's menu bar. The matching
        /// SetCodec coroutine supplies the reply.
        /// </summary>
        public global::Assets.Scripts.Business.Results.SetCodecStatusResult On(global::Assets.Scripts.Business.Request.SetCodecStatusRequest request) {
            var result = new global::Assets.Scripts.Business.Results.SetCodecStatusResult();
            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != global::Assets.Scripts.API.ErrorCode.None) {
                return result;
            }
            try {
                var menuBar = global::Assets.Scripts.Controllers.RootController.Instance.MenuBar;
                // Only FLAC, ALAC and MP3 are handled. Any other CodecName value matches no case,
                // so result keeps the ErrorCode None from the key check and nothing is changed.
                switch (request.CodecName) {
                    case global::Assets.Scripts.Business.Enum.CodecAudioEnum.FLAC:
                        StartCoroutineAndWait(menuBar.SetCodecFLAC(request.Enabled, r => result = r));
                        break;
                    case global::Assets.Scripts.Business.Enum.CodecAudioEnum.ALAC:
                        StartCoroutineAndWait(menuBar.SetCodecALAC(request.Enabled, r => result = r));
                        break;
                    case global::Assets.Scripts.Business.Enum.CodecAudioEnum.MP3:
                        StartCoroutineAndWait(menuBar.SetCodecMP3(request.Enabled, r => result = r));
                        break;
                }
            } catch {
                // Sets Failed on whichever object result refers to at the time of the exception,
                // which is either the original reply or one the callback already put in its place.
                result.ErrorCode = global::Assets.Scripts.API.ErrorCode.Failed;
            }
            return result;
        }

        /// <summary>
        /// Reads the rip codec helper state and the three codec flags straight from the root
        /// controller's properties, on the calling thread and with no coroutine.
        /// </summary>
        public global::Assets.Scripts.Business.Results.RipAudioCodecHelperStatusResult On(global::Assets.Scripts.Business.Request.RipAudioCodecHelperStatusRequest request) {
            var result = new global::Assets.Scripts.Business.Results.RipAudioCodecHelperStatusResult();
            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != global::Assets.Scripts.API.ErrorCode.None) {
                return result;
            }
            try {
                // If RootController.Instance is null or a getter throws, the catch below marks the
                // reply Failed. Fields already assigned before the throw keep their values.
                result.Status = global::Assets.Scripts.Controllers.RootController.Instance.RipAudioCodecHelperInitialized;
                result.CodecALAC = global::Assets.Scripts.Controllers.RootController.Instance.CodecStatusALAC;
                result.CodecFLAC = global::Assets.Scripts.Controllers.RootController.Instance.CodecStatusFLAC;
                result.CodecMP3 = global::Assets.Scripts.Controllers.RootController.Instance.CodecStatusMP3;
            } catch {
                result.ErrorCode = global::Assets.Scripts.API.ErrorCode.Failed;
            }
            return result;
        }

        /// <summary>
        /// Returns technical information for request.Path. The helper's callback replaces result,
        /// so its ErrorCode is the final one.
        /// </summary>
        public global::Assets.Scripts.Business.Results.TechnicalInformationResult On(global::Assets.Scripts.Business.Request.TechnicalInformationRequest request) {
            var result = new global::Assets.Scripts.Business.Results.TechnicalInformationResult();
            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != global::Assets.Scripts.API.ErrorCode.None) {
                return result;
            }
            StartCoroutineAndWait(global::Assets.Scripts.Helpers.MusicBusinessHelper.AbstractMusicBusinessHelper.Instance.GetTechnicalInformation(request.Path, r => result = r));
            return result;
        }

        public global::Assets.Scripts.API.CheckRenvetecServiceResult On(global::Assets.Scripts.API.CheckRenvetecServiceRequest request) {
            var result = new global::Assets.Scripts.API.CheckRenvetecServiceResult();
            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != global::Assets.Scripts.API.ErrorCode.None) {
                return result;
            }
            // Failed is set after a successful key check, so the reply reports failure unless the
            // callback swaps in another object.
            result.ErrorCode = global::Assets.Scripts.API.ErrorCode.Failed;
            StartCoroutineAndWait(CheckRenvetecService(r => result = r));
            return result;
        }

        public global::Assets.Scripts.API.InstallRenvetecServiceResult On(global::Assets.Scripts.API.InstallRenvetecServiceRequest request) {
            var result = new global::Assets.Scripts.API.InstallRenvetecServiceResult();
            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != global::Assets.Scripts.API.ErrorCode.None) {
                return result;
            }
            // Set to Failed before the wait. TestRenvetecService takes no callback here, so
            // nothing in this method changes result after this line.
            result.ErrorCode = global::Assets.Scripts.API.ErrorCode.Failed;
            StartCoroutineAndWait(global::Assets.Scripts.Controllers.RootController.Instance.TestRenvetecService());
            return result;
        }

        public global::Assets.Scripts.API.StartRenvetecServiceResult On(global::Assets.Scripts.API.StartRenvetecServiceRequest request) {
            var result = new global::Assets.Scripts.API.StartRenvetecServiceResult();
            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != global::Assets.Scripts.API.ErrorCode.None) {
                return result;
            }
            // Preset to Failed in the same way as the check handler, so only a callback that
            // replaces result can report anything other than Failed.
            result.ErrorCode = global::Assets.Scripts.API.ErrorCode.Failed;
            StartCoroutineAndWait(StartRenvetecService(r => result = r));
            return result;
        }

        /// <summary>
        /// Loads request.MusicTrack through the music manager singleton. The manager's callback
        /// supplies the whole reply.
        /// </summary>
        public global::Assets.Scripts.Business.Results.LoadMusicResult On(global::Assets.Scripts.Business.Request.LoadMusicRequest request) {
            var result = new global::Assets.Scripts.Business.Results.LoadMusicResult();
            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != global::Assets.Scripts.API.ErrorCode.None) {
                return result;
            }
            StartCoroutineAndWait(MusicManager.Instance.LoadMusic(request.MusicTrack, r => result = r));
            return result;
        }

        /// <summary>
        /// Builds a playlist from one of three sources, chosen in a fixed order of precedence. The
        /// helper's callback supplies the reply.
        /// </summary>
        public global::Assets.Scripts.Business.Results.LoadPlaylistResult On(global::Assets.Scripts.Business.Request.LoadPlaylistRequest request) {
            var result = new global::Assets.Scripts.Business.Results.LoadPlaylistResult();
            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != global::Assets.Scripts.API.ErrorCode.None) {
                return result;
            }
            var helper = global::Assets.Scripts.Helpers.MusicBusinessHelper.AbstractMusicBusinessHelper.Instance;
            // FolderPath wins over everything else. For example, a request with both FolderPath
            // and PlaylistName set loads the folder and ignores the name.
            if (request.FolderPath != null) {
                StartCoroutineAndWait(helper.LoadPlaylistFromFolder(request.FolderPath, r => result = r));
            } else if (request.PlaylistName != null) {
                // Reached only when FolderPath is null. FilePath is passed together with the
                // playlist name.
                StartCoroutineAndWait(helper.LoadPlaylist(request.PlaylistName, request.FilePath, r => result = r));
            } else {
                // Used when both FolderPath and PlaylistName are null; the playlist is derived
                // from the single track at FilePath.
                StartCoroutineAndWait(helper.LoadPlaylistFromTrack(request.FilePath, r => result = r));
            }
            return result;
        }

        /// <summary>
        /// Toggles playback through the helper. Whatever reply object the helper hands back is
        /// returned.
        /// </summary>
        public global::Assets.Scripts.Business.Results.PlayPauseResult On(global::Assets.Scripts.Business.Request.PlayPauseRequest request) {
            var result = new global::Assets.Scripts.Business.Results.PlayPauseResult();
            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != global::Assets.Scripts.API.ErrorCode.None) {
                return result;
            }
            StartCoroutineAndWait(global::Assets.Scripts.Helpers.MusicBusinessHelper.AbstractMusicBusinessHelper.Instance.PlayPause(r => result = r));
            return result;
        }

        /// <summary>
        /// Moves to the next track. The reply comes from the helper's SetNextTrack callback.
        /// </summary>
        public global::Assets.Scripts.Business.Results.NextTrackResult On(global::Assets.Scripts.Business.Request.NextTrackRequest request) {
            var result = new global::Assets.Scripts.Business.Results.NextTrackResult();
            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != global::Assets.Scripts.API.ErrorCode.None) {
                return result;
            }
            StartCoroutineAndWait(global::Assets.Scripts.Helpers.MusicBusinessHelper.AbstractMusicBusinessHelper.Instance.SetNextTrack(r => result = r));
            return result;
        }

        /// <summary>
        /// Moves to the previous track, with the reply from the helper's SetPreviousTrack callback.
        /// </summary>
        public global::Assets.Scripts.Business.Results.PreviousTrackResult On(global::Assets.Scripts.Business.Request.PreviousTrackRequest request) {
            var result = new global::Assets.Scripts.Business.Results.PreviousTrackResult();
            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != global::Assets.Scripts.API.ErrorCode.None) {
                return result;
            }
            StartCoroutineAndWait(global::Assets.Scripts.Helpers.MusicBusinessHelper.AbstractMusicBusinessHelper.Instance.SetPreviousTrack(r => result = r));
            return result;
        }

        /// <summary>
        /// Seeks to request.Position. The value is passed on unchanged, and any range handling is
        /// up to the helper.
        /// </summary>
        public global::Assets.Scripts.Business.Results.SetPositionResult On(global::Assets.Scripts.Business.Request.SetPositionRequest request) {
            var result = new global::Assets.Scripts.Business.Results.SetPositionResult();
            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != global::Assets.Scripts.API.ErrorCode.None) {
                return result;
            }
            StartCoroutineAndWait(global::Assets.Scripts.Helpers.MusicBusinessHelper.AbstractMusicBusinessHelper.Instance.SetPosition(request.Position, r => result = r));
            return result;
        }

        /// <summary>
        /// Sets the volume through the music manager. No callback is used, so the reply only
        /// carries the key check's ErrorCode.
        /// </summary>
        public global::Assets.Scripts.Business.Results.SetVolumeResult On(global::Assets.Scripts.Business.Request.SetVolumeRequest request) {
            var result = new global::Assets.Scripts.Business.Results.SetVolumeResult();
            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != global::Assets.Scripts.API.ErrorCode.None) {
                return result;
            }
            // The f suffix makes this a floating-point division, so an integer Volume of 6 becomes
            // 0.4 instead of 0, and 15 becomes 1.0.
            StartCoroutineAndWait(MusicManager.Instance.ChangeVolume(request.Volume / 15f));
            return result;
        }

        /// <summary>
        /// Reads the current volume from the helper, then checks the API key.
        /// </summary>
        public global::Assets.Scripts.Business.Results.GetVolumeResult On(global::Assets.Scripts.Business.Request.GetVolumeRequest request) {
            var result = new global::Assets.Scripts.Business.Results.GetVolumeResult();
            StartCoroutineAndWait(global::Assets.Scripts.Helpers.MusicBusinessHelper.AbstractMusicBusinessHelper.Instance.GetVolume(r => result = r));
            // Assigned after the helper's object has replaced result, so the returned ErrorCode is
            // the key check's. The volume value is filled in for every key, including a rejected
            // one.
            result.ErrorCode = CheckApiKey(request.ApiKey);
            return result;
        }

        /// <summary>
        /// Switches random mode. As with the loop, favorite and chained handlers below, the
        /// coroutine takes no callback, so a passed key check always returns ErrorCode None.
        /// </summary>
        public global::Assets.Scripts.Business.Results.SwitchRandomResult On(global::Assets.Scripts.Business.Request.SwitchRandomRequest request) {
            var result = new global::Assets.Scripts.Business.Results.SwitchRandomResult();
            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != global::Assets.Scripts.API.ErrorCode.None) {
                return result;
            }
            StartCoroutineAndWait(MusicManager.Instance.SwitchRandomMode(request.Random));
            return result;
        }

        /// <summary>
        /// Passes request.LoopMode to the music manager unchanged. The reply carries only the key
        /// check's result.
        /// </summary>
        public global::Assets.Scripts.Business.Results.SwitchLoopResult On(global::Assets.Scripts.Business.Request.SwitchLoopRequest request) {
            var result = new global::Assets.Scripts.Business.Results.SwitchLoopResult();
            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != global::Assets.Scripts.API.ErrorCode.None) {
                return result;
            }
            StartCoroutineAndWait(MusicManager.Instance.SwitchLoopMode(request.LoopMode));
            return result;
        }

        /// <summary>
        /// Marks or unmarks request.MusicTrack according to request.FavMode. Both values go to the
        /// music manager unchanged.
        /// </summary>
        public global::Assets.Scripts.Business.Results.SwitchFavoriteResult On(global::Assets.Scripts.Business.Request.SwitchFavoriteRequest request) {
            var result = new global::Assets.Scripts.Business.Results.SwitchFavoriteResult();
            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != global::Assets.Scripts.API.ErrorCode.None) {
                return result;
            }
            StartCoroutineAndWait(MusicManager.Instance.SwitchFavMode(request.FavMode, request.MusicTrack));
            return result;
        }

        /// <summary>
        /// Switches chained mode from request.Chained, with no reply data besides the key check's
        /// error code.
        /// </summary>
        public global::Assets.Scripts.Business.Results.SwitchChainedResult On(global::Assets.Scripts.Business.Request.SwitchChainedRequest request) {
            var result = new global::Assets.Scripts.Business.Results.SwitchChainedResult();
            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != global::Assets.Scripts.API.ErrorCode.None) {
                return result;
            }
            StartCoroutineAndWait(MusicManager.Instance.SwitchChainedMode(request.Chained));
            return result;
        }

        /// <summary>
        /// Lists the stored playlists. The helper's callback replaces the reply.
        /// </summary>
        public global::Assets.Scripts.Business.Results.StoredPlaylistsResult On(global::Assets.Scripts.Business.Request.StoredPlaylistsRequest request) {
            var result = new global::Assets.Scripts.Business.Results.StoredPlaylistsResult();
            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != global::Assets.Scripts.API.ErrorCode.None) {
                return result;
            }
            // The second argument is passed as the literal false, so this endpoint always calls
            // the helper with that flag.
            StartCoroutineAndWait(global::Assets.Scripts.Helpers.MusicBusinessHelper.AbstractMusicBusinessHelper.Instance.GetStoredPlaylists(r => result = r, false));
            return result;
        }

        /// <summary>
        /// Saves request.Playlist through the playlist helper of the music manager. The helper's
        /// reply, with its own ErrorCode, is returned.
        /// </summary>
        public global::Assets.Scripts.Business.Results.SavePlaylistResult On(global::Assets.Scripts.Business.Request.SavePlaylistRequest request) {
            var result = new global::Assets.Scripts.Business.Results.SavePlaylistResult();
            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != global::Assets.Scripts.API.ErrorCode.None) {
                return result;
            }
            StartCoroutineAndWait(MusicManager.Instance.PlaylistHelper.SavePlaylist(request.Playlist, r => result = r));
            return result;
        }

        /// <summary>
        /// Deletes the playlist called request.Name. The helper decides the outcome and the
        /// ErrorCode.
        /// </summary>
        public global::Assets.Scripts.Business.Results.DeletePlaylistResult On(global::Assets.Scripts.Business.Request.DeletePlaylistRequest request) {
            var result = new global::Assets.Scripts.Business.Results.DeletePlaylistResult();
            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != global::Assets.Scripts.API.ErrorCode.None) {
                return result;
            }
            StartCoroutineAndWait(global::Assets.Scripts.Helpers.MusicBusinessHelper.AbstractMusicBusinessHelper.Instance.DeletePlaylist(request.Name, r => result = r));
            return result;
        }

        /// <summary>
        /// Returns the home content from the browsing helper. This and the browsing handlers below
        /// share one shape: a key check, then a browsing coroutine whose callback replaces result.
        /// </summary>
        public global::Assets.Scripts.Business.Results.HomeContentResult On(global::Assets.Scripts.Business.Request.HomeContentRequest request) {
            var result = new global::Assets.Scripts.Business.Results.HomeContentResult();
            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != global::Assets.Scripts.API.ErrorCode.None) {
                return result;
            }
            StartCoroutineAndWait(global::Assets.Scripts.Helpers.BrowsingHelpers.AbstractMusicBrowsingHelper.Instance.GetHomeContent(k => result = k));
            return result;
        }

        /// <summary>
        /// Lists local drives through the browsing helper.
        /// </summary>
        public global::Assets.Scripts.Business.Results.LocalDrivesContentResult On(global::Assets.Scripts.Business.Request.LocalDrivesContentRequest request) {
            var result = new global::Assets.Scripts.Business.Results.LocalDrivesContentResult();
            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != global::Assets.Scripts.API.ErrorCode.None) {
                return result;
            }
            StartCoroutineAndWait(global::Assets.Scripts.Helpers.BrowsingHelpers.AbstractMusicBrowsingHelper.Instance.GetLocalDrivesContent(k => result = k));
            return result;
        }

        /// <summary>
        /// Lists the playlists exposed through the browsing helper's GetRenvetecPlaylists.
        /// </summary>
        public global::Assets.Scripts.Business.Results.RenvetecPlaylistsContentResult On(global::Assets.Scripts.Business.Request.RenvetecPlaylistsContentRequest request) {
            var result = new global::Assets.Scripts.Business.Results.RenvetecPlaylistsContentResult();
            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != global::Assets.Scripts.API.ErrorCode.None) {
                return result;
            }
            StartCoroutineAndWait(global::Assets.Scripts.Helpers.BrowsingHelpers.AbstractMusicBrowsingHelper.Instance.GetRenvetecPlaylists(k => result = k));
            return result;
        }

        /// <summary>
        /// Lists network devices. The whole reply comes from the browsing helper.
        /// </summary>
        public global::Assets.Scripts.Business.Results.NetworkDevicesContentResult On(global::Assets.Scripts.Business.Request.NetworkDevicesContentRequest request) {
            var result = new global::Assets.Scripts.Business.Results.NetworkDevicesContentResult();
            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != global::Assets.Scripts.API.ErrorCode.None) {
                return result;
            }
            StartCoroutineAndWait(global::Assets.Scripts.Helpers.BrowsingHelpers.AbstractMusicBrowsingHelper.Instance.GetNetworkDevices(k => result = k));
            return result;
        }

        /// <summary>
        /// Lists the contents of a local folder. The folder is described by
        /// request.ModelsContainer, which is passed through without checks.
        /// </summary>
        public global::Assets.Scripts.Business.Results.LocalFolderContentResult On(global::Assets.Scripts.Business.Request.LocalFolderContentRequest request) {
            var result = new global::Assets.Scripts.Business.Results.LocalFolderContentResult();
            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != global::Assets.Scripts.API.ErrorCode.None) {
                return result;
            }
            StartCoroutineAndWait(global::Assets.Scripts.Helpers.BrowsingHelpers.AbstractMusicBrowsingHelper.Instance.GetLocalFolderContent(request.ModelsContainer, k => result = k));
            return result;
        }

        /// <summary>
        /// Lists the share devices returned by GetRenvetecShareDevices.
        /// </summary>
        public global::Assets.Scripts.Business.Results.RenvetecSharesContentResult On(global::Assets.Scripts.Business.Request.RenvetecSharesContentRequest request) {
            var result = new global::Assets.Scripts.Business.Results.RenvetecSharesContentResult();
            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != global::Assets.Scripts.API.ErrorCode.None) {
                return result;
            }
            StartCoroutineAndWait(global::Assets.Scripts.Helpers.BrowsingHelpers.AbstractMusicBrowsingHelper.Instance.GetRenvetecShareDevices(k => result = k));
            return result;
        }

        /// <summary>
        /// Lists the share folders of a network device. The helper receives the request's
        /// ModelsContainer, which carries whatever credentials it needs.
        /// </summary>
        public global::Assets.Scripts.Business.Results.NetworkDeviceContentResult On(global::Assets.Scripts.Business.Request.NetworkDeviceContentRequest request) {
            var result = new global::Assets.Scripts.Business.Results.NetworkDeviceContentResult();
            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != global::Assets.Scripts.API.ErrorCode.None) {
                return result;
            }
            StartCoroutineAndWait(global::Assets.Scripts.Helpers.BrowsingHelpers.AbstractMusicBrowsingHelper.Instance.GetShareFoldersWithCredentials(request.ModelsContainer, k => result = k));
            return result;
        }

        /// <summary>
        /// Lists a network folder described by request.ModelsContainer.
        /// </summary>
        public global::Assets.Scripts.Business.Results.NetworkFolderContentResult On(global::Assets.Scripts.Business.Request.NetworkFolderContentRequest request) {
            var result = new global::Assets.Scripts.Business.Results.NetworkFolderContentResult();
            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != global::Assets.Scripts.API.ErrorCode.None) {
                return result;
            }
            StartCoroutineAndWait(global::Assets.Scripts.Helpers.BrowsingHelpers.AbstractMusicBrowsingHelper.Instance.GetNetworkFolder(request.ModelsContainer, k => result = k));
            return result;
        }

        /// <summary>
        /// Opens a shortcut's content from request.ModelsContainer through the browsing helper.
        /// </summary>
        public global::Assets.Scripts.Business.Results.ShortcutContentResult On(global::Assets.Scripts.Business.Request.ShortcutContentRequest request) {
            var result = new global::Assets.Scripts.Business.Results.ShortcutContentResult();
            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != global::Assets.Scripts.API.ErrorCode.None) {
                return result;
            }
            StartCoroutineAndWait(global::Assets.Scripts.Helpers.BrowsingHelpers.AbstractMusicBrowsingHelper.Instance.GetShortcutContent(request.ModelsContainer, k => result = k));
            return result;
        }

        /// <summary>
        /// Moves an item inside playlist PlaylistName from Target to Destination. The browsing
        /// helper applies the move and builds the reply.
        /// </summary>
        public global::Assets.Scripts.Business.Results.MovePlaylistMusicItemResult On(global::Assets.Scripts.Business.Request.MovePlaylistMusicItemRequest request) {
            var result = new global::Assets.Scripts.Business.Results.MovePlaylistMusicItemResult();
            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != global::Assets.Scripts.API.ErrorCode.None) {
                return result;
            }
            StartCoroutineAndWait(global::Assets.Scripts.Helpers.BrowsingHelpers.AbstractMusicBrowsingHelper.Instance.MoveMusicItemFromPlaylist(request.PlaylistName, request.Target, request.Destination, k => result = k));
            return result;
        }

        /// <summary>
        /// Removes the item Target from playlist PlaylistName through the browsing helper.
        /// </summary>
        public global::Assets.Scripts.Business.Results.RemovePlaylistMusicItemResult On(global::Assets.Scripts.Business.Request.RemovePlaylistMusicItemRequest request) {
            var result = new global::Assets.Scripts.Business.Results.RemovePlaylistMusicItemResult();
            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != global::Assets.Scripts.API.ErrorCode.None) {
                return result;
            }
            StartCoroutineAndWait(global::Assets.Scripts.Helpers.BrowsingHelpers.AbstractMusicBrowsingHelper.Instance.RemoveMusicItemFromPlaylist(request.PlaylistName, request.Target, k => result = k));
            return result;
        }

        /// <summary>
        /// Returns the items of the playlist called request.Name.
        /// </summary>
        public global::Assets.Scripts.Business.Results.PlaylistContentResult On(global::Assets.Scripts.Business.Request.PlaylistContentRequest request) {
            var result = new global::Assets.Scripts.Business.Results.PlaylistContentResult();
            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != global::Assets.Scripts.API.ErrorCode.None) {
                return result;
            }
            StartCoroutineAndWait(global::Assets.Scripts.Helpers.BrowsingHelpers.AbstractMusicBrowsingHelper.Instance.GetPlaylistContent(request.Name, k => result = k));
            return result;
        }

        /// <summary>
        /// Hands request.Credential to the browsing helper's SetLastCredentials. The helper's reply
        /// is returned.
        /// </summary>
        public global::Assets.Scripts.Business.Results.SetLastCredentialsResult On(global::Assets.Scripts.Business.Request.SetLastCredentialsRequest request) {
            var result = new global::Assets.Scripts.Business.Results.SetLastCredentialsResult();
            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != global::Assets.Scripts.API.ErrorCode.None) {
                return result;
            }
            StartCoroutineAndWait(global::Assets.Scripts.Helpers.BrowsingHelpers.AbstractMusicBrowsingHelper.Instance.SetLastCredentials(request.Credential, k => result = k));
            return result;
        }

        /// <summary>
        /// Asks the update helper factory to start an update, given request.LastVersion.
        /// </summary>
        public global::Assets.Scripts.Business.Request.UpdateFromRemoteResult On(global::Assets.Scripts.Business.Request.UpdateFromRemoteRequest request) {
            var result = new global::Assets.Scripts.Business.Request.UpdateFromRemoteResult();
            // false by default, so a rejected key or a callback that never runs both report that
            // no update was launched.
            result.UpdateLaunch = false;
            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != global::Assets.Scripts.API.ErrorCode.None) {
                return result;
            }
            // The callback sets only UpdateLaunch and does not replace the object, so the
            // ErrorCode from the key check is kept.
            StartCoroutineAndWait(global::Assets.Scripts.Helpers.UpdateHelpers.UpdateHelperFactory.StartUpdate(request.LastVersion, k => result.UpdateLaunch = k));
            return result;
        }

        /// <summary>
        /// Reports the business singleton's current UpdateState, read directly on the calling
        /// thread with no coroutine.
        /// </summary>
        public global::Assets.Scripts.Business.Result.UpdateStateResult On(global::Assets.Scripts.Business.Request.UpdateStateRequest request) {
            var result = new global::Assets.Scripts.Business.Result.UpdateStateResult();
            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != global::Assets.Scripts.API.ErrorCode.None) {
                return result;
            }
            result.updateState = global::Assets.Scripts.Business.RenvetecBusiness.Instance.UpdateState;
            return result;
        }

        /// <summary>
        /// Creates the folder at request.NewFolderPath through the file process helper, which also
        /// builds the reply.
        /// </summary>
        public global::Assets.Scripts.Business.Results.CreateFolderResult On(global::Assets.Scripts.Business.Request.CreateFolderRequest request) {
            var result = new global::Assets.Scripts.Business.Results.CreateFolderResult();
            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != global::Assets.Scripts.API.ErrorCode.None) {
                return result;
            }
            StartCoroutineAndWait(global::Assets.Scripts.Helpers.FileProcessHelpers.AbstractFileProcessHelper.Instance.CreateNewFolder(request.NewFolderPath, k => result = k));
            return result;
        }

        /// <summary>
        /// Renames or moves a file from OldPath to NewPath. The file process helper's reply is
        /// returned.
        /// </summary>
        public global::Assets.Scripts.Business.Results.RenameFileResult On(global::Assets.Scripts.Business.Request.RenameFileRequest request) {
            var result = new global::Assets.Scripts.Business.Results.RenameFileResult();
            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != global::Assets.Scripts.API.ErrorCode.None) {
                return result;
            }
            StartCoroutineAndWait(global::Assets.Scripts.Helpers.FileProcessHelpers.AbstractFileProcessHelper.Instance.RenameFile(request.OldPath, request.NewPath, k => result = k));
            return result;
        }

        /// <summary>
        /// Renames a playlist from OldName to NewName through the music business helper.
        /// </summary>
        public global::Assets.Scripts.Business.Results.RenamePlaylistResult On(global::Assets.Scripts.Business.Requests.RenamePlaylistRequest request) {
            var result = new global::Assets.Scripts.Business.Results.RenamePlaylistResult();
            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != global::Assets.Scripts.API.ErrorCode.None) {
                return result;
            }
            StartCoroutineAndWait(global::Assets.Scripts.Helpers.MusicBusinessHelper.AbstractMusicBusinessHelper.Instance.RenamePlaylist(request.OldName, request.NewName, k => result = k));
            return result;
        }

        /// <summary>
        /// Deletes every path in request.Paths in one helper call. Per-file outcomes, if any, are
        /// in the helper's reply.
        /// </summary>
        public global::Assets.Scripts.Business.Results.DeleteFilesResult On(global::Assets.Scripts.Business.Request.DeleteFilesRequest request) {
            var result = new global::Assets.Scripts.Business.Results.DeleteFilesResult();
            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != global::Assets.Scripts.API.ErrorCode.None) {
                return result;
            }
            StartCoroutineAndWait(global::Assets.Scripts.Helpers.FileProcessHelpers.AbstractFileProcessHelper.Instance.DeleteFiles(request.Paths, k => result = k));
            return result;
        }

        /// <summary>
        /// Copies or moves request.Paths into DestinationPath. IsCutFiles and ReplaceFiles go to
        /// the file process helper unchanged.
        /// </summary>
        public global::Assets.Scripts.Business.Results.PasteFilesResult On(global::Assets.Scripts.Business.Request.PasteFilesRequest request) {
            var result = new global::Assets.Scripts.Business.Results.PasteFilesResult();
            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != global::Assets.Scripts.API.ErrorCode.None) {
                return result;
            }
            StartCoroutineAndWait(global::Assets.Scripts.Helpers.FileProcessHelpers.AbstractFileProcessHelper.Instance.PasteFiles(request.Paths, request.DestinationPath, request.IsCutFiles, request.ReplaceFiles, k => result = k));
            return result;
        }

        /// <summary>
        /// Adds a shortcut built from request.MainLine and request.ModelsContainer through the
        /// music business helper.
        /// </summary>
        public global::Assets.Scripts.Business.Results.AddToShortcutsResult On(global::Assets.Scripts.Business.Request.AddToShortcutsRequest request) {
            var result = new global::Assets.Scripts.Business.Results.AddToShortcutsResult();
            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != global::Assets.Scripts.API.ErrorCode.None) {
                return result;
            }
            StartCoroutineAndWait(global::Assets.Scripts.Helpers.MusicBusinessHelper.AbstractMusicBusinessHelper.Instance.AddToShortcuts(request.MainLine, request.ModelsContainer, k => result = k));
            return result;
        }

        /// <summary>
        /// Removes the shortcut identified by request.Id.
        /// </summary>
        public global::Assets.Scripts.Business.Results.RemoveFromShortcutsResult On(global::Assets.Scripts.Business.Request.RemoveFromShortcutsRequest request) {
            var result = new global::Assets.Scripts.Business.Results.RemoveFromShortcutsResult();
            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != global::Assets.Scripts.API.ErrorCode.None) {
                return result;
            }
            StartCoroutineAndWait(global::Assets.Scripts.Helpers.MusicBusinessHelper.AbstractMusicBusinessHelper.Instance.RemoveFromShortcuts(request.Id, k => result = k));
            return result;
        }

        /// <summary>
        /// Clears all shortcuts. The request carries only the API key, which is checked first.
        /// </summary>
        public global::Assets.Scripts.Business.Results.RemoveAllShortcutsResult On(global::Assets.Scripts.Business.Request.RemoveAllShortcutsRequest request) {
            var result = new global::Assets.Scripts.Business.Results.RemoveAllShortcutsResult();
            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != global::Assets.Scripts.API.ErrorCode.None) {
                return result;
            }
            StartCoroutineAndWait(global::Assets.Scripts.Helpers.MusicBusinessHelper.AbstractMusicBusinessHelper.Instance.RemoveAllShortcuts(k => result = k));
            return result;
        }

        private System.Collections.IEnumerator CheckRenvetecService(System.Action<global::Assets.Scripts.API.CheckRenvetecServiceResult> onCompleted) {
            yield break;
        }

        private System.Collections.IEnumerator StartRenvetecService(System.Action<global::Assets.Scripts.API.StartRenvetecServiceResult> onCompleted) {
            yield break;
        }
    }
}
