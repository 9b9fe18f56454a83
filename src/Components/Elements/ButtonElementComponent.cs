/*
 * Element component that wires a UI Button to its UiElement's click action during Init and exposes
 * the button as MainSelectable.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components.Elements
{
  public class ButtonElementComponent : ElementComponent
  {
    public Button Button;

    // Use this for initialization
    void Start ()
    {
      Init();
    }

    // Update is called once per frame
    void Update ()
    {
    }

    public override void Init()
    {
      base.Init();
      if (Button != null && UiElement != null)
      {
        // Replacing the event drops earlier listeners, so running Init again does not stack click
        // handlers.
        Button.onClick = new Button.ButtonClickedEvent();
        if (UiElement.OnClickAction != null)
          Button.onClick.AddListener(UiElement.OnClickAction.Invoke);
      }
    }

    public override Selectable MainSelectable
    {
      get { return Button; }
    }
  }
}
