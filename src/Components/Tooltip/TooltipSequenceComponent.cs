using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers;
using Assets.Scripts.Helpers;
using UnityEngine;

namespace Assets.Scripts.Components.Tooltip
{
    /// <summary>
    /// The tooltips of one sequence, shown on their targets; TooltipController adds one per
    /// registered sequence.
    /// </summary>
    public class TooltipSequenceComponent : MonoBehaviour
    {
        public TooltipSequences sequenceId;

        private readonly List<TooltipComponent> _tooltips = new List<TooltipComponent>();
        private bool _cleared;

        /// <summary>
        /// Waits until previous is closed, then shows the elements one at a time, each once the
        /// one before is closed. A sequence seen to the end is saved as done.
        /// </summary>
        public IEnumerator DisplaySequence(List<SequenceElement> elements, TooltipComponent previous)
        {
            yield return new WaitUntil(() => previous == null);
            foreach (var element in elements)
            {
                if (_cleared || this == null)
                {
                    yield break;
                }
                if (element.Target == null)
                {
                    continue;
                }
                var tooltip = DisplayTooltip(element.TooltipId, element.Target, element.Position);
                yield return new WaitUntil(() => tooltip == null);
            }
            if (!_cleared && this != null)
            {
                TooltipController.Instance.UnRegisterTooltipSequence(sequenceId);
            }
        }

        /// <summary>
        /// The tooltip shown last that is still open, or null.
        /// </summary>
        public TooltipComponent GetLastTooltip()
        {
            return _tooltips.LastOrDefault(t => t != null);
        }

        /// <summary>
        /// Closes every tooltip and ends a running DisplaySequence.
        /// </summary>
        public void ClearSequence()
        {
            _cleared = true;
            foreach (var tooltip in _tooltips.Where(t => t != null))
            {
                tooltip.Close();
            }
            _tooltips.Clear();
        }

        /// <summary>
        /// Shows the tooltip beside target, replacing the same tooltip if it is already open.
        /// Returns null when the Tooltip prefab cannot be loaded.
        /// </summary>
        public TooltipComponent DisplayTooltip(Tooltips tooltipId, GameObject target, TooltipPosition position)
        {
            ClearTooltip(tooltipId);
            var tooltip = GUIHelper.Instanciate<TooltipComponent>(Resources.Load<GameObject>(ResourcesList.Prefabs.Tooltip), target);
            if (tooltip != null)
            {
                tooltip.Init(tooltipId, target, position);
                _tooltips.Add(tooltip);
            }
            return tooltip;
        }

        public void ClearTooltip(Tooltips tooltipId)
        {
            foreach (var tooltip in _tooltips.Where(t => t != null && t.TooltipId == tooltipId))
            {
                tooltip.Close();
            }
            _tooltips.RemoveAll(t => t == null || t.TooltipId == tooltipId);
        }
    }
}
