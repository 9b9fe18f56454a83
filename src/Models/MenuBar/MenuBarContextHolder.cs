/*
 * Component that tags a game object with a source object and its menu bar context kind.
 */
namespace Assets.Scripts.Models.MenuBar
{
    using Assets.Scripts.Business;

    using UnityEngine;

    public class MenuBarContextHolder : MonoBehaviour
    {
        public object Source;

        public MenuBarContextHoldersEnum ContextHolderType;
    }
}
