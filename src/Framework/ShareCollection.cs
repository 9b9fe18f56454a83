// The network shares of this machine (the disk and printer shares its Samba configuration declares).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Assets.Scripts.Framework
{
    /// <summary>
    /// Share is one named share with its local path and its type; its constructor and NetName/Path
    /// are internal, and ShareCollection stores Path already normalized so PathToShare can compare
    /// it as a plain string.
    /// </summary>
    public class Share
    {
        internal Share(string netName, string path, ShareType shareType)
        {
            NetName = netName;
            Path = path;
            ShareType = shareType;
        }

        internal string NetName { get; private set; }
        internal string Path { get; private set; }
        public ShareType ShareType { get; private set; }
    }

    /// <summary>
    /// The shares are read once, at construction. A local path maps to the most specific share
    /// holding it; a UNC path on this machine maps back to the share it names.
    /// </summary>
    public class ShareCollection
    {
        private const string SambaConfig = "/etc/samba/smb.conf";
        /// <summary>
        /// Shares in the order their sections appear in the config; the list stays empty when the
        /// file does not exist.
        /// </summary>
        private readonly List<Share> _shares = new List<Share>();

        public ShareCollection()
        {
            if (!File.Exists(SambaConfig))
            {
                return;
            }
            string name = null, path = null;
            var type = ShareType.Disk;
            // The appended "[]" acts as one last section header, so the final real section is
            // flushed by the header branch like every other; the empty name it leaves behind is
            // never added.
            foreach (var raw in File.ReadAllLines(SambaConfig).Append("[]"))
            {
                var line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    // A section is kept only if it set a path or directory, and [global] is
                    // skipped whatever it holds; a repeated section name is added again, and the
                    // UNC lookup in PathToShare then takes the first.
                    if (name != null && path != null && !name.Equals("global", StringComparison.OrdinalIgnoreCase))
                    {
                        _shares.Add(new Share(name, Normalize(path), type));
                    }
                    // The new section starts with no path and as a Disk share, so nothing carries
                    // over from the section before.
                    name = line.Substring(1, line.Length - 2).Trim();
                    path = null;
                    type = ShareType.Disk;
                    continue;
                }
                var equal = line.IndexOf('=');
                // Lines without '=' are skipped, and so are comment lines starting with '#' or ';'
                // even when they contain '='; header lines never get here because the branch above
                // continues.
                if (equal < 0 || line.StartsWith("#") || line.StartsWith(";"))
                {
                    continue;
                }
                // Only the key is lower-cased, so "Path" and "PATH" both match while the value
                // keeps its case: "  Path = /srv/Music " gives key "path" and value "/srv/Music".
                var key = line.Substring(0, equal).Trim().ToLowerInvariant();
                var value = line.Substring(equal + 1).Trim();
                if (key == "path" || key == "directory")
                {
                    path = value;
                }
                else if ((key == "printable" || key == "print ok") && (value == "yes" || value == "true" || value == "1"))
                {
                    type = ShareType.Printer;
                }
            }
        }

        /// <summary>
        /// The share holding path, or null when no share of this machine holds it.
        /// </summary>
        public Share PathToShare(string path)
        {
            string host, shareName;
            // A UNC path is matched by its share name alone, and whatever follows the share name
            // is ignored; a UNC path naming any other host gives null even if a share of that name
            // exists here.
            if (SplitUnc(path, out host, out shareName))
            {
                return IsThisMachine(host)
                    ? _shares.FirstOrDefault(s => s.NetName.Equals(shareName, StringComparison.OrdinalIgnoreCase))
                    : null;
            }
            var full = Normalize(path);
            // A local path matches a share whose path equals it or is a directory above it, and
            // the longest share path wins: with shares at /srv and /srv/music, /srv/music/a.mp3
            // maps to /srv/music but /srv/musicbox maps to /srv. A share at "/" becomes the prefix
            // "/" and so holds every absolute path.
            return _shares.Where(s => full == s.Path || full.StartsWith(s.Path.TrimEnd('/') + "/"))
                .OrderByDescending(s => s.Path.Length)
                .FirstOrDefault();
        }

        /// <summary>
        /// \\machine\share\rest for a path under a share, the path itself when it is already UNC,
        /// otherwise null.
        /// </summary>
        public string PathToUnc(string path)
        {
            string host, shareName;
            if (SplitUnc(path, out host, out shareName))
            {
                // A path that is already UNC comes back unchanged, even when it names another
                // machine.
                return path;
            }
            var share = PathToShare(path);
            if (share == null)
            {
                return null;
            }
            // The part below the share's path: share "music" at /srv/music and path
            // /srv/music/rock/a.mp3 give rest "rock/a.mp3" and \\MACHINE\music\rock\a.mp3; the
            // share's own folder gives just \\MACHINE\music.
            var rest = Normalize(path).Substring(share.Path.Length).Trim('/');
            var unc = @"\\" + Environment.MachineName + @"\" + share.NetName;
            return rest.Length == 0 ? unc : unc + @"\" + rest.Replace('/', '\\');
        }

        private static string Normalize(string path)
        {
            var full = Path.GetFullPath(path);
            // GetFullPath resolves a relative path against the current directory; trailing
            // separators are trimmed so "/srv/music/" and "/srv/music" compare equal, but a
            // one-character root such as "/" is kept, or it would become empty.
            return full.Length > 1 ? full.TrimEnd('/', '\\') : full;
        }

        private static bool SplitUnc(string path, out string host, out string shareName)
        {
            host = shareName = null;
            if (path == null || !(path.StartsWith(@"\\") || path.StartsWith("//")))
            {
                return false;
            }
            // Splits into at most three parts (host, share, rest), accepting either separator;
            // "\\host" alone gives an empty share name, which matches no share.
            var parts = path.Substring(2).Split(new[] { '\\', '/' }, 3);
            host = parts[0];
            shareName = parts.Length > 1 ? parts[1] : string.Empty;
            return true;
        }

        private static bool IsThisMachine(string host)
        {
            return host == "." || host == "127.0.0.1"
                || host.Equals("localhost", StringComparison.OrdinalIgnoreCase)
                || host.Equals(Environment.MachineName, StringComparison.OrdinalIgnoreCase);
        }
    }
}
