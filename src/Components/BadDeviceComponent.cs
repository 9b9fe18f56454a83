/*
 * Screen actions for an unsupported device: submitting quits the application, and About and
 * Acquire each open a web page in the default Android app through AndroidBridge.
 */
using System;
using Assets.Scripts.Business;

using Assets.Scripts.Controllers;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components
{
    public class BadDeviceComponent : MonoBehaviour {
        public Text msgError;
        public string Devicename;
    
        // Use this for initialization
        public void Start () {
        }

        public void OnSubmit()
        {
            Application.Quit();
        }

        public void About()
        {
            try
            {
                AndroidBridge androidBridge = new AndroidBridge();
                androidBridge.GotoUrlWithDefaultAndroidApp("http://renvetec.example");
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
        
        public void Acquire()
        {
            try
            {
                AndroidBridge androidBridge = new AndroidBridge();
                androidBridge.GotoUrlWithDefaultAndroidApp("http://store.renvetec.example");
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
    }
}
