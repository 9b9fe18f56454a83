/*
 * Base Unity component for music browsing. Subclasses implement coroutines that fetch home, drive,
 * network, share, playlist and shortcut content or edit playlists, and each reports its result
 * through a completion callback. The instance whose Start ran last becomes the static Instance, so
 * callers reach the active helper without holding a reference. It also keeps a user, password and
 * IsSet flag, which ResetCredentials clears, while SaveCredentials stores a credential for a path
 * in the shared RenvetecBusiness configuration.
 */
using Assets.Scripts.Business;
using Assets.Scripts.Business.MusicExplorerItemModels;
using Assets.Scripts.Business.Results;
using Assets.Scripts.Helpers.MusicBusinessHelper;
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Helpers.BrowsingHelpers
{
    public abstract class AbstractMusicBrowsingHelper : MonoBehaviour
    {
        public string User;
        public string Password;
        public bool IsSet;

        public string LastMountedPath { get; set; }

        public static AbstractMusicBrowsingHelper Instance { get; set; }

        public void Start()
        {
            // The last component to run Start overwrites Instance. Until some Start has run,
            // Instance is null.
            Instance = this;
        }

        public AbstractMusicBusinessHelper AbstractMusicBusinessHelper { get; set; }

        /// <summary>
        /// Clears the user, password, last mounted path and flag together. Credentials already
        /// saved in the configuration are not removed.
        /// </summary>
        public void ResetCredentials()
        {
            User = null;
            Password = null;
            LastMountedPath = null;
            IsSet = false;
        }
        
        public void SaveCredentials(string path, Credential credentials)
        {
            if (credentials == null)
            {
                return;
            }

            // Splits on both slash kinds and keeps at most the first two non-empty segments; for
            // example, "//server/share/dir" gives "server" and "share". The segments are used only
            // to reject a path that has none, and the full path is what gets stored.
            var parts = path.Split(new[] {"/", "\\"}, StringSplitOptions.RemoveEmptyEntries).Take(2).ToArray();
            if (parts == null || parts.Count() == 0)
            {
                return;
            }

            // Only turns a null Password field into an empty string. The values that are saved
            // come from the credentials argument, not from User or Password.
            if (Password == null)
            {
                Password = string.Empty;
            }

            // Adds the credential and then writes the configuration out, both through the shared
            // RenvetecBusiness instance.
            RenvetecBusiness.Instance.Configuration.AddCredentials(path, credentials);
            RenvetecBusiness.Instance.SaveConfiguration();
        }
        
        public abstract string GetLabelIfAny(string path, ref bool reloadVolumeLabels);
        public abstract IEnumerator GetLocalFolderContent(ModelsContainer modelsContainer, Action<LocalFolderContentResult> onCompleted);
        public abstract IEnumerator GetHomeContent(Action<HomeContentResult> onCompleted);
        public abstract IEnumerator GetLocalDrivesContent(Action<LocalDrivesContentResult> onCompleted);
        public abstract IEnumerator GetRenvetecPlaylists(Action<RenvetecPlaylistsContentResult> onCompleted);
        public abstract IEnumerator GetNetworkDevices(Action<NetworkDevicesContentResult> onCompleted);
        public abstract IEnumerator GetUserPlaylistContent(string mainLine, Action<PlaylistContentResult> onCompleted);
        public abstract IEnumerator GetRenvetecShareDevices(Action<RenvetecSharesContentResult> onCompleted);
        public abstract IEnumerator GetShareFoldersWithCredentials(ModelsContainer modelsContainer, Action<NetworkDeviceContentResult> onCompleted);
        public abstract IEnumerator GetNetworkFolder(ModelsContainer modelsContainer, Action<NetworkFolderContentResult> onCompleted);
        public abstract IEnumerator GetPlaylistContent(string name, Action<PlaylistContentResult> onCompleted);
        public abstract IEnumerator GetShortcutContent(ModelsContainer modelsContainer, Action<ShortcutContentResult> onCompleted);
        public abstract IEnumerator SetLastCredentials(Credential credential, Action<SetLastCredentialsResult> onCompleted);
        /// <summary>
        /// The callback is optional for the two playlist edits, so callers may run them without
        /// one.
        /// </summary>
        public abstract IEnumerator MoveMusicItemFromPlaylist(string playlistName, int index, int destination, Action<MovePlaylistMusicItemResult> onCompleted = null);
        public abstract IEnumerator RemoveMusicItemFromPlaylist(string playlistName, int index, Action<RemovePlaylistMusicItemResult> onCompleted = null);
    }
}
