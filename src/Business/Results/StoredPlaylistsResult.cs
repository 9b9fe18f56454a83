/*
 * Stored-playlists result: separate system and custom Playlist arrays, plus an ErrorCode.
 */
using Assets.Scripts.API;

namespace Assets.Scripts.Business.Results
{
    public class StoredPlaylistsResult
    {
        public Playlist[] SystemPlaylists { get; set; }
        public Playlist[] CustomPlaylists { get; set; }
        public ErrorCode ErrorCode { get; set; }
    }
}
