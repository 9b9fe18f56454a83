/*
 * Playlist-load request data: API key, playlist name, file and folder paths, and a
 * PlaylistTypeEnum separating normal from system playlists.
 */
using System;
using Assets.Scripts.Business.Enum;

namespace Assets.Scripts.Business.Request
{
    public class LoadPlaylistRequest
    {
        public Guid ApiKey { get; set; }
        public string PlaylistName { get; set; }
        public string FilePath { get; set; }
        public string FolderPath { get; set; }
        public PlaylistTypeEnum Type { get; set; }
    }
}
