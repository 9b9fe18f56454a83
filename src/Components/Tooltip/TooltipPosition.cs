/*
 * Placement of a tooltip: up, down, left or right.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Components.Tooltip
{
    public enum TooltipPosition
    {
        UP,
        DOWN,
        LEFT,
        RIGHT
    }
}
