/*
 * Request payload pairing an API key with a music track.
 */
using System;

namespace Assets.Scripts.Business.Request
{
    internal class LoadMusicRequest
    {
        public Guid ApiKey { get; set; }

        public MusicTrack MusicTrack { get; set; }
    }
}
