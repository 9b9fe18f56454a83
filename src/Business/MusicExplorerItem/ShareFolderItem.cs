/*
 * Entry for a shared folder on a network device. Opening it fetches the folder listing through the
 * browsing helper. A failed or incomplete result is handled by asking the user for credentials. On
 * success the folder picture for the container's path is fetched next and delivered together with
 * the listing.
 */
using System.Collections;
using Assets.Scripts.Business.Enum;
using Assets.Scripts.Business.MusicExplorerItemModels;
using Assets.Scripts.Business.Results;
using Assets.Scripts.Helpers.BrowsingHelpers;
using Assets.Scripts.Helpers.MusicBusinessHelper;
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Scripts.Business.MusicExplorerItem
{
    public class ShareFolderItem : AbstractItem
    {
        public ShareFolderItem([NotNull] ModelsContainer modelsContainer)
        {
            ModelsContainer = modelsContainer;
            ContextHolderType = MenuBarContextHoldersEnum.None;
        }
        public override void LoadCover()
        {
            Cover = null;
        }

        public override string MainLine
        {
            get { return ModelsContainer.GetCurrentModel<ShareFolderModel>().FolderName; }
        }
        public override string SubLine { get { return null; } }
        public override string TextInPathList { get { return ModelsContainer.GetCurrentModel<ShareFolderModel>().FolderName; } }
        public override string Glyph { get { return ((char)GlyphIconEnum.NetworkFolder).ToString(); } }

        public override IEnumerator GetNextScrollContent(System.Action<ScrollContent> onCompleted)
        {
            NetworkFolderContentResult result = null;
            yield return Controllers.RootController.Instance.StartCoroutine(AbstractMusicBrowsingHelper.Instance.GetNetworkFolder(ModelsContainer, (r) => { result = r; }));
            // Four failure cases share one branch: no result, an error code, no scroll content, or
            // FileFound false. Any of them ends the coroutine without calling onCompleted.
            if (result == null || result.ErrorCode != API.ErrorCode.None || result.ScrollContent == null || !result.FileFound)
            {
                Debug.LogError("Error retrieving share folder content");
                Controllers.RenvetecMusicController.Instance.AskCredentials();
                yield break;
            }

            Sprite sprite = null;
            // Runs only after a good listing; sprite stays null if no picture comes back, and the
            // content is still delivered.
            yield return Controllers.RootController.Instance.StartCoroutine(AbstractMusicBusinessHelper.Instance.GetFolderPicture(ModelsContainer.GetPath(), (k) => sprite = k));

            if (onCompleted != null)
                onCompleted.Invoke(new ScrollContent() { Content = PrefixModel(result.ScrollContent), CurrentFolderImage = sprite });
        }
    }
}
