// Plain stand-in for Unity's Graphic, Image, Text, CanvasScaler and GraphicRaycaster (stubs/UnityEngine): data only, no drawing.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color _color = Color.white;

        public virtual Color color
        {
            get => _color;
            set => _color = value;
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite _sprite;
        [SerializeField] private float _fillAmount = 1;

        public Sprite sprite
        {
            get => _sprite;
            set => _sprite = value;
        }

        public float fillAmount
        {
            get => _fillAmount;
            set => _fillAmount = Math.Clamp(value, 0, 1);
        }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] private string _text = "";
        [SerializeField] private Font _font;
        [SerializeField] private int _fontSize = 14;
        [SerializeField] private FontStyle _fontStyle;
        [SerializeField] private TextAnchor _alignment;

        /// Never null: setting null gives "", as in Unity.
        public virtual string text
        {
            get => _text;
            set => _text = value ?? "";
        }

        public Font font { get => _font; set => _font = value; }
        public int fontSize { get => _fontSize; set => _fontSize = value; }
        public FontStyle fontStyle { get => _fontStyle; set => _fontStyle = value; }
        public TextAnchor alignment { get => _alignment; set => _alignment = value; }
    }

    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
    }

    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode
        {
            ConstantPixelSize,
            ScaleWithScreenSize,
            ConstantPhysicalSize
        }

        public enum ScreenMatchMode
        {
            MatchWidthOrHeight,
            Expand,
            Shrink
        }

        [SerializeField] private ScaleMode _uiScaleMode;
        [SerializeField] private ScreenMatchMode _screenMatchMode;
        [SerializeField] private Vector2 _referenceResolution = new Vector2(800, 600);
        [SerializeField] private float _matchWidthOrHeight;
        [SerializeField] private float _referencePixelsPerUnit = 100;
        [SerializeField] private float _scaleFactor = 1;

        public ScaleMode uiScaleMode { get => _uiScaleMode; set => _uiScaleMode = value; }
        public ScreenMatchMode screenMatchMode { get => _screenMatchMode; set => _screenMatchMode = value; }
        public Vector2 referenceResolution { get => _referenceResolution; set => _referenceResolution = value; }
        public float matchWidthOrHeight { get => _matchWidthOrHeight; set => _matchWidthOrHeight = value; }
        public float referencePixelsPerUnit { get => _referencePixelsPerUnit; set => _referencePixelsPerUnit = value; }
        /// <summary>
        /// Stored only: nothing here works the scale out from uiScaleMode, referenceResolution or
        /// matchWidthOrHeight, or applies it to the Canvas. Unity's CanvasScaler does both on each
        /// update.
        /// </summary>
        public float scaleFactor { get => _scaleFactor; set => _scaleFactor = value; }
    }
}
