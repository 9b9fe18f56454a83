/*
 * Internal playlist-rename request: an API key, the old name and the new name.
 */
using System;

namespace Assets.Scripts.Business.Requests
{
    internal class RenamePlaylistRequest
    {
        public Guid ApiKey { get; set; }
        public string OldName { get; set; }
        public string NewName { get; set; }
    }
}
