/*
 * Builds and walks the play queue for a folder, a saved playlist or a single track's directory. It
 * is not a MonoBehaviour, so every coroutine runs on RootController.Instance. In folder mode a
 * scan feeds found tracks into a pool, and tracks move from the pool into the real playlist one
 * per GetCurrentMusic call while the scan runs, then all at once when it ends. Navigation shifts
 * _currentIndex and wraps it around the list ends. Each Init* call resets all state, stops any
 * running scan and reports readiness through OnFirstTrackReady.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.Business;
using Assets.Scripts.Business.Enum;
using Assets.Scripts.Controllers;
using Assets.Scripts.Framework;
using Assets.Scripts.Helpers;
using Assets.Scripts.Helpers.PathHelpers;

namespace Assets.Scripts.Components
{
    public class PlaylistManager
    {
        /// <summary>
        /// Position in _playlist; CapIndex wraps it before every read.
        /// </summary>
        private int _currentIndex = 0;
        private Playlist _playlist;
        /// <summary>
        /// Tracks found by a folder scan but not yet placed in _playlist.
        /// </summary>
        private Playlist _pool;
        private bool _random;
        /// <summary>
        /// Ensures OnFirstTrackReady fires once per folder scan, on the first track added to the
        /// pool.
        /// </summary>
        private bool _oneMusicHasBeenFoundAndWasLaunched;
        /// <summary>
        /// True from InitFromFolder until the scan coroutine finishes; while true, GetCurrentMusic
        /// pulls from the pool.
        /// </summary>
        private bool _searchingRunning;
        private bool _askingToResumeMusic;
        private bool _askingToGoNext;
        private AbstractPathHelper _pathHelper;
        /// <summary>
        /// Stored so ResetPlaylistManager can stop a previous search before starting a new one.
        /// </summary>
        private UnityEngine.Coroutine _searchCoroutine;
        private UnityEngine.Coroutine _scanCoroutine;

        /// <summary>
        /// Default empty delegates let the class invoke these without null checks.
        /// </summary>
        public Action OnFirstTrackReady = () => { };
        public Action OnPlaybackFinished = () => { };
        public Action<bool> ResumeFromWaitingState = a => { };

        public PlaylistManager()
        {
            _pathHelper = PathHelperFactory.Create();
        }

        /// <summary>
        /// Starts both lists empty. Any running search and scan are stopped, so no callback from an
        /// old scan can add tracks to the new lists.
        /// </summary>
        private void ResetPlaylistManager()
        {
            _playlist = new Playlist("Current", new List<MusicTrack>(), PlaylistTypeEnum.Normal);
            _pool = new Playlist("Current", new List<MusicTrack>(), PlaylistTypeEnum.Normal);
            _oneMusicHasBeenFoundAndWasLaunched = false;
            _currentIndex = 0;

            if (_searchCoroutine != null)
                RootController.Instance.StopCoroutine(_searchCoroutine);
            if (_scanCoroutine != null)
                RootController.Instance.StopCoroutine(_scanCoroutine);

            _searchingRunning = false;
        }

        /// <summary>
        /// Returns at once; tracks arrive asynchronously and OnFirstTrackReady fires when the first
        /// one enters the pool.
        /// </summary>
        public void InitFromFolder(string folderPath, bool random = false)
        {
            ResetPlaylistManager();

            _searchingRunning = true;
            _random = random;

            if (_random)
                _searchCoroutine = RootController.Instance.StartCoroutine(GetTracksInFolderRandomly(folderPath));
            else
                _searchCoroutine = RootController.Instance.StartCoroutine(GetTracksInFolder(folderPath));
        }

        /// <summary>
        /// Loads the playlist file synchronously and selects the first entry whose path exactly
        /// matches trackPath; if none matches, the index stays 0. Because _searchingRunning stays
        /// false here, the pool is never consulted.
        /// </summary>
        public void InitFromPlaylist(string playlistName, string trackPath, bool random = false)
        {
            ResetPlaylistManager();
            _random = random;

            string playlistPath = BusinessPath.GetPlaylistPath(playlistName + MusicManager.Instance.PlaylistHelper.RenvetecPlaylistExtension);
            _playlist = MusicManager.Instance.PlaylistHelper.CreateFromJsonFile(playlistPath);

            // getting index depending on track
            int index = 0;
            foreach (var item in _playlist.Musics)
            {
                if (item.Path == trackPath)
                {
                    _currentIndex = index;
                    break;
                }
                index++;
            }

            // Shuffling moves the selected track to position 0, so it still plays first.
            if (_random)
                ShuffleWithFirstIndex(_currentIndex);

            OnFirstTrackReady();
        }

        /// <summary>
        /// Unlike InitFromPlaylist, the track is matched by file name only, so the first file with
        /// that name in the directory listing is selected.
        /// </summary>
        public IEnumerator InitFromTrack(string trackPath, bool random = false)
        {
            ResetPlaylistManager();
            _random = random;

            yield return RootController.Instance.StartCoroutine(InitFromTrackCoroutine(trackPath));

            int index = 0;
            foreach (MusicTrack track in _playlist.Musics)
            {
                if (PathHelper.GetFileName(track.Path) == PathHelper.GetFileName(trackPath))
                {
                    _currentIndex = index;
                    break;
                }

                index++;
            }

            if (_random)
                ShuffleWithFirstIndex(_currentIndex);

            OnFirstTrackReady();
        }

        /// <summary>
        /// Lists the parent directory of trackPath through its contextual path, sorts the names
        /// naturally and appends every valid music file, yielding one frame per file. Tracks are
        /// stored under directoryParent plus the bare file name, not under the contextual path.
        /// </summary>
        private IEnumerator InitFromTrackCoroutine(string trackPath)
        {
            string directoryParent = PathHelper.GetParentFullName(trackPath);
            string path = null;
            yield return RootController.Instance.StartCoroutine(_pathHelper.GetContextualPath(directoryParent, sPath =>
            {
                path = sPath;
            }));

            string[] files = new string[] { };
            yield return RootController.Instance.StartCoroutine(DirectoryHelper.GetFileThreaded(path, sFiles =>
            {
                files = sFiles;
            }));

            files = NaturalComparer.Sort(files);

            AbstractPathHelper pathHelper = AbstractPathHelper.Create();
            foreach (string newFile in files)
            {
                if (pathHelper.IsValidMusic(newFile))
                {
                    _playlist.Musics.Add(new MusicTrack(directoryParent + Path.GetFileName(newFile)));
                }

                yield return null;
            }
        }

        // can return null
        public MusicTrack GetCurrentMusic()
        {
            // Returns the track at the wrapped index. During a folder search each call first moves
            // one track from the pool into the playlist, so stepping forward finds new entries
            // while the scan is still running.
            if (_playlist == null || _playlist.Musics == null)
                return null;

            // if we are searching we pick the music and add it to the real playlist
            if (_searchingRunning && _pool.Musics.Any())
                PickFromPoolAndAddToPlaylist();

            CapIndex();
            return _playlist.Musics[_currentIndex];
        }

        /// <summary>
        /// Wraps both ends: with 5 tracks, -1 becomes 4 and 5 becomes 0.
        /// </summary>
        private void CapIndex()
        {
            if (_currentIndex < 0)
                _currentIndex = _playlist.Musics.Count - 1;
            else if (_currentIndex > _playlist.Musics.Count - 1)
                _currentIndex = 0;
        }

        /// <summary>
        /// Steps forward; past the last track it wraps to the first.
        /// </summary>
        public MusicTrack NextMusic()
        {
            _currentIndex += 1;
            return GetCurrentMusic();
        }

        /// <summary>
        /// Steps back; before the first track it wraps to the last.
        /// </summary>
        public MusicTrack PreviousMusic()
        {
            _currentIndex -= 1;
            return GetCurrentMusic();
        }

        /// <summary>
        /// Duplicates are checked by path against the pool only, not against tracks already moved
        /// into the playlist.
        /// </summary>
        public void AddMusicToTheCurrentPool(MusicTrack source)
        {
            if (_pool.Musics.Exists(k => k.Path == source.Path))
            {
                UnityEngine.Debug.LogError("Error while adding music to the pool : Already exists");
                return;
            }

            _pool.Musics.Add(source);

            if (!_oneMusicHasBeenFoundAndWasLaunched)
            {
                _oneMusicHasBeenFoundAndWasLaunched = true;
                OnFirstTrackReady();
            }
        }

        public bool IsIndexAtLastMusic()
        {
            // Also returns true when there is no playlist or it is empty, so callers treat
            // "nothing to play" as being at the end.
            return (_playlist == null || _playlist.Musics == null || _playlist.Musics.Count == 0 || _currentIndex == _playlist.Musics.Count - 1);
        }

        public bool IsIndexAtFirstMusic()
        {
            return _currentIndex == 0;
        }

        public bool IsPlaylistFullyLoaded()
        {
            return !_searchingRunning;
        }

        /// <summary>
        /// Shows a one-based position, for example index 2 of 7 tracks gives "3/7".
        /// </summary>
        public string GetInfo()
        {
            if (_playlist != null)
                return (_currentIndex + 1) + "/" + _playlist.Musics.Count;

            return "Playlist empty";
        }

        public void AskToTriggerResumeWhenReady(bool nextOrPrevious)
        {
            _askingToGoNext = nextOrPrevious;
            _askingToResumeMusic = true;
        }

        /// <summary>
        /// Takes the first pool entry in order mode or a random one in random mode (Range's int
        /// upper bound is exclusive), appends it to the playlist and removes it from the pool.
        /// </summary>
        private void PickFromPoolAndAddToPlaylist()
        {
            if (!_pool.Musics.Any()) return;

            int index = 0;

            if (_random)
                index = UnityEngine.Random.Range(0, _pool.Musics.Count);

            _playlist.Musics.Add(_pool.Musics[index]);
            _pool.Musics.RemoveAt(index);
        }

        /// <summary>
        /// Takes the selected track out, shuffles the rest, puts it back at the front and resets
        /// the index. For example [A,B,C,D] with index 2 becomes [C, shuffled A/B/D].
        /// </summary>
        private void ShuffleWithFirstIndex(int index)
        {
            MusicTrack musicTrack = _playlist.Musics[index];
            _playlist.Musics.RemoveAt(index);
            _playlist.Musics = KnuthShuffleMusics(_playlist.Musics);
            _playlist.Musics.Insert(0, musicTrack);
            _currentIndex = 0;
        }

        /// <summary>
        /// Shuffles the list in place and returns the same instance.
        /// </summary>
        private List<MusicTrack> KnuthShuffleMusics(List<MusicTrack> target)
        {
            // Each slot swaps with a random position in the part not yet shuffled, itself included.
            for (int i = 0; i < target.Count; ++i)
            {
                var tmp = target[i];
                int pos = UnityEngine.Random.Range(i, target.Count);
                target[i] = target[pos];
                target[pos] = tmp;
            }

            return target;
        }

        /// <summary>
        /// The resolved path gets a trailing "/" so that replacing it in each found file strips the
        /// whole directory prefix and substitutes folderPath.
        /// </summary>
        private IEnumerator GetTracksInFolder(string folderPath)
        {
            string contextualPath = null;
            yield return RootController.Instance.StartCoroutine(_pathHelper.GetContextualPath(folderPath, sPath =>
            {
                contextualPath = sPath;
            }));

            if (!contextualPath.EndsWith("/")) contextualPath += "/";

            // The scan coroutine is stored inside the yield so a reset while scanning can stop it.
            yield return _scanCoroutine = RootController.Instance.StartCoroutine(DirectoryHelper.GetMusicsInFolder(contextualPath, file =>
            {
                string filePath = file.Replace(contextualPath, folderPath);
                AddMusicToTheCurrentPool(new MusicTrack(filePath));
            }));

            // Reports no music, fires OnPlaybackFinished and ends the search only when the scan
            // found nothing at all.
            if (!_pool.Musics.Any() && !_playlist.Musics.Any())
            {
                RootController.Instance.DisplayMessage("Playlist.NoMusics", 5f, StatusMessageType.Error);
                OnPlaybackFinished();
                _searchingRunning = false;
                yield break;
            }

            // Drains the remaining pool in scan order before marking the playlist as fully loaded.
            while (_pool.Musics.Any())
            {
                PickFromPoolAndAddToPlaylist();
            }

            _searchingRunning = false;
        }

        /// <summary>
        /// Same flow as GetTracksInFolder, but the scan uses DirectoryHelper's random variant, and
        /// the pool is drained in random order.
        /// </summary>
        private IEnumerator GetTracksInFolderRandomly(string folderPath)
        {
            string contextualPath = null;
            yield return RootController.Instance.StartCoroutine(_pathHelper.GetContextualPath(folderPath, sPath =>
            {
                contextualPath = sPath;
            }));

            if (!contextualPath.EndsWith("/")) contextualPath += "/";

            yield return _scanCoroutine = RootController.Instance.StartCoroutine(DirectoryHelper.GetMusicsInFolderRandomly(contextualPath, file =>
            {
                string filePath = file.Replace(contextualPath, folderPath);
                AddMusicToTheCurrentPool(new MusicTrack(filePath));
            }));


            if (!_pool.Musics.Any() && !_playlist.Musics.Any())
            {
                RootController.Instance.DisplayMessage("Playlist.NoMusics", 5f, StatusMessageType.Error);
                OnPlaybackFinished();
                _searchingRunning = false;
                yield break;
            }


            // Yields one frame after every 20 picks (at 20, 40, …) so a large pool doesn't stall a
            // single frame.
            int count = 0;
            while (_pool.Musics.Any())
            {
                PickFromPoolAndAddToPlaylist();

                count++;
                if (count % 20 == 0)
                    yield return null;
            }

            _searchingRunning = false;
        }
    }
}
