/*
 * Binds a Toggle to a ToggleUiElement. Init sets the starting state and forwards later changes to
 * the element's OnValueChanged.
 */
using Assets.Scripts.Business;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components.Elements
{
  public class ToggleComponent : ElementComponent
  {
    private ToggleUiElement _toggleUiElement;

    public Toggle Toggle;

    private void Start()
    {
      Init();
    }

    private void Update()
    {
    }

    public override void Init()
    {
      _toggleUiElement = UiElement as ToggleUiElement;
      if (_toggleUiElement == null) return;

      base.Init();
      // Set before the event is replaced, so the new OnValueChanged listener is not called for the
      // starting value.
      Toggle.isOn = _toggleUiElement.Value;

      Toggle.onValueChanged = new Toggle.ToggleEvent();
      if(_toggleUiElement.OnValueChanged != null)
        Toggle.onValueChanged.AddListener(_toggleUiElement.OnValueChanged.Invoke);
    }

    public override Selectable MainSelectable => Toggle;
  }
}
