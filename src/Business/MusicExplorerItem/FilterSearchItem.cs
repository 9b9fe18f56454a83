/*
 * Explorer entry that lets the user set the view's text filter. Its main line is the translated
 * label followed by the current filter's space-separated words joined by commas. Opening it shows
 * the touch-screen keyboard, stores the typed text lowercased as the view's filter and asks the
 * view to refresh.
 */
using System;
using System.Collections;
using Assets.Scripts.Components;
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Scripts.Business.MusicExplorerItem
{
    internal class FilterSearchItem : AbstractItem
    {
        public FilterSearchItem()
        {
        }

        public override string Glyph => 'l'.ToString();

        public override string MainLine
        {
            get
            {
                string full = LocalizationComponent.TranslateText("Explorer.Filter");
                if (!string.IsNullOrEmpty(RenvetecMusicViewComponent.Instance.CurrentFilter))
                {
                    // A filter of "rock live" shows as "label : rock,live"; two spaces in a row
                    // give an empty entry, as in "rock,,live".
                    full += " : " + string.Join(",", RenvetecMusicViewComponent.Instance.CurrentFilter.Split(' '));
                }
                return full;
            }
        }

        public override string SubLine => null;

        public override string TextInPathList => null;

        [CanBeNull]
        public override IEnumerator GetNextScrollContent(Action<ScrollContent> onCompleted)
        {
            // The keyboard always opens empty, not prefilled with the current filter.
            string inputText = string.Empty;
            TouchScreenKeyboard keyboard = TouchScreenKeyboard.Open(inputText);
            // If no keyboard object comes back, the coroutine ends and the filter stays as it was.
            if (keyboard != null)
            {
                // Waits until the keyboard closes; only Done changes the filter. onCompleted is never
                // invoked, the refresh rebuilds the listing instead.
                yield return new WaitUntil(() => keyboard.status != TouchScreenKeyboard.Status.Visible);
                if (keyboard.status != TouchScreenKeyboard.Status.Done)
                    yield break;
                // Confirming with empty text clears the filter. Any other text is stored
                // lowercased with the invariant culture.
                if (string.IsNullOrEmpty(keyboard.text))
                {
                    RenvetecMusicViewComponent.Instance.CurrentFilter = string.Empty;
                }
                else
                {
                    RenvetecMusicViewComponent.Instance.CurrentFilter = keyboard.text.ToLowerInvariant();
                }
                RenvetecMusicViewComponent.Instance.Refresh();
            }
        }

        public override void LoadCover()
        {
            Cover = null;
        }
    }
}
