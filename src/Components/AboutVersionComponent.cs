using System;
using Assets.Scripts.Business;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components
{
    public class AboutVersionComponent : MonoBehaviour
    {
        public Text text;

        private void Start()
        {
            text.text = string.Format("Version {0}", DeviceVersion.Version) + Environment.NewLine + "(c) 2015 GROUPE ELVENIX.";
        }

        private void Update()
        {
        }
    }
}
