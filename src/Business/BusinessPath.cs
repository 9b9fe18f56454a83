/*
 * Computes the app's storage locations under Unity's persistent data path and creates the required
 * folders when the class is first used. The static constructor builds each directory path and
 * ensures it exists, while the configuration and shortcuts entries are file paths only. The helper
 * methods join a file name onto the playlists, updates or languages folder.
 */
using System.IO;
using UnityEngine;

namespace Assets.Scripts.Business
{
    internal static class BusinessPath
    {
        /// <summary>
        /// Runs once before the first member access, so every directory property is set and created
        /// before any caller reads it.
        /// </summary>
        static BusinessPath()
        {
            // Create folders
            CreateIfDontExist(PersistentDataPath);

            PlaylistsDirectoryPath = Path.Combine(PersistentDataPath, "playlists");
            CreateIfDontExist(PlaylistsDirectoryPath);

            UpdatesPath = Path.Combine(PersistentDataPath, "updates");
            CreateIfDontExist(UpdatesPath);

            LanguagesPath = Path.Combine(PersistentDataPath, "Languages");
            CreateIfDontExist(LanguagesPath);

            // Only the paths of these two files are computed here; the files themselves are not
            // created.
            ConfigurationPath = Path.Combine(PersistentDataPath, "configuration.dat");
            ShortcutsPath = Path.Combine(PersistentDataPath, "shortcuts.dat");
        }

        /// <summary>
        /// Backslashes are turned into forward slashes so the combined paths use one separator
        /// style; this is recomputed on every read.
        /// </summary>
        public static string PersistentDataPath => Application.persistentDataPath.Replace("\\", "/");
        public static string ConfigurationPath { get; private set; }
        public static string ShortcutsPath { get; private set; }
        public static string PlaylistsDirectoryPath { get; private set; }
        public static string UpdatesPath { get; private set; }
        public static string LanguagesPath { get; private set; }

        private static void CreateIfDontExist(string directory)
        {
            if (string.IsNullOrEmpty(directory))
            {
                return;
            }

            // An existing folder is left alone, so repeated runs do not fail or wipe content.
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
        }

        public static string GetLanguageFile(string languageFileName)
        {
            return Path.Combine(LanguagesPath, languageFileName);
        }

        #region Playlist
        public static string GetPlaylistPath(string playlistFilename)
        {
            return Path.Combine(PlaylistsDirectoryPath, playlistFilename);
        }
        #endregion  // Playlist

        public static string GetInstallerPath(string packageName)
        {
            return Path.Combine(UpdatesPath, packageName);
        }
    }
}
