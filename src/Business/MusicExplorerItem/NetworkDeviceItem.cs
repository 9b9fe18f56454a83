/*
 * Explorer entry for a single network device whose current model is a NetworkDeviceModel; the
 * device name is both the main line and the path-list text. Opening it asks the browsing helper
 * for the device's share folders using credentials. A failed lookup makes the controller prompt
 * for credentials rather than only logging.
 */
using System;
using System.Collections;
using Assets.Scripts.Business.MusicExplorerItemModels;
using Assets.Scripts.Controllers;
using Assets.Scripts.Helpers.BrowsingHelpers;

namespace Assets.Scripts.Business.MusicExplorerItem
{
    public class NetworkDeviceItem : AbstractItem
    {
        public NetworkDeviceItem(ModelsContainer modelsContainer)
        {
            ModelsContainer = modelsContainer;
            ContextHolderType = MenuBarContextHoldersEnum.None;
        }

        public override void LoadCover()
        {
            
        }

        public override string MainLine => ModelsContainer.GetCurrentModel<NetworkDeviceModel>().DeviceName;
        public override string SubLine => null;
        public override string TextInPathList => ModelsContainer.GetCurrentModel<NetworkDeviceModel>().DeviceName;

        public override string Glyph => 'J'.ToString();

        public override IEnumerator GetNextScrollContent(Action<ScrollContent> onCompleted)
        {
            // Retrieving the current content
            Results.NetworkDeviceContentResult result = new Results.NetworkDeviceContentResult();
            yield return RootController.Instance.StartCoroutine(AbstractMusicBrowsingHelper.Instance.GetShareFoldersWithCredentials(ModelsContainer, r => result = r));

            // The result starts as a new object, so it is null here only if the helper's callback
            // passed null. If the helper never calls back, that default object is what gets
            // checked.
            if (result == null)
            {
                Debug.LogError("Error retrieving Netword Device Content");
                yield break;
            }

            // An error code, a null list or FileFound being false each lead to the credentials
            // prompt and no callback. Only a null result is logged as an error.
            if (result.ErrorCode != API.ErrorCode.None
                || result.ScrollContent == null
                || !result.FileFound)
            {
                RenvetecMusicController.Instance.AskCredentials();
                yield break;
            }

            onCompleted?.Invoke(new ScrollContent
            {
                Content = PrefixModel(result.ScrollContent)
            });
        }
    }
}
