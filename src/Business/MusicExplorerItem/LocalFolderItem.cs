/*
 * Explorer entry for one local folder whose current model is a LocalFolderModel; the folder name
 * serves as both the main line and the path-list text. It uses the folder context holder. Opening
 * it runs two coroutines in order on the root controller, first the folder listing and then the
 * picture for the container's path, and reports both together.
 */
using System;
using System.Collections;
using Assets.Scripts.Business.MusicExplorerItemModels;
using Assets.Scripts.Controllers;
using Assets.Scripts.Helpers.BrowsingHelpers;
using Assets.Scripts.Helpers.MusicBusinessHelper;

namespace Assets.Scripts.Business.MusicExplorerItem
{
    public class LocalFolderItem : AbstractItem
    {
        public LocalFolderItem(ModelsContainer modelsContainer)
        {
            ModelsContainer = modelsContainer;
            ContextHolderType = MenuBarContextHoldersEnum.Folder;
        }

        public override void LoadCover()
        {
        }

        public override string MainLine => ModelsContainer.GetCurrentModel<LocalFolderModel>().FolderName;

        public override string SubLine => null;
        public override string TextInPathList => ModelsContainer.GetCurrentModel<LocalFolderModel>().FolderName;

        public override string Glyph => 'F'.ToString();

        public override IEnumerator GetNextScrollContent(Action<ScrollContent> onCompleted)
        {
            // Retrieving the current content
            Results.LocalFolderContentResult result = null;
            yield return RootController.Instance.StartCoroutine(AbstractMusicBrowsingHelper.Instance.GetLocalFolderContent(ModelsContainer, k => result = k));

            // If the listing fails, it logs and stops before the picture request, and onCompleted
            // is never invoked.
            if (result == null || result.ErrorCode != API.ErrorCode.None)
            {
                Debug.LogError("Error retrieving local folder content");
                yield break;
            }

            // Retrieving the current folder image
            UnityEngine.Sprite sprite = null;
            yield return RootController.Instance.StartCoroutine(AbstractMusicBusinessHelper.Instance.GetFolderPicture(ModelsContainer.GetPath(), k => sprite = k));

            // A null sprite from the picture helper is passed through as is. Children are prefixed
            // with this folder's path, so opening one extends it.
            onCompleted?.Invoke(new ScrollContent
            {
                Content = PrefixModel(result.ScrollContent),
                CurrentFolderImage = sprite
            });
        }
    }
}
