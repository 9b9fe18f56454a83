/*
 * Sets up a menu's canvas and keeps its raycaster enabled only while the menu's view has
 * navigation focus. Start fills unassigned references from this object, binds the canvas to the
 * main camera, places it by menu index, and registers it in a static list. OnDestroy removes it
 * from the list. The static list lets SetRaycastersEnable switch input on or off for every
 * registered canvas at once.
 */
using Assets.Scripts.Components.Menu;
using Assets.Scripts.Components.NavigationHelpers;
using Assets.Scripts.Controllers;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components
{
    public class MenuCanvasComponent : MonoBehaviour
    {
        /// <summary>
        /// Shared registry of live canvases, created on the first add.
        /// </summary>
        public static List<MenuCanvasComponent> InstanciatedCanvases;
        public Canvas Canvas;
        public GraphicRaycaster GraphicRaycaster;
        public CanvasScaler CanvasScaler;
        public AbstractMenuComponent MenuComponent;
        private ViewComponent _viewComponent; 

        // Use this for initialization
        void Start()
        {
            if (Canvas == null)
                Canvas = GetComponent<Canvas>();

            if (MenuComponent == null)
                MenuComponent = GetComponent<AbstractMenuComponent>();

            // The view whose focus decides raycasting is looked up on the menu component's object.
            if (MenuComponent != null)
                _viewComponent = MenuComponent.GetComponent<ViewComponent>();

            if (GraphicRaycaster == null)
                GraphicRaycaster = GetComponent<GraphicRaycaster>();

            if (CanvasScaler == null)
                CanvasScaler = GetComponent<CanvasScaler>();

            if (Canvas != null)
            {
                Canvas.worldCamera = RootController.Instance.MainCamera;
                UpdateCanvasPosition();
            }

            AddCanvasCompoonent(this);
            SetRaycasterEnable(true);            
        }

        void UpdateCanvasPosition()
        {
            if (MenuComponent != null)
            {
                // Each step in MenuIndex moves the canvas 5 units nearer the camera and raises
                // sortingOrder by 1, so higher-index menus draw in front. With far clip 1000 and
                // MenuIndex 2, this gives plane distance 489 and sorting order -98.
                Canvas.planeDistance = RootController.Instance.MainCamera.farClipPlane - 500 - 1 -
                    MenuComponent.MenuIndex * 5;

                Canvas.sortingOrder = MenuComponent.MenuIndex - 100;
            }
        }

        void Update()
        {
            if (GraphicRaycaster != null)
            {
                 // Runs every frame, so a change of focus takes effect on the next frame and
                 // overrides any earlier SetRaycastersEnable call for this canvas.
                 SetRaycasterEnable(NavigationController.Instance.HasFocus(_viewComponent));
            }
        }

        void OnDestroy()
        {
            RemoveCanvasCompoonent(this);
        }

        public void SetRaycasterEnable(bool enable)
        {
            if (GraphicRaycaster != null)
            {
                GraphicRaycaster.enabled = enable;
            }
        }

        public static object Lock = new object();
        public static void AddCanvasCompoonent(MenuCanvasComponent canvasComponent)
        {
            // The lock guards creation of the list.
            lock (Lock)
            { 
                if (InstanciatedCanvases == null)
                    InstanciatedCanvases = new List<MenuCanvasComponent>();
            }

            InstanciatedCanvases.Add(canvasComponent);
        }

        public static void RemoveCanvasCompoonent(MenuCanvasComponent canvasComponent)
        {
            lock (Lock)
            { 
                if (InstanciatedCanvases != null)
                {
                    // Removing a canvas that is not in the list, or when no list exists yet, does
                    // nothing.
                    if (InstanciatedCanvases.Contains(canvasComponent))
                        InstanciatedCanvases.Remove(canvasComponent);
                }
            }
        }

        public static void SetRaycastersEnable(bool enable)
        {
            lock (Lock)
            {
                if (InstanciatedCanvases != null)
                {
                    // Canvases without a raycaster are skipped inside SetRaycasterEnable.
                    foreach (MenuCanvasComponent canvasComponent in InstanciatedCanvases)
                    {
                        canvasComponent.SetRaycasterEnable(enable);
                    }
                }
            }
        }

        public void Refresh()
        {
            // Re-applies the plane distance and sorting order, for example after MenuIndex
            // changes.
            UpdateCanvasPosition();
        }
    }
}
