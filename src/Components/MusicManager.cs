/*
 * Coordinates music playback: it owns the playlist, one current player state, and a set of Action
 * events that fan each change out to the two player control components and back into this class.
 * Playback commands run as AbstractMusicBusinessHelper coroutines and then broadcast the state
 * with SendState. Next and previous decisions are made here from the loop and chained flags in the
 * shared Configuration. Incoming states are queued by ProcessNewState and applied once per frame
 * in Update, which fires only the events whose values changed. Init must run first, because it
 * creates the state object, the helper components and the event wiring that the other methods rely
 * on.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using Assets.Scripts.Business;
using Assets.Scripts.Business.Enum;
using Assets.Scripts.Business.Results;
using Assets.Scripts.Business.UDPMessages;
using Assets.Scripts.Controllers;
using Assets.Scripts.Helpers;
using Assets.Scripts.Helpers.ImageHelpers;
using Assets.Scripts.Helpers.MusicBusinessHelper;
using UnityEngine;

namespace Assets.Scripts.Components
{
    public class MusicManager : MonoBehaviour
    {
        /// <summary>
        /// Assigned only in Init, not in Awake, so other code can reach this component through
        /// Instance only after Init has run.
        /// </summary>
        public static MusicManager Instance;

        /// <summary>
        /// Created in Init and subscribed to in InitDelegates, so assigning a new instance later
        /// would leave the new one without those subscriptions.
        /// </summary>
        public PlaylistManager PlaylistManager;

        public FavoriteModeHelperComponent FavoriteModeHelper { get; private set; }
        public PlaylistHelperComponent PlaylistHelper { get; private set; }

        public PictureHelperComponent PictureHelper { get; set; }

        /// <summary>
        /// Handle of the playlist-building coroutine; InitPlaylistFromTrack and
        /// InitPlaylistFromPlaylist stop it before starting another, so at most one of theirs runs
        /// at a time.
        /// </summary>
        public Coroutine _createPlaylist;


        /// <summary>
        /// Passed as the count limit to RegisterMusicToHistoricalStorage.
        /// </summary>
        public const int MaxHistoricalCountDefault = 100;
        /// <summary>
        /// Seconds: a previous call within this window of the last one steps back a track; a later
        /// call restarts the current track instead.
        /// </summary>
        public const float CooldownPreviousCall = 5f;
        /// <summary>
        /// Seconds of Playing time a track must exceed before it is registered to historical
        /// storage.
        /// </summary>
        public const float TimeLimitForHistoricalStorage = 20f;

        /// <summary>
        /// Grows by Time.deltaTime only on frames where the state is Playing, so paused time is not
        /// counted; reset to 0 on every new track.
        /// </summary>
        private float _timerCurrentMusicForHistoricalStorage;

        /// <summary>
        /// Set once the current track has been registered, so each track is registered at most once
        /// until OnNewTrack clears it.
        /// </summary>
        private bool _currentMusicAlreadyChecked;

        /// <summary>
        /// The setter swaps the whole state object, just as UpdatePlayerAppState does when it
        /// applies a new state.
        /// </summary>
        public PlayerAppState CurrentPlayerAppState
        {
            get => _currentPlayerAppState;
            set => _currentPlayerAppState = value;
        }

        private PlayerAppState _currentPlayerAppState;
        /// <summary>
        /// Latest state handed to ProcessNewState and waiting for the next Update; a second call in
        /// the same frame overwrites it, so only the last one is applied.
        /// </summary>
        private PlayerAppState _freshNewPlayerState;
        /// <summary>
        /// True only while UpdatePlayerAppState is applying a state; every exit path of that method
        /// resets it.
        /// </summary>
        private bool _processingNewState;
        
        /// <summary>
        /// Each event starts with an empty lambda, so invoking it with no subscribers does nothing
        /// and needs no null check.
        /// </summary>
        public Action OnPlay = () => { };
        public Action OnPause = () => { };
        public Action OnTrackEnded = () => { };
        public Action<MusicTrack, TechnicalInformation> OnNewTrack = (a, b) => { };
        public Action<MusicTrackFavoriteStateEnum> OnSetFavMode = (a) => { };
        public Action<bool> OnSetLoopMode = (a) => { };
        public Action<bool> OnSetRandomMode = (a) => { };
        public Action<bool> OnSetChainedMode = (a) => { };
        public Action<int> OnUpdateTimer = (a) => { };
        public Action<int> OnUpdateLength = (a) => { };
        public Action<float> OnVolumeChanged = (a) => { };
        public Action OnBuildingPlaylist = () => { };
        

        /// <summary>
        /// Starts at construction time, so a previous call within five seconds of creation steps
        /// back instead of restarting the track.
        /// </summary>
        private DateTime _timerLastTimePrevious = DateTime.UtcNow;

        /// <summary>
        /// The order matters: the state object and the PlaylistManager must exist before
        /// InitDelegates subscribes to them, and the control components' Instance fields must
        /// already be set.
        /// </summary>
        public void Init()
        {
            //Singleton
            Instance = this;

            //create PlaylistManager
            PlaylistManager = new PlaylistManager();
            // Update dereferences this object as soon as a state is pending, so ProcessNewState
            // results are only safe to apply after Init.
            _currentPlayerAppState = new PlayerAppState();

            //create FavoriteModeHelper
            FavoriteModeHelper = gameObject.AddComponent<FavoriteModeHelperComponent>();

            //create PlaylistHelper
            PlaylistHelper = gameObject.AddComponent<PlaylistHelperComponent>();

            PictureHelper = gameObject.AddComponent<PictureHelperComponent>();

            InitDelegates();

            // Runs asynchronously; the state's volume changes only when the later ChangeVolume
            // call succeeds.
            StartCoroutine(InitVolume());

            // Only the chained flag is pushed to the control component here; the loop and random
            // flags are not sent during Init.
            OnSetChainedMode(RenvetecBusiness.Instance.Configuration.ChainedMode);
        }

        private void InitDelegates()
        {
            // Handlers run in subscription order: both control components first, then
            // ChangePlayStateToPlay marks Playing and broadcasts. OnPause follows the same
            // pattern.
            OnPlay += PlayerControlComponent.Instance.OrderPlay;
            OnPlay += AltPlayerControlComponent.Instance.OrderPlay;
            OnPlay += ChangePlayStateToPlay;

            OnVolumeChanged += PlayerControlComponent.Instance.OrderSetVolumeNormalized;

            OnPause += PlayerControlComponent.Instance.OrderPause;
            OnPause += AltPlayerControlComponent.Instance.OrderPause;
            OnPause += ChangePlayStateToPause;

            OnTrackEnded += PlayerControlComponent.Instance.OrderTrackEnded;
            OnTrackEnded += AltPlayerControlComponent.Instance.OrderTrackEnded;

            OnNewTrack += (a, b) => AltPlayerControlComponent.Instance.OrderSetMusicData(a, b);
            OnNewTrack += (a, b) => PlayerControlComponent.Instance.OrderSetMusicData(a, b);
            // Each new track also resets the historical-storage timer and flag, after both control
            // components have received the track data.
            OnNewTrack += PrepareNewMusicCandidateForHistoricalStorage;

            OnSetLoopMode += PlayerControlComponent.Instance.OrderSetLoopMode;
            OnSetFavMode += PlayerControlComponent.Instance.UpdateFavModeGlyph;
            OnSetChainedMode += PlayerControlComponent.Instance.OrderSetChainedMode;
            OnSetRandomMode += PlayerControlComponent.Instance.OrderSetRandomMode;

            OnUpdateTimer += AltPlayerControlComponent.Instance.OrderUpdateTimer;
            OnUpdateLength += AltPlayerControlComponent.Instance.OrderUpdateLength;

            OnBuildingPlaylist += PlayerControlComponent.Instance.OrderBuildingPlaylist;

            // These three subscriptions let the playlist drive playback: the first ready track is
            // loaded, a waiting state resumes next or previous, and the end of playback stops
            // everything.
            PlaylistManager.OnFirstTrackReady += PlayMusic;
            PlaylistManager.ResumeFromWaitingState += ResumeFromWaitingState;
            PlaylistManager.OnPlaybackFinished += TrackHasEnded;
        }

        /// <summary>
        /// The helper's volume is divided by 15 to get a normalized value, and ChangeVolume
        /// multiplies it back; for example 9 gives 0.6. If the callback never fires, the default
        /// GetVolumeResult's Volume is used.
        /// </summary>
        private IEnumerator InitVolume()
        {
            var getVolumeResult = new GetVolumeResult();
            yield return StartCoroutine(AbstractMusicBusinessHelper.Instance.GetVolume(k => getVolumeResult = k));
            StartCoroutine(ChangeVolume(getVolumeResult.Volume / 15f));
        }

        /// <summary>
        /// Runs synchronously and is not stored in _createPlaylist. The current track is stopped
        /// and the UI told a playlist is building before the folder is read.
        /// </summary>
        public void InitPlaylistFromFolder(string folderPath)
        {
            TrackHasEnded();
            OnBuildingPlaylist();
            PlaylistManager.InitFromFolder(folderPath,
                RenvetecBusiness.Instance.Configuration.RandomMode);
            
        }

        public void InitPlaylistFromTrack(string trackPath)
        {
            // Cancels the previous build started from a track or a playlist, so two builds do not
            // feed the same PlaylistManager.
            if (_createPlaylist != null)
                StopCoroutine(_createPlaylist);

            _createPlaylist = StartCoroutine(InitPlaylistFromTrackCoroutine(trackPath));
        }

        /// <summary>
        /// Unity runs a coroutine up to its first yield inside StartCoroutine, so the stop and the
        /// building notice happen before InitPlaylistFromTrack returns.
        /// </summary>
        private IEnumerator InitPlaylistFromTrackCoroutine(string trackPath)
        {
            //Stop whatever is currently happening
            TrackHasEnded();
            //Server is building playlist
            OnBuildingPlaylist();

            //Init playlist from the track provided
            yield return StartCoroutine(PlaylistManager.InitFromTrack(trackPath,
                    RenvetecBusiness.Instance.Configuration.RandomMode)
            );
        }

        public void InitPlaylistFromPlaylist(string playlistName, string filePath = null)
        {
            if (_createPlaylist != null)
                StopCoroutine(_createPlaylist);

            // Stopping and notifying happen before the coroutine starts, which matches the track
            // path's timing.
            TrackHasEnded();
            OnBuildingPlaylist();
            _createPlaylist = StartCoroutine(InitPlaylistFromPlaylistCoroutine(playlistName, filePath));
        }

        public IEnumerator InitPlaylistFromPlaylistCoroutine(string playlistName, string filePath = null)
        {
            //init playlist from the playlist provided

            PlaylistManager.InitFromPlaylist(playlistName,
                    filePath,
                    RenvetecBusiness.Instance.Configuration.RandomMode);
            // InitFromPlaylist is called synchronously, so this coroutine finishes in the same
            // step it starts.
            yield break;
        }

        /// <summary>
        /// Subscribed to PlaylistManager.ResumeFromWaitingState: true moves forward, false moves
        /// back. Both calls do nothing if the state is already Stopped.
        /// </summary>
        private void ResumeFromWaitingState(bool nextOrPrevious)
        {
            if (nextOrPrevious)
                SetNextTrack();
            else
                SetPreviousTrack();
        }

        private void ChangePlayStateToPlay()
        {
            _currentPlayerAppState.PlaybackMode = MusicPlaybackStateEnum.Playing;
            // Broadcasts after the mode change, so listeners receive Playing rather than the
            // previous mode.
            AbstractMusicBusinessHelper.Instance.SendState();
        }

        private void ChangePlayStateToPause()
        {
            _currentPlayerAppState.PlaybackMode = MusicPlaybackStateEnum.Paused;
            AbstractMusicBusinessHelper.Instance.SendState();
        }

        #region BASE FUNCTIONS

        /// <summary>
        /// Per-frame order: the helper updates run before the pending state is applied, so they
        /// still see the previous state during this frame.
        /// </summary>
        private void Update()
        {
            //This function is here to reduce the load on the server.
            AbstractMusicBusinessHelper.Instance.UpdateCurrentMusicTimePosition();

            //This function is launched to reduce the load on the server.
            AbstractMusicBusinessHelper.Instance.UpdatePlayerStateBroadcast();

            //This function is here to check if we need to write the music in historical documents.
            AbstractMusicBusinessHelper.Instance.UpdateMusicCandidateForHistoricalStorage();

            //Apply the fresh new state
            UpdatePlayerAppState();
        }

        /// <summary>
        /// Applies at most one pending state per frame. It compares the state with the current one
        /// to decide which events to fire, pushes mode flags into Configuration, and then adopts
        /// the new object whole.
        /// </summary>
        private void UpdatePlayerAppState()
        {
            if (_freshNewPlayerState == null)
            {
                _processingNewState = false;
                return;
            }

            if (_processingNewState)
                return;

            _processingNewState = true;

            //If time is late, don't update
            if (_currentPlayerAppState.StateTime > _freshNewPlayerState.StateTime)
            {
                // Only strictly older states are dropped; a state with an equal StateTime is still
                // applied.
                _freshNewPlayerState = null;
                _processingNewState = false;
                return;
            }

            // Track, playback, timer and length events fire only when the Identifier differs, so a
            // repeat of the same state changes just volume, modes and favorite.
            if (_currentPlayerAppState.Identifier != _freshNewPlayerState.Identifier)
            {
                if (_freshNewPlayerState.CurrentMusic != null)
                {
                    OnNewTrack(_freshNewPlayerState.CurrentMusic, _freshNewPlayerState.TechnicalInformation);
                }

                // A playback mode other than these three fires no playback event.
                if (_freshNewPlayerState.PlaybackMode == MusicPlaybackStateEnum.Playing)
                {
                    OnPlay();
                }
                else if (_freshNewPlayerState.PlaybackMode == MusicPlaybackStateEnum.Paused)
                {
                    OnPause();
                }
                else if (_freshNewPlayerState.PlaybackMode == MusicPlaybackStateEnum.Stopped)
                {
                    OnTrackEnded();
                }

                // The timer is always sent on an identifier change. Length is sent only if it
                // changed and the track is not stopped; for example, going from 180000 to 0 while
                // Stopped sends nothing.
                OnUpdateTimer(_freshNewPlayerState.CurrentTimePosition);
                if (_freshNewPlayerState.CurrentLength != _currentPlayerAppState.CurrentLength &&
                    _freshNewPlayerState.PlaybackMode != MusicPlaybackStateEnum.Stopped)
                {
                    OnUpdateLength(_freshNewPlayerState.CurrentLength);
                }
            }

            // Volume and favorite are compared with the current state, while the three mode flags
            // are compared with Configuration.
            if (_freshNewPlayerState.CurrentVolumeNormalized != _currentPlayerAppState.CurrentVolumeNormalized)
            {
                OnVolumeChanged(_freshNewPlayerState.CurrentVolumeNormalized);
            }

            if (_freshNewPlayerState.RandomMode != RenvetecBusiness.Instance.Configuration.RandomMode)
            {
                // Configuration is written before the event fires, so handlers that read
                // Configuration already see the new value. The chained and loop blocks follow the
                // same order.
                RenvetecBusiness.Instance.Configuration.RandomMode =
                _freshNewPlayerState.RandomMode;
                OnSetRandomMode(_freshNewPlayerState.RandomMode);
                var message = string.Empty;
                if (_freshNewPlayerState.RandomMode)
                {
                    message = LocalizationComponent.TranslateText("Messages.RandomEnabled");
                }
                else
                {
                    message = LocalizationComponent.TranslateText("Messages.RandomDisabled");
                }
            }

            if (_freshNewPlayerState.ChainedMode != RenvetecBusiness.Instance.Configuration.ChainedMode)
            {
                RenvetecBusiness.Instance.Configuration.ChainedMode =
                _freshNewPlayerState.ChainedMode;
                OnSetChainedMode(_freshNewPlayerState.ChainedMode);
                var message = string.Empty;
                if (_freshNewPlayerState.ChainedMode)
                {
                    message = LocalizationComponent.TranslateText("Messages.ChainedModeEnabled");
                }
                else
                {
                    message = LocalizationComponent.TranslateText("Messages.ChainedModeDisabled");
                }
            }

            if (_freshNewPlayerState.LoopMode != RenvetecBusiness.Instance.Configuration.LoopMode)
            {
                RenvetecBusiness.Instance.Configuration.LoopMode =
                _freshNewPlayerState.LoopMode;
                OnSetLoopMode(_freshNewPlayerState.LoopMode);
                var message = string.Empty;
                if (_freshNewPlayerState.LoopMode)
                {
                    message = LocalizationComponent.TranslateText("Messages.LoopModeEnabled");
                }
                else
                {
                    message = LocalizationComponent.TranslateText("Messages.LoopModeDisabled");
                }
            }

            if (_freshNewPlayerState.FavMode != _currentPlayerAppState.FavMode)
            {
                OnSetFavMode(_freshNewPlayerState.FavMode);
                var message = LocalizationComponent.TranslateText($"Messages.Set{_freshNewPlayerState.FavMode}");
            }

            // The incoming object replaces the current one outright, including LastTime and
            // CurrentTimePosition, which feed UpdateCurrentMusicTimePositionPlayer.
            _currentPlayerAppState = _freshNewPlayerState;
            _freshNewPlayerState = null;
            _processingNewState = false;
        }

        /// <summary>
        /// Advances the position locally by the elapsed milliseconds while Playing; for example,
        /// 30000 with LastTime 1.5 s ago becomes 31500. LastTime is reset on each call so time is
        /// not counted twice.
        /// </summary>
        public void UpdateCurrentMusicTimePositionPlayer()
        {
            if (_currentPlayerAppState.PlaybackMode == MusicPlaybackStateEnum.Playing)
            {
                _currentPlayerAppState.CurrentTimePosition +=
                    (int) (DateTime.UtcNow - _currentPlayerAppState.LastTime).TotalMilliseconds;
                _currentPlayerAppState.LastTime = DateTime.UtcNow;
                OnUpdateTimer(_currentPlayerAppState.CurrentTimePosition);
            }
        }

        /// <summary>
        /// On failure the music is stopped, OnTrackEnded fires, and onResult is not invoked; on
        /// success the favorite status is requested and the state broadcast before onResult runs.
        /// </summary>
        public IEnumerator LoadMusic(MusicTrack musicTrack, Action<LoadMusicResult> onResult = null)
        {
            var loadMusicResult = new LoadMusicResult();
            yield return StartCoroutine(AbstractMusicBusinessHelper.Instance.LaunchSingleMusic(musicTrack,
                k => { loadMusicResult = k; }));

            //Something went wrong when launching music
            if (loadMusicResult == null || loadMusicResult.ErrorCode != API.ErrorCode.None)
            {
                AbstractMusicBusinessHelper.Instance.StopMusic();
                OnTrackEnded();
                yield break;
            }

            AbstractMusicBusinessHelper.Instance.GetFavoriteStatus();
            AbstractMusicBusinessHelper.Instance.SendState();

            onResult?.Invoke(loadMusicResult);
        }

        /// <summary>
        /// The normalized value is scaled by 15 and truncated; for example, 0.5 becomes 7. State
        /// and listeners are updated only on success, but the state is broadcast either way.
        /// </summary>
        public IEnumerator ChangeVolume(float newValue)
        {
            var setVolumeResult = new SetVolumeResult();

            yield return StartCoroutine(AbstractMusicBusinessHelper.Instance.SetVolume(
                (int) (newValue * 15f), result => { setVolumeResult = result; }));
            if (setVolumeResult.ErrorCode == API.ErrorCode.None)
            {
                _currentPlayerAppState.CurrentVolumeNormalized = newValue;
                OnVolumeChanged(newValue);
            }

            AbstractMusicBusinessHelper.Instance.SendState();
        }

        /// <summary>
        /// Requires CurrentMusic to be non-null, because its Path is read. If the callback never
        /// fires, Normal is used. The glyph is updated directly, not through OnSetFavMode.
        /// </summary>
        public IEnumerator GetFavoriteStatusFromCurrentMusic()
        {
            var currentMusicFavoriteMode = MusicTrackFavoriteStateEnum.Normal;
            yield return StartCoroutine(
                FavoriteModeHelper.GetFavModeFromTrack(_currentPlayerAppState.CurrentMusic.Path,
                    k =>
                    {
                        currentMusicFavoriteMode = k;
                    }
                )
            );

            // Only these three values are handled; any other value leaves FavMode and the glyph
            // unchanged.
            switch (currentMusicFavoriteMode)
            {
                case MusicTrackFavoriteStateEnum.Normal:
                    _currentPlayerAppState.FavMode = MusicTrackFavoriteStateEnum.Normal;

                    PlayerControlComponent.Instance.UpdateFavModeGlyph(_currentPlayerAppState.FavMode);

                    break;
                case MusicTrackFavoriteStateEnum.Favorite:
                    _currentPlayerAppState.FavMode = MusicTrackFavoriteStateEnum.Favorite;

                    PlayerControlComponent.Instance.UpdateFavModeGlyph(_currentPlayerAppState.FavMode);

                    break;
                case MusicTrackFavoriteStateEnum.Excluded:
                    _currentPlayerAppState.FavMode = MusicTrackFavoriteStateEnum.Excluded;

                    PlayerControlComponent.Instance.UpdateFavModeGlyph(_currentPlayerAppState.FavMode);

                    break;
            }
        }

        #endregion

        #region CLIENT

        /// <summary>
        /// Converts a 0–1 fraction into a position within CurrentLength; for example, 0.25 with a
        /// length of 240000 gives 60000 after truncation.
        /// </summary>
        public void SetPosition(float newPosition)
        {
            //Send new seek
            StartCoroutine(SetPositionCoroutine((int) (newPosition * _currentPlayerAppState.CurrentLength)));
        }

        private IEnumerator SetPositionCoroutine(int position)
        {
            SetPositionResult setPositionResult = null;
            yield return StartCoroutine(
                AbstractMusicBusinessHelper.Instance.SetPosition(position,
                    result => { setPositionResult = result; }));

            //Position has failed to be set
            if (setPositionResult != null && setPositionResult.ErrorCode != API.ErrorCode.None)
            {
                // A null result, meaning the callback never ran, is not logged; only an explicit
                // error code is.
                Debug.LogError("Failed to set position.");
            }
        }

        public void PlayPauseMusic()
        {
            // From a stopped state there is nothing to toggle, so the playlist's current track is
            // loaded instead; a remote holds no playlist, so it asks the player to play its own.
            if (_currentPlayerAppState.PlaybackMode == MusicPlaybackStateEnum.Stopped && PlaylistManager.GetCurrentMusic() != null)
            {
                PlayMusic();
            }
            else
            {
                StartCoroutine(PlayPauseMusicCoroutine());
            }
        }

        private IEnumerator PlayPauseMusicCoroutine()
        {
            PlayPauseResult playPauseResult = null;
            yield return StartCoroutine(
                AbstractMusicBusinessHelper.Instance.PlayPause(result => { playPauseResult = result; }));
        }

        /// <summary>
        /// Loads the playlist's current track again, or does nothing if there is none. It is also
        /// the handler for OnFirstTrackReady.
        /// </summary>
        private void PlayMusic()
        {
            MusicTrack track = PlaylistManager.GetCurrentMusic();
            if (track != null)
                StartCoroutine(LoadMusic(track));
        }

        private void PlayNextMusic()
        {
            // NextMusic advances the playlist; a null result leaves playback as it is.
            MusicTrack track = PlaylistManager.NextMusic();
            if (track != null)
                StartCoroutine(LoadMusic(track));
        }

        /// <summary>
        /// A second call within 5 seconds steps back. Otherwise the current track restarts. For
        /// example, calls at t=0, 3 and 10 give restart, previous, restart, because every call
        /// resets the timestamp.
        /// </summary>
        private void PlayPreviousMusic()
        {
            if ((DateTime.UtcNow - _timerLastTimePrevious).TotalSeconds < CooldownPreviousCall)
            {
                MusicTrack track = PlaylistManager.PreviousMusic();
                if (track != null)
                    StartCoroutine(LoadMusic(track));
            }
            else
            {
                PlayMusic();
            }
            _timerLastTimePrevious = DateTime.UtcNow;
        }

        /// <summary>
        /// The Switch methods and the track requests below all wait for the helper and then
        /// broadcast the state whatever the result.
        /// </summary>
        public IEnumerator SwitchLoopMode(bool newLoopMode)
        {
            SwitchLoopResult result = null;
            yield return StartCoroutine(
                AbstractMusicBusinessHelper.Instance.SwitchLoopMode(newLoopMode, k => result = k));
            AbstractMusicBusinessHelper.Instance.SendState();
        }

        public IEnumerator SwitchChainedMode(bool newChainedMode)
        {
            SwitchChainedResult result = null;

            yield return StartCoroutine(
                AbstractMusicBusinessHelper.Instance.SwitchChainedMode(newChainedMode, k => result = k));
            AbstractMusicBusinessHelper.Instance.SendState();
        }

        public IEnumerator SwitchFavMode(MusicTrackFavoriteStateEnum newFavMode, MusicTrack musicTrack)
        {
            SwitchFavoriteResult result = null;

            yield return StartCoroutine(
                AbstractMusicBusinessHelper.Instance.SwitchFavMode(newFavMode, musicTrack, k => result = k));
            AbstractMusicBusinessHelper.Instance.SendState();
        }

        public IEnumerator SwitchRandomMode(bool random)
        {
            SwitchRandomResult result = null;

            yield return StartCoroutine(
                AbstractMusicBusinessHelper.Instance.SwitchRandomMode(random, k => result = k));
            AbstractMusicBusinessHelper.Instance.SendState();
        }

        /// <summary>
        /// Delegates the move to the helper, unlike SetNextTrack, which chooses the track here from
        /// the playlist.
        /// </summary>
        public IEnumerator NextTrackRequest()
        {
            var result = new NextTrackResult();
            yield return StartCoroutine(
                AbstractMusicBusinessHelper.Instance.SetNextTrack(k => result = k));
            AbstractMusicBusinessHelper.Instance.SendState();
        }

        public IEnumerator PreviousTrackRequest()
        {
            var result = new PreviousTrackResult();
            yield return StartCoroutine(
                AbstractMusicBusinessHelper.Instance.SetPreviousTrack(k => result = k));
            AbstractMusicBusinessHelper.Instance.SendState();
        }


        /// <summary>
        /// Decision table when not Stopped: loop only replays the current track; neither flag
        /// stops; chained only advances unless at the last track; loop and chained advance, except
        /// that while the playlist is still generating at the last track they stop with a message.
        /// </summary>
        public void SetNextTrack()
        {
            if (CurrentPlayerAppState.PlaybackMode == MusicPlaybackStateEnum.Stopped)
                return;

            //Loop mode is enable and chained mode is not enable
            if (RenvetecBusiness.Instance.Configuration.LoopMode && !RenvetecBusiness.Instance.Configuration.ChainedMode)
            {
                //Start the playlist from the beginning
                PlayMusic();
            }
            //Loop mode is not enable and chained mode is enable
            else if (!RenvetecBusiness.Instance.Configuration.LoopMode &&
                     RenvetecBusiness.Instance.Configuration.ChainedMode)
            {
                //Playlist is entirely loaded
                if (PlaylistManager.IsPlaylistFullyLoaded())
                {
                    //end of the playlist
                    if (PlaylistManager.IsIndexAtLastMusic())
                    {
                        // With the whole playlist loaded and no loop, the last track ends
                        // playback.
                        TrackHasEnded();
                    }
                    else
                    {
                        PlayNextMusic();
                    }
                }
                //Playlist is still creating
                else
                {
                    //end of the playlist
                    if (PlaylistManager.IsIndexAtLastMusic())
                    {
                        // The same stop, preceded by a message, because later tracks may not exist
                        // yet.
                        RootController.Instance.DisplayMessage("Playlist.StillGenerating", 1f);
                        TrackHasEnded();
                    }
                    else
                    {
                        PlayNextMusic();
                    }
                }
            }
            //Loop mode is not enable and chained mode is not enable
            else if (!RenvetecBusiness.Instance.Configuration.LoopMode &&
                     !RenvetecBusiness.Instance.Configuration.ChainedMode)
            {
                //Return and end the music
                TrackHasEnded();
            }
            //Loop mode is enable and chained mode is enable
            else if (RenvetecBusiness.Instance.Configuration.LoopMode &&
                     RenvetecBusiness.Instance.Configuration.ChainedMode)
            {
                //Playlist is entirely loaded
                if (PlaylistManager.IsPlaylistFullyLoaded())
                {
                    // With loop on and the playlist complete, NextMusic alone decides what follows
                    // the last track.
                    PlayNextMusic();
                }
                //Playlist is still creating
                else
                {
                    //end of the playlist
                    if (PlaylistManager.IsIndexAtLastMusic())
                    {
                        RootController.Instance.DisplayMessage("Playlist.StillGenerating", 1f);
                        TrackHasEnded();
                    }
                    else
                    {
                        PlayNextMusic();
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors SetNextTrack, except that chained without loop does not check whether the
        /// playlist is fully loaded. Every step back goes through PlayPreviousMusic, so its
        /// cooldown may restart the current track instead.
        /// </summary>
        public void SetPreviousTrack()
        {
            //If there is no current music or it's stopped, don't switch
            if (CurrentPlayerAppState.PlaybackMode == MusicPlaybackStateEnum.Stopped)
                return;

            //Loop mode is enable and chained mode is not enable
            if (RenvetecBusiness.Instance.Configuration.LoopMode && !RenvetecBusiness.Instance.Configuration.ChainedMode)
            {
                //Start the playlist from the beginning
                PlayMusic();
            }
            //Loop mode is not enable and chained mode is enable
            else if (!RenvetecBusiness.Instance.Configuration.LoopMode &&
                     RenvetecBusiness.Instance.Configuration.ChainedMode)
            {
                //Playlist is at first music
                if (PlaylistManager.IsIndexAtFirstMusic())
                {
                    TrackHasEnded();
                }
                else
                {
                    PlayPreviousMusic();
                }
            }
            //Loop mode is not enable and chained mode is not enable
            else if (!RenvetecBusiness.Instance.Configuration.LoopMode &&
                     !RenvetecBusiness.Instance.Configuration.ChainedMode)
            {
                //Return and end the music
                TrackHasEnded();
            }
            //Loop mode is enable and chained mode is enable
            else if (RenvetecBusiness.Instance.Configuration.LoopMode &&
                     RenvetecBusiness.Instance.Configuration.ChainedMode)
            {
                //Playlist is entirely loaded
                if (PlaylistManager.IsPlaylistFullyLoaded())
                {
                    PlayPreviousMusic();
                }
                //Playlist is still creating
                else
                {
                    //start of the playlist
                    if (PlaylistManager.IsIndexAtFirstMusic())
                    {
                        RootController.Instance.DisplayMessage("Playlist.StillGenerating", 1f);
                        TrackHasEnded();
                    }
                    else
                    {
                        PlayPreviousMusic();
                    }
                }
            }
        }

        /// <summary>
        /// Stops the backend first, then notifies listeners, then records Stopped and clears the
        /// track, so the broadcast carries the cleared state. Each playlist init calls this so the
        /// old track stops before the new build.
        /// </summary>
        public void TrackHasEnded()
        {
            AbstractMusicBusinessHelper.Instance.StopMusic();
            OnTrackEnded();

            _currentPlayerAppState.PlaybackMode = MusicPlaybackStateEnum.Stopped;
            // After this, GetCurrentMusic returns null, and GetFavoriteStatusFromCurrentMusic must
            // not run until a new track is set.
            _currentPlayerAppState.CurrentMusic = null;

            AbstractMusicBusinessHelper.Instance.SendState();
        }

        public MusicTrack GetCurrentMusic()
        {
            return _currentPlayerAppState.CurrentMusic;
        }

        public void ShowPlaylists()
        {
            //Gather all stored playlists and show them
            StartCoroutine(AbstractMusicBusinessHelper.Instance.GetStoredPlaylists(
                RenvetecMusicController.Instance.ShowPlaylists));
        }

        /// <summary>
        /// If the callback never fires, a null result is passed to ShowAddToPlaylist along with the
        /// current track.
        /// </summary>
        public IEnumerator ShowAddToPlaylist()
        {
            StoredPlaylistsResult storedPlaylistsResult = null;
            yield return StartCoroutine(AbstractMusicBusinessHelper.Instance.GetStoredPlaylists(
                k => storedPlaylistsResult = k));

            RenvetecMusicController.Instance.ShowAddToPlaylist(storedPlaylistsResult, GetCurrentMusic());
        }

        /// <summary>
        /// Only queues the state; it is applied in the next Update by UpdatePlayerAppState.
        /// </summary>
        public void ProcessNewState(PlayerAppState playerAppState)
        {
            _freshNewPlayerState = playerAppState;
        }

        /// <summary>
        /// Signature matches OnNewTrack; both arguments are ignored, and only the per-track timer
        /// and flag are reset.
        /// </summary>
        private void PrepareNewMusicCandidateForHistoricalStorage(MusicTrack music, TechnicalInformation technicalInformation)
        {
            _timerCurrentMusicForHistoricalStorage = 0;
            _currentMusicAlreadyChecked = false;
        }

        //This function updates the historical documents
        public void UpdateMusicCandidateForHistoricalStorage()
        {
            if(_currentMusicAlreadyChecked)
                return;
            
            if (_currentPlayerAppState.PlaybackMode != MusicPlaybackStateEnum.Playing)
            {
                return;
            }

            if (_timerCurrentMusicForHistoricalStorage > TimeLimitForHistoricalStorage)
            {
                PlaylistHelper.RegisterMusicToHistoricalStorage(_currentPlayerAppState.CurrentMusic, MaxHistoricalCountDefault);

                _currentMusicAlreadyChecked = true;
            }
            else
            {
                _timerCurrentMusicForHistoricalStorage += Time.deltaTime;
            }
        }

        #endregion
    }
}
