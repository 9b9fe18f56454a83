/*
 * Arranges the music view on a 12-column by 14-row relative grid by setting GridElement positions
 * and sizes on the player, explorer and safe-area objects. Init picks Full mode on tablets and
 * ExplorerOnly elsewhere. PrepareLayout stores that mode, passes it to both player control
 * components, then applies it. _currentMode is the only state; ApplyLayoutBasedOnCurrentMode reads
 * it to choose between a side-by-side layout and two stacked 12x12 panels. SwitchToPlayerMode and
 * SwitchToExplorerMode toggle only between the two stacked modes and animate the player sliding
 * over or off the explorer.
 */
using Assets.Scripts.Business.Enum;
using Assets.Scripts.Components;
using Assets.Scripts.Components.GridWorld;
using Assets.Scripts.Helpers.ScreenHelpers;
using UnityEngine;

namespace Assets.Scripts.Helpers
{
    public class LayoutHelper
    {
        /// <summary>
        /// Mode last set by PrepareLayout or a switch method; ApplyLayoutBasedOnCurrentMode reads
        /// it and both switch methods use it as a guard.
        /// </summary>
        private LayoutModeEnum _currentMode;

        public LayoutHelper()
        {
        }

        public void Init()
        {
            // Both branches pass isRemote true; only the starting mode depends on the device type.
            if (ScreenHelper.IsTablet())
            {
                PrepareLayout(true, LayoutModeEnum.Full);
            }
            else
            {
                PrepareLayout(true, LayoutModeEnum.ExplorerOnly);
            }
        }

        public void PrepareLayout(bool isRemote, LayoutModeEnum startMode)
        {
            _currentMode = startMode;
            // Both player components receive only a Full or not-Full flag, so PlayerOnly and
            // ExplorerOnly look the same to them.
            bool isFullMode = startMode == LayoutModeEnum.Full;
            PlayerControlComponent.Instance.PrepareLayout(isRemote, isFullMode);
            AltPlayerControlComponent.Instance.PrepareLayout(isRemote, isFullMode);
            // Applied without animation, so the player goes straight to its final position.
            ApplyLayoutBasedOnCurrentMode();
        }

        /// <summary>
        /// Position in rectangular "grid"
        /// 
        /// 0,0  -> 12,0
        /// 0,14 -> 12,14
        /// </summary>
        private void ApplyLayoutBasedOnCurrentMode(bool animation = false)
        {
            var safeAreaMask = RenvetecMusicViewComponent.Instance.SafeAreaMask.gameObject;
            // The mask is shown only on iPhone X, matching the shorter safe area set just below.
            safeAreaMask.SetActive(ScreenHelper.IsIPhoneX());

            if (ScreenHelper.IsIPhoneX())
            {
                // On iPhone X the safe area starts one row down and is 12 rows tall instead of 14,
                // leaving one grid row free above and one below.
                RenvetecMusicViewComponent.Instance.SafeArea.GetComponent<GridElement>().RelativePosition = new Vector2(0, 1);
                RenvetecMusicViewComponent.Instance.SafeArea.GetComponent<GridElement>().RelativeSize = new Vector2(12, 12);
            }
            else
            {
                RenvetecMusicViewComponent.Instance.SafeArea.GetComponent<GridElement>().RelativePosition = new Vector2(0, 0);
                RenvetecMusicViewComponent.Instance.SafeArea.GetComponent<GridElement>().RelativeSize = new Vector2(12, 14);
            }

            // Full mode returns before the shared 12x12 explorer size is set, because it gives the
            // explorer its own 8-wide size.
            if (_currentMode == LayoutModeEnum.Full)
            {
                ActivatePaysageLayout();
                return;
            }

            // Common
            RenvetecMusicViewComponent.Instance.Explorer.GetComponent<GridElement>().RelativeSize = new Vector2(12, 12);

            if (_currentMode == LayoutModeEnum.PlayerOnly)
            {
                ActivatePlayerOnly(animation);
            }
            else if (_currentMode == LayoutModeEnum.ExplorerOnly)
            {
                ActivateExplorerOnly(animation);
            }
        }

        private void ActivateExplorerOnly(bool animation)
        {
            if (animation)
            {
                // The player slides from y=0 down to y=12 over 0.5 s; if the curve gives 0.5 at
                // progress p, the player sits at y=6. OnFinish sets the exact end value, so the
                // final position does not depend on the last curve sample.
                var anim = MusicManager.Instance.gameObject.AddComponent<Anim>();
                anim.Duration = .5f;
                anim.OnProgress = p => { PlayerControlComponent.Instance.GetComponent<GridElement>().RelativePosition = new Vector2(0, 12 * PlayerControlComponent.Instance.AnimCurve.Evaluate(p)); };
                anim.OnFinish = () => { PlayerControlComponent.Instance.GetComponent<GridElement>().RelativePosition = new Vector2(0, 12); };
            }
            else
            {
                PlayerControlComponent.Instance.GetComponent<GridElement>().RelativePosition = new Vector2(0, 12);
            }
            
            // Set at once, not when the slide animation finishes.
            AltPlayerControlComponent.Instance.TargetState = AltPlayerControlState.RemoteExplorer;

            PlayerControlComponent.Instance.GetComponent<GridElement>().RelativeSize = Vector2.one * 12;
        }

        private void ActivatePlayerOnly(bool animation)
        {
            if (animation)
            {
                var anim = MusicManager.Instance.gameObject.AddComponent<Anim>();
                anim.Duration = .5f;
                // Mirror of ActivateExplorerOnly: y is 12 - 12*curve, running from 12 up to 0, so
                // the player slides back over the explorer.
                anim.OnProgress = p => { PlayerControlComponent.Instance.GetComponent<GridElement>().RelativePosition = new Vector2(0, 12-12 * PlayerControlComponent.Instance.AnimCurve.Evaluate(p)); };
                anim.OnFinish = () => { PlayerControlComponent.Instance.GetComponent<GridElement>().RelativePosition = Vector2.zero; };
            }
            else
            {
                PlayerControlComponent.Instance.GetComponent<GridElement>().RelativePosition = Vector2.zero;
            }

            AltPlayerControlComponent.Instance.TargetState = AltPlayerControlState.Normal;

            PlayerControlComponent.Instance.GetComponent<GridElement>().RelativeSize = Vector2.one * 12;
        }

        private void ActivatePaysageLayout()
        {
            // Side by side: the explorer takes columns 0-7 (8 wide) and the player columns 8-11 (4
            // wide), filling the 12-column width.
            PlayerControlComponent.Instance.GetComponent<GridElement>().RelativePosition = new Vector2(8, 0);
            PlayerControlComponent.Instance.GetComponent<GridElement>().RelativeSize = new Vector2(4, 12);
            RenvetecMusicViewComponent.Instance.Explorer.GetComponent<GridElement>().RelativeSize = new Vector2(8, 12);
        }

        public void SwitchToPlayerMode()
        {
            // Acts only from ExplorerOnly; in Full or PlayerOnly mode the call does nothing.
            if (_currentMode == LayoutModeEnum.ExplorerOnly)
            {
                _currentMode = LayoutModeEnum.PlayerOnly;
                ApplyLayoutBasedOnCurrentMode(true);
            }
        }

        public void SwitchToExplorerMode()
        {
            // Acts only from PlayerOnly; in Full or ExplorerOnly mode the call does nothing.
            if (_currentMode == LayoutModeEnum.PlayerOnly)
            {
                _currentMode = LayoutModeEnum.ExplorerOnly;
                ApplyLayoutBasedOnCurrentMode(true);
            }
        }
    }
}
