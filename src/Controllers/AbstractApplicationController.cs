/*
 * Base class for application controllers that draw on a UI canvas. It lazily adds a message queue
 * component to show status messages on the canvas returned by CanvasDisplayMessage. It also opens
 * a task list view from an asset bundle prefab. Each subclass decides how the canvas raycaster is
 * switched on and off.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public abstract class AbstractApplicationController : MonoBehaviour
    {
        public GameObject Canvas;
        /// <summary>
        /// Defaults to quitting the application; BadDeviceController replaces it with QuitApp in
        /// its Start.
        /// </summary>
        public Action OnExit = Application.Quit;

        private MessagesQueueService _messagesQueueService;

        public virtual GameObject CanvasDisplayMessage
        {
            get { return Canvas; }
        }

        public void DisplayMessage(string message, float lifetime, StatusMessageType type)
        {
            // The queue component is created on first use and receives the canvas only at that
            // moment, so a later change to Canvas or CanvasDisplayMessage does not reach it.
            if (_messagesQueueService == null)
            {
                _messagesQueueService = gameObject.AddComponent<MessagesQueueService>();
                _messagesQueueService.Canvas = CanvasDisplayMessage;
            }

            _messagesQueueService.DisplayMessage(message, lifetime, type);
        }

        public void ShowTaskList(string collection)
        {
            StartCoroutine(ShowTaskListCoroutine(collection));
        }

        public IEnumerator ShowTaskListCoroutine(string collection, Action<Components.TaskList.TaskNotificatorComponent> onResult = null)
        {
            Components.TaskList.TaskNotificatorComponent task = null;
            yield return
                StartCoroutine(Prefabs.Instance.InstanciateAssetBundleView<Components.TaskList.TaskNotificatorComponent>("ContextualViews/prefabs/taskview/TasksView", Canvas,
                    delegate(Components.TaskList.TaskNotificatorComponent window)
                    {
                        task = window;
                    }));
            // task stays null if the instantiation callback never ran, and onResult is still
            // called in that case, with null.
            if (task != null)
                task.Collection = collection;
            if (onResult != null)
                onResult(task);
        }

        public void QuitApp()
        {
            Application.Quit();
        }

        public abstract void setCanvasRaycasterActive(bool enable);
    }
}
