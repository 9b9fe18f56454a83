/*
 * Global static slots that remember the mount path, button and media of the last video played; Set
 * overwrites all three together.
 */
using Renvetec.Api.Common;

namespace Assets.Scripts.Helpers.PlayerHelpers
{
    /// <summary>
    /// static helper
    /// </summary>
    public static class LastVideoPlayedInfo
    {
        public static string VideoMountPath;
        public static Button VideoButton;
        public static Media Media;
        public static void Set(string mountpath, Button button, Media media)
        {
            VideoMountPath = mountpath;
            VideoButton = button;
            Media = media;
        }

    }
}
