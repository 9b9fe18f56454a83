/*
 * Roles a picture can play: poster, background, splash or downloaded image.
 */
namespace Assets.Scripts.Business.Pictures
{
    public enum PictureTypeEnum
    {
        Poster,
        Background,
        Splash,
        DownloadedPicture
    }
}
