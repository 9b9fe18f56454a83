// Plain stand-in for the maker's cloud (sign-in and update service): an HTTP proxy on a loopback port that answers,
// itself, the addresses the app calls (the internet check, cloud-version.txt, the cloud API, the changelog page and
// the splash list), with the project's own Request/Result classes. Accounts are kept in memory. Loopback only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using JsonFx.Json;
using Renvetec.Api.Common;
using Renvetec.Api.Common.Requests;
using Renvetec.Api.Common.Results;

namespace Stubs.Cloud
{
    /// <summary>
    /// One cloud on one loopback port; the app reaches it by its proxy setting. Start() binds (again on the same
    /// port after a Stop()), Stop() releases.
    /// </summary>
    public class CloudStandIn : IDisposable
    {
        /// The key the app sends (AbstractRenvetecClient.ApiKey).
        public static readonly Guid AppKey = Guid.Empty;

        private readonly object _lock = new object();
        private readonly List<string> _requests = new List<string>();
        private readonly Dictionary<string, RegisterRequest> _accounts = new Dictionary<string, RegisterRequest>(StringComparer.OrdinalIgnoreCase);
        private readonly List<Tuple<string, string, VersionInfo>> _versions = new List<Tuple<string, string, VersionInfo>>();
        private TcpListener _listener;

        public int Port { get; set; }

        /// The text of cloud-version.txt; the API answers on server-{major}-{minor}.cloud.example.
        public string CloudVersion { get; set; } = "4.17";

        /// The splash list, one entry a line, each starting with its language ("en-", "fr-" ...).
        public List<string> Splashes { get; } = new List<string>();

        /// Called with one line per request answered.
        public Action<string> Log { get; set; }

        /// Every request answered so far, e.g. "POST http://server-4-17.cloud.example/api/1.2/Register -> BadCredentials".
        public string[] Requests
        {
            get { lock (_requests) { return _requests.ToArray(); } }
        }

        /// The addresses a password-reset e-mail was sent to.
        public List<string> SentMails { get; } = new List<string>();

        private string ApiHost
        {
            get
            {
                var version = new Version(CloudVersion);
                return string.Format("server-{0}-{1}.cloud.example", version.Major, version.Minor);
            }
        }

        /// Lists a build of an application for a platform ("RenvetecMusicControl", "Android", "1.0.19", Release).
        public void AddVersion(string application, string platform, string version, VersionChannel channel)
        {
            lock (_lock)
            {
                _versions.Add(Tuple.Create(application, platform, new VersionInfo { Version = version, Channel = channel }));
            }
        }

        public void AddAccount(string email, string password)
        {
            lock (_lock)
            {
                _accounts[email] = new RegisterRequest { Email = email, Password = password };
            }
        }

        public bool HasAccount(string email)
        {
            lock (_lock)
            {
                return _accounts.ContainsKey(email);
            }
        }

        public void Start()
        {
            _listener = new TcpListener(IPAddress.Loopback, Port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            var listener = _listener;
            new Thread(() => AcceptLoop(listener)) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _listener?.Stop();
            _listener = null;
        }

        public void Dispose()
        {
            Stop();
        }

        private void AcceptLoop(TcpListener listener)
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception ex) when (ex is SocketException || ex is ObjectDisposedException || ex is InvalidOperationException)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Answer(client));
            }
        }

        /// One request a connection: the request line names the full address, as a proxy gets it.
        private void Answer(TcpClient client)
        {
            using (client)
            {
                try
                {
                    var stream = client.GetStream();
                    var words = ReadLine(stream).Split(' ');
                    var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    string header;
                    while ((header = ReadLine(stream)).Length > 0)
                    {
                        var colon = header.IndexOf(':');
                        headers[header.Substring(0, colon).Trim()] = header.Substring(colon + 1).Trim();
                    }
                    var body = new byte[headers.TryGetValue("Content-Length", out var length) ? int.Parse(length) : 0];
                    for (int read = 0, n; read < body.Length; read += n)
                    {
                        if ((n = stream.Read(body, read, body.Length - read)) == 0)
                        {
                            return;
                        }
                    }
                    var method = words[0];
                    var url = new Uri(words[1].StartsWith("/") ? "http://" + headers["Host"] + words[1] : words[1]);
                    int status = 200;
                    string result;
                    string type = "text/plain";
                    if (url.Host == "google.com")
                    {
                        result = string.Empty;
                    }
                    else if (url.Host == "cloudstorage.example" && url.AbsolutePath == "/download/cloud-version.txt")
                    {
                        result = CloudVersion;
                    }
                    else if (url.Host == "cloud.example" && url.AbsolutePath == "/splash/list.txt")
                    {
                        lock (_lock)
                        {
                            result = string.Join("\n", Splashes);
                        }
                    }
                    else if (url.Host == ApiHost && url.AbsolutePath == "/Changelog/Music")
                    {
                        result = Changelog();
                        type = "text/html";
                    }
                    else if (url.Host == ApiHost && url.AbsolutePath.StartsWith("/api/1.2/") && method == "POST")
                    {
                        result = Api(url.AbsolutePath.Substring("/api/1.2/".Length), Encoding.UTF8.GetString(body));
                        type = "application/json";
                    }
                    else
                    {
                        status = 404;
                        result = "Not found";
                    }
                    var data = Encoding.UTF8.GetBytes(result ?? string.Empty);
                    var head = Encoding.ASCII.GetBytes($"HTTP/1.1 {status} {(status == 200 ? "OK" : "Not Found")}\r\nContent-Type: {type}; charset=utf-8\r\n" +
                                                       $"Content-Length: {data.Length}\r\nConnection: close\r\n\r\n");
                    stream.Write(head, 0, head.Length);
                    if (method != "HEAD")
                    {
                        stream.Write(data, 0, data.Length);
                    }
                    Record($"{method} {url} -> {(type == "application/json" ? Code(result) : status.ToString())}");
                }
                catch (Exception ex) when (ex is IOException || ex is SocketException || ex is FormatException || ex is IndexOutOfRangeException
                                           || ex is KeyNotFoundException || ex is ArgumentException || ex is UriFormatException)
                {
                    Record("bad request: " + ex.Message);
                }
            }
        }

        private static string ReadLine(Stream stream)
        {
            var line = new StringBuilder();
            int c;
            while ((c = stream.ReadByte()) != '\n')
            {
                if (c < 0)
                {
                    throw new IOException("connection closed");
                }
                if (c != '\r')
                {
                    line.Append((char)c);
                }
            }
            return line.ToString();
        }

        private static string Code(string json)
        {
            var start = json.IndexOf("\"ErrorCode\":\"", StringComparison.Ordinal);
            return start < 0 ? "200" : json.Substring(start + 13, json.IndexOf('"', start + 13) - start - 13);
        }

        private void Record(string line)
        {
            lock (_requests)
            {
                _requests.Add(line);
            }
            Log?.Invoke(line);
        }

        private static T Read<T>(string body)
        {
            return new JsonReader(body, new JsonReaderSettings { TypeHintName = "__type" }).Deserialize<T>() ?? Activator.CreateInstance<T>();
        }

        private string Api(string function, string body)
        {
            object result;
            lock (_lock)
            {
                switch (function)
                {
                    case "AvailableVersion":
                        var available = Read<AvailableVersionRequest>(body);
                        result = available.ApiKey != AppKey ? null : new AvailableVersionResult
                        {
                            Versions = _versions.Where(v => v.Item1 == available.Application && v.Item2 == available.Platform).Select(v => v.Item3).ToArray()
                        };
                        break;
                    case "Register":
                        result = new RegisterResult { ErrorCode = Register(Read<RegisterRequest>(body)) };
                        break;
                    case "ResetPassword":
                        result = new ErrorCodeResult { ErrorCode = ResetPassword(Read<ResetPasswordRequest>(body)) };
                        break;
                    case "CheckThirdParty":
                        var third = Read<CheckThirdPartyRequest>(body);
                        var allowed = third.ApiKey == AppKey && third.ThirdPartyApiKey == AppKey;
                        result = new CheckThirdPartyResult
                        {
                            ErrorCode = allowed ? ErrorCode.Ok : ErrorCode.BadApiKey,
                            IsAllowed = allowed,
                            Name = allowed ? "Renvetec Music" : null,
                            ThirdPartyApiKey = third.ThirdPartyApiKey
                        };
                        break;
                    default:
                        result = null;
                        break;
                }
            }
            if (result == null)
            {
                return string.Empty;
            }
            var json = new StringBuilder();
            new JsonWriter(json, new JsonWriterSettings { TypeHintName = "__type" }).Write(result);
            return json.ToString();
        }

        /// An account per e-mail: a known e-mail is refused.
        private ErrorCode Register(RegisterRequest request)
        {
            if (request.ApiKey != AppKey)
            {
                return ErrorCode.BadApiKey;
            }
            if (string.IsNullOrEmpty(request.Email) || string.IsNullOrEmpty(request.Password))
            {
                return ErrorCode.MissingParameter;
            }
            if (_accounts.ContainsKey(request.Email))
            {
                return ErrorCode.BadCredentials;
            }
            _accounts[request.Email] = request;
            return ErrorCode.Ok;
        }

        /// "Sends" the reset e-mail to a known account; an unknown e-mail is refused.
        private ErrorCode ResetPassword(ResetPasswordRequest request)
        {
            if (request.ApiKey != AppKey)
            {
                return ErrorCode.BadApiKey;
            }
            if (string.IsNullOrEmpty(request.Email))
            {
                return ErrorCode.MissingParameter;
            }
            if (!_accounts.ContainsKey(request.Email))
            {
                return ErrorCode.BadCredentials;
            }
            SentMails.Add(request.Email);
            return ErrorCode.Ok;
        }

        /// The player's builds, newest first.
        private string Changelog()
        {
            lock (_lock)
            {
                var builds = _versions.Where(v => v.Item1 == "RenvetecMusic").Select(v => v.Item3).OrderByDescending(v => new Version(v.Version));
                return "<html><body><h1>Renvetec Music</h1><ul>" +
                       string.Concat(builds.Select(v => $"<li>{WebUtility.HtmlEncode(v.Version)} ({v.Channel})</li>")) + "</ul></body></html>";
            }
        }
    }
}
