// Plain stand-in for the networked music player device: discovery (UDP 8080), remoteCmd (TCP 8080),
// the music API (TCP 8991) and the state datagrams to the remote's UDP 8991. Loopback addresses only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Assets.Scripts.API;
using Assets.Scripts.Business;
using Assets.Scripts.Business.Enum;
using Assets.Scripts.Business.MusicExplorerItemModels;
using Assets.Scripts.Business.Request;
using Assets.Scripts.Business.Results;
using Assets.Scripts.Business.UDPMessages;
using JsonFx.Json;

namespace Stubs.Player
{
    /// <summary>
    /// One player on one loopback address, serving a real music folder. Start() binds, Stop() releases.
    /// </summary>
    public partial class PlayerStandIn : IDisposable
    {
        public const int DiscoveryPort = 8080;
        public const int CommandPort = 8080;
        public const int ApiPort = 8991;
        public const int StatePort = 8991;

        private static readonly TimeSpan Heartbeat = TimeSpan.FromSeconds(2);
        private readonly object _lock = new object();
        private readonly List<string> _requests = new List<string>();
        private readonly Dictionary<string, Tuple<Type, Func<object, object>>> _routes;
        private HttpListener _http;
        private Socket _discovery;
        private Socket _udp;
        private CancellationTokenSource _stop;
        private DateTime _lastSent;
        private long _stateTime;

        public PlayerStandIn(string musicFolder)
        {
            MusicFolder = Path.GetFullPath(musicFolder).TrimEnd('/');
            if (!Directory.Exists(MusicFolder))
            {
                throw new DirectoryNotFoundException(MusicFolder);
            }
            _routes = Routes();
        }

        public IPAddress Address { get; set; } = IPAddress.Loopback;

        public string Name { get; set; } = "Player";

        public string ModelName { get; set; } = "Renvetec";

        /// The network device that it finds on its network; its share ShareName serves the music folder
        /// too, behind Login and Password (the player's own share, under its address, asks no login).
        public string NetworkDeviceName { get; set; } = "NAS";

        public string ShareName { get; set; } = "Music";

        public string Login { get; set; } = "renvetec";

        public string Password { get; set; } = "music";

        public string MusicFolder { get; }

        /// Where the state datagrams go (port 8991).
        public IPAddress RemoteAddress { get; set; } = IPAddress.Loopback;

        public string ServerVersion { get; set; } = DeviceVersion.Version;

        public string UnityVersionRequired { get; set; } = DeviceVersion.PlayerVersionRequired;

        /// Called with one line per request answered (HTTP and discovery).
        public Action<string> Log { get; set; }

        /// Every request answered so far, e.g. "POST /HomeContent -> None".
        public string[] Requests
        {
            get { lock (_requests) { return _requests.ToArray(); } }
        }

        public void Start()
        {
            if (!IPAddress.IsLoopback(Address) || !IPAddress.IsLoopback(RemoteAddress))
            {
                throw new ArgumentException("The player stand-in only uses loopback addresses.");
            }
            _stop = new CancellationTokenSource();
            _udp = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            _udp.Bind(new IPEndPoint(Address, 0));
            _discovery = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            _discovery.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            _discovery.Bind(new IPEndPoint(IPAddress.Any, DiscoveryPort));
            _http = new HttpListener();
            _http.Prefixes.Add($"http://{Address}:{ApiPort}/");
            _http.Prefixes.Add($"http://{Address}:{CommandPort}/");
            _http.Start();
            var stop = _stop.Token;
            var discovery = _discovery;
            var http = _http;
            Run(() => DiscoveryLoop(discovery, stop));
            Run(() => HttpLoop(http));
            Run(() => TickLoop(stop));
            CodecsChanged();
        }

        public void Stop()
        {
            if (_stop == null)
            {
                return;
            }
            _stop.Cancel();
            _http?.Close();
            _discovery?.Close();
            lock (_lock)
            {
                _udp?.Close();
            }
            _stop = null;
        }

        public void Dispose()
        {
            Stop();
        }

        private static void Run(ThreadStart loop)
        {
            new Thread(loop) { IsBackground = true }.Start();
        }

        private void Record(string line)
        {
            lock (_requests)
            {
                _requests.Add(line);
            }
            Log?.Invoke(line);
        }

        private void DiscoveryLoop(Socket socket, CancellationToken stop)
        {
            var buffer = new byte[2048];
            var reply = Encoding.ASCII.GetBytes(JsonWriter.Serialize(new ZmcNetworkAnalyseResult
            {
                IpAdress = Address.ToString(),
                FriendlyName = Name,
                ModelName = ModelName
            }));
            while (true)
            {
                EndPoint from = new IPEndPoint(IPAddress.Any, 0);
                try
                {
                    socket.ReceiveFrom(buffer, ref from);
                    lock (_lock)
                    {
                        _udp.SendTo(reply, from);
                    }
                    Record($"UDP discovery from {from}");
                }
                catch (Exception ex) when (ex is SocketException || ex is ObjectDisposedException)
                {
                    if (stop.IsCancellationRequested)
                    {
                        return;
                    }
                }
            }
        }

        private void HttpLoop(HttpListener listener)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception ex) when (ex is HttpListenerException || ex is ObjectDisposedException || ex is InvalidOperationException)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        private void TickLoop(CancellationToken stop)
        {
            while (!stop.IsCancellationRequested)
            {
                lock (_lock)
                {
                    try
                    {
                        Tick();
                        if (DateTime.UtcNow - _lastSent >= Heartbeat)
                        {
                            SendState();
                        }
                    }
                    catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                    {
                        StopPlaying();
                    }
                }
                stop.WaitHandle.WaitOne(200);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            var line = $"{request.HttpMethod} {request.Url.PathAndQuery}";
            try
            {
                byte[] data;
                if (request.Url.Port == CommandPort)
                {
                    // The remote's keys that act on playback; other commands (and launch) are only recorded.
                    lock (_lock)
                    {
                        switch (request.QueryString["command"])
                        {
                            case "Play":
                                PlayPause();
                                break;
                            case "Next":
                                Skip(1);
                                break;
                            case "Prev":
                                Skip(-1);
                                break;
                        }
                    }
                    data = Encoding.ASCII.GetBytes("OK");
                    line += " -> 200";
                }
                else
                {
                    string body;
                    using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                    {
                        body = reader.ReadToEnd();
                    }
                    Tuple<Type, Func<object, object>> route;
                    if (!_routes.TryGetValue(request.Url.AbsolutePath.TrimStart('/'), out route))
                    {
                        response.StatusCode = 404;
                        response.Close();
                        Record(line + " -> 404");
                        return;
                    }
                    var input = new JsonReader(body, new JsonReaderSettings { TypeHintName = "__type" }).Deserialize(route.Item1)
                        ?? Activator.CreateInstance(route.Item1, true);
                    object result;
                    lock (_lock)
                    {
                        result = route.Item2(input);
                    }
                    var picture = result as Picture;
                    if (picture != null)
                    {
                        data = picture.Data ?? new byte[0];
                        if (data.Length > 0)
                        {
                            response.Headers.Add("renvetec-picture-hash", Hash(data));
                        }
                        line += $" -> {data.Length} bytes";
                    }
                    else
                    {
                        var json = new StringBuilder();
                        new JsonWriter(json, new JsonWriterSettings { TypeHintName = "__type" }).Write(result);
                        data = Encoding.UTF8.GetBytes(json.ToString());
                        line += $" -> {Member<object>(result, "ErrorCode")}";
                    }
                }
                response.StatusCode = 200;
                response.ContentLength64 = data.Length;
                response.OutputStream.Write(data, 0, data.Length);
                response.Close();
            }
            catch (Exception ex)
            {
                line += $" -> 500 {ex.GetType().Name}: {ex.Message}";
                try
                {
                    response.StatusCode = 500;
                    response.Close();
                }
                catch (Exception)
                {
                }
            }
            Record(line);
        }

        /// A reply made of raw picture bytes (empty means "no picture").
        private sealed class Picture
        {
            public byte[] Data;
        }

        /// Reads a property or field by name (some request classes are internal to the remote's assembly).
        private static T Member<T>(object target, string name)
        {
            var type = target.GetType();
            var value = type.GetProperty(name)?.GetValue(target) ?? type.GetField(name)?.GetValue(target);
            return value is T typed ? typed : default(T);
        }

        /// Creates one of the remote assembly's classes by full name (for internal ones) and sets members.
        private static object Make(string typeName, params object[] members)
        {
            var type = typeof(BaseModel).Assembly.GetType(typeName, true);
            var result = Activator.CreateInstance(type, true);
            for (var i = 0; i < members.Length; i += 2)
            {
                var name = (string)members[i];
                var property = type.GetProperty(name);
                if (property != null)
                {
                    property.SetValue(result, members[i + 1]);
                }
                else
                {
                    type.GetField(name).SetValue(result, members[i + 1]);
                }
            }
            return result;
        }

        private void SendState()
        {
            var playing = _mode != MusicPlaybackStateEnum.Stopped;
            _stateTime = Math.Max(_stateTime + 1, DateTime.UtcNow.Ticks);
            Send(new PlayerAppState
            {
                Identifier = _identity,
                CurrentMusic = playing ? _current : null,
                TechnicalInformation = playing ? _technical : null,
                PlaybackMode = _mode,
                FavMode = playing ? FavState(_current.Path) : MusicTrackFavoriteStateEnum.Normal,
                StateTime = _stateTime,
                CurrentTimePosition = Position,
                CurrentLength = playing ? _length : -1,
                CurrentVolumeNormalized = _volume / 15f,
                LastTime = DateTime.UtcNow,
                LoopMode = _loop,
                RandomMode = _random,
                ChainedMode = _chained
            });
            _lastSent = DateTime.UtcNow;
        }

        private void CodecsChanged()
        {
            lock (_lock)
            {
                Send(Make("Assets.Scripts.Business.UDPMessages.CodecsAudioState", "CodecMP3", _mp3, "CodecALAC", _alac, "CodecFLAC", _flac));
            }
        }

        private void Send(object message)
        {
            var data = Encoding.UTF8.GetBytes(message.GetType().Name + ";" + JsonWriter.Serialize(message));
            try
            {
                _udp?.SendTo(data, new IPEndPoint(RemoteAddress, StatePort));
            }
            catch (Exception ex) when (ex is SocketException || ex is ObjectDisposedException)
            {
            }
        }

        private Dictionary<string, Tuple<Type, Func<object, object>>> Routes()
        {
            var handlers = new Dictionary<string, Func<object, object>>
            {
                ["IsMusicAlive"] = r => new IsMusicAliveResult { ServerVersion = ServerVersion, UnityVersionRequired = UnityVersionRequired },
                ["UpdateState"] = r => UpdateState(),
                // The licence is never valid on this stand-in: the remote's licence gate stays in force.
                ["CheckToken"] = r => new CheckTokenResult { ErrorCode = ErrorCode.Failed },
                ["GetPlayerPlatform"] = r => new GetPlayerPlatformResult { PlayerPlatform = "Android" },
                ["UpdateFromRemote"] = r => UpdateFromRemote((UpdateFromRemoteRequest)r),
                ["NasStats"] = r => new NasStatsResult { Link = $"http://{Address}:{CommandPort}/nasstats" },
                ["RipAudioCodecHelperStatus"] = r => new RipAudioCodecHelperStatusResult { Status = true, CodecFLAC = _flac, CodecALAC = _alac, CodecMP3 = _mp3 },
                ["SetCodecStatus"] = r => new SetCodecStatusResult { ErrorCode = SetCodec((SetCodecStatusRequest)r) },
                ["GetVolume"] = r => new GetVolumeResult { Volume = _volume },
                ["SetVolume"] = r => new SetVolumeResult { ErrorCode = SetVolume(((SetVolumeRequest)r).Volume) },
                ["AdjustVolume"] = r => AdjustVolume(Member<string>(r, "Volume")),
                ["HomeContent"] = r => new HomeContentResult { ScrollContent = Home() },
                ["LocalDrivesContent"] = r => new LocalDrivesContentResult { ScrollContent = new BaseModel[] { Back(), new HardDiskModel(MusicFolder, Path.GetFileName(MusicFolder)) } },
                ["LocalFolderContent"] = r => Listed(Folder(((LocalFolderContentRequest)r).ModelsContainer), (c, s) => new LocalFolderContentResult { ErrorCode = c, ScrollContent = s }),
                ["ShortcutContent"] = r => Listed(ShortcutListing(((ShortcutContentRequest)r).ModelsContainer), (c, s) => new ShortcutContentResult { ErrorCode = c, ScrollContent = s }),
                ["NetworkDevicesContent"] = r => new NetworkDevicesContentResult { ScrollContent = new BaseModel[] { Back(), new NetworkDeviceModel(NetworkDeviceName, "WORKGROUP") } },
                ["RenvetecSharesContent"] = r => new RenvetecSharesContentResult { ScrollContent = new BaseModel[] { Back(), new RenvetecPlayerModel(Name, Address.ToString()) } },
                ["NetworkDeviceContent"] = r => Listed(Shares(((NetworkDeviceContentRequest)r).ModelsContainer), (c, s) => new NetworkDeviceContentResult { ErrorCode = c, ScrollContent = s, FileFound = s != null }),
                ["NetworkFolderContent"] = r => Listed(ShareFolder(((NetworkFolderContentRequest)r).ModelsContainer), (c, s) => new NetworkFolderContentResult { ErrorCode = c, ScrollContent = s, FileFound = s != null }),
                ["SetLastCredentials"] = r => new SetLastCredentialsResult { ErrorCode = SetCredential(((SetLastCredentialsRequest)r).Credential) },
                ["RenvetecPlaylistsContent"] = r => new RenvetecPlaylistsContentResult { ScrollContent = PlaylistsListing() },
                ["PlaylistContent"] = r => Listed(PlaylistListing(((PlaylistContentRequest)r).Name), (c, s) => new PlaylistContentResult { ErrorCode = c, ScrollContent = s }),
                ["StoredPlaylists"] = r => StoredPlaylists(),
                ["SavePlaylist"] = r => new SavePlaylistResult { ErrorCode = SavePlaylist(((SavePlaylistRequest)r).Playlist) },
                ["DeletePlaylist"] = r => new DeletePlaylistResult { ErrorCode = DeletePlaylist(((DeletePlaylistRequest)r).Name) },
                ["RenamePlaylist"] = r => new RenamePlaylistResult { ErrorCode = RenamePlaylist(Member<string>(r, "OldName"), Member<string>(r, "NewName")) },
                ["MovePlaylistMusicItem"] = r => new MovePlaylistMusicItemResult { ErrorCode = MoveItem((MovePlaylistMusicItemRequest)r) },
                ["RemovePlaylistMusicItem"] = r => new RemovePlaylistMusicItemResult { ErrorCode = RemoveItem((RemovePlaylistMusicItemRequest)r) },
                ["LoadPlaylist"] = r => new LoadPlaylistResult { ErrorCode = LoadPlaylist((LoadPlaylistRequest)r) },
                ["LoadMusic"] = r => LoadMusic(Member<MusicTrack>(r, "MusicTrack")),
                ["PlayPause"] = r => new PlayPauseResult { ErrorCode = PlayPause() },
                ["NextTrack"] = r => new NextTrackResult { ErrorCode = Skip(1) },
                ["PreviousTrack"] = r => new PreviousTrackResult { ErrorCode = Skip(-1) },
                ["SetPosition"] = r => new SetPositionResult { ErrorCode = SetPosition(((SetPositionRequest)r).Position) },
                ["SwitchLoop"] = r => new SwitchLoopResult { ErrorCode = SwitchModes(((SwitchLoopRequest)r).LoopMode, _random, _chained) },
                ["SwitchRandom"] = r => new SwitchRandomResult { ErrorCode = SwitchModes(_loop, ((SwitchRandomRequest)r).Random, _chained) },
                ["SwitchChained"] = r => new SwitchChainedResult { ErrorCode = SwitchModes(_loop, _random, ((SwitchChainedRequest)r).Chained) },
                ["SwitchFavorite"] = r => new SwitchFavoriteResult { ErrorCode = SwitchFavorite(((SwitchFavoriteRequest)r).FavMode, ((SwitchFavoriteRequest)r).MusicTrack) },
                ["Metadata"] = r => Real(((MetadataRequest)r).Path) is string p && File.Exists(p)
                    ? new MetadataResult { Metadata = MetadataOf(p) }
                    : new MetadataResult { ErrorCode = ErrorCode.FileNotFound },
                ["TechnicalInformation"] = r => Real(Member<string>(r, "Path")) is string p && File.Exists(p)
                    ? new TechnicalInformationResult { TechnicalInformation = TechnicalOf(p) }
                    : new TechnicalInformationResult { ErrorCode = ErrorCode.FileNotFound },
                ["MetadataPicture"] = r => new Picture { Data = TrackPicture(((MetadataPictureRequest)r).Path) },
                ["DefaultFolderPicture"] = r => new Picture { Data = FolderPicture(((DefaultFolderPictureRequest)r).Path) },
                ["AddToShortcuts"] = r => new AddToShortcutsResult { ErrorCode = AddShortcut((AddToShortcutsRequest)r) },
                ["RemoveFromShortcuts"] = r => new RemoveFromShortcutsResult { ErrorCode = RemoveShortcuts(((RemoveFromShortcutsRequest)r).Id) },
                ["RemoveAllShortcuts"] = r => new RemoveAllShortcutsResult { ErrorCode = RemoveShortcuts(null) },
                ["CreateFolder"] = r => new CreateFolderResult { ErrorCode = Guard(() => CreateFolder(((CreateFolderRequest)r).NewFolderPath)) },
                ["RenameFile"] = r => new RenameFileResult { ErrorCode = Guard(() => RenameFile(((RenameFileRequest)r).OldPath, ((RenameFileRequest)r).NewPath)) },
                ["DeleteFiles"] = r => new DeleteFilesResult { ErrorCode = DeleteFiles(((DeleteFilesRequest)r).Paths) },
                ["PasteFiles"] = r => new PasteFilesResult { ErrorCode = PasteFiles((PasteFilesRequest)r) }
            };
            var assembly = typeof(BaseModel).Assembly;
            return handlers.ToDictionary(h => h.Key, h => Tuple.Create(
                assembly.GetType("Assets.Scripts.Business.Request." + h.Key + "Request")
                    ?? assembly.GetType("Assets.Scripts.Business.Requests." + h.Key + "Request", true),
                new Func<object, object>(r =>
                {
                    UpdateProgress();
                    return h.Value(r);
                })));
        }

        private static object Listed(Tuple<ErrorCode, BaseModel[]> listing, Func<ErrorCode, BaseModel[], object> result)
        {
            return result(listing.Item1, listing.Item2);
        }
    }
}
