/*
 * Favorite-switch request: an API key, the MusicTrack concerned and the favorite state to apply.
 */
using System;
using Assets.Scripts.Business.Enum;

namespace Assets.Scripts.Business.Request
{
    public class SwitchFavoriteRequest
    {
        public Guid ApiKey { get; set; }
        public MusicTrackFavoriteStateEnum FavMode { get; set; }
        public MusicTrack MusicTrack { get; set; }
    }
}
