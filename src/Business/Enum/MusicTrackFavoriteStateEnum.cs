/*
 * How a track is marked: normal, favorite or excluded. Normal is the default.
 */
namespace Assets.Scripts.Business.Enum
{
   public enum MusicTrackFavoriteStateEnum
    {
        Normal,
        Favorite,
        Excluded
    }
}
