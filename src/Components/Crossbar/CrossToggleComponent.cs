/*
 * Unity component for one crossbar toggle entry. On start it takes the Animator from the same
 * object if none is assigned, shows the context label and attaches the context's toggle callback.
 * SetNavigation replaces the explicit navigation links.
 */
using Assets.Scripts;
using Assets.Scripts.Business;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components.Crossbar
{
  public class CrossToggleComponent : CrossButtonComponent
  {
    public Toggle ValueToggle;

    // Use this for initialization
    void Start ()
    {
      if (Animator == null)
        Animator = GetComponent<Animator>();
      ValueText.text = Context.Label;
      if (Context.OnToggleValueChange != null)
        ValueToggle.onValueChanged.AddListener(Context.OnToggleValueChange);
    }

    public void SetNavigation(Selectable onUp, Selectable onDown, Selectable onLeft, Selectable onRight)
    {
      // Navigation is a struct, so a new value is built and assigned as a whole. A null argument
      // keeps the current link in that direction, and the mode is always set to Explicit.
      selectable.navigation = new Navigation
      {
        mode = Navigation.Mode.Explicit,
        selectOnUp = onUp ?? selectable.navigation.selectOnUp,
        selectOnDown = onDown ?? selectable.navigation.selectOnDown,
        selectOnLeft = onLeft ?? selectable.navigation.selectOnLeft,
        selectOnRight = onRight ?? selectable.navigation.selectOnRight
      };
    }
  }
}
