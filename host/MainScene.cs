// The main scene of the app, built in code: the objects Unity's scene would hold, wired as the
// scene would wire them. The host and the tests build it the same way.
using Assets.Scripts;
using Assets.Scripts.Components;
using Assets.Scripts.Components.StatusMessage;
using Assets.Scripts.Controllers;
using Assets.Scripts.Framework;
using Assets.Scripts.Helpers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static class MainScene
    {
        /// <summary>
        /// Creates the scene objects inactive, wires their fields, then activates them so that every
        /// Awake sees its fields set, Prefabs first (it must Awake before anything loads a prefab).
        /// </summary>
        public static RootController Build()
        {
            var prefabsObject = new GameObject("Prefabs");
            prefabsObject.SetActive(false);
            var prefabs = prefabsObject.AddComponent<Prefabs>();
            prefabs.RenvetecMusicController = Resources.Load<GameObject>("Prefabs/RenvetecMusicController");
            prefabs.BadDeviceController = Resources.Load<GameObject>("Prefabs/BadDeviceController");
            prefabs.UpdateController = Resources.Load<GameObject>("Prefabs/UpdateController");
            prefabs.PopupValue = Resources.Load<GameObject>("Prefabs/PopupValue");
            prefabs.PopupHeader = Resources.Load<GameObject>("Prefabs/PopupHeader");
            prefabs.ScreenSaver = Resources.Load<GameObject>("Prefabs/ScreenSaver");
            prefabs.Notifications = Resources.Load<GameObject>("Prefabs/Notifications");

            var themeObject = new GameObject("ThemeColorManager");
            themeObject.SetActive(false);
            themeObject.AddComponent<ThemeColorManager>();

            var gestures = new GameObject("GesturesManager");
            gestures.SetActive(false);
            gestures.AddComponent<GesturesManager>();

            var eventSystem = new GameObject("EventSystem");
            eventSystem.SetActive(false);
            eventSystem.AddComponent<EventSystem>();
            eventSystem.AddComponent<StandaloneInputModule>();

            var cameraObject = new GameObject("Main Camera");
            cameraObject.SetActive(false);
            cameraObject.AddComponent<Camera>();

            var canvas = NewUiObject("Canvas", null);
            canvas.SetActive(false);
            canvas.AddComponent<Canvas>();
            canvas.AddComponent<GraphicRaycaster>();
            var loadingBar = NewUiObject("LoadingBar", canvas).AddComponent<Image>();
            var warner = NewUiObject("NoInternetWarner", canvas).AddComponent<NoInternetWarnerComponent>();
            warner.Warning = NewUiObject("Warning", warner.gameObject);
            warner.Warning.AddComponent<Text>().text = "LogInPopup.NoInternet";

            var rootObject = new GameObject("RootController");
            rootObject.SetActive(false);
            var root = rootObject.AddComponent<RootController>();
            root.EventSystem = eventSystem.GetComponent<EventSystem>();
            root.MainCamera = cameraObject.GetComponent<Camera>();
            root.Canvas = canvas.GetComponent<Canvas>();
            root.LoadingBar = loadingBar;
            root.NoInternetWarnerComponent = warner;

            // Scene helpers nothing in the code creates: quitting on Escape, the hidden key sequences
            // (what they trigger was wired in the scene, and no code says it) and the log viewer,
            // woken early to list the start's log lines.
            var quitObject = new GameObject("QuitOnEscape");
            quitObject.SetActive(false);
            quitObject.AddComponent<QuitOnEscape>();

            var kceeObject = new GameObject("KceeHelper");
            kceeObject.SetActive(false);
            foreach (var code in new[] { KceeHelper.GetReadOnlyCode(), KceeHelper.GetIntegratorCode(), KceeHelper.GetStandardCode() })
            {
                var kcee = kceeObject.AddComponent<KceeHelper>();
                kcee.keycodes = code;
                kcee.timeKey = 2;
                kcee.timeCode = 5;
                kcee.onKc = new UnityEngine.Events.UnityEvent();
            }

            var reporterObject = new GameObject("Reporter");
            reporterObject.SetActive(false);
            reporterObject.AddComponent<Reporter>();
            reporterObject.AddComponent<ReporterGUI>();

            foreach (var sceneObject in new[] { prefabsObject, reporterObject, themeObject, gestures, eventSystem, cameraObject, canvas, rootObject, quitObject, kceeObject })
            {
                sceneObject.SetActive(true);
            }
            return root;
        }

        private static GameObject NewUiObject(string name, GameObject parent)
        {
            var uiObject = new GameObject(name);
            uiObject.AddComponent<RectTransform>();
            if (parent != null)
            {
                uiObject.transform.SetParent(parent.transform, false);
            }
            return uiObject;
        }
    }
}
