/*
 * Actions the menu bar can offer. They cover search and settings, selecting files and the
 * clipboard, playlist and folder management, devices and shortcuts, update and connection items,
 * audio codec choices, language, and moving or removing items within a music list.
 */
namespace Assets.Scripts.Business
{
    public enum MenuBarItemsEnum
    {
        Search,
        Settings,
        CurrentTasks,
        Sort,
        SelectFile,
        UnSelectFile,
        SelectAll,
        UnSelectAll,
        CopyFile,
        CutFile,
        PasteFile,
        RenameFile,
        DeleteFile,
        RenamePlaylist,
        DeletePlaylist,
        CreateNewFolder,
        RemoteHelper,
        RemoveManualDevice,
        About,
        PlayAllMusic,
        UpdateZmc,
        Disconnect,
        ChooseUpdateSource,
        NASStats,
        AddToShortcuts,
        RemoveFromShortcuts,
        RemoveAllShortcuts,
        MusicPlaylist,
        CodecMP3,
        CodecALAC,
        CodecFLAC,
        ChangeLanguage,
        MoveMusicItemUp,
        MoveMusicItemDown,
        MoveMusicItemTop,
        MoveMusicItemBottom,
        RemoveMusicItem,
        AddToPlaylist
    }
}
