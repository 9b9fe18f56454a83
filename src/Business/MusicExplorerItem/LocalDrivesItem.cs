/*
 * Explorer entry that lists the device's local drives. Its main line and path-list text are the
 * same translated label, its sub-line is empty rather than null, and LoadCover leaves Cover
 * untouched. Opening it asks the browsing helper for the drive list and returns it, with each
 * drive wrapped in a container that extends this entry's path.
 */
using System;
using System.Collections;
using Assets.Scripts.Business.MusicExplorerItemModels;
using Assets.Scripts.Components;
using Assets.Scripts.Controllers;
using Assets.Scripts.Helpers.BrowsingHelpers;

namespace Assets.Scripts.Business.MusicExplorerItem
{
    internal class LocalDrivesItem : AbstractItem
    {
        public LocalDrivesItem(ModelsContainer modelsContainer)
        {
            ModelsContainer = modelsContainer;
            ContextHolderType = MenuBarContextHoldersEnum.None;
        }

        public override void LoadCover()
        {
        }

        public override string MainLine => LocalizationComponent.TranslateText("FolderSelect.LocalDrives");
        public override string SubLine => string.Empty;
        public override string TextInPathList => LocalizationComponent.TranslateText("FolderSelect.LocalDrives");
        public override string Glyph => 'D'.ToString();
        public override IEnumerator GetNextScrollContent(Action<ScrollContent> onCompleted)
        {
            // Retrieving the current content
            Results.LocalDrivesContentResult result = null;
            yield return RootController.Instance.StartCoroutine(AbstractMusicBrowsingHelper.Instance.GetLocalDrivesContent(k => result = k));

            // On failure it only logs, so the caller receives no callback at all.
            if (result == null || result.ErrorCode != API.ErrorCode.None)
            {
                Debug.LogError("Error retrieving Local Drives list");
                yield break;
            }

            onCompleted?.Invoke(new ScrollContent
            {
                Content = PrefixModel(result.ScrollContent)
            });
        }
    }
}
