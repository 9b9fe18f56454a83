/*
 * Playlist-save request: an API key and the whole Playlist object, tracks included.
 */
using System;

namespace Assets.Scripts.Business.Request
{
    public class SavePlaylistRequest
    {
        public Guid ApiKey { get; set; }
        public Playlist Playlist { get; set; }
    }
}
