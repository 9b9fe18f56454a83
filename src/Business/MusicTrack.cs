namespace Assets.Scripts.Business
{
    /// <summary>
    /// A track played in the music player
    /// </summary>
    public class MusicTrack
    {
        /// <summary>
        /// The music file
        /// </summary>
        public string Path;

        /// <summary>
        /// The related metadata
        /// </summary>
        public Metadata Metadata;

        /// <summary>
        /// Leaves Path, Metadata and PictureHash null until assigned.
        /// </summary>
        public MusicTrack()
        {

        }

        /// <summary>
        /// Metadata stays null with this overload.
        /// </summary>
        public MusicTrack(string path)
        {
            Path = path;
        }

        /// <summary>
        /// No constructor sets PictureHash, so it stays null until assigned.
        /// </summary>
        public MusicTrack(string path, Metadata metadata)
        {
            Path = path;
            Metadata = metadata;
        }

        /// <summary>
        /// The hash of the associated picture
        /// </summary>
        public string PictureHash { get; set; }
    }
}
