using Assets.Scripts.Components;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the icon, caption, button and highlight catcher for one popup value entry.
/// </summary>
public class PopupValueComponent : MonoBehaviour
{
	public Image Icon;
	public Text Caption;
	public Button Button;
	public OnHighlightCatcherComponent OnHighlightCatcher { get; set; }
}
