/*
 * Shows a playlist stored on the device as an explorer entry and loads its tracks when opened. The
 * display name comes from the playlist file name without extension, except that the favourite,
 * excluded and last-played system playlists take a translated name from the playlist helper's
 * table. The playlist type also picks the glyph, and loading passes the bare file name to the
 * browsing helper's playlist content coroutine.
 */
using System.Collections;
using System.IO;
using Assets.Scripts.Business.Enum;
using Assets.Scripts.Business.MusicExplorerItemModels;
using Assets.Scripts.Business.Results;
using Assets.Scripts.Components;
using Assets.Scripts.Helpers.BrowsingHelpers;
using JetBrains.Annotations;

namespace Assets.Scripts.Business.MusicExplorerItem
{
    class RenvetecPlaylistItem : AbstractItem
    {
        public RenvetecPlaylistItem([NotNull] ModelsContainer modelsContainer)
        {
            ModelsContainer = modelsContainer;
            ContextHolderType = MenuBarContextHoldersEnum.RenvetecPlaylist;
        }
        /// <summary>
        /// Playlists have no cover, so Cover is left as it is.
        /// </summary>
        public override void LoadCover()
        {
        }

        public override string MainLine
        {
            get
            {
                var type = ModelsContainer.GetCurrentModel<RenvetecPlaylistModel>().PlaylistType;
                var name = Path.GetFileNameWithoutExtension(ModelsContainer.GetCurrentModel<RenvetecPlaylistModel>().FileName);
                // Example: a regular playlist file "Road.m3u" shows as "Road", while a Favorite
                // playlist ignores its file name and shows the translated system name.
                switch (type)
                {
                    case PlaylistTypeEnum.Favorite:
                        name = LocalizationComponent.TranslateText(MusicManager.Instance.PlaylistHelper.SystemPlaylistsName[PlaylistTypeEnum.Favorite]);
                        break;
                    case PlaylistTypeEnum.Excluded:
                        name = LocalizationComponent.TranslateText(MusicManager.Instance.PlaylistHelper.SystemPlaylistsName[PlaylistTypeEnum.Excluded]);

                        break;
                    case PlaylistTypeEnum.LastPlayed:
                        name = LocalizationComponent.TranslateText(MusicManager.Instance.PlaylistHelper.SystemPlaylistsName[PlaylistTypeEnum.LastPlayed]);
                        break;
                }
                return name;
            }
        }
        /// <summary>
        /// Count is appended as-is, so the label reads e.g. "12 file(s)" and is not localized.
        /// </summary>
        public override string SubLine { get { return ModelsContainer.GetCurrentModel<RenvetecPlaylistModel>().Count + " file(s)"; } }
        /// <summary>
        /// Reuses MainLine so system playlists also appear translated in the path list.
        /// </summary>
        public override string TextInPathList { get { return MainLine; } }

        public override string Glyph
        {
            get
            {
                // LastPlayed has no dedicated icon and falls to the generic playlist glyph.
                switch (ModelsContainer.GetCurrentModel<RenvetecPlaylistModel>().PlaylistType)
                {
                    case PlaylistTypeEnum.Favorite:
                        return ((char)GlyphIconEnum.FavoritePlaylist).ToString();
                    case PlaylistTypeEnum.Excluded:
                        return ((char)GlyphIconEnum.ExcludedPlaylist).ToString();
                    default:
                        return ((char)GlyphIconEnum.Playlist).ToString();
                }
            }
        }

        public override IEnumerator GetNextScrollContent(System.Action<ScrollContent> onCompleted)
        {
            PlaylistContentResult result = null;
            // The helper is given the file name without extension, the same form shown for regular
            // playlists.
            yield return Controllers.RootController.Instance.StartCoroutine(AbstractMusicBrowsingHelper.Instance.GetPlaylistContent(Path.GetFileNameWithoutExtension(ModelsContainer.GetCurrentModel<RenvetecPlaylistModel>().FileName), (k) => result = k));
            if (result == null || result.ErrorCode != API.ErrorCode.None)
            {
                Debug.LogError("Error while retrieving playlist content");
                yield break;
            }
            if (onCompleted != null)
                onCompleted.Invoke(new ScrollContent() { Content = PrefixModel(result.ScrollContent) });
        }
    }
}
