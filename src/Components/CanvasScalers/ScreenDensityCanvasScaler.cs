using System;

namespace Assets.Scripts.Components.CanvasScalers
{
    using UnityEngine;

    [RequireComponent(typeof(Canvas))]
    // Executing in editor so that we can sort of debug our scale.
    [ExecuteInEditMode]
    [AddComponentMenu("Layout/Mobile Canvas Scaler")]
    /// <summary>
    /// A Canvas Scaler component that can adapt the scale while taking into account how high-density the screen is.
    /// This prevents UI elements from appearing too small on high-dpi screens. This behaves as a replacement for 
    /// <see cref="CanvasScaler"/> when using the "Scale With Screen Size" option, but adds additional scaling to 
    /// take screen dpi into account.
    /// </summary>
    public class ScreenDensityCanvasScaler : UnityEngine.EventSystems.UIBehaviour
    {
        /// <summary>
        /// Last applied scale, used to skip redundant writes to the canvas.
        /// </summary>
        [NonSerialized]
        private float m_previous_density = 1f;

        /// <summary>
        /// The log base used to scale this by
        /// </summary>
        private const float kLogBase = 2;

        /// <summary>
        /// The pixel density of a one-inch unit. Screen.dpi returns the amount of pixels
        /// per inch, so dividing a device's dpi by this (DENSITY_ONE_DPI) gives us a dpi/px 
        /// ratio to use to scale the UI up or down.
        /// </summary>
        private const float DENSITY_ONE_DPI = 160f;

        /// <summary>
        /// Static, so every scaler shares one zoom factor and the last canvas handled sets it;
        /// ConvertToPoint reads this shared value.
        /// </summary>
        protected static float m_canvasZoomFactor;

        /// <summary>
        /// The default refernce PPU to use
        /// </summary>
        [SerializeField,
         Tooltip(
             "If a sprite has this 'Pixels Per Unit' setting, then one pixel in the sprite will cover one unit in the UI.")]
        protected float m_ReferencePixelsPerUnit = 100;

        /// <summary>
        /// If the screen dpi is irretrievable (some devices just don't report it or don't have it), this is 
        /// the DPI value that will be used. By default it's 96 because most monitors are 96dpi, so it usually
        /// results in a close association between sprite size and physical size. Unfortunately, the generic
        /// mdpi for Android is 160 and iPhones are not squares, so a "one-size-fits-all" is not trivial.
        /// </summary>
        [SerializeField,
         Tooltip("The DPI to assume if the screen DPI is not known.")]
        protected float m_FallbackScreenDPI = 96;

        /// <summary>
        /// The default sprite dpi to assume
        /// </summary>
        [SerializeField,
         Tooltip(
             "The pixels per inch to use for sprites that have a 'Pixels Per Unit' setting that matches the 'Reference Pixels Per Unit' setting.")]
        protected float m_DefaultSpriteDPI = 96;

        /// <summary>
        /// The dynamic PPU currently being used by this CanvasScaler
        /// </summary>
        [SerializeField,
         Tooltip("The amount of pixels per unit to use for dynamically created bitmaps in the UI, such as Text.")]
        protected float m_DynamicPixelsPerUnit = 1;

        /// <summary>
        /// Previous reference PPU
        /// </summary>
        [NonSerialized]
        private float m_PrevReferencePixelsPerUnit = 100;
        
        private Canvas m_Canvas;

        /// <summary>
        /// OnEnable implementation.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            m_Canvas = GetComponent<Canvas>();
            // Applies the scale immediately on enable rather than waiting for the first Update.
            Handle();
        }

        /// <summary>
        /// OnDisable implementation.
        /// </summary>
        protected override void OnDisable()
        {
            // Restores the canvas to unscaled while the component is disabled.
            this.SetScaleFactor(1);
            base.OnDisable();
        }

        /// <summary>
        /// Update implementation.
        /// </summary>
        protected virtual void Update()
        {
            // Recomputed every frame so a change in reported DPI or render mode is picked up;
            // SetScaleFactor skips unchanged values.
            this.Handle();
        }

        /// <summary>
        /// Referesh the size of this component in context.
        /// </summary>
        protected virtual void Handle()
        {
            if (this.m_Canvas == null)
                return;

            // Nested canvases inherit scale from their root, so only the root canvas is scaled.
            if (!this.m_Canvas.isRootCanvas)
                return;

            if (this.m_Canvas.renderMode == RenderMode.WorldSpace)
            {
                // World space canvases use the dynamic pixels per unit value instead of screen
                // DPI.
                this.HandleWorldCanvas();
                return;
            }

            this.HandleConstantPhysicalSize();
        }

        /// <summary>
        /// Update the scale factor for World Space canvases.
        /// </summary>
        protected virtual void HandleWorldCanvas()
        {
            this.SetScaleFactor(this.m_DynamicPixelsPerUnit);
        }

        /// <summary>
        /// Gets / sets CanvasZoomFactor
        /// </summary>
        public static float CanvasZoomFactor
        {
            get { return m_canvasZoomFactor; }

            set { m_canvasZoomFactor = value; }
        }

        private float _currentDpi;

        /// <summary>
        /// Update the scale factor for Constant Physical Size canvases
        /// </summary>
        protected virtual void HandleConstantPhysicalSize()
        {
            _currentDpi = UnityEngine.Screen.dpi;

            // The Screen.dpi value will be zero on some platforms
            _currentDpi = Mathf.Approximately(_currentDpi, 0) ? m_FallbackScreenDPI : _currentDpi;

            // Scale is DPI relative to 160: a 480 dpi screen gives 3, a 320 dpi screen gives 2,
            // and the 96 dpi fallback gives 0.6.
            CanvasZoomFactor = _currentDpi/DENSITY_ONE_DPI;

            SetScaleFactor(CanvasZoomFactor);

            return;
        }

        /// <summary>
        /// Convert a point in context to the normalized version
        /// </summary>
        public static float ConvertToPoint(float distanceInContext)
        {
            // Divides by the shared zoom factor, so at factor 2 a distance of 100 screen pixels
            // becomes 50 canvas units.
            return distanceInContext/CanvasZoomFactor;
        }
        
        public static UnityEngine.Vector2 ConvertToPoint(UnityEngine.Vector2 distanceInContext)
        {
            return distanceInContext/CanvasZoomFactor;
        }


        /// <summary>
        /// Equality uses Mathf.Approximately, so tiny DPI fluctuations do not rewrite the canvas
        /// scale.
        /// </summary>
        private void SetScaleFactor(float density)
        {

            if (Mathf.Approximately(density, m_previous_density))
                return;
            
            m_Canvas.scaleFactor = density;
            m_previous_density = density;
        }

        /// <summary>
        /// Gets / sets ReferencePixelsPerUnit
        /// </summary>
        public float referencePixelsPerUnit
        {
            get { return m_ReferencePixelsPerUnit; }
            
            set { m_ReferencePixelsPerUnit = value; }
        }

        /// <summary>
        /// Gets / sets FallbackScreenDPI
        /// </summary>
        public float fallbackScreenDPI
        {
            get { return m_FallbackScreenDPI; }
            
            set { m_FallbackScreenDPI = value; }
        }

        /// <summary>
        /// Gets / sets DefaultSpriteDPI
        /// </summary>
        public float defaultSpriteDPI
        {
            get { return m_DefaultSpriteDPI; }
            
            set { m_DefaultSpriteDPI = value; }
        }

        /// <summary>
        /// Gets / sets DynamicPixelsPerUnit
        /// </summary>
        public float dynamicPixelsPerUnit
        {
            get { return m_DynamicPixelsPerUnit; }
            
            set { m_DynamicPixelsPerUnit = value; }
        }
    }
}
