/*
 * Explorer entry labelled with the translated options text. Opening it toggles the root menu bar
 * instead of listing content, and it shows no cover, sub-line or path-list text.
 */
using System;
using System.Collections;
using Assets.Scripts.Components;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Business.MusicExplorerItem
{
    public class SettingsItem : AbstractItem
    {
        public SettingsItem()
        {
            ContextHolderType = MenuBarContextHoldersEnum.None;
        }

        public override void LoadCover()
        {
            Cover = null;
        }

        public override string MainLine => LocalizationComponent.TranslateText("Explorer.Options");

        public override string SubLine => null;

        public override string TextInPathList => null;

        public override string Glyph => 'k'.ToString();

        /// <summary>
        /// It produces no scroll content: it only toggles the menu bar and ends, so onCompleted is
        /// never called.
        /// </summary>
        public override IEnumerator GetNextScrollContent(Action<ScrollContent> onCompleted)
        {
            RootController.Instance.MenuBar.Toggle(null, false);
            yield break;
        }
    }
}
