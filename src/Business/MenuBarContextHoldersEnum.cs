/*
 * Which kind of item currently gives the menu bar its context. None, the default, means no item.
 */
namespace Assets.Scripts.Business
{
    public enum MenuBarContextHoldersEnum
    {
        None,
        ExplorerBackButton,
        Folder,
        MusicTrack,
        Playlist,
        NetworkDevice,
        ManualDevice,
        ShareFolder,
        HardDisk,
        RenvetecShares,
        RenvetecPlayer,
        LocalDrives,
        MenuMisc,
        RenvetecPlaylist,
        PlaylistMusicTrack,
        Shortcut
    }
}
