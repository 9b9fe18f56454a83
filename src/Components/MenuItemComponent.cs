/*
 * A menu entry whose Label and OnClick must be set before Start. Start writes the label into the
 * child named Text and binds the OnClick delegate held at that moment to the Button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components
{
    public class MenuItemComponent : MonoBehaviour
    {
        public MenuItemComponent()
        {
        }

        public string Label { get; set; }
        public Action OnClick { get; set; }

        // Use this for initialization
        void Start()
        {
            Text text = transform.Find("Text").GetComponent<Text>();
            text.text = Label;

            Button button = transform.GetComponent<Button>();
            button.onClick.AddListener(OnClick.Invoke);
        }
    }
}
