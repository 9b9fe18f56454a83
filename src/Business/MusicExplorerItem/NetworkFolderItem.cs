/*
 * Explorer entry for one folder on a network share whose current model is a NetworkFolderModel.
 * The folder name serves as both the main line and the path-list text, and it uses the folder
 * context holder. Opening it first lists the folder through the browsing helper, passing the whole
 * model container, then requests a picture for the container's path. It returns both, with
 * children prefixed by this entry's path.
 */
using System;
using System.Collections;
using Assets.Scripts.Business.MusicExplorerItemModels;
using Assets.Scripts.Controllers;
using Assets.Scripts.Helpers.BrowsingHelpers;
using Assets.Scripts.Helpers.MusicBusinessHelper;
using JetBrains.Annotations;

namespace Assets.Scripts.Business.MusicExplorerItem
{
    public class NetworkFolderItem : AbstractItem
    {
        public NetworkFolderItem(ModelsContainer modelsContainer)
        {
            ModelsContainer = modelsContainer;
            ContextHolderType = MenuBarContextHoldersEnum.Folder;
        }

        public override void LoadCover()
        {
            Cover = null;
        }

        public override string MainLine => ModelsContainer.GetCurrentModel<NetworkFolderModel>().FolderName;

        public override string SubLine => null;
        public override string TextInPathList => ModelsContainer.GetCurrentModel<NetworkFolderModel>().FolderName;
        public override string Glyph => 'F'.ToString();

        [CanBeNull]
        public override IEnumerator GetNextScrollContent(Action<ScrollContent> onCompleted)
        {
            // Retrieving the current content
            Results.NetworkFolderContentResult result = null;
            yield return RootController.Instance.StartCoroutine(AbstractMusicBrowsingHelper.Instance.GetNetworkFolder(ModelsContainer, k => result = k));

            // On failure it logs and stops before the picture request, so onCompleted is never
            // invoked.
            if (result == null || result.ErrorCode != API.ErrorCode.None)
            {
                Debug.LogError("Error retrieving folders content");
                yield break;
            }

            // Retrieving the current folder image
            UnityEngine.Sprite sprite = null;
            // This runs only after a successful listing, and a null sprite is forwarded as is.
            yield return RootController.Instance.StartCoroutine(AbstractMusicBusinessHelper.Instance.GetFolderPicture(ModelsContainer.GetPath(), k => sprite = k));

            onCompleted?.Invoke(new ScrollContent
            {
                Content = PrefixModel(result.ScrollContent),
                CurrentFolderImage = sprite
            });
        }
    }
}
