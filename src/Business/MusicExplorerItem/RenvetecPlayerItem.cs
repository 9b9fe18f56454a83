/*
 * Represents a player device found on the network as a browsable explorer entry, showing the
 * device name and IP from the current RenvetecPlayerModel in its container. Opening it runs the
 * browsing helper's share-folder lookup with credentials as a coroutine on the root controller,
 * then hands the resulting scroll content to the caller.
 */
using System.Collections;
using Assets.Scripts.Business.Enum;
using Assets.Scripts.Business.MusicExplorerItemModels;
using Assets.Scripts.Business.Results;
using Assets.Scripts.Helpers.BrowsingHelpers;
using JetBrains.Annotations;

namespace Assets.Scripts.Business.MusicExplorerItem
{
    class RenvetecPlayerItem : AbstractItem
    {
        public RenvetecPlayerItem([NotNull] ModelsContainer modelsContainer)
        {
            ModelsContainer = modelsContainer;
            // No menu-bar context actions are offered for a player entry.
            ContextHolderType = MenuBarContextHoldersEnum.None;
        }

        public override void LoadCover()
        {
            Cover = null;
        }

        public override string MainLine
        {
            get
            {
                return ModelsContainer.GetCurrentModel<RenvetecPlayerModel>().DeviceName;
            }
        }
        public override string SubLine
        {
            get
            {
                return ModelsContainer.GetCurrentModel<RenvetecPlayerModel>().Ip;
            }
        }
        public override string TextInPathList { get { return ModelsContainer.GetCurrentModel<RenvetecPlayerModel>().DeviceName; } }
        public override string Glyph { get { return ((char)GlyphIconEnum.NetworkDevice).ToString(); } }

        public override IEnumerator GetNextScrollContent(System.Action<ScrollContent> onCompleted)
        {
            var result = new NetworkDeviceContentResult();
            // Waits for the helper coroutine to finish; the lambda overwrites result, so a
            // callback that passes null is caught by the check below.
            yield return Controllers.RootController.Instance.StartCoroutine(AbstractMusicBrowsingHelper.Instance.GetShareFoldersWithCredentials(ModelsContainer, (r) => { result = r; }));
            if (result == null || result.ErrorCode != API.ErrorCode.None)
            {
                Debug.LogError("Error retrieving Network Device Content");
                yield break;
            }

            if (onCompleted != null)
                onCompleted.Invoke(new ScrollContent() { Content = PrefixModel(result.ScrollContent) });
        }
    }
}
