/*
 * Explorer entry that goes back to the previous folder. Its content is whatever the view's
 * previous path element fetches, forwarded unchanged. It has no cover, sub-line or path-list text,
 * and it uses the back-button context holder.
 */
using System;
using System.Collections;
using Assets.Scripts.Components;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Business.MusicExplorerItem
{
    public class BackItem : AbstractItem
    {
        public BackItem()
        {
            ContextHolderType = MenuBarContextHoldersEnum.ExplorerBackButton;
        }

        public override void LoadCover()
        {
            Cover = null;
        }

        public override string MainLine => LocalizationComponent.TranslateText("Explorer.BackToPreviousFolder");

        public override string SubLine => null;
        public override string TextInPathList => null;

        public override string Glyph => 'B'.ToString();

        /// <summary>
        /// Waits on the root controller for the previous element's coroutine; content stays null if
        /// that element never calls back, and null is then passed on.
        /// </summary>
        public override IEnumerator GetNextScrollContent(Action<ScrollContent> onCompleted)
        {
            ScrollContent content = null;
            // Retrieving the previous scroll content
            yield return RootController.Instance.StartCoroutine(RenvetecMusicViewComponent.Instance.PreviousElementInPath.GetNextScrollContent(k => content = k));
            onCompleted?.Invoke(content);
        }
    }
}
