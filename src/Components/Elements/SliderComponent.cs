/*
 * Binds a Slider and a numeric InputField to a SliderUiElement. Init copies the range,
 * whole-number mode and captions, keeps the field and slider in step both ways, and forwards
 * slider changes to the element's OnValueChanged. Start runs Init, then limits the field to
 * single-line decimal input.
 */
using System;
using Assets.Scripts.Business;
using UnityEngine;
using UnityEngine.UI;
using Renvetec;

namespace Assets.Scripts.Components.Elements
{
  public class SliderComponent : ElementComponent
  {
    private SliderUiElement _sliderUiElement;

    public Slider Slider;
    public Text MinValueCaption;
    public Text MaxValueCaption;

    public InputField Inputfield;

    public Action<float> OnUpdate;

    private void Start()
    {
      Init();
      Inputfield.onValidateInput = InputFieldExtension.ValidateNoNewLine;
      Inputfield.contentType = InputField.ContentType.DecimalNumber;

    }

    private void Update()
    {
    }

    public override void Init()
    {
      _sliderUiElement = UiElement as SliderUiElement;
      // Returns before base.Init when UiElement is not a SliderUiElement, so in that case nothing
      // is wired.
      if (_sliderUiElement == null) return;
      base.Init();

      // New event objects discard listeners from an earlier Init, so handlers are not added twice.
      Inputfield.onEndEdit = new InputField.SubmitEvent();
      Slider.onValueChanged = new Slider.SliderEvent();

      Slider.minValue = _sliderUiElement.MinValue;
      Slider.maxValue = _sliderUiElement.MaxValue;
      Slider.wholeNumbers = _sliderUiElement.IntValuesOnly;
      // "F" uses the culture's default number of decimals, e.g. 10 becomes "10.00" where that
      // default is two.
      MinValueCaption.text = _sliderUiElement.MinValue.ToString("F");
      MaxValueCaption.text = _sliderUiElement.MaxValue.ToString("F");

      // The text is read in the current culture. The slider clamps the value to its range; empty or
      // non-numeric text leaves the slider as it is and the field shows its value again.
      Inputfield.onEndEdit.AddListener((val) =>
      {
        decimal value;
        if (decimal.TryParse(val, out value))
          Slider.value = (float) value;
        else
          Inputfield.text = Slider.value.ToString("F");
      });
      // A typed value also passes through here after the slider clamps it, so the field ends up
      // showing the clamped number.
      Slider.onValueChanged.AddListener((val) => Inputfield.text = val.ToString("F"));
      if (_sliderUiElement.OnValueChanged != null)
        Slider.onValueChanged.AddListener(_sliderUiElement.OnValueChanged.Invoke);
      // Assigned only after the listeners are attached, so a change here updates the field text
      // and reaches OnValueChanged.
      Slider.value = _sliderUiElement.Value;
    }

    public override Selectable MainSelectable
    {
      get { return Slider; }
    }
  }
}
