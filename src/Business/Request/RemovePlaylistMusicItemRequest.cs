/*
 * Request to remove one playlist item: API key, playlist name and Target integer.
 */
using System;

namespace Assets.Scripts.Business.Request
{
    public class RemovePlaylistMusicItemRequest
    {
        public Guid ApiKey { get; set; }
        public string PlaylistName { get; set; }
        public int Target { get; set; }
    }
}
