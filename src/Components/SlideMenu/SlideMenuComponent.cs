using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Business;
using Assets.Scripts.Business.Enum;
using Assets.Scripts.Business.Results;
using Assets.Scripts.Components.AbstractContextualBar;
using Assets.Scripts.Components.Crossbar;
using Assets.Scripts.Components.NavigationHelpers;
using Assets.Scripts.Helpers;
using Assets.Scripts.Models.MenuBar;
using UnityEngine;

namespace Assets.Scripts.Components.SlideMenu
{
    /// <summary>
    /// The remote's menu bar (slidemenu/SlideMenu): one CrossPanelComponent per panel of the
    /// context, shown in Menu. The bar's own object stays active while closed, because the item
    /// actions run their coroutines on it after closing it.
    /// </summary>
    public class SlideMenuComponent : AbstractContextualBarComponent
    {
        public GameObject SlidePanel;
        public GameObject Menu;
        public GameObject PanelContainer;
        public ViewComponent View;

        private readonly List<CrossPanelComponent> _panels = new List<CrossPanelComponent>();

        /// <summary>
        /// Opens the bar on the panels of the holder's context (None without a holder), only the
        /// contextual ones when contextualOnly; closes it when it is visible.
        /// </summary>
        public override void Toggle(MenuBarContextHolder ctxHolder = null, bool contextualOnly = false)
        {
            if (IsVisible)
            {
                OnClose();
                return;
            }

            // Set before the panels are built: the items' IsVisible read it.
            ContextHolder = ctxHolder;
            Panels = MenuBarContexts.Get(ctxHolder != null ? ctxHolder.ContextHolderType : MenuBarContextHoldersEnum.None);
            if (contextualOnly && Panels != null)
            {
                Panels = Panels.Where(p => p.IsContextualPanel).ToArray();
            }
            if (IsEmpty)
            {
                return;
            }

            IsVisible = true;
            Menu.SetActive(true);
            foreach (MenuBarPanel panel in Panels)
            {
                // A clicked or submitted item closes the bar before its action runs.
                foreach (MenuBarItem item in panel.Items.Where(i => i != null && i.OnClick != null))
                {
                    Action action = item.OnClick;
                    item.OnClick = () =>
                    {
                        Close();
                        action();
                    };
                }
                CrossPanelComponent crossPanel = GUIHelper.Instanciate(SlidePanel, PanelContainer).GetComponent<CrossPanelComponent>();
                crossPanel.Panel = panel;
                _panels.Add(crossPanel);
            }
            StartCoroutine(FocusWhenReady());
        }

        /// <summary>
        /// The panels build their elements in their Start: then left and right lead to the
        /// neighbouring panels and the first element takes the focus.
        /// </summary>
        private IEnumerator FocusWhenReady()
        {
            while (_panels.Any(p => !p.IsReady))
            {
                yield return null;
            }
            if (!IsVisible)
            {
                yield break;
            }
            for (int i = 0; i < _panels.Count; i++)
            {
                _panels[i].OnLeft = i > 0 ? _panels[i - 1].GetFirstSelectable() : null;
                _panels[i].OnRight = i < _panels.Count - 1 ? _panels[i + 1].GetFirstSelectable() : null;
                _panels[i].SetNavigation();
            }
            View.FocusIn();
        }

        public override void OnClose(bool forceClose = false)
        {
            IsVisible = false;
            foreach (CrossPanelComponent panel in _panels)
            {
                Destroy(panel.gameObject);
            }
            _panels.Clear();
            View.FocusOut();
            Menu.SetActive(false);
        }

        public override IEnumerator SetCodecMP3(bool status, Action<SetCodecStatusResult> onResult)
        {
            return RenvetecHttpClient.SetCodecStatus(CodecAudioEnum.MP3, status, onResult);
        }

        public override IEnumerator SetCodecALAC(bool status, Action<SetCodecStatusResult> onResult)
        {
            return RenvetecHttpClient.SetCodecStatus(CodecAudioEnum.ALAC, status, onResult);
        }

        public override IEnumerator SetCodecFLAC(bool status, Action<SetCodecStatusResult> onResult)
        {
            return RenvetecHttpClient.SetCodecStatus(CodecAudioEnum.FLAC, status, onResult);
        }
    }
}
