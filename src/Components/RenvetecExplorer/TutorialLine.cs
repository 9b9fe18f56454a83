/*
 * Groups the left text, image and right text of one tutorial line for other code to fill.
 */
using Assets.Scripts.Components.Elements;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components.RenvetecExplorer
{
    public class TutorialLine : MonoBehaviour {

        public Text LeftPart;
        public Image Image;
        public Text RightPart;
    }
}
