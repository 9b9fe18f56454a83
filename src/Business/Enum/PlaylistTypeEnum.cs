/*
 * Playlist kinds: Normal as the default, plus favorites, excluded and last played.
 */
namespace Assets.Scripts.Business.Enum
{
    public enum PlaylistTypeEnum
    {
        Normal,
        Favorite,
        Excluded,
        LastPlayed
    }
}
