/*
 * Menu-bar actions for a contextual bar. Each public action closes the shared bar, reads the item
 * the menu was opened on from ContextHolder.Source when it needs one, and hands the work to a
 * singleton helper or controller. Work that has to wait runs as a coroutine started on this
 * component or on RootController. Once a playlist edit finishes, the music view is reloaded with
 * Refresh; selection and clipboard changes only redraw the scroll list. Subclasses supply OnClose,
 * Toggle and the three codec coroutines.
 */
using Assets.Scripts.Business;
using Assets.Scripts.Business.MusicExplorerItem;
using Assets.Scripts.Business.MusicExplorerItemModels;
using Assets.Scripts.Business.Results;
using Assets.Scripts.Controllers;
using Assets.Scripts.Framework;
using Assets.Scripts.Helpers;
using Assets.Scripts.Helpers.BrowsingHelpers;
using Assets.Scripts.Helpers.FileProcessHelpers;
using Assets.Scripts.Helpers.MusicBusinessHelper;
using Assets.Scripts.Helpers.UpdateHelpers;
using Assets.Scripts.Models.MenuBar;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts.Components.AbstractContextualBar
{
    public abstract class AbstractContextualBarComponent : UnityEngine.MonoBehaviour
    {
        /// <summary>
        /// Visibility of Contextual bar.
        /// </summary>
        public bool IsVisible { get; set; }

        /// <summary>
        /// Hide Contextual bar.
        /// </summary>
        public void Close ()
        {
            // Close acts on RootController's MenuBar rather than on this instance, so any subclass
            // instance can dismiss the shared bar.
            AbstractContextualBarComponent contextualBar = RootController.Instance.MenuBar;

            // OnClose runs only while the bar is visible, and it always gets forceClose true;
            // closing an already hidden bar does nothing.
            if (contextualBar.IsVisible)
            {
                contextualBar.OnClose(true);
            }
        }

        /// <summary>
        /// Holder container with contextual informations.
        /// </summary>
        public MenuBarContextHolder ContextHolder { get; protected set; }


        /// <summary>
        /// IsEmpty indicate if ContextualBar has options or not.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // The bar counts as empty when Panels is unset or when no panel has a non-null,
                // non-empty Items array. For example, two panels with zero-length arrays give
                // true, and a single item in any panel gives false.
                return Panels == null ||
                       !Panels.Any(k => k.Items != null && k.Items.Length > 0);
            }
        }

        /// <summary>
        /// Panels contains context option from ContextHolder and are used to generate menubarview.
        /// </summary>
        protected MenuBarPanel[] Panels { get; set; }

        /// <summary>
        /// Show a popup with informations about current download.
        /// </summary>
        public void ShowCurrentTasks()
        {
            Close();

            // A null collection lists every running client task.
            RootController.Instance.CurrentApplication.ShowTaskList(null);
        }

        /// <summary>
        /// Force update checking from RenvetecMusic.
        /// </summary>
        public void UpdateZmc()
        {
            Close();

            // A fresh helper comes from the factory on each call.
            AbstractUpdateHelper updateHelper = UpdateHelperFactory.Create();
            // The coroutine is hosted by RootController, so it depends on that object staying
            // active, not on this bar. The canvas and false are passed straight to the helper.
            RootController.Instance.StartCoroutine(updateHelper.CheckUpdateCoroutine(RootController.Instance.CurrentApplication.Canvas, false));
        }

        /// <summary>
        /// Display about popup.
        /// </summary>
        public void ShowAbout()
        {
            RenvetecMusicController.Instance.ShowAbout();
        }

        /// <summary>
        /// On close.
        /// </summary>
        public abstract void OnClose(bool forceClose = false);

        /// <summary>
        /// Remove manually added device 
        /// </summary>
        public void DeleteManualDevice()
        {
            this.Close();

            AbstractItem abstractItem = (AbstractItem)ContextHolder.Source;
        }


        /// <summary>
        /// Change language.
        /// </summary>
        public void ChangeLanguage()
        {
            // The language coroutine is hosted by this component. TranslateAll under
            // RootController's transform only runs after the nested selection coroutine has
            // finished, because that coroutine is yielded on.
            this.StartCoroutine(ChangeLanguageCoroutine());
        }

        /// <summary>
        /// Change language Coroutine.
        /// </summary>
        public IEnumerator ChangeLanguageCoroutine()
        {
            // Display Menu with Language
            yield return this.StartCoroutine(RootController.Instance.ShowLanguageSelect(true));

            // Translate Everything
            LocalizationComponent.TranslateAll(RootController.Instance.transform);
        }

        /// <summary>
        /// Move music item up
        /// </summary>
        public void MoveMusicItemUp()
        {
            // The four move actions differ only in the offset they pass to
            // MoveMusicItemFromPlaylist: -1 for up, 1 for down, -2 for top and 2 for bottom.
            this.StartCoroutine(MoveMusicItemUpCoroutine());
        }

        /// <summary>
        /// Move music item up
        /// </summary>
        private IEnumerator MoveMusicItemUpCoroutine()
        {
            this.Close();

            // The playlist name and the selected index are read when the coroutine starts. The
            // null last argument means no result callback is supplied.
            yield return this.StartCoroutine(AbstractMusicBrowsingHelper.Instance.MoveMusicItemFromPlaylist(RenvetecMusicViewComponent.Instance.PlaylistUsedName, RenvetecMusicViewComponent.Instance.GetIndexFromCurrentlySelected(), -1, null));

            // Refresh waits for the move coroutine to finish, so the view is rebuilt from the
            // updated playlist.
            RenvetecMusicViewComponent.Instance.Refresh();
        }


        /// <summary>
        /// Move music item Down
        /// </summary>
        public void MoveMusicItemDown()
        {
            this.StartCoroutine(MoveMusicItemDownCoroutine());
        }

        /// <summary>
        /// Move music item Down
        /// </summary>
        private IEnumerator MoveMusicItemDownCoroutine()
        {
            this.Close();

            // Same flow as moving up, with offset 1.
            yield return this.StartCoroutine(AbstractMusicBrowsingHelper.Instance.MoveMusicItemFromPlaylist(RenvetecMusicViewComponent.Instance.PlaylistUsedName, RenvetecMusicViewComponent.Instance.GetIndexFromCurrentlySelected(), 1, null));

            RenvetecMusicViewComponent.Instance.Refresh();
        }

        /// <summary>
        /// Move music item Up Top
        /// </summary>
        public void MoveMusicItemTop()
        {
            this.StartCoroutine(MoveMusicItemTopCoroutine());
        }

        /// <summary>
        /// Move music item top Coroutine
        /// </summary>
        private IEnumerator MoveMusicItemTopCoroutine()
        {
            this.Close();

            // Same flow as moving up, with offset -2.
            yield return this.StartCoroutine(AbstractMusicBrowsingHelper.Instance.MoveMusicItemFromPlaylist(RenvetecMusicViewComponent.Instance.PlaylistUsedName, RenvetecMusicViewComponent.Instance.GetIndexFromCurrentlySelected(), -2, null));

            RenvetecMusicViewComponent.Instance.Refresh();
        }

        /// <summary>
        /// Move music item down Bottom
        /// </summary>
        public void MoveMusicItemBottom()
        {
            this.StartCoroutine(MoveMusicItemBottomCoroutine());
        }

        /// <summary>
        /// Move music item down  bottom Coroutine
        /// </summary>
        private IEnumerator MoveMusicItemBottomCoroutine()
        {
            this.Close();

            // Same flow as moving up, with offset 2.
            yield return this.StartCoroutine(AbstractMusicBrowsingHelper.Instance.MoveMusicItemFromPlaylist(RenvetecMusicViewComponent.Instance.PlaylistUsedName, RenvetecMusicViewComponent.Instance.GetIndexFromCurrentlySelected(), 2, null));

            RenvetecMusicViewComponent.Instance.Refresh();
        }

        /// <summary>
        /// Remove music item from playlist
        /// </summary>
        public void RemoveMusicItem()
        {
            this.StartCoroutine(RemoveMusicItemCoroutine());
        }

        /// <summary>
        /// Remove music item from playlist Coroutine
        /// </summary>
        private IEnumerator RemoveMusicItemCoroutine()
        {
            this.Close();

            // Removal uses the same playlist name and selected index as the moves, and the view is
            // refreshed only after the removal coroutine ends.
            yield return this.StartCoroutine(AbstractMusicBrowsingHelper.Instance.RemoveMusicItemFromPlaylist(RenvetecMusicViewComponent.Instance.PlaylistUsedName, RenvetecMusicViewComponent.Instance.GetIndexFromCurrentlySelected(), null));

            RenvetecMusicViewComponent.Instance.Refresh();
        }

        /// <summary>
        /// Show NAS Stats
        /// </summary>
        public void ShowNasStats()
        {
            RenvetecBusiness.Instance.ShowRenvetecNasStats();
        }

        /// <summary>
        /// Select file
        /// </summary>
        public void SelectFile()
        {
            this.Close();
            // The cast assumes the menu was opened on an AbstractItem. Its container path is the
            // key used by the file selection.
            AbstractItem model = (AbstractItem)ContextHolder.Source;

            AbstractFileProcessHelper.Instance.AddFileToSelection(model.ModelsContainer.GetPath());

            // Selection actions redraw the scroll list's appearance instead of calling Refresh as
            // the playlist actions do.
            RenvetecMusicViewComponent.Instance.RefreshGraphicalAspectInScrollList();
        }

        /// <summary>
        /// Unselect file
        /// </summary>
        public void UnSelectFile()
        {
            this.Close();
            AbstractItem model = (AbstractItem)ContextHolder.Source;

            // The item's path is removed from the selection list, mirroring SelectFile.
            AbstractFileProcessHelper.Instance.RemoveFileFromSelection(model.ModelsContainer.GetPath());

            RenvetecMusicViewComponent.Instance.RefreshGraphicalAspectInScrollList();
        }

        /// <summary>
        /// Select All
        /// </summary>
        public void SelectAll()
        {
            this.Close();

            // The helper decides which files are included.
            AbstractFileProcessHelper.Instance.SelectAllFiles();

            RenvetecMusicViewComponent.Instance.RefreshGraphicalAspectInScrollList();
        }

        /// <summary>
        /// Unselect All
        /// </summary>
        public void UnSelectAll()
        {
            this.Close();
            AbstractFileProcessHelper.Instance.ClearFileSelectedList();

            RenvetecMusicViewComponent.Instance.RefreshGraphicalAspectInScrollList();
        }


        /// <summary>
        /// Copy file
        /// </summary>
        public void CopyFiles()
        {
            this.Close();
            AbstractItem model = (AbstractItem)ContextHolder.Source;

            // Copy and cut both fill the paste buffer with the item's path. The second argument is
            // false here and true in CutFiles.
            AbstractFileProcessHelper.Instance.SetPasteBuffer(model.ModelsContainer.GetPath(), false);

            RenvetecMusicViewComponent.Instance.RefreshGraphicalAspectInScrollList();
        }

        /// <summary>
        /// Cut file
        /// </summary>
        public void CutFiles()
        {
            this.Close();
            AbstractItem model = (AbstractItem)ContextHolder.Source;

            AbstractFileProcessHelper.Instance.SetPasteBuffer(model.ModelsContainer.GetPath(), true);

            RenvetecMusicViewComponent.Instance.RefreshGraphicalAspectInScrollList();
        }

        /// <summary>
        /// Paste file
        /// </summary>
        public void PasteFile()
        {
            this.Close();
            // Paste reads nothing from ContextHolder; the controller's replace prompt takes over
            // from here.
            RenvetecMusicController.Instance.AskIfReplaceFile();
        }

        /// <summary>
        /// Rename file
        /// </summary>
        public void RenameFile()
        {
            this.Close();

            AbstractItem model = (AbstractItem)ContextHolder.Source;
            string filenameToRename = model.ModelsContainer.GetPath();
            
            // A null or empty path shows no rename popup. The false argument is passed as is.
            if (!String.IsNullOrEmpty(filenameToRename))
            {
                // Display Popup
                RenvetecMusicController.Instance.ShowRenameFilePopup(filenameToRename, false);
            }
        }

        /// <summary>
        /// Delete Files
        /// </summary>
        public void DeleteFiles()
        {
            this.Close();

            AbstractItem model = (AbstractItem)ContextHolder.Source;

            List<string> filenamesToDelete = new List<string>();

            // An existing multi-selection wins over the clicked item. For example, with three
            // files selected, all three are offered for deletion even if the menu was opened on a
            // fourth.
            if (AbstractFileProcessHelper.Instance.IsAnyFileSelected())
            {
                filenamesToDelete.AddRange(AbstractFileProcessHelper.Instance.FilesSelected);
                // The selection is cleared here, before the user answers the confirmation.
                AbstractFileProcessHelper.Instance.ClearFileSelectedList();
            }
            else
            {
                filenamesToDelete.Add(model.ModelsContainer.GetPath());
            }

            // The confirmation gets the collected paths as an array.
            if (filenamesToDelete.Any())
            {
                // Display Popup
                RenvetecMusicController.Instance.AskDeleteFileConfirmation(filenamesToDelete.ToArray());
            }
        }

        /// <summary>
        /// Rename playlist
        /// </summary>
        public void RenamePlaylist()
        {
            this.Close();

            AbstractItem model = (AbstractItem)ContextHolder.Source;

            // Any source that is not a playlist item ends the action silently.
            if (ContextHolder.Source is RenvetecPlaylistItem == false)
            {
                return;
            }

            bool isFromPlaylist = false;
            RenvetecPlaylistItem playlistItem = (RenvetecPlaylistItem)ContextHolder.Source;
            // The popup is told whether the item's ContextHolderType is Playlist.
            if (playlistItem.ContextHolderType == MenuBarContextHoldersEnum.Playlist)
            {
                isFromPlaylist = true;
            }

            // The name shown comes from the playlist model's FileName via PathHelper. An empty
            // result skips the popup.
            string playlistNameToRename = PathHelper.GetFileNameWithoutExtension(model.ModelsContainer.GetCurrentModel<RenvetecPlaylistModel>().FileName);

            if (!String.IsNullOrEmpty(playlistNameToRename))
            {
                // Display Popup
                RenvetecMusicController.Instance.ShowRenamePlaylistPopup(playlistNameToRename, isFromPlaylist);
            }
        }

        /// <summary>
        /// Delete Play Lists
        /// </summary>
        public void DeletePlaylist()
        {
            this.Close();

            if (ContextHolder.Source is RenvetecPlaylistItem == false)
            {
                return;
            }

            // Get Item
            RenvetecPlaylistItem playlistItem = (RenvetecPlaylistItem)ContextHolder.Source;

            if (playlistItem == null)
            {
                return;
            }

            // The name is derived the same way as for renaming, and it goes straight to the delete
            // confirmation.
            string playlistToDelete = PathHelper.GetFileNameWithoutExtension(playlistItem.ModelsContainer.GetCurrentModel<RenvetecPlaylistModel>().FileName);

            // Display Popup
            RenvetecMusicController.Instance.AskDeletePlaylistConfirmation(playlistToDelete);
        }

        /// <summary>
        /// Add To playlist
        /// </summary>
        public void AddToPlaylist()
        {
            this.Close();

            AbstractItem model = (AbstractItem)ContextHolder.Source;

            // Only track items can be added. Any other source returns without doing anything.
            if (ContextHolder.Source is TrackItem == false)
            {
                return;
            }

            TrackItem trackItem = ContextHolder.Source as TrackItem;
            TrackModel currentTrack = trackItem.ModelsContainer.GetCurrentModel<TrackModel>();

            // The MusicTrack is built from the item's container path and the current TrackModel's
            // Metadata.
            MusicTrack playlistMusicTrack = new MusicTrack(
                trackItem.ModelsContainer.GetPath(),
                currentTrack.Metadata);

            this.StartCoroutine(AddToPlaylistCoroutine(playlistMusicTrack));
        }

        /// <summary>
        /// Add to playlist coroutine
        /// </summary>
        /// <returns></returns>
        private IEnumerator AddToPlaylistCoroutine(MusicTrack musicTrack)
        {
            // The callback stores the stored playlists. Whatever it holds when the helper
            // coroutine ends, including null, is passed with the track to the add-to-playlist
            // popup.
            StoredPlaylistsResult storedPlaylistsResult = null;
            yield return this.StartCoroutine(
                AbstractMusicBusinessHelper.Instance.GetStoredPlaylists(
                    k => { storedPlaylistsResult = k; }, false));

            RenvetecMusicController.Instance.ShowAddToPlaylist(storedPlaylistsResult, musicTrack);
        }

        /// <summary>
        /// Create new folder
        /// </summary>
        public void CreateNewFolder()
        {
            this.Close();
            // The folder creation coroutine is hosted by this component.
            this.StartCoroutine(AbstractFileProcessHelper.Instance.CreateNewFolder());
        }

        /// <summary>
        /// Play all music
        /// </summary>
        public void PlayAllMusic()
        {
            this.Close();
            AbstractItem model = (AbstractItem)ContextHolder.Source;

            LoadPlaylistResult loadPlaylistResult = null;

            // The folder at the clicked item's path is loaded as a playlist through a coroutine on
            // this component.
            this.StartCoroutine(
                AbstractMusicBusinessHelper.Instance.LoadPlaylistFromFolder(
                    model.ModelsContainer.GetPath(),
                      result => { loadPlaylistResult = result; }));
        }

        /// <summary>
        /// Add To shortcuts
        /// </summary>
        public void AddToShortcuts()
        {
            this.Close();
            AbstractItem model = (AbstractItem)ContextHolder.Source;
            
            // The item's MainLine and ModelsContainer are captured now and passed to the
            // coroutine.
            this.StartCoroutine(AddToShortcutsCoroutine(model.MainLine, model.ModelsContainer));
        }

        /// <summary>
        /// Add To shortcuts Coroutine
        /// </summary>
        private IEnumerator AddToShortcutsCoroutine(string mainline, ModelsContainer modelsContainer)
        {
            AddToShortcutsResult addToShortcutsResult = null;

            yield return this.StartCoroutine(
                AbstractMusicBusinessHelper.Instance.AddToShortcuts(
                    mainline,
                    modelsContainer,
                    result => { addToShortcutsResult = result; }));

            // Success requires both a non-null result and ErrorCode.None. A missing callback
            // result is treated as a failure.
            if (addToShortcutsResult != null &&
                addToShortcutsResult.ErrorCode ==
                API.ErrorCode.None)
            {
                RootController.Instance.DisplayMessage(
                    "Messages.AddShortcut",
                    2.0f,
                    StatusMessageType.Info);
            }
            else
            {
                RootController.Instance.DisplayMessage(
                    "Messages.AddShortcutError",
                    2.0f,
                    StatusMessageType.Error);
            }
        }


        /// <summary>
        /// Remove from shortcuts
        /// </summary>
        public void RemoveFromShortcuts()
        {
            Close();
            ShortcutItem shortcutItem = (ShortcutItem)ContextHolder.Source;
            // The cast assumes a ShortcutItem; its ShortcutModel Id identifies the shortcut to
            // remove.
            this.StartCoroutine(RemoveFromShortcutsCoroutine(shortcutItem.ModelsContainer.GetCurrentModel<ShortcutModel>().Id));
        }

        /// <summary>
        /// Remove from shortcuts coroutine
        /// </summary>
        private IEnumerator RemoveFromShortcutsCoroutine(Guid id)
        {
            RemoveFromShortcutsResult removeFromShortcutsResult = null;
            yield return this.StartCoroutine(AbstractMusicBusinessHelper.Instance.RemoveFromShortcuts(id, k => { removeFromShortcutsResult = k; }));

            // The view is refreshed only on success, before the info message. A failure shows only
            // the error message.
            if (removeFromShortcutsResult != null && removeFromShortcutsResult.ErrorCode == API.ErrorCode.None)
            {
                RenvetecMusicViewComponent.Instance.Refresh();
                
                RootController.Instance.DisplayMessage("Messages.RemoveFromShortcut",
                                                        2.0f,
                                                        StatusMessageType.Info);
            }
            else
            {
                RootController.Instance.DisplayMessage("Messages.RemoveFromShortcutError",
                                                        2.0f,
                                                        StatusMessageType.Error);
            }
        }

        /// <summary>
        /// Remove all shortcuts
        /// </summary>
        public void RemoveAllShortcuts()
        {
            Close();
            // The confirmation flow for removing every shortcut runs as a coroutine on this
            // component.
            this.StartCoroutine(RenvetecMusicController.Instance.AskIfDeleteAllShortcutCoroutine());
        }

        /// <summary>
        /// Set codec MP3 Coroutine
        /// </summary>
        /// <returns></returns>
        public abstract IEnumerator SetCodecMP3(bool status, System.Action<SetCodecStatusResult> onResult);


        /// <summary>
        /// Set codec ALAC Coroutine
        /// </summary>
        /// <returns></returns>
        public abstract IEnumerator SetCodecALAC(bool status, System.Action<SetCodecStatusResult> onResult);


        /// <summary>
        /// Set codec FLAC Coroutine
        /// </summary>
        /// <returns></returns>
        public abstract IEnumerator SetCodecFLAC(bool status, System.Action<SetCodecStatusResult> onResult);

        /// <summary>
        /// Toggle selected state.
        /// </summary>
        /// <param name="ctxHolder"></param>
        /// <param name="contextualOnly"></param>
        public abstract void Toggle(MenuBarContextHolder ctxHolder = null, bool contextualOnly = false);
    }
}
