/*
 * Stored-playlists request: an API key and a flag asking for system playlists only.
 */
using System;

namespace Assets.Scripts.Business.Request
{
    public class StoredPlaylistsRequest
    {
        public bool SystemOnly { get; set; }
        public Guid ApiKey { get; set; }
    }
}
