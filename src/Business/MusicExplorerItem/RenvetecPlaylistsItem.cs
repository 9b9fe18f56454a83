/*
 * Acts as the fixed root entry that lists the playlists stored on the device. Its labels are a
 * single translated string and it has no cover or subline. Opening it runs the helper's playlist
 * listing coroutine and forwards the result to the caller only when no error code is returned.
 */
using System.Collections;
using Assets.Scripts.Business.Enum;
using Assets.Scripts.Business.MusicExplorerItemModels;
using Assets.Scripts.Business.Results;
using Assets.Scripts.Components;
using Assets.Scripts.Helpers.BrowsingHelpers;
using JetBrains.Annotations;

namespace Assets.Scripts.Business.MusicExplorerItem
{
    public class RenvetecPlaylistsItem : AbstractItem
    {
        public RenvetecPlaylistsItem([NotNull] ModelsContainer modelsContainer)
        {
            ModelsContainer = modelsContainer;
            ContextHolderType = MenuBarContextHoldersEnum.None;
        }

        public override void LoadCover()
        {
            Cover = null;
        }

        public override string MainLine { get { return LocalizationComponent.TranslateText("Explorer.RenvetecPlaylists"); } }
        /// <summary>
        /// Null subline: the entry has only one text line.
        /// </summary>
        public override string SubLine { get { return null; } }
        public override string TextInPathList { get { return LocalizationComponent.TranslateText("Explorer.RenvetecPlaylists"); } }
        public override string Glyph { get { return ((char)GlyphIconEnum.Playlist).ToString(); } }

        public override IEnumerator GetNextScrollContent(System.Action<ScrollContent> onCompleted)
        {
            RenvetecPlaylistsContentResult result = null;
            // The lambda stores the helper's result; it stays null if the helper never invokes the
            // callback, which the next check treats as an error.
            yield return Controllers.RootController.Instance.StartCoroutine(AbstractMusicBrowsingHelper.Instance.GetRenvetecPlaylists((k) => { result = k; }));
            if (result == null || result.ErrorCode != API.ErrorCode.None)
            {
                Debug.LogError("Error while retrieving Renvetec Playlists");
                yield break;
            }
            if (onCompleted != null)
                onCompleted.Invoke(new ScrollContent() { Content = PrefixModel(result.ScrollContent) });
        }
    }
}
