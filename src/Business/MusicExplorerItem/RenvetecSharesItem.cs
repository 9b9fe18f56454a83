/*
 * Fixed entry for the list of share drives offered by devices on the network, labelled with a
 * translated string and a device glyph. Opening it waits for the helper's share-device lookup
 * coroutine. On a null result or any error code it logs and ends without calling onCompleted, so
 * the caller receives nothing and can't tell the failure from a slow answer.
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
    public class RenvetecSharesItem : AbstractItem
    {
        public RenvetecSharesItem([NotNull] ModelsContainer modelsContainer)
        {
            ModelsContainer = modelsContainer;
            // Container entry with no menu-bar context actions.
            ContextHolderType = MenuBarContextHoldersEnum.None;
        }

        public override void LoadCover()
        {
            Cover = null;
        }

        public override string MainLine { get { return LocalizationComponent.TranslateText("FolderSelect.RenvetecShareDrives"); } }
        public override string SubLine { get { return null; } }
        public override string TextInPathList { get { return LocalizationComponent.TranslateText("FolderSelect.RenvetecShareDrives"); } }
        public override string Glyph { get { return ((char)GlyphIconEnum.RenvetecDevice).ToString(); } }

        public override IEnumerator GetNextScrollContent(System.Action<ScrollContent> onCompleted)
        {
            RenvetecSharesContentResult result = null;
            // Yielding the started coroutine suspends this one until the lookup finishes and
            // result is set.
            yield return Controllers.RootController.Instance.StartCoroutine(AbstractMusicBrowsingHelper.Instance.GetRenvetecShareDevices((k) => { result = k; }));
            if (result == null || result.ErrorCode != API.ErrorCode.None)
            {
                Debug.LogError("Error retrieving Renvetec Shares");
                yield break;
            }
            if (onCompleted != null)
                onCompleted.Invoke(new ScrollContent() { Content = PrefixModel(result.ScrollContent) });
        }
    }
}
