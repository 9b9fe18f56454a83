/*
 * Contextual bar whose overridden entry points all refuse to act: Toggle, OnClose and the three
 * codec setters only log an error saying the cross bar is not allowed in Remote mode. Their
 * arguments are never read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Business;
using Assets.Scripts.Business.Results;
using Assets.Scripts.Components.AbstractContextualBar;
using Assets.Scripts.Components.AutoUI;
using Assets.Scripts.Components.NavigationHelpers;
using Assets.Scripts.Components.TriggerSelectable;
using Assets.Scripts.Controllers;
using Assets.Scripts.Helpers;
using Assets.Scripts.Helpers.ScreenHelpers;
using Assets.Scripts.Models;
using Assets.Scripts.Models.MenuBar;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components.Crossbar
{
    public class CrossBarComponent : AbstractContextualBarComponent
    {
        public GameObject Blur;
        public GameObject ScrollBar;
        public GameObject ScrollRect;
        public GameObject Background;
        public GameObject VersionNumber;
        public GameObject CrossBarPanelPrefab;
        public GameObject CrossPanelContainer;

        public InputField SearchInput;
        
        public GameObject SelectedTarget;
        public TriggerSelectableComponent OnLeft;
        public TriggerSelectableComponent OnRight;

        private IndexFollowComponent _indexFollowComponent;
        private List<CrossPanelComponent> _panels;
        public Text Version;

        private ViewComponent _nav;
        private int _currPanelIndex;
        private bool _isShowing;

        public override void Toggle(MenuBarContextHolder ctxHolder = null, bool contextualOnly = false)
        {
            Debug.LogError("CrossBar is not allowed in Remote mode");
        }

        public override void OnClose(bool forceClose = false)
        {
            Debug.LogError("CrossBar is not allowed in Remote mode");
        }

        /// <summary>
        /// Yields null once so that callers using StartCoroutine can still wait on it; onResult is
        /// never invoked, so a caller waiting for that callback gets no result.
        /// </summary>
        public override IEnumerator SetCodecMP3(bool status, Action<SetCodecStatusResult> onResult)
        {
            Debug.LogError("CrossBar is not allowed in Remote mode");
            yield return null;
        }

        public override IEnumerator SetCodecALAC(bool status, Action<SetCodecStatusResult> onResult)
        {
            Debug.LogError("CrossBar is not allowed in Remote mode");
            yield return null;
        }

        public override IEnumerator SetCodecFLAC(bool status, Action<SetCodecStatusResult> onResult)
        {
            Debug.LogError("CrossBar is not allowed in Remote mode");
            yield return null;
        }
    }
}
