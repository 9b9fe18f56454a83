/*
 * Explorer entry for recently played tracks. Its main line and path-list text are one translated
 * label, with no sub-line and a cleared cover. Opening it fetches that playlist's content from the
 * browsing helper and returns the tracks, each wrapped in a container that extends this entry's
 * path.
 */
using System;
using System.Collections;
using Assets.Scripts.Business.MusicExplorerItemModels;
using Assets.Scripts.Components;
using Assets.Scripts.Controllers;
using Assets.Scripts.Helpers.BrowsingHelpers;
using JetBrains.Annotations;

namespace Assets.Scripts.Business.MusicExplorerItem
{
    /// <summary>
    /// Entry for the recently played tracks, read from the playlist named "lastplayed".
    /// </summary>
    public class RecentTracksItem : AbstractItem
    {
        /// <summary>
        /// The container is stored as given, and PrefixModel later copies its path for every track,
        /// so its path list must not be null.
        /// </summary>
        public RecentTracksItem(ModelsContainer modelsContainer)
        {
            ModelsContainer = modelsContainer;
            ContextHolderType = MenuBarContextHoldersEnum.None;
        }

        public override void LoadCover()
        {
            Cover = null;
        }

        public override string MainLine => LocalizationComponent.TranslateText("Explorer.RecentTracks");

        public override string SubLine => null;
        public override string TextInPathList => LocalizationComponent.TranslateText("Explorer.RecentTracks");
        public override string Glyph => 'Q'.ToString();

        [CanBeNull]
        public override IEnumerator GetNextScrollContent(Action<ScrollContent> onCompleted)
        {
            // Retrieving the current content
            Results.PlaylistContentResult result = null;
            // "lastplayed" is a playlist name, not a path like the user playlists take.
            yield return RootController.Instance.StartCoroutine(AbstractMusicBrowsingHelper.Instance.GetPlaylistContent("lastplayed", k => result = k));

            // A null result or an error code is logged, and onCompleted is skipped, so the caller
            // gets no content.
            if (result == null || result.ErrorCode != API.ErrorCode.None)
            {
                Debug.LogError("Error retrieving recent tracks Content");
                yield break;
            }

            onCompleted?.Invoke(new ScrollContent
            {
                Content = PrefixModel(result.ScrollContent)
            });
        }
    }
}
