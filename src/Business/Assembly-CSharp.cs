namespace Assets.Scripts.Business
{
    public class ScanConst
    {
        /// <summary>
        /// Sets are built once from the extension lists so lookups are constant-time; each getter
        /// returns a new array, so changes to those arrays never reach these sets.
        /// </summary>
        static ScanConst()
        {
            musicExtensions = new System.Collections.Generic.HashSet<string>(ScanConst.MusicExtension);
            pictureExtensions = new System.Collections.Generic.HashSet<string>(ScanConst.ImageExtension);
            playlistExtensions = new System.Collections.Generic.HashSet<string>(ScanConst.PlaylistExtension);
        }
        
        public ScanConst()
        {
        }
        
        public static System.Collections.Generic.IEnumerable<string> MusicExtension
        {
            get
            {
                // Compound names like ".stem.mp4" only match if the caller passes that whole
                // suffix; a plain last-extension lookup yields ".mp4", which is not listed.
                // Duplicates collapse in the set.
                return new string[] { ".aac", ".dts", ".flac", ".ogg", ".wav", ".wma", ".aiff", ".mp3", ".ape", ".pcm", ".m4a", ".mpa", ".ac3", ".a52", ".dff", ".dft", ".dfn", ".dtshd", ".3ga", ".zab", ".arf", ".cda", ".trm", ".aa", ".ocdf", ".rec", ".mus", ".moi", ".aax", ".wem", ".mv3", ".wv", ".amr", ".xkr", ".nmf", ".ajp", ".fsb", ".wrf", ".adts", ".ram", ".cdfs", ".aaf", ".oma", ".sng", ".fls", ".asx", ".ses", ".vdj", ".2ch", ".mka", ".mp4a", ".au", ".nmsv", ".elastik", ".caf", ".m4r", ".vox", ".nki", ".mogg", ".dkd", ".bmw", ".spx", ".voc", ".thd", ".ap4", ".i3pack", ".snd", ".muk", ".midi", ".stem.mp4", ".ulaw", ".kux", ".uax", ".sdx", ".tak", ".asf", ".aud", ".rip", ".gig", ".m4b", ".nsmp", ".w02", ".kar", ".mx6", ".wax", ".seq", ".swa", ".smf", ".aif", ".sps", ".rtm", ".shn", ".hma", ".opus", ".ra", ".rms", ".rfl", ".aob", ".adg", ".h2p", ".mid", ".sts", ".acd", ".acm", ".bvf", ".jam", ".sd2f", ".mpc", ".aa3", ".fla", ".cpa", ".dva", ".tsh", ".son", ".zax", ".nist", ".mfb", ".rsn", ".cdda", ".rma", ".smfmf", ".s48", ".w64", ".sw", ".cdr", ".at3", ".aria", ".aifc", ".mx4", ".sa1", ".brstm", ".mgb", ".ima4", ".zaf", ".imf", ".mmm", ".wave", ".m2a", ".sfz", ".sonic", ".mf3", ".dma", ".mo3", ".pttune", ".alac", ".raw", ".rmp", ".msa", ".dat", ".vig", ".mp2", ".rel", ".mjf", ".obw", ".vqf", ".esu", ".wa!", ".rmj", ".ppcx", ".laa", "._02", ".fc14", ".wm", ".brr", ".mp1", ".sg2", ".mkw", ".cmo", ".mp3a", ".sy_", ".msq", ".da", ".mpga", ".ast", ".mpg3", ".la", ".dw", ".g723", ".rso", ".nak", ".minigsf", ".dcm", ".mus", ".dig", ".mlp", ".iaf", ".a3s", ".m2s" };
            }
        }
        
        public static System.Collections.Generic.IEnumerable<string> ImageExtension
        {
            get
            {
                return new string[] { ".jpg", ".png", ".bmp", ".gif" };
            }
        }
        
        public static System.Collections.Generic.IEnumerable<string> PlaylistExtension
        {
            get
            {
                return new string[] { ".m3u", ".m3u8" };
            }
        }
        
        /// <summary>
        /// Expects the extension with its leading dot, e.g. ".MP3"; matching is case-insensitive
        /// through ToLowerInvariant. A null argument throws inside the try and yields false.
        /// </summary>
        public static bool IsMusicFile(string extension)
        {
            try
            {
                if (Assets.Scripts.Business.ScanConst.musicExtensions != null && Assets.Scripts.Business.ScanConst.musicExtensions.Contains(extension.ToLowerInvariant()))
                {
                    return true;
                }
            }
            catch (System.Exception)
            {
                return false;
            }

            return false;
        }

        /// <summary>
        /// Same contract as IsMusicFile: dotted extension, any case, false on null.
        /// </summary>
        public static bool IsPlaylistFile(string extension)
        {
            try
            {
                if (Assets.Scripts.Business.ScanConst.playlistExtensions != null && Assets.Scripts.Business.ScanConst.playlistExtensions.Contains(extension.ToLowerInvariant()))
                {
                    return true;
                }
            }
            catch (System.Exception)
            {
                return false;
            }

            return false;
        }

        /// <summary>
        /// Same contract as IsMusicFile: dotted extension, any case, false on null.
        /// </summary>
        public static bool IsPictureFile(string extension)
        {
            try
            {
                if (Assets.Scripts.Business.ScanConst.pictureExtensions != null && Assets.Scripts.Business.ScanConst.pictureExtensions.Contains(extension.ToLowerInvariant()))
                {
                    return true;
                }
            }
            catch (System.Exception)
            {
                return false;
            }

            return false;
        }

        private static System.Collections.Generic.HashSet<string> musicExtensions;

        private static System.Collections.Generic.HashSet<string> pictureExtensions;

        private static System.Collections.Generic.HashSet<string> playlistExtensions;
    }

    public class ScrollContent
    {
        public ScrollContent()
        {
            this.Content = new System.Collections.Generic.List<Assets.Scripts.Business.MusicExplorerItemModels.ModelsContainer>();
            this.CurrentFolderImage = null;
        }
        
        public System.Collections.Generic.List<Assets.Scripts.Business.MusicExplorerItemModels.ModelsContainer> Content
        {
            get;
            set;
        }
        
        public UnityEngine.Sprite CurrentFolderImage
        {
            get;
            set;
        }
    }

    /// <summary>
    /// ShortcutsList is never initialised here; it must be assigned before any add, remove or clear
    /// call or those throw.
    /// </summary>
    public class Shortcuts
    {
        public Shortcuts()
        {
        }
        
        public System.Collections.Generic.List<Assets.Scripts.Business.MusicExplorerItemModels.ShortcutModel> ShortcutsList
        {
            get;
            set;
        }
        
        /// <summary>
        /// A null container is ignored silently; name is passed through unchecked.
        /// </summary>
        public void AddToShortcuts(string name, Assets.Scripts.Business.MusicExplorerItemModels.ModelsContainer modelsContainer)
        {
            if (modelsContainer == null)
            {
                return;
            }

            Assets.Scripts.Business.MusicExplorerItemModels.ShortcutModel shortcut = new Assets.Scripts.Business.MusicExplorerItemModels.ShortcutModel(name, modelsContainer.PathModels);
            this.ShortcutsList.Add(shortcut);
        }
        
        /// <summary>
        /// Removes only the first shortcut with the given id; an unknown id is a no-op.
        /// </summary>
        public void RemoveFromShortcuts(System.Guid id)
        {
            for (int index = 0; index < this.ShortcutsList.Count; index++)
            {
                if (this.ShortcutsList[index].Id == id)
                {
                    this.ShortcutsList.RemoveAt(index);
                    return;
                }
            }
        }
        
        public void RemoveAllShortcuts()
        {
            this.ShortcutsList.Clear();
        }
    }

    public class SplashScreenManager
    {
        public SplashScreenManager()
        {
        }
        
        public static System.Collections.IEnumerator GetRandomUrl(System.Globalization.CultureInfo culture, System.Action<string> onCompleted)
        {
            // Offline: report null at once and skip the download entirely.
            if (!RenvetecBusiness.Instance.IsInternetActive)
            {
                if (onCompleted != null)
                {
                    onCompleted(null);
                }

                yield break;
            }

            string[] entries = null;
            // Runs on a worker thread so the blocking download (30 s timeout) does not stall the
            // Unity main thread; results come back only through the captured entries variable.
            Assets.Scripts.Helpers.ThreadedMethod threaded = new Assets.Scripts.Helpers.ThreadedMethod(new System.Action(() =>
            {
                try
                {
                    // Lines are matched by a language prefix such as "fr-" for a French culture;
                    // the match is case-sensitive, so list lines need a lowercase prefix.
                    string startWith = culture.TwoLetterISOLanguageName.ToLowerInvariant() + "-";
                    string url = "http://cloud.example/splash/list.txt";
                    Assets.Scripts.Helpers.WebRequestHelper webRequest = new Assets.Scripts.Helpers.WebRequestHelper();
                    string content = webRequest.GetStringUtf8(url, null, null, 30000, null, null);
                    if (content == null)
                    {
                        return;
                    }

                    // Splitting on both CR and LF with empty entries removed handles CRLF and LF
                    // files alike and drops blank lines.
                    string[] lines = content.Split(new char[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
                    entries = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(lines, line => line.StartsWith(startWith)));
                    // Falls back to "en-" entries when none match the device language; this may
                    // still leave zero entries.
                    if (entries.Length == 0)
                    {
                        entries = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(lines, line => line.StartsWith("en-")));
                    }
                }
                catch
                {
                    entries = null;
                }
            }), null);

            // Polls the worker once per frame until it finishes.
            System.Collections.IEnumerator waiter = threaded.WaitThreadOver();
            while (waiter.MoveNext())
            {
                yield return null;
            }

            // No callback when the list is empty or the download failed, unlike the offline branch
            // which reports null; callers must not wait on onCompleted in that case.
            if (entries == null || entries.Length == 0)
            {
                yield break;
            }

            // Unity's integer Range excludes the upper bound, so the index is always within the
            // array.
            int randomIndex = UnityEngine.Random.Range(0, entries.Length);
            if (onCompleted != null)
            {
                onCompleted(entries[randomIndex]);
            }
        }
    }

    public class TechnicalInformation
    {
        public TechnicalInformation()
        {
        }
        
        public string Format
        {
            get;
            set;
        }
        
        public int Bitrate
        {
            get;
            set;
        }
        
        public int Channels
        {
            get;
            set;
        }
        
        public int SampleRate
        {
            get;
            set;
        }
        
        public int Bit
        {
            get;
            set;
        }
        
        /// <summary>
        /// Sample rate is shown in whole kHz by integer division, e.g. 44100 becomes 44 and 96000
        /// becomes 96. Channels print as "2.0". Bit 0 omits the bit-depth part, e.g. "FLAC / 44 kHz
        /// / 900 kbps / 2.0" versus "FLAC 24-Bit / 96 kHz / 2304 kbps / 2.0". Format must not be
        /// null.
        /// </summary>
        public override string ToString()
        {
            if (this.Bit == 0)
            {
                return string.Format("{0} / {1} kHz / {2} kbps / {3}.0", this.Format.ToUpper(), this.SampleRate / 1000, this.Bitrate, this.Channels);
            }
            else
            {
                return string.Format("{0} {1}-Bit / {2} kHz / {3} kbps / {4}.0", this.Format.ToUpper(), this.Bit, this.SampleRate / 1000, this.Bitrate, this.Channels);
            }
        }
    }

    public class UDPMessageHandler
    {
        public UDPMessageHandler()
        {
        }
        
        /// <summary>
        /// obj must be a CodecsAudioState; any other type throws InvalidCastException rather than
        /// returning.
        /// </summary>
        public void ProcessCodecsAudioState(object obj)
        {
            if (obj == null)
            {
                return;
            }

            Assets.Scripts.Business.UDPMessages.CodecsAudioState state = (Assets.Scripts.Business.UDPMessages.CodecsAudioState)obj;
            if (state == null)
            {
                return;
            }

            Assets.Scripts.Controllers.RootController.Instance.CodecStatusALAC = state.CodecALAC;
            Assets.Scripts.Controllers.RootController.Instance.CodecStatusFLAC = state.CodecFLAC;
            Assets.Scripts.Controllers.RootController.Instance.CodecStatusMP3 = state.CodecMP3;
        }

        /// <summary>
        /// A null obj is passed through to ProcessNewState; a wrong type throws on the cast.
        /// Messages are dropped while no MusicManager instance exists.
        /// </summary>
        public void ProcessPlayerAppState(object obj)
        {
            if (Assets.Scripts.Components.MusicManager.Instance != null)
            {
                Assets.Scripts.Components.MusicManager.Instance.ProcessNewState((Assets.Scripts.Business.UDPMessages.PlayerAppState)obj);
            }
        }
    }
}

namespace Assets.Scripts.Business.UDPMessages
{
    internal class CodecsAudioState
    {
        public CodecsAudioState()
        {
        }
        
        public bool CodecMP3 = false;
        public bool CodecALAC = false;
        public bool CodecFLAC = false;
    }

    /// <summary>
    /// Each new state gets a fresh Identifier; -1 for time position and length marks values not yet
    /// known.
    /// </summary>
    public class PlayerAppState
    {
        public PlayerAppState()
        {
            this.RegenerateIdentifier();
            this.CurrentMusic = null;
            this.PlaybackMode = Assets.Scripts.Business.Enum.MusicPlaybackStateEnum.Stopped;
            this.FavMode = Assets.Scripts.Business.Enum.MusicTrackFavoriteStateEnum.Normal;
            this.CurrentTimePosition = -1;
            this.CurrentVolumeNormalized = 0.0f;
            this.CurrentLength = -1;
        }
        
        public System.Guid Identifier;
        public MusicTrack CurrentMusic;
        public TechnicalInformation TechnicalInformation;
        public Assets.Scripts.Business.Enum.MusicPlaybackStateEnum PlaybackMode;
        public Assets.Scripts.Business.Enum.MusicTrackFavoriteStateEnum FavMode;
        public bool LoopMode
        {
            get;
            set;
        }
        
        public bool RandomMode
        {
            get;
            set;
        }
        
        public bool ChainedMode
        {
            get;
            set;
        }
        
        public long StateTime;
        public int CurrentTimePosition;
        public int CurrentLength;
        public float CurrentVolumeNormalized;
        public System.DateTime LastTime;
        
        public void RegenerateIdentifier()
        {
            this.Identifier = System.Guid.NewGuid();
        }
        
        /// <summary>
        /// Stores UTC ticks (100 ns units), so StateTime values compare across time zones.
        /// </summary>
        public void UpdateStateTime()
        {
            this.StateTime = System.DateTime.UtcNow.Ticks;
        }
    }
}

namespace Assets.Scripts.Business
{
    public static class DeviceVersion
    {
        public static readonly string Version = "1.0.18";
        public static readonly string MinimumCloudVersion = "4.17";
        public static readonly string PlayerVersionRequired = "1.0.18";
    }

    public struct UserCredential
    {
        public string User
        {
            get;
            set;
        }
        
        public string Password
        {
            get;
            set;
        }
    }
}
