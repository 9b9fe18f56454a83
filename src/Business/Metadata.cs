/*
 * Holds a track's title, artist, album and track number, all as settable strings.
 */
namespace Assets.Scripts.Business
{
    public class Metadata
    {
        public Metadata()
        {
        }
        public string Title { get; set; }

        public string Artist { get; set; }

        public string Album { get; set; }

        public string TrackNumber { get; set; }
    }
}
