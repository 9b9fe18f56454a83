/*
 * Explorer entry for one storage disk whose current model is a HardDiskModel. Its name uses the
 * disk's label when there is one and its disk name otherwise, and a leading /storage/ is removed.
 * The same text is used for the main line and the path-list text. Opening it lists the disk's
 * folder content through the browsing helper, then asks for a picture for the disk's path, and
 * returns both with each child prefixed by this entry's path.
 */
using System;
using System.Collections;
using Assets.Scripts.Business.MusicExplorerItemModels;
using Assets.Scripts.Controllers;
using Assets.Scripts.Helpers.BrowsingHelpers;
using Assets.Scripts.Helpers.MusicBusinessHelper;

namespace Assets.Scripts.Business.MusicExplorerItem
{
    public class HardDiskItem : AbstractItem
    {
        public HardDiskItem(ModelsContainer modelsContainer)
        {
            ModelsContainer = modelsContainer;
            ContextHolderType = MenuBarContextHoldersEnum.None;
        }

        public override void LoadCover()
        {
            Cover = null;
        }

        /// <summary>
        /// A non-null label is used even when it is empty, and null comes back only when both the
        /// label and the disk name are null. For example, "/storage/usb1" becomes "usb1", because
        /// Substring(9) drops exactly the nine characters of "/storage/".
        /// </summary>
        public override string MainLine
        {
            get
            {
                string path;
                if (ModelsContainer.GetCurrentModel<HardDiskModel>().Label != null)
                {
                    path = ModelsContainer.GetCurrentModel<HardDiskModel>().Label;
                }
                else
                {
                    path = ModelsContainer.GetCurrentModel<HardDiskModel>().DiskName;
                }
                if (path == null)
                {
                    return null;
                }
                if (path.StartsWith("/storage/"))
                {
                    path = path.Substring(9);
                }

                return path;
            }
        }

        public override string SubLine => null;
        /// <summary>
        /// This repeats MainLine's logic, so the path-list text and the main line match only while
        /// the two are kept in step.
        /// </summary>
        public override string TextInPathList
        {
            get
            {
                string path;
                if (ModelsContainer.GetCurrentModel<HardDiskModel>().Label != null)
                {
                    path = ModelsContainer.GetCurrentModel<HardDiskModel>().Label;
                }
                else
                {
                    path = ModelsContainer.GetCurrentModel<HardDiskModel>().DiskName;
                }
                if (path == null)
                {
                    return null;
                }
                if (path.StartsWith("/storage/"))
                {
                    path = path.Substring(9);
                }

                return path;
            }
        }

        public override string Glyph => 'D'.ToString();

        /// <summary>
        /// If the result is missing or has an error code, it logs and ends without calling
        /// onCompleted. The picture is requested only after the listing succeeds, and a null sprite
        /// is passed through unchanged.
        /// </summary>
        public override IEnumerator GetNextScrollContent(Action<ScrollContent> onCompleted)
        {
            // Retrieving the current content
            Results.LocalFolderContentResult result = null;
            yield return RootController.Instance.StartCoroutine(AbstractMusicBrowsingHelper.Instance.GetLocalFolderContent(ModelsContainer, k => result = k));

            if (result == null || result.ErrorCode != API.ErrorCode.None)
            {
                Debug.LogError("Error retrieving Hard disk content");
                yield break;
            }

            // Retrieving the current folder image
            UnityEngine.Sprite sprite = null;
            yield return RootController.Instance.StartCoroutine(AbstractMusicBusinessHelper.Instance.GetFolderPicture(ModelsContainer.GetPath(), k => sprite = k));

            onCompleted?.Invoke(new ScrollContent
            {
                Content = PrefixModel(result.ScrollContent),
                CurrentFolderImage = sprite
            });
        }
    }
}
