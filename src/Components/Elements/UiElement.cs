/*
 * Plain data for one UI element: ID, type, caption, icon, click action and a visibility check that
 * defaults to true.
 */
using System;

namespace Assets.Scripts.Components.Elements
{
  public class UiElement
  {
    public string ID { get; set; }

    public UiElementTypes Type { get; set; }
    public Action OnClickAction;
    public string Caption { get; set; }
    public string Icon { get; set; }

    public Func<bool> IsVisible = (() => true);
  }
}
