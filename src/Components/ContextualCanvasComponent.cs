/*
 * Sets up a Canvas, a GraphicRaycaster and a CanvasScaler on its GameObject at Start, adding any
 * that are not already assigned, and configures them from the RenderMode and ScaleMode fields. The
 * GraphicRaycaster and CanvasScaler properties are not serialized by Unity, so new components are
 * added unless code sets them before Start. Each started instance registers itself in the static
 * InstanciatedCanvases list and removes itself when destroyed, so SetRaycastersEnable can switch
 * UI raycasting for all live canvases at once.
 */
using System.Collections.Generic;
using Assets.Scripts.Components.NavigationHelpers;
using Assets.Scripts.Controllers;
using Assets.Scripts.Helpers.ScreenHelpers;
using Assets.Scripts.Models;
using Assets.Scripts.Models.MenuBar;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components
{
    public class ContextualCanvasComponent : MonoBehaviour
    {
        public static List<ContextualCanvasComponent> InstanciatedCanvases;
        public static object Lock = new object();
        
        public bool IsBehindCrossBar;
        public RenderMode RenderMode;
        public CanvasScaler.ScaleMode ScaleMode;

        public Canvas Canvas;

        public GraphicRaycaster GraphicRaycaster { get; set; }
        public CanvasScaler CanvasScaler { get; set; }

        private ViewComponent _viewComponent;

        private void Start()
        {
            if (Canvas == null)
            {
                Canvas = gameObject.AddComponent<Canvas>();
            }
            // The canvas stays disabled while it is being configured and is enabled only at the
            // end of Start, so it is never drawn half set up.
            Canvas.enabled = false;
            Canvas.renderMode = RenderMode;

            _viewComponent = gameObject.GetComponent<ViewComponent>();

            if (GraphicRaycaster == null)
            {
                GraphicRaycaster = gameObject.AddComponent<GraphicRaycaster>();
            }


            if (CanvasScaler == null)
            {
                CanvasScaler = gameObject.AddComponent<CanvasScaler>();
            }


            CanvasScaler.uiScaleMode = ScaleMode;
            
            // ConstantPixelSize gives a fixed 1:1 scale. ScaleWithScreenSize scales from
            // ScreenHelper's reference resolution, and matchWidthOrHeight 0 means width alone sets
            // the scale: with a reference width of 1920 on a 3840-pixel-wide screen, the scale is
            // 2. Other modes keep the scaler's defaults.
            switch(ScaleMode)
            {
                case CanvasScaler.ScaleMode.ConstantPixelSize:
                    CanvasScaler.referencePixelsPerUnit = 100;
                    CanvasScaler.scaleFactor = 1;
                    break;

                case CanvasScaler.ScaleMode.ScaleWithScreenSize:
                    CanvasScaler.referenceResolution = new Vector2(ScreenHelper.ReferenceWidth, ScreenHelper.ReferenceHeight);
                    CanvasScaler.screenMatchMode = CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;
                    CanvasScaler.matchWidthOrHeight = 0;
                    
                    break;
            }

            // Only world-space and camera-space canvases use a camera; overlay canvases ignore it.
            switch (RenderMode)
            {
                case RenderMode.WorldSpace:
                case RenderMode.ScreenSpaceCamera:
                    Canvas.worldCamera = RootController.Instance.MainCamera;
                    break;
            }

            // A sorting order of 2 draws this canvas above other canvases that have a lower order.
            Canvas.sortingOrder = 2;

            AddCanvasComponent(this);


            if (GraphicRaycaster != null)
            {
                // Raycasting starts out matching RootController's current mouse setting.
                SetRaycasterEnable(RootController.Instance.IsMouseEnabled);
            }


            Canvas.enabled = true;
        }

        private void Update()
        {
            
        }

        private void OnDestroy()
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

        public static void AddCanvasComponent(ContextualCanvasComponent canvasComponent)
        {
            lock (Lock)
            {
                // The shared list is created lazily when the first canvas registers.
                if (InstanciatedCanvases == null)
                {
                    InstanciatedCanvases = new List<ContextualCanvasComponent>();
                }
            }

            InstanciatedCanvases.Add(canvasComponent);
        }

        public static void RemoveCanvasCompoonent(ContextualCanvasComponent canvasComponent)
        {
            lock (Lock)
            {
                // Removing a canvas that was never registered, or was already removed, does
                // nothing.
                if (InstanciatedCanvases != null && InstanciatedCanvases.Contains(canvasComponent))
                {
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
                    foreach (ContextualCanvasComponent instanciatedCanvase in InstanciatedCanvases)
                    {
                        instanciatedCanvase.SetRaycasterEnable(enable);
                    }
                }
            }
        }
    }
}
