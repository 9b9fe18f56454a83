/*
 * Keeps one tooltip sequence component per tutorial id, and checks, before most actions, whether
 * that tutorial is recorded as done in the saved configuration, unless ForceTutorials is set.
 * Registering adds a sequence component to the target and, when elements are given, displays them
 * after the last tooltip of the last entry in the dictionary. Unregistering clears the sequence
 * and marks the tutorial done, saving at once. Instance and the dictionary are set in Start, so
 * earlier calls find Instance null.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Business;
using Assets.Scripts.Components.Tooltip;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class TooltipController : MonoBehaviour
    {
        private static TooltipController _instance;

        public static TooltipController Instance
        {
            get { return _instance; }
        }

        private Dictionary<TooltipSequences, TooltipSequenceComponent> _RunningTooltipSequences;
        public bool ForceTutorials;

        // Use this for initialization
        void Start()
        {
            _instance = this;
            _RunningTooltipSequences = new Dictionary<TooltipSequences, TooltipSequenceComponent>();
        }

        /// <summary>
        /// ForceTutorials makes every tutorial count as not done, so sequences show again.
        /// </summary>
        public bool IsTutorialDone(TooltipSequences sequenceId)
        {
            if (ForceTutorials)
            {
                return false;
            }
            return RenvetecBusiness.Instance.Configuration.IsSequenceDone(sequenceId.ToString());
        }

        /// <summary>
        /// The component is added to target even when the tutorial is done. With a duplicate id,
        /// the dictionary keeps the first component while the new one still displays its elements.
        /// </summary>
        public void RegisterTooltipSequence(TooltipSequences sequenceId, GameObject target, List<SequenceElement> sequenceElements = null)
        {
            var sequence = target.AddComponent<TooltipSequenceComponent>();
            if (!IsTutorialDone(sequenceId))
            {
                TooltipComponent previousTooltip = null;
                if (_RunningTooltipSequences.Count > 0)
                {
                    // Takes the last entry in dictionary enumeration order as the sequence to
                    // chain after.
                    if(_RunningTooltipSequences.LastOrDefault().Value != null)
                        previousTooltip = _RunningTooltipSequences.LastOrDefault().Value.GetLastTooltip();
                }
                if (!_RunningTooltipSequences.ContainsKey(sequenceId))
                {
                    _RunningTooltipSequences.Add(sequenceId, sequence);
                }
                sequence.sequenceId = sequenceId;
                if (sequenceElements != null)
                {
                    StartCoroutine(sequence.DisplaySequence(sequenceElements, previousTooltip));
                }
            }
        }

        /// <summary>
        /// Marks the tutorial done even if it was never registered; with ForceTutorials set, this
        /// still records and saves.
        /// </summary>
        public void UnRegisterTooltipSequence(TooltipSequences sequenceId)
        {
            if (!IsTutorialDone(sequenceId))
            {
                if (_RunningTooltipSequences.ContainsKey(sequenceId))
                {
                    _RunningTooltipSequences[sequenceId].ClearSequence();
                    _RunningTooltipSequences.Remove(sequenceId);
                }
                SetTutorialState(sequenceId, true);
            }
        }

        public void DisplayTooltip(TooltipSequences sequenceId, Tooltips tooltipId, GameObject target,
            TooltipPosition position)
        {
            if (!IsTutorialDone(sequenceId))
            {
                if (_RunningTooltipSequences.ContainsKey(sequenceId))
                {
                    _RunningTooltipSequences[sequenceId].DisplayTooltip(tooltipId, target, position);
                }
            }
        }

        public void ClearTooltip(TooltipSequences sequenceId, Tooltips tooltipId)
        {
            if (!IsTutorialDone(sequenceId))
            {
                if (_RunningTooltipSequences.ContainsKey(sequenceId))
                {
                    _RunningTooltipSequences[sequenceId].ClearTooltip(tooltipId);
                }
            }
        }

        /// <summary>
        /// Unlike the other calls this ignores tutorial state, and the sequence stays registered.
        /// </summary>
        public void ClearTooltips(TooltipSequences sequenceId)
        {
            if (_RunningTooltipSequences.ContainsKey(sequenceId))
            {
                _RunningTooltipSequences[sequenceId].ClearSequence();
            }
        }

        /// <summary>
        /// Every call writes the whole configuration to storage.
        /// </summary>
        public void SetTutorialState(TooltipSequences sequence, bool value)
        {
            RenvetecBusiness.Instance.Configuration.UpdateSequenceState(sequence.ToString(), value);
            Save();
        }

        public void Save()
        {
            RenvetecBusiness.Instance.SaveConfiguration();
        }
    }
}
