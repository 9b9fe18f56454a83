/*
 * Explorer entry for a user playlist file whose current model is a PlaylistModel. The main line,
 * sub-line and path-list text are all the file name without its folder or extension. Opening it
 * passes the container's path to the browsing helper to read the playlist, and returns its
 * entries, each prefixed by this entry's path.
 */
using System;
using System.Collections;
using System.IO;
using Assets.Scripts.Business.MusicExplorerItemModels;
using Assets.Scripts.Controllers;
using Assets.Scripts.Helpers.BrowsingHelpers;
using JetBrains.Annotations;

namespace Assets.Scripts.Business.MusicExplorerItem
{
    public class PlaylistItem : AbstractItem
    {
        public PlaylistItem(ModelsContainer modelsContainer)
        {
            ModelsContainer = modelsContainer;
            ContextHolderType = MenuBarContextHoldersEnum.Playlist;
        }

        public override void LoadCover()
        {
            Cover = null;
        }

        /// <summary>
        /// A FileName of "mix.m3u" gives "mix" here and on the sub-line.
        /// </summary>
        public override string MainLine => Path.GetFileNameWithoutExtension(ModelsContainer.GetCurrentModel<PlaylistModel>().FileName);

        public override string SubLine => Path.GetFileNameWithoutExtension(ModelsContainer.GetCurrentModel<PlaylistModel>().FileName);
        public override string TextInPathList => MainLine;
        public override string Glyph => 'M'.ToString();

        [CanBeNull]
        public override IEnumerator GetNextScrollContent(Action<ScrollContent> onCompleted)
        {
            // Retrieving the current content
            Results.PlaylistContentResult result = null;
            string path = ModelsContainer.GetPath();
            yield return RootController.Instance.StartCoroutine(AbstractMusicBrowsingHelper.Instance.GetUserPlaylistContent(path, k => result = k));

            // A null result or an error code is logged, and no callback follows.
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
