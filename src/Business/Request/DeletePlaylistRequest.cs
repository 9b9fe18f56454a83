/*
 * Playlist-deletion request data: an API key and the playlist name.
 */
using System;

namespace Assets.Scripts.Business.Request
{
    public class DeletePlaylistRequest
    {
        public Guid ApiKey { get; set; }
        public string Name { get; set; }
    }
}
