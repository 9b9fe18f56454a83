/*
 * Playlist-content request data: an API key and the playlist name.
 */
using System;

namespace Assets.Scripts.Business.Request
{
    public class PlaylistContentRequest
    {
        public Guid ApiKey { get; set; }
        public string Name { get; set; }
    }
}
