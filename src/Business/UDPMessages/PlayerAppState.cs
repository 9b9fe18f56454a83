/*
 * Holds one snapshot of the player's state, which UDPMessageHandler casts from a received message
 * object and hands to MusicManager.ProcessNewState. The constructor fills in defaults and a fresh
 * identifier. RegenerateIdentifier and UpdateStateTime let a holder re-mark an existing snapshot
 * with a new identity and a UTC time stamp.
 */
namespace Assets.Scripts.Business.UDPMessages
{
    /// <summary>
    /// Each new state gets a fresh Identifier; -1 for time position and length marks values not yet
    /// known.
    /// </summary>
    public class PlayerAppState
    {
        public PlayerAppState()
        {
            this.RegenerateIdentifier();
            this.CurrentMusic = null;
            this.PlaybackMode = Assets.Scripts.Business.Enum.MusicPlaybackStateEnum.Stopped;
            this.FavMode = Assets.Scripts.Business.Enum.MusicTrackFavoriteStateEnum.Normal;
            this.CurrentTimePosition = -1;
            this.CurrentVolumeNormalized = 0.0f;
            this.CurrentLength = -1;
        }
        
        public System.Guid Identifier;
        public MusicTrack CurrentMusic;
        /// <summary>
        /// The constructor does not set this, so it stays null until assigned.
        /// </summary>
        public TechnicalInformation TechnicalInformation;
        public Assets.Scripts.Business.Enum.MusicPlaybackStateEnum PlaybackMode;
        public Assets.Scripts.Business.Enum.MusicTrackFavoriteStateEnum FavMode;
        public bool LoopMode
        {
            get;
            set;
        }
        
        public bool RandomMode
        {
            get;
            set;
        }
        
        public bool ChainedMode
        {
            get;
            set;
        }
        
        /// <summary>
        /// Stays 0 until UpdateStateTime is called, because the constructor does not stamp it.
        /// </summary>
        public long StateTime;
        public int CurrentTimePosition;
        public int CurrentLength;
        public float CurrentVolumeNormalized;
        /// <summary>
        /// Nothing here sets this, so it keeps default(DateTime) until assigned.
        /// </summary>
        public System.DateTime LastTime;
        
        public void RegenerateIdentifier()
        {
            this.Identifier = System.Guid.NewGuid();
        }
        
        /// <summary>
        /// Stores UTC ticks (100 ns units), so StateTime values compare across time zones.
        /// </summary>
        public void UpdateStateTime()
        {
            this.StateTime = System.DateTime.UtcNow.Ticks;
        }
    }
}
