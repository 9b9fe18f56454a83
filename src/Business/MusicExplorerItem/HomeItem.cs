/*
 * Root entry of the explorer. The constructor seeds a path that holds a single Home model, so
 * every child this entry produces has a path that starts with Home. It shows only a translated
 * path-list label, and LoadCover does nothing. Opening it fetches the home content from the
 * browsing helper and returns it with each child prefixed by that path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Business.Enum;
using Assets.Scripts.Components;
using Assets.Scripts.Controllers;
using Assets.Scripts.Helpers.BrowsingHelpers;

namespace Assets.Scripts.Business.MusicExplorerItem
{
    internal class HomeItem : AbstractItem
    {
        public HomeItem()
        {
            ContextHolderType = MenuBarContextHoldersEnum.None;
            ModelsContainer = new Business.MusicExplorerItemModels.ModelsContainer();
            ModelsContainer.PathModels = new List<MusicExplorerItemModels.BaseModel> { new MusicExplorerItemModels.BaseModel(ModelEnum.Home) };
        }

        public override void LoadCover()
        {
        }

        public override string MainLine => null;

        public override string SubLine => null;

        public override string TextInPathList => LocalizationComponent.TranslateText("Explorer.Home");

        public override string Glyph => null;

        public override IEnumerator GetNextScrollContent(Action<ScrollContent> onCompleted)
        {
            // Retrieving the current content
            Results.HomeContentResult result = null;
            yield return RootController.Instance.StartCoroutine(AbstractMusicBrowsingHelper.Instance.GetHomeContent(k => result = k));

            // A null result or an error code is logged, and onCompleted is never called in that
            // case.
            if (result == null || result.ErrorCode != API.ErrorCode.None)
            {
                Debug.LogError("Error retrieving Home Content");
                yield break;
            }

            onCompleted?.Invoke(new ScrollContent
            {
                Content = PrefixModel(result.ScrollContent)
            });
        }
    }
}
