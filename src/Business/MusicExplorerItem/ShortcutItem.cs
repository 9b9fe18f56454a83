/*
 * Entry for a saved shortcut, whose ShortcutModel holds a second ModelsContainer describing the
 * target. Both the glyph and the opening behaviour depend on the target model's Type. A track
 * target asks the business helper to load a playlist from the track. Network targets first run the
 * share-folder lookup with credentials and prompt for credentials on failure before loading
 * content, while local targets go straight to the shortcut content lookup. Content-producing
 * branches also fetch the folder picture for this entry's path and deliver it with the listing.
 */
using System.Collections;
using Assets.Scripts.Business.Enum;
using Assets.Scripts.Business.MusicExplorerItemModels;
using Assets.Scripts.Business.Results;
using Assets.Scripts.Helpers.BrowsingHelpers;
using Assets.Scripts.Helpers.MusicBusinessHelper;
using JetBrains.Annotations;
using System;
using UnityEngine;

namespace Assets.Scripts.Business.MusicExplorerItem
{
    public class ShortcutItem : AbstractItem
    {
        public ShortcutItem([NotNull] ModelsContainer modelsContainer)
        {
            ModelsContainer = modelsContainer;
            ContextHolderType = MenuBarContextHoldersEnum.Shortcut;
        }

        public override string Glyph
        {
            get
            {
                // Any exception thrown while reading the target's Type is caught here, so the
                // getter always returns a glyph.
                try
                {
                    // Reads the Type of the target stored inside the shortcut, not of the shortcut
                    // itself; NetworkFolder shares the local-folder glyph while ShareFolder has
                    // its own.
                    switch (ModelsContainer.GetCurrentModel<ShortcutModel>().ModelsContainer.GetCurrentModel<BaseModel>().Type)
                    {
                        case ModelEnum.LocalFolder:
                            return ((char)GlyphIconEnum.FolderShortcut).ToString();
                        case ModelEnum.Track:
                            return ((char)GlyphIconEnum.TrackShorcut).ToString();
                        case ModelEnum.Playlist:
                        case ModelEnum.RenvetecPlaylist:
                            return ((char)GlyphIconEnum.PlaylistShortcut).ToString();
                        case ModelEnum.ShareFolder:
                            return ((char)GlyphIconEnum.SharedFolderShortcut).ToString();
                        case ModelEnum.NetworkFolder:
                            return ((char)GlyphIconEnum.FolderShortcut).ToString();
                        case ModelEnum.HardDisk:
                            return ((char)GlyphIconEnum.HardDiskShortcut).ToString();
                        case ModelEnum.NetworkDevice:
                        case ModelEnum.RenvetecPlayer:
                            return ((char)GlyphIconEnum.NetworkDeviceShortcut).ToString();
                    }
                }
                catch (Exception) { }
                // Fallback for a failed read or a Type with no case above; e.g. an unlisted model
                // type gets the Back glyph.
                return ((char)GlyphIconEnum.Back).ToString();
            }
        }
        public override string MainLine { get { return ModelsContainer.GetCurrentModel<ShortcutModel>().Name; } }
        public override string SubLine { get { return null; } }

        public override string TextInPathList { get { return this.MainLine; } }

        public override void LoadCover()
        {
            Cover = null;
        }

        public override IEnumerator GetNextScrollContent(Action<ScrollContent> onCompleted)
        {
            // The target container is read for its Type only; the helper calls below receive this
            // entry's ModelsContainer and its path.
            var container = ModelsContainer.GetCurrentModel<ShortcutModel>().ModelsContainer;
            var model = container.GetCurrentModel<BaseModel>();
            ShortcutContentResult shortcutContentResult = null;
            Sprite currentFolderImage = null;

            // Types with no case here end the coroutine without calling onCompleted.
            switch (model.Type)
            {
                // A track shortcut loads a playlist from the track path through the business
                // helper and never calls onCompleted, so no listing is delivered.
                case ModelEnum.Track:
                    LoadPlaylistResult loadPlaylistResult = null;
                    yield return Controllers.RootController.Instance.StartCoroutine(AbstractMusicBusinessHelper.Instance.LoadPlaylistFromTrack(ModelsContainer.GetPath(), (result) => { loadPlaylistResult = result; }));
                    yield break;
                // Device target: a null result is only logged, while an error code or missing
                // content prompts for credentials; both stop without calling onCompleted.
                case ModelEnum.NetworkDevice:
                    var networkDeviceContentResult = new NetworkDeviceContentResult();
                    yield return Controllers.RootController.Instance.StartCoroutine(AbstractMusicBrowsingHelper.Instance.GetShareFoldersWithCredentials(ModelsContainer, (r) => { networkDeviceContentResult = r; }));
                    if (networkDeviceContentResult == null)
                    {
                        Debug.LogError("Error retrieving Netword Device Content");
                        yield break;
                    }
                    if (networkDeviceContentResult.ErrorCode != API.ErrorCode.None || networkDeviceContentResult.ScrollContent == null)
                    {
                        Controllers.RenvetecMusicController.Instance.AskCredentials();
                        yield break;
                    }
                    if (onCompleted != null)
                        onCompleted.Invoke(new ScrollContent() { Content = PrefixModel(networkDeviceContentResult.ScrollContent) });
                    yield break;

                // Folder targets run the same credential lookup first, so a failed lookup triggers
                // the credentials prompt before any content request is made.
                case ModelEnum.ShareFolder:
                case ModelEnum.NetworkFolder:
                    var networkDeviceResult = new NetworkDeviceContentResult();
                    yield return Controllers.RootController.Instance.StartCoroutine(AbstractMusicBrowsingHelper.Instance.GetShareFoldersWithCredentials(ModelsContainer, (r) => { networkDeviceResult = r; }));
                    if (networkDeviceResult == null)
                    {
                        Debug.LogError("Error retrieving Netword Device Content");
                        yield break;
                    }
                    if (networkDeviceResult.ErrorCode != API.ErrorCode.None || networkDeviceResult.ScrollContent == null)
                    {
                        Controllers.RenvetecMusicController.Instance.AskCredentials();
                        yield break;
                    }
                    
                    // Only after the lookup succeeds is the shortcut content requested; a failure
                    // here is logged without a credentials prompt.
                    yield return Controllers.RootController.Instance.StartCoroutine(AbstractMusicBrowsingHelper.Instance.GetShortcutContent(ModelsContainer, (k) => shortcutContentResult = k));
                    if (shortcutContentResult == null || shortcutContentResult.ErrorCode != API.ErrorCode.None)
                    {
                        Debug.LogError("Error retrieving Shortcut Content");
                        yield break;
                    }
                    // The folder picture is optional: currentFolderImage stays null when none
                    // comes back and the listing is still delivered.
                    yield return Controllers.RootController.Instance.StartCoroutine(AbstractMusicBusinessHelper.Instance.GetFolderPicture(ModelsContainer.GetPath(), (k) => currentFolderImage = k));

                    if (onCompleted != null)
                        onCompleted.Invoke(new ScrollContent() { Content = PrefixModel(shortcutContentResult.ScrollContent), CurrentFolderImage = currentFolderImage });
                    yield break;
                    

                // These targets skip the credential lookup and go straight to the shortcut
                // content, then the folder picture.
                case ModelEnum.LocalFolder:
                case ModelEnum.Playlist:
                case ModelEnum.RenvetecPlaylist:
                case ModelEnum.RenvetecPlayer:
                case ModelEnum.HardDisk:
                    yield return Controllers.RootController.Instance.StartCoroutine(AbstractMusicBrowsingHelper.Instance.GetShortcutContent(ModelsContainer, (k) => shortcutContentResult = k));
                    if (shortcutContentResult == null || shortcutContentResult.ErrorCode != API.ErrorCode.None)
                    {
                        Debug.LogError("Error retrieving Shortcut Content");
                        yield break;
                    }
                    yield return Controllers.RootController.Instance.StartCoroutine(AbstractMusicBusinessHelper.Instance.GetFolderPicture(ModelsContainer.GetPath(), (k) => currentFolderImage = k));

                    if (onCompleted != null)
                        onCompleted.Invoke(new ScrollContent() { Content = PrefixModel(shortcutContentResult.ScrollContent), CurrentFolderImage = currentFolderImage });
                    yield break;
            }
        }
    }
}
