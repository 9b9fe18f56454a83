using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.Components.Tooltip
{
    /// <summary>
    /// One step of a tooltip sequence: which tooltip to show, beside which object.
    /// </summary>
    public class SequenceElement
    {
        public Tooltips TooltipId;
        public GameObject Target;
        public TooltipPosition Position;
    }
}
