/*
 * Dropdown element that opens a Popup on button click. It fills the popup from a DropdownUiElement
 * and forwards selection changes to that element's callback.
 */
using Assets.Scripts.Business;
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.UI;
using Renvetec;

namespace Assets.Scripts.Components.Elements
{
  public class DropdownElementComponent : ButtonElementComponent
  {
    private DropdownUiElement _dropdownUiElement;
    public Popup popup;



    private void Start()
    {
      Init();
    }

    private void Update()
    {
    }

    public override void Init()
    {
      base.Init();
      _dropdownUiElement = UiElement as DropdownUiElement;
      if (_dropdownUiElement == null) return;

      popup.ClearSelectedValueChangedEvent();

      // Added after base.Init, because base.Init replaces onClick and would drop a listener added
      // before it.
      Button.onClick.AddListener(() => popup.Show());

      popup.Fill(_dropdownUiElement.DropdownValuesDictionary, _dropdownUiElement.PopupTitle);
      popup.SetSelectedKey(_dropdownUiElement.DefaultSelectedKey);

      popup.SelectedValueChanged += (s) => _dropdownUiElement.OnValueChangedAction?.Invoke(s);
    }
  }
}
