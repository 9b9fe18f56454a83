/*
 * Request to move a playlist item: API key, playlist name, and Target and Destination integer
 * positions.
 */
using System;

namespace Assets.Scripts.Business.Request
{
    public class MovePlaylistMusicItemRequest
    {
        public Guid ApiKey { get; set; }
        public string PlaylistName { get; set; }
        public int Target { get; set; }
        public int Destination { get; set; }
    }
}
