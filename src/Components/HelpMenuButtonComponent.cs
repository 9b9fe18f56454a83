/*
 * A help menu button component that only holds a menu bar context reference.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Models.MenuBar;

namespace Assets.Scripts.Components
{
    public class HelpMenuButtonComponent : MonoBehaviour
    {
        public MenuBarContextHolder MenuBarContextHolder;
    }
}
