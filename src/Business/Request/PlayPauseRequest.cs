/*
 * Play/pause request data: an API key and an AuthKey Guid.
 */
using System;

namespace Assets.Scripts.Business.Request
{
    public class PlayPauseRequest
    {
        public Guid ApiKey { get; set; }
        public Guid AuthKey { get; set; }
    }
}
