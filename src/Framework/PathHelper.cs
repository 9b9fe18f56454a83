/*
 * String helpers for paths, plus two file-system checks for the hidden attribute. GetFileName and
 * GetFolderName call each other: a path ending in '/' is trimmed by one separator and its last
 * segment returned, so "a/b/" gives "b". The renaming and parent helpers split only on '/', while
 * name extraction also accepts '\\'.
 */
using System;
using System.IO;
using System.Linq;

namespace Assets.Scripts.Framework
{
    class PathHelper
    {
        public PathHelper()
        {
        }

        /// <summary>
        /// Returns true when the first non-empty segment is "storage", as in "/storage/emulated/0".
        /// Returns null when the path is null, empty or only separators.
        /// </summary>
        public static bool? IsAndroidLocalPath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }

            var separators = new[] { "/", "\\" };
            var splitted = path.Split(separators, StringSplitOptions.RemoveEmptyEntries);
            if (splitted == null || !splitted.Any())
                return null;

            return splitted[0] == "storage";
        }

        internal static string GetFileName(string path)
        {
            if (path == null) return null;
            if (path.EndsWith("/"))
                return GetFolderName(path);

            var index = path.LastIndexOfAny(new[] { '/', '\\' });
            if (index >= 0)
            {
                return path.Substring(index + 1);
            }

            return path;
        }

        internal static string GetFileNameWithoutExtension(string path)
        {
            var fileName = GetFileName(path);
            // The test index > 0 keeps names that start with a dot, so ".nomedia" stays whole
            // while "song.mp3" gives "song".
            var index = fileName.LastIndexOf('.');
            if (index > 0)
                return fileName.Substring(0, index);

            return fileName;
        }

        public static bool IsDirectoryHidden(string directorypath)
        {
            // Any exception, such as a missing or inaccessible path, is reported as not hidden.
            try
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(directorypath);
                if ((directoryInfo.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden)
                {
                    return true;
                }
            }
            catch
            {
                return false;
            }
            return false;
        }

        public static bool IsFileHidden(string filepath)
        {
            try
            {
                if ((File.GetAttributes(filepath) & FileAttributes.Hidden) == FileAttributes.Hidden)
                {
                    return true;
                }
            }
            catch
            {
                return false;
            }
            return false;
        }

        public static string GetFolderName(string uri)
        {
            if (uri.EndsWith("\\") || uri.EndsWith("/"))
                uri = uri.Substring(0, uri.Length - 1);
            return GetFileName(uri);
        }

        public static string GetParentFullName(string uri)
        {
            // Keeps everything up to and including the last '/', so "a/b/c" gives "a/b/". With no
            // '/', the length is 0 and the result is empty.
            return uri.Substring(0, uri.LastIndexOf('/') + 1);
        }

        public static string ChangeFileName(string currentPath, string newFileName)
        {
            string trailingSlash = string.Empty;
            if (currentPath.EndsWith("/"))
            {
                currentPath = currentPath.Substring(0, currentPath.Length - 1);
                trailingSlash = "/";
            }
            // "dir/old/" with "new" becomes "dir/new/". A path with no '/' yields just the new
            // name, because index + 1 is 0.
            int index = currentPath.LastIndexOf('/');
            // A single leading slash, as in "/old", also drops the slash and returns the bare new
            // name.
            if (index == 0)
                return newFileName;
            return currentPath.Substring(0, index + 1) + newFileName + trailingSlash;
        }
    }
}
