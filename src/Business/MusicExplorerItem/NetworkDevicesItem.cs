/*
 * Explorer entry that lists the network devices found by the browsing helper. Its main line and
 * path-list text are the same translated label, and LoadCover clears its cover. Opening it fetches
 * the device list and returns it, with each device wrapped in a container that extends this
 * entry's path.
 */
using System;
using System.Collections;
using Assets.Scripts.Business.MusicExplorerItemModels;
using Assets.Scripts.Components;
using Assets.Scripts.Controllers;
using Assets.Scripts.Helpers.BrowsingHelpers;

namespace Assets.Scripts.Business.MusicExplorerItem
{
    public class NetworkDevicesItem : AbstractItem
    {
        public NetworkDevicesItem(ModelsContainer modelsContainer)
        {
            ModelsContainer = modelsContainer;
            ContextHolderType = MenuBarContextHoldersEnum.None;
        }

        public override void LoadCover()
        {
            Cover = null;
        }

        public override string MainLine => LocalizationComponent.TranslateText("Explorer.NetworkDevices");
        public override string SubLine => null;

        public override string TextInPathList => LocalizationComponent.TranslateText("Explorer.NetworkDevices");
        public override string Glyph => 'J'.ToString();
        public override IEnumerator GetNextScrollContent(Action<ScrollContent> onCompleted)
        {
            // Retrieving the current content
            Results.NetworkDevicesContentResult result = null;
            yield return RootController.Instance.StartCoroutine(AbstractMusicBrowsingHelper.Instance.GetNetworkDevices(r => result = r));

            // A missing result or an error code is logged, and onCompleted is not called in that
            // case.
            if (result == null || result.ErrorCode != API.ErrorCode.None)
            {
                Debug.LogError("Error retrieving network devices list");
                yield break;
            }

            onCompleted?.Invoke(new ScrollContent
            {
                Content = PrefixModel(result.ScrollContent)
            });
        }
    }
}
