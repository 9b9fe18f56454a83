/*
 * Holds a reference to a disclaimer Text; its Start and Update bodies are empty.
 */
using Assets.Scripts.Controllers;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components.RenvetecExplorer 
{
    class RenvetecExplorerEmptyDisclaimerComponent : MonoBehaviour
    {
        public Text disclamer;

        void Start()
        {

        }

        void Update()
        {

        }
    }

}
