/*
 * Serves as the app-wide business singleton. It lazily loads the configuration and shortcuts from
 * JSON files, saves them on request, parses launch URLs into key/value arguments, and provides
 * coroutine helpers for connectivity checks, timeout messages and loading pictures as textures or
 * sprites. Nested coroutines are advanced by hand with MoveNext in a loop that yields null each
 * frame, so whoever drives the outer enumerator also drives the inner work. The cloud version is
 * fetched from a remote text file at most once every six hours and turned into the host name that
 * the cloud client builds its endpoint from. Singleton creation and both lazy file loads share one
 * lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Assets.Scripts.Business.Enum;
using Assets.Scripts.Business.Results;
using Assets.Scripts.Components;
using Assets.Scripts.Controllers;
using JsonFx.Json;
using Renvetec.Api.Common;
using Renvetec.Api.Common.Results;
using Assets.Scripts.Helpers;
using UnityEngine;
using Sprite = UnityEngine.Sprite;

namespace Assets.Scripts.Business
{
    internal class RenvetecBusiness
    {
        #region Variables
        public bool AutoConnect = true;
        public bool IsInternetActive = true;
        public bool PutInCacheAll = false;
        private UnityEngine.Events.UnityEvent _openUrlTriggered;
        private Dictionary<string, string> _launchArguments;
        /// <summary>
        /// Starts at the built-in minimum so CloudServerUrl has a usable value even if no fetch
        /// ever succeeds. _lastCheckCloudVersion starts at MinValue, which forces a fetch on the
        /// first call.
        /// </summary>
        private static System.Version _cloudVersion = new System.Version(DeviceVersion.MinimumCloudVersion);
        private static DateTime _lastCheckCloudVersion = DateTime.MinValue;

        /// <summary>
        /// Used both to build the cloud API endpoint in RenvetecCloudClient and as the TCP port
        /// probed in GetCurrentMAC.
        /// </summary>
        internal const int CloudServerPort = 80;
        internal const int ValCompression = 100;
        public const int BroadcastPort = 8777;

        private Configuration _configuration;
        /// <summary>
        /// Static while _configuration is per instance, so the loaded shortcut list is shared by
        /// every RenvetecBusiness object, not only the singleton.
        /// </summary>
        private static Shortcuts _shortcuts;
        private static RenvetecBusiness _instance;
        /// <summary>
        /// One lock serialises singleton creation and the lazy loads in Configuration and
        /// Shortcuts, so two threads cannot each read a file and replace the other's cached object.
        /// </summary>
        private static readonly object Lock = new object();

        public bool HasFinishedInitialisation = false;
        public UpdateStateEnum UpdateState = UpdateStateEnum.NoUpdate;
        public bool IsAdminUser;

        private RenvetecBehaviourModeEnum? _currentBehaviour;
        /// <summary>
        /// Time of the most recent timeout report, used by DisplayTimeoutOnCurrentContext to
        /// throttle messages.
        /// </summary>
        private DateTime? _lastTimeOut;
        #endregion

        #region Constructor
        public RenvetecBusiness()
        {
        }
        #endregion
        /// <summary>
        /// Created on first access so subscribers and OnOpenUrl always get a non-null event to use.
        /// </summary>
        public UnityEngine.Events.UnityEvent OpenUrlTriggered
        {
            get
            {
                if (_openUrlTriggered == null)
                    _openUrlTriggered = new UnityEngine.Events.UnityEvent();
                return _openUrlTriggered;
            }
        }

        /// <summary>
        /// Created on first access so ParseLaunchUrl and LaunchSource need no null check;
        /// ParseLaunchUrl stores its keys lower-cased.
        /// </summary>
        public Dictionary<string, string> LaunchArguments
        {
            get
            {
                if (_launchArguments == null)
                    _launchArguments = new Dictionary<string, string>();
                return _launchArguments;
            }
        }

        #region Static cloud version
        /// <summary>
        /// Returns the cached version while the last successful check is less than six hours old.
        /// Otherwise it downloads the version text and parses it. If parsing throws, for any
        /// malformed or null text, the exception is swallowed and the cached value is returned. The
        /// timestamp is not set in that case, so the next call fetches again.
        /// </summary>
        private static Version GetCurrentCloudVersion()
        {
            if (_lastCheckCloudVersion.AddHours(6) > DateTime.UtcNow)
                return _cloudVersion;

            var webRequestHelper = new WebRequestHelper();
            // This runs synchronously on the calling thread, so any read of CloudServerUrl can
            // block while a fetch is due.
            var version = webRequestHelper.GetStringUtf8("http://cloudstorage.example/download/cloud-version.txt", null, null, 10000, null, null);
            try
            {
                var newVersion = new Version(version);
                _lastCheckCloudVersion = DateTime.UtcNow;
                var minimum = new Version(DeviceVersion.MinimumCloudVersion);
                // A remote version below the built-in minimum is not cached, but the timestamp is
                // already set. Example: cached 2.3, remote 2.1 and minimum 2.2 returns 2.2 this
                // time, and later calls within six hours return 2.3.
                if (minimum > newVersion)
                {
                    return minimum;
                }
                _cloudVersion = newVersion;
            }
            catch (Exception)
            {
            }
            return _cloudVersion;
        }
        #endregion

        #region IRenvetecBusiness Members
        /// <summary>
        /// Uses only the major and minor parts, so version 3.4.1 gives server-3-4 under the cloud
        /// domain. Each read may trigger the six-hourly fetch.
        /// </summary>
        public static string CloudServerUrl
        {
            get
            {
                var version = GetCurrentCloudVersion();
                return string.Format("server-{0}-{1}.cloud.example", version.Major, version.Minor);
            }
        }

        public bool IsRenvetecCloud
        {
            get
            {
                return true;
            }
        }

        public bool IsLoggedIn { get; set; }
        public float CurrentScreenDiagonal { get; set; }

        public void ResetBehaviour()
        {
            _currentBehaviour = null;
        }

        public Settings Settings { get; set; }

        #region Singletone

        /// <summary>
        /// Creates the shared instance under Lock on first use, so concurrent first calls get the
        /// same object.
        /// </summary>
        public static RenvetecBusiness Instance
        {
            get
            {
                lock (Lock)
                {
                    if (_instance == null)
                    {
                        _instance = new RenvetecBusiness();
                    }
                    return _instance;
                }
            }
        }
        #endregion

        /// <summary>
        /// Throttles messages from the last call, not the last message shown. The timestamp is
        /// refreshed on every call, so timeouts arriving less than ten seconds apart show one
        /// message and then none until a gap of more than ten seconds.
        /// </summary>
        public void DisplayTimeoutOnCurrentContext()
        {
            if (_lastTimeOut == null || (DateTime.Now - _lastTimeOut.Value).TotalSeconds > 10)
            {
                //Start coroutine at the RootController
                RootController.Instance.AddCoroutine(DisplayTimeoutOnCurrentContextCoroutine());
            }
            _lastTimeOut = DateTime.Now;
        }

        /// <summary>
        /// Refreshes IsInternetActive by running the connectivity check to completion before
        /// picking a message. Because IsRenvetecCloud returns true, an active connection gives
        /// CloudDown. NoInternet matches no case in the switch, so nothing is shown for it.
        /// </summary>
        public IEnumerator DisplayTimeoutOnCurrentContextCoroutine()
        {
            var checking = CheckForInternetConnection();
            while (checking.MoveNext())
                yield return null;
            TimeoutTypes timeoutType = IsInternetActive ? (IsRenvetecCloud ? TimeoutTypes.CloudDown : TimeoutTypes.ServerDownOrSleeping) : TimeoutTypes.NoInternet;
            switch (timeoutType)
            {
                case TimeoutTypes.CloudDown:
                    RootController.Instance.DisplayMessage(LocalizationComponent.TranslateText("Messages.TimeoutCloud"), 3);
                    break;
                case TimeoutTypes.ServerDownOrSleeping:
                    RootController.Instance.DisplayMessage(LocalizationComponent.TranslateText("Messages.Timeout"), 3);
                    break;
            }
        }

        /// <summary>
        /// Classifies the outage the same way as the display coroutine but hands the TimeoutTypes
        /// value to the caller instead of showing a message. With a null callback it only refreshes
        /// IsInternetActive.
        /// </summary>
        public IEnumerator CheckConnection(Action<TimeoutTypes> restResult)
        {
            var checking = CheckForInternetConnection();
            while (checking.MoveNext())
                yield return null;
            TimeoutTypes timeoutType = IsInternetActive ? (IsRenvetecCloud ? TimeoutTypes.CloudDown : TimeoutTypes.ServerDownOrSleeping) : TimeoutTypes.NoInternet;
            if (restResult != null)
                restResult(timeoutType);
        }
        /// <summary>
        /// Check if there is internet connection by using google.com
        /// </summary>
        /// <returns></returns>
        public IEnumerator CheckForInternetConnection()
        {
            // The callback writes IsInternetActive, which RenvetecCloudClient checks before every
            // request. A failed check therefore makes all cloud calls return null until a later
            // check succeeds.
            var checking = CheckForConnection("http://google.com", (b) => IsInternetActive = b);
            while (checking.MoveNext())
                yield return null;
        }

        /// <summary>
        /// Hashes the UTF-8 bytes of the email exactly as given, with no trimming or case change.
        /// Each of the 16 MD5 bytes becomes two lower-case hex digits, giving a 32-character hash.
        /// A null email throws in GetBytes.
        /// </summary>
        public string GetGravatarUrl(string email)
        {
            var sb = new StringBuilder();
            sb.Append("https://www.gravatar.com/avatar/");

            var provider = new MD5CryptoServiceProvider();
            var messageBytes = System.Text.Encoding.UTF8.GetBytes(email);
            var hashBytes = provider.ComputeHash(messageBytes);
            for (int i = 0; i < hashBytes.Length; i++)
            {
                sb.Append(hashBytes[i].ToString("x2"));
            }
            // d=404 asks the avatar service for an error response instead of a default image when
            // no avatar exists, so callers can detect a missing picture.
            sb.Append("?&d=404");

            return sb.ToString();
        }

        /// <summary>
        /// Without a callback it ends at once. Otherwise it steps GetTexture2DFromPictureFile to
        /// completion, then wraps the whole texture in a sprite centred on its middle at 96 pixels
        /// per unit. A failed or rejected load reports null.
        /// </summary>
        public IEnumerator GetSpriteFromPictureFileCoroutine(string path, Action<Sprite> onSpriteLoaded)
        {
            if (onSpriteLoaded == null) yield break;

            Texture2D textureLoaded = null;
            var loading = GetTexture2DFromPictureFile(path, result => 
            {
                textureLoaded = result;
            });
            while (loading.MoveNext())
                yield return null;

            if (textureLoaded == null)
            {
                onSpriteLoaded(null);
                yield break;
            }

            Sprite sprite = Sprite.Create(textureLoaded, new Rect(0.0f, 0.0f, textureLoaded.width, textureLoaded.height),
                new Vector2(0.5f, 0.5f), 96f);

            if (onSpriteLoaded != null)
                onSpriteLoaded(sprite);
        }

        public IEnumerator GetTexture2DFromPictureFile(string path, Action<Texture2D> onTextureLoaded)
        {
            if (onTextureLoaded == null) yield break;
            var www = new WWW("file://" + path);

            while (!www.isDone && www.error == null)
                yield return null;

            if (www.error != null)
            {
                Debug.LogError(www.error);
                onTextureLoaded(null);
                yield break;
            }
            try
            {
                // textureNonReadable keeps no CPU-side pixel copy, so the texture can be drawn but
                // its pixels cannot be read back from script.
                Texture2D tex = www.textureNonReadable;

                var deviceHelper = Helpers.DeviceHelpers.DeviceHelperFactory.Create();
                if (!deviceHelper.IsPictureSupported(tex.width, tex.height))
                {
                    onTextureLoaded(null);
                    yield break;
                }
                onTextureLoaded(tex);
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
        }


        /// <summary>
        /// Runs the bundle lookup as a coroutine on RootController and waits for it, so onResult
        /// has fired by the time this coroutine ends.
        /// </summary>
        public IEnumerator GetSpriteFromBundle(string name, Action<Sprite> onResult)
        {
            yield return RootController.Instance.StartCoroutine(Prefabs.Instance.GetSpriteFromBundle(name, onResult));
        }

        /// <summary>
        /// Only names with one of the two prefixes are looked up; any other name returns null
        /// without a load. Replace removes every occurrence of the prefix, not just the leading
        /// one. Both checks run in sequence, so a component/Themes/ name that then starts with
        /// Resources/ is stripped twice and loaded again. Load exceptions are logged and rethrown.
        /// </summary>
        public Sprite GetSpriteFromResource(string nameOrHash)
        {
            if (nameOrHash == null)
            {
                Debug.LogError("nameOrHash is null");
                return null;
            }

            Sprite sprite = null;
            if (nameOrHash.StartsWith("component/Themes/"))
            {
                nameOrHash = nameOrHash.Replace("component/Themes/", string.Empty);
                try
                {
                    sprite = Resources.Load<Sprite>(nameOrHash);
                }
                catch
                {
                    Debug.Log("Fail to load : " + nameOrHash);
                    throw;
                }
            }

            if (nameOrHash.StartsWith("Resources/"))
            {
                nameOrHash = nameOrHash.Replace("Resources/", string.Empty);
                try
                {
                    // Example: Resources/Icons/play is loaded as Icons/play.
                    sprite = Resources.Load<Sprite>(nameOrHash);
                }
                catch
                {
                    Debug.Log("Fail to load : " + nameOrHash);
                    throw;
                }
            }
            return sprite;
        }

        bool HashIsUrl(string nameOrHash)
        {
            return nameOrHash.ToLowerInvariant().StartsWith("http");
        }

        /// <summary>
        /// Runs a HEAD request with a 5000 ms timeout inside a ThreadedMethod and steps
        /// WaitThreadOver frame by frame before reading result. Any WebException counts as no
        /// connection, including a timeout or an error status such as 404. Other exceptions are not
        /// caught inside the delegate. onResult runs after the wait.
        /// </summary>
        public IEnumerator CheckForConnection(string url, Action<bool> onResult)
        {
            bool result = false;
            var threadedMethod = new ThreadedMethod(() =>
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                    request.Timeout = 5000;
                    request.Method = "HEAD";
                    // Get response  
                    try
                    {
                        using (request.GetResponse())
                        {
                            // it exists
                            result = true;
                        }
                    }
                    catch (WebException)
                    {
                        // web address doesn't exist
                        result = false;
                    }
                });
            var waiting = threadedMethod.WaitThreadOver();
            while (waiting.MoveNext())
                yield return null;


            if (onResult != null) onResult(result);
        }

        /// <summary>
        /// Unlike CheckForConnection, the callback is invoked inside the ThreadedMethod delegate
        /// rather than after the wait. The WaitThreadOver enumerator is returned for the caller to
        /// step.
        /// </summary>
        public static IEnumerator GetDistantFileContent(string url, Action<string> onGetStringUTF8)
        {
            var threadedMethod = new ThreadedMethod(() =>
            {
                var webRequestHelper = new WebRequestHelper();
                var content = webRequestHelper.GetStringUtf8(url, null, null, 30000, null, null);
                if (onGetStringUTF8 != null)
                    onGetStringUTF8(content);
            });

            return threadedMethod.WaitThreadOver();
        }

        /// <summary>
        /// Reads or creates a GUID stored as JSON in info.dat inside a .Renvetec subfolder of path.
        /// The separator is a backslash if path contains one and a slash otherwise, so C:\Music
        /// gives C:\Music\.Renvetec\info.dat. The subfolder is created even when createIfNotExist
        /// is false. Guid.Empty comes back on any logged error, and when the file is missing and
        /// creation was not requested.
        /// </summary>
        public Guid GetStorageId(string path, bool createIfNotExist)
        {
            try
            {
                var pathSeparator = '/';
                if (path.Contains("\\"))
                    pathSeparator = '\\';

                string folderPath = path + pathSeparator + ".Renvetec";

                //create directory
                if (!Directory.Exists(folderPath))
                    Directory.CreateDirectory(folderPath);

                string filePath = folderPath + pathSeparator + "info.dat";
                if (File.Exists(filePath))
                {
                    string jsonContent = File.ReadAllText(filePath);
                    var info = JsonReader.Deserialize<RenvetecInfo>(jsonContent);
                    return info.StorageId;
                }
                if (createIfNotExist)
                {
                    var info = new RenvetecInfo
                        {
                            StorageId = Guid.NewGuid()
                        };
                    //generate id
                    string content = JsonWriter.Serialize(info);
                    File.WriteAllText(filePath, content);
                    return info.StorageId;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return Guid.Empty;
        }

        /// <summary>
        /// Loads the configuration JSON once under Lock and caches it. A missing or unreadable file
        /// yields a default with a new DeviceId and ChainedMode on. That default lives only in
        /// memory until SaveConfiguration writes it, so until then each run starts with a different
        /// DeviceId.
        /// </summary>
        public Configuration Configuration
        {
            get
            {
                lock (Lock)
                {
                    if (_configuration != null) return _configuration;
                    try
                    {
                        if (File.Exists(BusinessPath.ConfigurationPath))
                        {
                            string json = File.ReadAllText(BusinessPath.ConfigurationPath);
                            _configuration = JsonReader.Deserialize<Configuration>(json);
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                    if (_configuration == null)
                    {
                        _configuration = new Configuration
                            {
                                DeviceId = Guid.NewGuid(),
                                ChainedMode = true
                            };
                    }
                    return _configuration;
                }
            }
        }

        /// <summary>
        /// Reads with JsonFx type hints stored in a __type field, so each shortcut is restored as
        /// the concrete class it was written as. SaveShortcuts must keep the same hint name. A
        /// missing file, a parse failure or a cast failure gives an empty list.
        /// </summary>
        public Shortcuts Shortcuts
        {
            get
            {
                lock (Lock)
                {
                    if (_shortcuts != null) return _shortcuts;
                    try
                    {
                        if (File.Exists(BusinessPath.ShortcutsPath))
                        {
                            var settings = new JsonFx.Json.JsonReaderSettings();
                            settings.TypeHintName = "__type";
                            var json = File.ReadAllText(BusinessPath.ShortcutsPath);
                            var reader = new JsonFx.Json.JsonReader(json, settings);
                            _shortcuts = (Shortcuts)reader.Deserialize();
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                    if (_shortcuts == null)
                    {
                        _shortcuts = new Shortcuts
                            {
                                ShortcutsList =
                                    new List<Assets.Scripts.Business.MusicExplorerItemModels.ShortcutModel>()
                            };
                    }
                    return _shortcuts;
                }
            }
        }

        public bool IsFullThemeEditor { get { return false; } }

        /// <summary>
        /// Serialises the cached static list with the same __type hint used when loading and
        /// overwrites the file. Errors are only logged.
        /// </summary>
        public void SaveShortcuts()
        {
            try
            {
                var settings = new JsonFx.Json.JsonWriterSettings();
                settings.TypeHintName = "__type";
                var builder = new StringBuilder();
                var writer = new JsonFx.Json.JsonWriter(builder, settings);
                writer.Write(_shortcuts);
                File.WriteAllText(BusinessPath.ShortcutsPath, builder.ToString());
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>
        /// Overwrites the configuration file with the cached object. Errors are logged, not thrown,
        /// so callers such as IgnoreVersion cannot tell whether the write happened.
        /// </summary>
        public void SaveConfiguration()
        {
            try
            {
                string content = JsonWriter.Serialize(_configuration);
                File.WriteAllText(BusinessPath.ConfigurationPath, content);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        public bool UseTradeshowScreenSaver { get; set; }
        #endregion

        /// <summary>
        /// Returns null when no launch URL supplied a source key. Keys are lower-cased on parse, so
        /// Source= in the URL also matches.
        /// </summary>
        public string LaunchSource
        {
            get
            {
                if (LaunchArguments.ContainsKey(("source")))
                    return LaunchArguments["source"];
                return null;
            }
        }

        /// <summary>
        /// Test if the locale server is correctly configured for remote access
        /// </summary>
        /// <returns>true if the server is configured for remote access</returns>
        public bool TestRemoteAccess(string url)
        {
            return true;
        }

        /// <summary>
        /// Chooses the French download page only when the last culture is exactly fr-FR. The quoted
        /// URL is handed to Process.Start, and any failure is logged.
        /// </summary>
        public void GotoZMCGeneralPage()
        {
            string url = Instance.Configuration.LastCultureUsed == "fr-FR"
                  ? "http://vendor.example/FR/media_center_telechargement.html"
                  : "http://vendor.example/download.html";
            try
            {
                var proc = new System.Diagnostics.Process();
                proc.StartInfo = new System.Diagnostics.ProcessStartInfo(
                    "\"" + url + "\""
                    );
                proc.Start();
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
            }
        }

        public void GetLastServer()
        {
            string url = null;
            try
            {
                var proc = new System.Diagnostics.Process();
                proc.StartInfo = new System.Diagnostics.ProcessStartInfo(
                    "\"" + url + "\""
                    );
                proc.Start();
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
            }
        }

        /// <summary>
        /// Reading CloudServerUrl may fetch the cloud version synchronously before Unity's OpenURL
        /// opens the changelog over HTTP.
        /// </summary>
        public static void ShowChangelog()
        {
            string url = CloudServerUrl + "/Changelog/Music";
            UnityEngine.Application.OpenURL(string.Format("http://{0}", url));
        }

        /// <summary>
        /// Only one ignored version is stored, so a later call replaces the earlier one. The
        /// configuration is saved immediately.
        /// </summary>
        public void IgnoreVersion(VersionInfo version)
        {
            Configuration.IgnoreVersion = version.Version;
            SaveConfiguration();
        }



        private static PhysicalAddress GetCurrentMAC(string allowedURL)
        {
            var client = new TcpClient();
            client.Client.Connect(new IPEndPoint(Dns.GetHostAddresses(allowedURL)[0], CloudServerPort));
            //make sure the call is synchronous
            while (!client.Connected)
                Thread.Sleep(500);

            //get the IP & disconnect
            IPAddress ip = ((IPEndPoint)client.Client.LocalEndPoint).Address;
            client.Client.Disconnect(false);

            //check all interface to find out the right mac address
            var interfaces = NetworkInterface.GetAllNetworkInterfaces();
            client.Close();
            if (interfaces.Length > 0)
                foreach (var netInterface in interfaces)
                {
                    var ipInfos = netInterface.GetIPProperties().UnicastAddresses;
                    if (ipInfos != null && ipInfos.Count > 0)
                    {
                        for (int index = 0; index < ipInfos.Count; index++)
                        {
                            if (ipInfos[index].Address.Equals(ip))
                            {
                                return netInterface.GetPhysicalAddress();
                            }
                        }
                    }
                }
            return null;
        }

        /// <summary>
        /// Accepts either the parental code from Settings or the master code from Configuration,
        /// with exact case-sensitive comparison. A null codeToTest throws, as does a null Settings
        /// before the master code is checked.
        /// </summary>
        public bool CheckParentalCode(string codeToTest)
        {
            if (codeToTest.Equals(Settings.ParentalControlCode)) { return true; }
            else if (codeToTest.Equals(Configuration.MasterCode)) { return true; }
            return false;
        }

        bool SameFolder(Folder folder1, Folder folder2)
        {
            if (folder1.StorageId != folder2.StorageId)
                return false;
            if (folder1.Path != folder2.Path)
                return false;
            if (folder1.Host != folder2.Host)
                return false;
            if (folder1.UserName != folder2.UserName)
                return false;
            if (folder1.UserPassword != folder2.UserPassword)
                return false;
            if (folder1.Domain != folder2.Domain)
                return false;
            if (folder1.Type != folder2.Type)
                return false;
            return true;
        }

        #region Url Launcher
        /// <summary>
        /// Captures key=value pairs that follow a ? or &amp;; the character class also accepts a
        /// literal |. Keys are lower-cased, and values are kept undecoded, so %20 stays as is. A
        /// repeated key keeps its last value. Example: ?Source=web&amp;id=7 gives source=web and
        /// id=7.
        /// </summary>
        public void ParseLaunchUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
                return;
            string pattern = "[\\?|\\&]([^=]+)\\=([^&]+)";
            var collection = Regex.Matches(url, pattern);
            foreach (Match match in collection)
            {
                if (match.Groups.Count < 2)
                    continue;
                var key = match.Groups[1].Value.ToLowerInvariant();
                if (!LaunchArguments.ContainsKey(key))
                    LaunchArguments.Add(key, match.Groups[2].Value);
                else LaunchArguments[key] = match.Groups[2].Value;
            }
        }

        /// <summary>
        /// Arguments are parsed before the event fires, so handlers can read LaunchArguments and
        /// LaunchSource. Arguments from earlier URLs remain unless a new URL overwrites them.
        /// </summary>
        public void OnOpenUrl(string url)
        {
            ParseLaunchUrl(url);
            if (OpenUrlTriggered != null)
                OpenUrlTriggered.Invoke();
        }
        #endregion

        /// <summary>
        /// Reports the stored IsLicenceValid flag without any network call and finishes without
        /// yielding a frame.
        /// </summary>
        public IEnumerator IsLicenceValidCoroutine(Action<bool> onCompleted)
        {
            if (onCompleted != null)
                onCompleted(IsLicenceValid);
            yield break;
        }

        public bool IsLicenceValid { get; set; }

        /// <summary>
        /// Starts the stats coroutine on RootController with no result callback.
        /// </summary>
        public void ShowRenvetecNasStats()
        {
            RootController.Instance.StartCoroutine(ShowNasStats());
        }

        /// <summary>
        /// Waits for the NAS stats request on RootController. If the request callback never fires,
        /// a default NasStatsResult is reported. The Link is passed to the Android changelog
        /// starter whether or not onResult was given.
        /// </summary>
        public IEnumerator ShowNasStats(Action<NasStatsResult> onResult = null)
        {
            var nasStatResult = new NasStatsResult();
            yield return
                RootController.Instance.StartCoroutine(RenvetecHttpClient.ShowNasStats((result) => { nasStatResult = result; }));
            if (onResult != null)
                onResult(nasStatResult);

            var android = new AndroidBridge();
            android.StartChangeLog(nasStatResult.Link);
        }
    }
}
