/*
 * Icon identifiers with explicit numeric values, so the order in the source does not change any
 * number. Values fall in two runs, 65 through 90 and 97 through 108. No member uses 105, so
 * casting 105 to this enum gives an unnamed value.
 */
namespace Assets.Scripts.Business.Enum
{
    public enum GlyphIconEnum
    {
        NetworkDeviceShortcut = 97,
        HardDiskShortcut = 98,
        PlaylistShortcut = 99,
        TrackShorcut = 100,
        NextTrack = 101,
        PreviousTrack = 102,
        Play = 103,
        Pause = 104,

        HeartFilled = 106,
        Settings = 107,
        Filter = 108,
        Add = 65,
        Back = 66,
        TogglePanel = 67,
        LocalDrive = 68,
        HeartEmpty = 69,
        LocalFolder = 70,
        NoLoop = 71,
        Loop = 72,
        NetworkFolder = 73,
        NetworkDevice = 74,
        AddNetworkDevice = 75,
        RenvetecDevice = 76,
        Playlist = 77,
        FavoritePlaylist = 78,
        PlaylistCurrent = 79,
        ExcludedPlaylist = 80,
        LastPlayed = 81,
        NoChained = 82,
        Chained = 83,
        FolderShortcut = 84,
        Random = 85,
        NoRandom = 86,
        MusicTrack = 87,
        Excluded = 88,
        SonarLogo = 89,
        SharedFolderShortcut = 90,
    }
}
