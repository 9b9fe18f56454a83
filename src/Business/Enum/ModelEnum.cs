/*
 * Kinds of item the browsing model can represent. They include folders, tracks, playlists, network
 * devices, drives and shortcuts, plus navigation entries such as Home and GoToPrevious.
 */
namespace Assets.Scripts.Business.Enum
{
    public enum ModelEnum
    {
        LocalFolder,
        Track,
        Playlist,
        RenvetecPlaylists,
        RenvetecPlaylist,
        NetworkDevices,
        NetworkDevice,
        ShareFolder,
        NetworkFolder,
        Home,
        RenvetecShares,
        RenvetecPlayer,
        LocalDrives,
        HardDisk,
        GoToPrevious,
        RecentTracks,
        PlaylistTrack,
        Settings,
        Search,
        Shortcut
    }
}
