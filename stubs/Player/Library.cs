// Plain stand-in for the networked music player device: the music folder it serves (browsing, metadata from
// file names, pictures, playlists in ".playlists", shortcuts, file operations). Paths are real paths under it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using Assets.Scripts.API;
using Assets.Scripts.Business;
using Assets.Scripts.Business.Enum;
using Assets.Scripts.Business.MusicExplorerItemModels;
using Assets.Scripts.Business.Request;
using Assets.Scripts.Business.Results;
using Assets.Scripts.Helpers;
using JsonFx.Json;

namespace Stubs.Player
{
    public partial class PlayerStandIn
    {
        private const string PlaylistExtension = ".zplaylist";
        private static readonly NaturalComparer Natural = new NaturalComparer();

        /// System playlists by type with their fixed names (the player's file names); kept in memory.
        private static readonly Dictionary<PlaylistTypeEnum, string> SystemNames = new Dictionary<PlaylistTypeEnum, string>
        {
            { PlaylistTypeEnum.Excluded, "excluded" },
            { PlaylistTypeEnum.Favorite, "favorite" },
            { PlaylistTypeEnum.LastPlayed, "lastplayed" }
        };

        private readonly Dictionary<PlaylistTypeEnum, List<MusicTrack>> _system = SystemNames.Keys.ToDictionary(k => k, k => new List<MusicTrack>());
        private readonly List<ShortcutModel> _shortcuts = new List<ShortcutModel>();
        private Credential _credential;

        private string PlaylistFolder => Path.Combine(MusicFolder, ".playlists");

        /// The full path when it lies in the music folder (or in the share that serves it), otherwise null.
        private string Real(string path)
        {
            if (string.IsNullOrEmpty(path) || !path.StartsWith("/"))
            {
                return null;
            }
            var share = Regex.Match(path, "^//([^/]+)/([^/]+)(/.*)?$");
            if (share.Success && (share.Groups[1].Value == NetworkDeviceName || share.Groups[1].Value == Address.ToString()) && share.Groups[2].Value == ShareName)
            {
                path = MusicFolder + share.Groups[3].Value;
            }
            var full = Path.GetFullPath(path).TrimEnd('/');
            return full == MusicFolder || full.StartsWith(MusicFolder + "/", StringComparison.Ordinal) ? full : null;
        }

        /// The path the remote builds from a models container (ModelsContainer.GetPath, without side effects).
        private static string PathOf(IEnumerable<BaseModel> models)
        {
            var path = string.Empty;
            foreach (var model in models ?? Enumerable.Empty<BaseModel>())
            {
                switch (model)
                {
                    case HardDiskModel disk: path += disk.DiskName + "/"; break;
                    case LocalFolderModel folder: path += folder.FolderName + "/"; break;
                    case ShareFolderModel share: path += share.FolderName + "/"; break;
                    case NetworkFolderModel folder: path += folder.FolderName + "/"; break;
                    case NetworkDeviceModel device: path += "//" + device.DeviceName + "/"; break;
                    case RenvetecPlayerModel player: path += "//" + player.Ip + "/"; break;
                    case TrackModel track: path += track.FileName; break;
                    case PlaylistModel playlist: path += playlist.FileName; break;
                    case PlaylistTrackModel track: return track.FileName;
                    case ShortcutModel shortcut: path += PathOf(shortcut.ModelsContainer?.PathModels); break;
                }
            }
            return path;
        }

        private static BaseModel Back()
        {
            return new BaseModel(ModelEnum.GoToPrevious);
        }

        private static IEnumerable<string> Sorted(IEnumerable<string> paths)
        {
            return paths.Where(p => !Path.GetFileName(p).StartsWith(".")).OrderBy(Path.GetFileName, Natural);
        }

        private static bool IsMusic(string path)
        {
            return ScanConst.IsMusicFile(Path.GetExtension(path));
        }

        private BaseModel[] Home()
        {
            var items = new[] { ModelEnum.Search, ModelEnum.RecentTracks, ModelEnum.RenvetecPlaylists, ModelEnum.LocalDrives,
                ModelEnum.NetworkDevices, ModelEnum.RenvetecShares, ModelEnum.Settings }.Select(t => new BaseModel(t));
            return items.Concat(_shortcuts).ToArray();
        }

        private Tuple<ErrorCode, BaseModel[]> Folder(ModelsContainer container, Func<string, BaseModel> folder = null)
        {
            var dir = Real(PathOf(container?.PathModels));
            if (dir == null || !Directory.Exists(dir))
            {
                return Tuple.Create(ErrorCode.FolderNotFound, (BaseModel[])null);
            }
            var items = new List<BaseModel> { Back(), new BaseModel(ModelEnum.Search) };
            items.AddRange(Sorted(Directory.GetDirectories(dir)).Select(d => folder?.Invoke(Path.GetFileName(d)) ?? new LocalFolderModel(Path.GetFileName(d))));
            foreach (var file in Sorted(Directory.GetFiles(dir)))
            {
                if (IsMusic(file))
                {
                    items.Add(new TrackModel(Path.GetFileName(file), MetadataOf(file)));
                }
                else if (ScanConst.IsPlaylistFile(Path.GetExtension(file)))
                {
                    items.Add(new PlaylistModel(Path.GetFileName(file)));
                }
            }
            return Tuple.Create(ErrorCode.None, items.ToArray());
        }

        private Tuple<ErrorCode, BaseModel[]> ShortcutListing(ModelsContainer container)
        {
            var inner = container?.PathModels?.OfType<ShortcutModel>().LastOrDefault()?.ModelsContainer;
            switch (inner?.PathModels?.LastOrDefault())
            {
                case HardDiskModel _:
                case LocalFolderModel _:
                    return Folder(inner);
                case PlaylistModel _:
                    return PlaylistListing(PathOf(inner.PathModels));
                case RenvetecPlaylistModel playlist:
                    return PlaylistListing(Path.GetFileNameWithoutExtension(playlist.FileName));
                case ShareFolderModel _:
                case NetworkFolderModel _:
                    return ShareFolder(inner);
                default:
                    return Tuple.Create(ErrorCode.FolderNotFound, (BaseModel[])null);
            }
        }

        /// The shares of the network device, or of this player (RenvetecPlayerModel, by its address), in
        /// the path or in the shortcut that ends it.
        private Tuple<ErrorCode, BaseModel[]> Shares(ModelsContainer container)
        {
            var models = container?.PathModels?.LastOrDefault() is ShortcutModel shortcut ? shortcut.ModelsContainer?.PathModels : container?.PathModels;
            var device = models?.LastOrDefault(m => m is NetworkDeviceModel || m is RenvetecPlayerModel);
            var known = device is NetworkDeviceModel nas && nas.DeviceName == NetworkDeviceName
                || device is RenvetecPlayerModel player && player.Ip == Address.ToString();
            return known
                ? Tuple.Create(ErrorCode.None, new[] { Back(), new ShareFolderModel(ShareName) })
                : Tuple.Create(ErrorCode.FolderNotFound, (BaseModel[])null);
        }

        /// A folder of a share; the network device's share needs the last credentials to match.
        private Tuple<ErrorCode, BaseModel[]> ShareFolder(ModelsContainer container)
        {
            if (container?.PathModels?.OfType<NetworkDeviceModel>().Any() == true && (_credential?.User != Login || _credential?.CryptedPassword != Password))
            {
                return Tuple.Create(ErrorCode.NotLogged, (BaseModel[])null);
            }
            return Folder(container, name => new NetworkFolderModel(name));
        }

        /// "01 Title.flac" gives TrackNumber "1" and Title "Title" ("01 Artist - Title" also sets Artist);
        /// otherwise the artist and album are the folders above the file.
        private Metadata MetadataOf(string file)
        {
            var match = Regex.Match(Path.GetFileNameWithoutExtension(file), @"^(?:(\d+)(?:\s*[-._]\s*|\s+))?(?:(.+?) - )?(.+)$");
            var dir = Path.GetDirectoryName(file);
            var album = dir != MusicFolder ? Path.GetFileName(dir) : null;
            var above = Path.GetDirectoryName(dir);
            var number = match.Groups[1].Value.TrimStart('0');
            return new Metadata
            {
                Title = match.Groups[3].Value,
                TrackNumber = match.Groups[1].Success ? (number.Length > 0 ? number : "0") : null,
                Album = album,
                Artist = match.Groups[2].Success ? match.Groups[2].Value : album != null && Real(above) != null && above != MusicFolder ? Path.GetFileName(above) : null
            };
        }

        private MusicTrack Track(string path)
        {
            return new MusicTrack(path, MetadataOf(path));
        }

        /// WAV headers give the real format; other files a nominal one from their extension.
        private static TechnicalInformation TechnicalOf(string file)
        {
            var format = Path.GetExtension(file).TrimStart('.').ToLowerInvariant();
            var info = new TechnicalInformation { Format = format, Channels = 2, SampleRate = 44100, Bitrate = format == "flac" ? 900 : format == "mp3" ? 192 : 256, Bit = format == "flac" ? 16 : 0 };
            var header = new byte[36];
            using (var stream = File.Exists(file) ? File.OpenRead(file) : Stream.Null)
            {
                if (stream.Read(header, 0, 36) == 36 && System.Text.Encoding.ASCII.GetString(header, 8, 8) == "WAVEfmt ")
                {
                    info.Channels = BitConverter.ToInt16(header, 22);
                    info.SampleRate = BitConverter.ToInt32(header, 24);
                    info.Bitrate = BitConverter.ToInt32(header, 28) * 8 / 1000;
                    info.Bit = BitConverter.ToInt16(header, 34);
                }
            }
            return info;
        }

        /// Milliseconds from the size and bit rate; files too small to be real music count as 3 minutes.
        private static int LengthOf(string file, TechnicalInformation info)
        {
            var ms = info.Bitrate > 0 && File.Exists(file) ? new FileInfo(file).Length * 8 / info.Bitrate : 0;
            return ms >= 1000 ? (int)Math.Min(ms, int.MaxValue) : 180000;
        }

        private static string Hash(byte[] data)
        {
            return BitConverter.ToString(SHA1.HashData(data));
        }

        /// A picture beside the track with the same name ("01 Title.jpg"), standing in for embedded art.
        private byte[] TrackPicture(string path)
        {
            var file = Real(path);
            var picture = file == null ? null : ScanConst.ImageExtension.Select(e => Path.ChangeExtension(file, e)).FirstOrDefault(File.Exists);
            return picture == null ? null : File.ReadAllBytes(picture);
        }

        /// folder/cover/front picture of the folder (or of the track's folder), else its first picture.
        private byte[] FolderPicture(string path)
        {
            var real = Real(path);
            var dir = real == null || Directory.Exists(real) ? real : Path.GetDirectoryName(real);
            if (dir == null || !Directory.Exists(dir))
            {
                return null;
            }
            var pictures = Sorted(Directory.GetFiles(dir)).Where(f => ScanConst.IsPictureFile(Path.GetExtension(f))).ToList();
            var picture = pictures.FirstOrDefault(f => Regex.IsMatch(Path.GetFileNameWithoutExtension(f), "^(folder|cover|front)$", RegexOptions.IgnoreCase))
                ?? pictures.FirstOrDefault();
            return picture == null ? null : File.ReadAllBytes(picture);
        }

        private ErrorCode SetCredential(Credential credential)
        {
            _credential = credential;
            return credential == null ? ErrorCode.Failed : ErrorCode.None;
        }

        private ErrorCode AddShortcut(AddToShortcutsRequest request)
        {
            if (request.ModelsContainer?.PathModels == null || request.ModelsContainer.PathModels.Count == 0)
            {
                return ErrorCode.Failed;
            }
            _shortcuts.Add(new ShortcutModel(request.MainLine, request.ModelsContainer.PathModels));
            return ErrorCode.None;
        }

        /// Removes the first shortcut with that id, or all of them when id is null.
        private ErrorCode RemoveShortcuts(Guid? id)
        {
            var index = id == null ? -1 : _shortcuts.FindIndex(s => s.Id == id);
            if (id == null)
            {
                _shortcuts.Clear();
            }
            else if (index >= 0)
            {
                _shortcuts.RemoveAt(index);
            }
            return id == null || index >= 0 ? ErrorCode.None : ErrorCode.FileNotFound;
        }

        // Playlists: system ones in memory, custom ones as JSON track arrays in .playlists/<name>.zplaylist,
        // and .m3u/.m3u8 files of the music folder by full path.

        private static PlaylistTypeEnum? SystemType(string name)
        {
            var entry = SystemNames.FirstOrDefault(k => k.Value == name);
            return entry.Value == null ? null : entry.Key;
        }

        private string CustomFile(string name)
        {
            var valid = !string.IsNullOrWhiteSpace(name) && name.IndexOfAny(new[] { '/', '\\' }) < 0 && !name.StartsWith(".") && SystemType(name) == null;
            return valid ? Path.Combine(PlaylistFolder, name + PlaylistExtension) : null;
        }

        private string M3uFile(string name)
        {
            var file = Real(name);
            return file != null && File.Exists(file) && ScanConst.IsPlaylistFile(Path.GetExtension(file)) ? file : null;
        }

        /// The tracks of a stored playlist (a copy), or null when there is none by that name.
        private List<MusicTrack> Stored(string name)
        {
            var type = SystemType(name);
            if (type != null)
            {
                return _system[type.Value].ToList();
            }
            var custom = CustomFile(name);
            if (custom != null && File.Exists(custom))
            {
                return (JsonReader.Deserialize<MusicTrack[]>(File.ReadAllText(custom)) ?? new MusicTrack[0]).ToList();
            }
            var m3u = M3uFile(name);
            return m3u == null ? null : File.ReadAllLines(m3u).Where(l => l.Trim().Length > 0 && l[0] != '#')
                .Select(l => Track(Path.GetFullPath(l.Trim().Replace('\\', '/'), Path.GetDirectoryName(m3u)))).ToList();
        }

        private void Store(string name, List<MusicTrack> tracks)
        {
            var type = SystemType(name);
            if (type != null)
            {
                _system[type.Value] = tracks;
            }
            else if (M3uFile(name) is string m3u)
            {
                File.WriteAllLines(m3u, tracks.Select(t => t.Path));
            }
            else
            {
                Directory.CreateDirectory(PlaylistFolder);
                File.WriteAllText(CustomFile(name), JsonWriter.Serialize(tracks));
            }
        }

        private string[] CustomNames()
        {
            return Directory.Exists(PlaylistFolder)
                ? Sorted(Directory.GetFiles(PlaylistFolder, "*" + PlaylistExtension)).Select(Path.GetFileNameWithoutExtension).Where(n => SystemType(n) == null).ToArray()
                : new string[0];
        }

        private BaseModel[] PlaylistsListing()
        {
            var items = new List<BaseModel> { Back() };
            items.AddRange(new[] { PlaylistTypeEnum.Favorite, PlaylistTypeEnum.Excluded, PlaylistTypeEnum.LastPlayed }
                .Select(t => new RenvetecPlaylistModel(SystemNames[t] + PlaylistExtension, _system[t].Count, t)));
            items.AddRange(CustomNames().Select(n => new RenvetecPlaylistModel(n + PlaylistExtension, Stored(n).Count, PlaylistTypeEnum.Normal)));
            return items.ToArray();
        }

        private Tuple<ErrorCode, BaseModel[]> PlaylistListing(string name)
        {
            var tracks = Stored(name);
            return tracks == null
                ? Tuple.Create(ErrorCode.FileNotFound, (BaseModel[])null)
                : Tuple.Create(ErrorCode.None, new[] { Back() }.Concat(tracks.Select(t => new PlaylistTrackModel(t.Path, t.Metadata ?? MetadataOf(t.Path)))).ToArray());
        }

        private StoredPlaylistsResult StoredPlaylists()
        {
            return new StoredPlaylistsResult
            {
                SystemPlaylists = SystemNames.Select(k => new Playlist(k.Value, _system[k.Key].ToList(), k.Key)).ToArray(),
                CustomPlaylists = CustomNames().Select(n => new Playlist(n, Stored(n), PlaylistTypeEnum.Normal)).ToArray()
            };
        }

        private ErrorCode SavePlaylist(Playlist playlist)
        {
            var name = playlist == null ? null : playlist.Type == PlaylistTypeEnum.Normal ? playlist.Name : SystemNames[playlist.Type];
            if (name == null || (SystemType(name) == null && CustomFile(name) == null && M3uFile(name) == null))
            {
                return ErrorCode.Failed;
            }
            var tracks = (playlist.Musics ?? new List<MusicTrack>()).Where(t => t?.Path != null).ToList();
            Store(name, tracks);
            if (playlist.Type == PlaylistTypeEnum.Favorite || playlist.Type == PlaylistTypeEnum.Excluded)
            {
                var other = playlist.Type == PlaylistTypeEnum.Favorite ? PlaylistTypeEnum.Excluded : PlaylistTypeEnum.Favorite;
                _system[other].RemoveAll(t => tracks.Any(s => s.Path == t.Path));
                Changed(false);
            }
            return ErrorCode.None;
        }

        private ErrorCode DeletePlaylist(string name)
        {
            var type = SystemType(name);
            var file = CustomFile(name);
            if (type != null)
            {
                _system[type.Value].Clear();
            }
            else if (file != null && File.Exists(file))
            {
                File.Delete(file);
            }
            else
            {
                return ErrorCode.FileNotFound;
            }
            return ErrorCode.None;
        }

        private ErrorCode RenamePlaylist(string oldName, string newName)
        {
            var from = CustomFile(oldName);
            var to = CustomFile(newName);
            if (from == null || !File.Exists(from))
            {
                return ErrorCode.FileNotFound;
            }
            if (to == null)
            {
                return SystemType(newName) != null ? ErrorCode.Exist : ErrorCode.Failed;
            }
            if (File.Exists(to) && !string.Equals(from, to, StringComparison.Ordinal))
            {
                return ErrorCode.Exist;
            }
            File.Move(from, to);
            return ErrorCode.None;
        }

        /// Destination is relative: -1 one up, +1 one down, -2 to the top, +2 to the bottom.
        private ErrorCode MoveItem(MovePlaylistMusicItemRequest request)
        {
            var tracks = Stored(request.PlaylistName);
            if (tracks == null || request.Target < 0 || request.Target >= tracks.Count)
            {
                return ErrorCode.Failed;
            }
            var to = request.Destination == -2 ? 0 : request.Destination == 2 ? tracks.Count - 1 : request.Target + Math.Sign(request.Destination);
            var track = tracks[request.Target];
            tracks.RemoveAt(request.Target);
            tracks.Insert(Math.Max(0, Math.Min(tracks.Count, to)), track);
            Store(request.PlaylistName, tracks);
            return ErrorCode.None;
        }

        private ErrorCode RemoveItem(RemovePlaylistMusicItemRequest request)
        {
            var tracks = Stored(request.PlaylistName);
            if (tracks == null || request.Target < 0 || request.Target >= tracks.Count)
            {
                return ErrorCode.Failed;
            }
            tracks.RemoveAt(request.Target);
            Store(request.PlaylistName, tracks);
            return ErrorCode.None;
        }

        private MusicTrackFavoriteStateEnum FavState(string path)
        {
            return _system[PlaylistTypeEnum.Favorite].Any(t => t.Path == path) ? MusicTrackFavoriteStateEnum.Favorite
                : _system[PlaylistTypeEnum.Excluded].Any(t => t.Path == path) ? MusicTrackFavoriteStateEnum.Excluded
                : MusicTrackFavoriteStateEnum.Normal;
        }

        private ErrorCode SwitchFavorite(MusicTrackFavoriteStateEnum mode, MusicTrack track)
        {
            if (track?.Path == null)
            {
                return ErrorCode.Failed;
            }
            _system[PlaylistTypeEnum.Favorite].RemoveAll(t => t.Path == track.Path);
            _system[PlaylistTypeEnum.Excluded].RemoveAll(t => t.Path == track.Path);
            if (mode != MusicTrackFavoriteStateEnum.Normal)
            {
                _system[mode == MusicTrackFavoriteStateEnum.Favorite ? PlaylistTypeEnum.Favorite : PlaylistTypeEnum.Excluded].Add(track);
            }
            Changed(false);
            return ErrorCode.None;
        }

        // File operations on the music folder.

        private static ErrorCode Guard(Func<ErrorCode> operation)
        {
            try
            {
                return operation();
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                return ErrorCode.Failed;
            }
        }

        private static bool Exists(string path)
        {
            return File.Exists(path) || Directory.Exists(path);
        }

        private ErrorCode CreateFolder(string path)
        {
            var dir = Real(path);
            if (dir == null || !Directory.Exists(Path.GetDirectoryName(dir)) || Path.GetFileName(dir).StartsWith("."))
            {
                return ErrorCode.Failed;
            }
            if (Exists(dir))
            {
                return ErrorCode.Exist;
            }
            Directory.CreateDirectory(dir);
            return ErrorCode.None;
        }

        /// newName is the bare new name, in the same folder.
        private ErrorCode RenameFile(string oldPath, string newName)
        {
            var from = Real(oldPath);
            if (from == null || from == MusicFolder || !Exists(from))
            {
                return ErrorCode.FileNotFound;
            }
            if (string.IsNullOrWhiteSpace(newName) || newName.IndexOfAny(new[] { '/', '\\' }) >= 0 || newName.StartsWith("."))
            {
                return ErrorCode.Failed;
            }
            var to = Path.Combine(Path.GetDirectoryName(from), newName);
            if (Exists(to))
            {
                return ErrorCode.Exist;
            }
            Move(from, to);
            return ErrorCode.None;
        }

        private ErrorCode DeleteFiles(string[] paths)
        {
            var code = paths == null ? ErrorCode.Failed : ErrorCode.None;
            foreach (var path in paths ?? new string[0])
            {
                var file = Real(path);
                var result = file == null || file == MusicFolder || !Exists(file) ? ErrorCode.FileNotFound : Guard(() => Delete(file));
                code = code == ErrorCode.None ? result : code;
            }
            return code;
        }

        /// Copies, or moves when cutting; an existing target is replaced or skipped.
        private ErrorCode PasteFiles(PasteFilesRequest request)
        {
            var dest = Real(request.DestinationPath);
            if (dest == null || !Directory.Exists(dest) || request.Paths == null)
            {
                return ErrorCode.FolderNotFound;
            }
            var code = ErrorCode.None;
            foreach (var path in request.Paths)
            {
                var from = Real(path);
                var result = Guard(() =>
                {
                    if (from == null || from == MusicFolder || !Exists(from))
                    {
                        return ErrorCode.FileNotFound;
                    }
                    var to = Path.Combine(dest, Path.GetFileName(from));
                    if (to == from)
                    {
                        return ErrorCode.None;
                    }
                    if ((to + "/").StartsWith(from + "/", StringComparison.Ordinal))
                    {
                        return ErrorCode.Failed;
                    }
                    if (Exists(to))
                    {
                        if (!request.ReplaceFiles)
                        {
                            return ErrorCode.None;
                        }
                        Delete(to);
                    }
                    if (request.IsCutFiles)
                    {
                        Move(from, to);
                    }
                    else
                    {
                        Copy(from, to);
                    }
                    return ErrorCode.None;
                });
                code = code == ErrorCode.None ? result : code;
            }
            return code;
        }

        private static ErrorCode Delete(string path)
        {
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
            else
            {
                File.Delete(path);
            }
            return ErrorCode.None;
        }

        private static void Move(string from, string to)
        {
            if (Directory.Exists(from))
            {
                Directory.Move(from, to);
            }
            else
            {
                File.Move(from, to);
            }
        }

        private static void Copy(string from, string to)
        {
            if (File.Exists(from))
            {
                File.Copy(from, to);
                return;
            }
            Directory.CreateDirectory(to);
            foreach (var entry in Directory.GetFileSystemEntries(from))
            {
                Copy(entry, Path.Combine(to, Path.GetFileName(entry)));
            }
        }
    }
}
