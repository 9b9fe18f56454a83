// Plain stand-in for the networked music player device: the play queue, a position that advances with real
// time (nothing is decoded or heard), volume 0..15, loop/random/chained modes and the codec flags.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.API;
using Assets.Scripts.Business;
using Assets.Scripts.Business.Enum;
using Assets.Scripts.Business.Request;
using Assets.Scripts.Business.Results;

namespace Stubs.Player
{
    public partial class PlayerStandIn
    {
        private const int HistoryAfterMs = 20000;
        private const int HistorySize = 100;
        private const int RestartAfterMs = 3000;

        private List<MusicTrack> _ordered = new List<MusicTrack>();
        private List<MusicTrack> _queue = new List<MusicTrack>();
        private int _index = -1;
        private MusicPlaybackStateEnum _mode;
        private MusicTrack _current;
        private TechnicalInformation _technical;
        private Guid _identity = Guid.NewGuid();
        private int _offset;
        private DateTime _since;
        private int _length;
        private bool _recorded;
        private int _volume = 8;
        private bool _loop;
        private bool _random;
        private bool _chained = true;
        private bool _mp3 = true;
        private bool _alac = true;
        private bool _flac = true;

        public MusicPlaybackStateEnum PlaybackMode => Locked(() => _mode);

        /// Full path of the track playing or paused, null when stopped.
        public string CurrentTrack => Locked(() => _mode == MusicPlaybackStateEnum.Stopped ? null : _current.Path);

        public int PositionMs => Locked(() => Position);

        public int Volume => Locked(() => _volume);

        public bool LoopMode => Locked(() => _loop);

        public bool RandomMode => Locked(() => _random);

        public bool ChainedMode => Locked(() => _chained);

        private int Position => _mode == MusicPlaybackStateEnum.Playing
            ? (int)Math.Min(_length, _offset + (DateTime.UtcNow - _since).TotalMilliseconds)
            : _offset;

        private T Locked<T>(Func<T> read)
        {
            lock (_lock)
            {
                return read();
            }
        }

        /// Pushes the state at once; a new identity makes the remote replay track, play mode and position.
        private void Changed(bool newIdentity)
        {
            if (newIdentity)
            {
                _identity = Guid.NewGuid();
            }
            SendState();
        }

        /// Called about five times a second: history after 20 s of play, then the next track at the end.
        private void Tick()
        {
            if (_mode != MusicPlaybackStateEnum.Playing)
            {
                return;
            }
            if (!_recorded && Position > HistoryAfterMs)
            {
                _recorded = true;
                var history = _system[PlaylistTypeEnum.LastPlayed];
                history.RemoveAll(t => t.Path == _current.Path);
                history.Insert(0, Track(_current.Path));
                history.RemoveRange(Math.Min(history.Count, HistorySize), Math.Max(0, history.Count - HistorySize));
            }
            if (Position >= _length)
            {
                Step(1);
            }
        }

        private ErrorCode Load(List<MusicTrack> tracks, int start)
        {
            if (start < 0 || start >= tracks.Count)
            {
                return ErrorCode.FileNotFound;
            }
            _ordered = tracks;
            _queue = tracks.ToList();
            Begin(_random ? Shuffle(start) : start);
            return ErrorCode.None;
        }

        /// Shuffles the queue with the given track first; returns its new index (0).
        private int Shuffle(int keep)
        {
            var first = _queue[keep];
            _queue.RemoveAt(keep);
            _queue = _queue.OrderBy(_ => Random.Shared.Next()).ToList();
            _queue.Insert(0, first);
            return 0;
        }

        private void Begin(int index)
        {
            var path = _queue[index].Path;
            _index = index;
            _current = Track(path);
            var picture = TrackPicture(path);
            _current.PictureHash = picture == null ? null : Hash(picture);
            _technical = TechnicalOf(path);
            _length = LengthOf(path, _technical);
            _offset = 0;
            _since = DateTime.UtcNow;
            _mode = MusicPlaybackStateEnum.Playing;
            _recorded = false;
            Changed(true);
        }

        private void StopPlaying()
        {
            _mode = MusicPlaybackStateEnum.Stopped;
            _offset = 0;
            Changed(true);
        }

        /// The player's rules: loop alone repeats the track, chained moves on (wrapping with loop), neither stops.
        private void Step(int direction)
        {
            var next = _index + direction;
            if (_loop && !_chained)
            {
                Begin(_index);
            }
            else if (_chained && next >= 0 && next < _queue.Count)
            {
                Begin(next);
            }
            else if (_chained && _loop)
            {
                Begin((next + _queue.Count) % _queue.Count);
            }
            else
            {
                StopPlaying();
            }
        }

        private IEnumerable<string> Walk(string dir)
        {
            return Sorted(Directory.GetFiles(dir)).Where(f => IsMusic(f) && FavState(f) != MusicTrackFavoriteStateEnum.Excluded)
                .Concat(Sorted(Directory.GetDirectories(dir)).SelectMany(Walk));
        }

        /// A folder (all its music, depth first), a stored playlist from a track, or a track with its folder.
        private ErrorCode LoadPlaylist(LoadPlaylistRequest request)
        {
            if (request.FolderPath != null)
            {
                var dir = Real(request.FolderPath);
                return dir == null || !Directory.Exists(dir) ? ErrorCode.FolderNotFound : Load(Walk(dir).Select(Track).ToList(), 0);
            }
            if (request.PlaylistName != null)
            {
                var tracks = Stored(request.PlaylistName);
                return tracks == null ? ErrorCode.FileNotFound : Load(tracks, Math.Max(0, tracks.FindIndex(t => t.Path == request.FilePath)));
            }
            var file = Real(request.FilePath);
            if (file == null || !File.Exists(file))
            {
                return ErrorCode.FileNotFound;
            }
            var files = Sorted(Directory.GetFiles(Path.GetDirectoryName(file)))
                .Where(f => IsMusic(f) && (f == file || FavState(f) != MusicTrackFavoriteStateEnum.Excluded)).ToList();
            return Load(files.Select(Track).ToList(), files.IndexOf(file));
        }

        private LoadMusicResult LoadMusic(MusicTrack track)
        {
            var file = Real(track?.Path);
            if (file == null || !File.Exists(file))
            {
                return new LoadMusicResult { ErrorCode = ErrorCode.FileNotFound };
            }
            Load(new List<MusicTrack> { Track(file) }, 0);
            return new LoadMusicResult { MusicTrack = _current, TechnicalInformation = _technical };
        }

        private ErrorCode PlayPause()
        {
            switch (_mode)
            {
                case MusicPlaybackStateEnum.Playing:
                    _offset = Position;
                    _mode = MusicPlaybackStateEnum.Paused;
                    break;
                case MusicPlaybackStateEnum.Paused:
                    _since = DateTime.UtcNow;
                    _mode = MusicPlaybackStateEnum.Playing;
                    break;
                default:
                    if (_queue.Count == 0)
                    {
                        return ErrorCode.Failed;
                    }
                    Begin(Math.Max(0, _index));
                    return ErrorCode.None;
            }
            Changed(true);
            return ErrorCode.None;
        }

        /// Next (+1) or previous (-1); previous restarts the track once it has played a few seconds.
        private ErrorCode Skip(int direction)
        {
            if (_mode == MusicPlaybackStateEnum.Stopped)
            {
                return ErrorCode.Failed;
            }
            if (direction < 0 && Position > RestartAfterMs)
            {
                Begin(_index);
            }
            else
            {
                Step(direction);
            }
            return ErrorCode.None;
        }

        private ErrorCode SetPosition(int position)
        {
            if (_mode == MusicPlaybackStateEnum.Stopped)
            {
                return ErrorCode.Failed;
            }
            _offset = Math.Max(0, Math.Min(_length, position));
            _since = DateTime.UtcNow;
            Changed(true);
            return ErrorCode.None;
        }

        private ErrorCode SetVolume(int volume)
        {
            _volume = Math.Max(0, Math.Min(15, volume));
            Changed(false);
            return ErrorCode.None;
        }

        /// Volume is a level ("7") or a step ("Up"/"Down"); the reply carries the new level as 0..1.
        private object AdjustVolume(string volume)
        {
            int level;
            AdjustVolumeStateEnum step;
            var code = ErrorCode.None;
            if (int.TryParse(volume, out level))
            {
                SetVolume(level);
            }
            else if (Enum.TryParse(volume, true, out step))
            {
                SetVolume(_volume + (step == AdjustVolumeStateEnum.Up ? 1 : -1));
            }
            else
            {
                code = ErrorCode.Failed;
            }
            return Make("Assets.Scripts.Business.Results.AdjustVolumeResult", "CurrentVolume", _volume / 15f, "ErrorCode", code);
        }

        private ErrorCode SwitchModes(bool loop, bool random, bool chained)
        {
            var reorder = random != _random && _index >= 0 && _index < _queue.Count;
            _loop = loop;
            _random = random;
            _chained = chained;
            if (reorder && random)
            {
                _index = Shuffle(_index);
            }
            else if (reorder)
            {
                var current = _queue[_index];
                _queue = _ordered.ToList();
                _index = Math.Max(0, _queue.IndexOf(current));
            }
            Changed(false);
            return ErrorCode.None;
        }

        private ErrorCode SetCodec(SetCodecStatusRequest request)
        {
            switch (request.CodecName)
            {
                case CodecAudioEnum.MP3:
                    _mp3 = request.Enabled;
                    break;
                case CodecAudioEnum.ALAC:
                    _alac = request.Enabled;
                    break;
                default:
                    _flac = request.Enabled;
                    break;
            }
            CodecsChanged();
            return ErrorCode.None;
        }
    }
}
