/*
 * Runs the application update on a modal task-list screen. Start shows the task notificator and
 * sets it to run OnExit, which starts the application, when it closes. It then runs the helper's
 * update coroutine inside a ClientTask. OnDestroy resets the business update state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Business;
using Assets.Scripts.Business.Enum;
using Assets.Scripts.Components;
using Assets.Scripts.Components.NavigationHelpers;
using Assets.Scripts.Components.TaskList;
using Assets.Scripts.Framework;
using Assets.Scripts.Helpers.UpdateHelpers;
using Assets.Scripts.Models;
using Renvetec.Api.Common.Results;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers
{
    public class UpdateController : AbstractApplicationController
    {
        //Fields
        public VersionInfo LastVersion;
        /// <summary>
        /// Created by UpdateHelperFactory in Start unless it has already been set.
        /// </summary>
        internal AbstractUpdateHelper UpdateHelper;

        #region UNITY EVENTS

        private IEnumerator Start()
        {
            //set behavior on exit: starting the application
            OnExit = RootController.Instance.StartApplication;

            //initialize update helper
            if (UpdateHelper == null)
                UpdateHelper = UpdateHelperFactory.Create();

            // Set up canvas raycaster
            setCanvasRaycasterActive(RootController.Instance.IsMouseEnabled);

            TaskNotificatorComponent taskNotificatorComponent = null;

            // The callback fills taskNotificatorComponent. If it stays null, Start stops and no
            // update runs.
            yield return StartCoroutine(ShowTaskListCoroutine(null, (component) => taskNotificatorComponent = component));

            if (taskNotificatorComponent == null)
                yield break;

            taskNotificatorComponent.Collection = null;
            taskNotificatorComponent.IsModal = true;

            taskNotificatorComponent.OnKill = new UnityEvent();
            // Closing the modal starts the application through OnExit.
            taskNotificatorComponent.OnKill.AddListener(() =>
            {
                if (OnExit != null) OnExit();
            });

            var viewCompo = taskNotificatorComponent.GetComponent<ViewComponent>();
            // A ViewComponent is required because cancelling the view must cancel the download.
            if (viewCompo == null)
                throw new Exception("Unable to get view component");

            viewCompo.OnCancel.AddListener(UpdateHelper.CancelDownload);
            viewCompo.ForbidScreenSaver = true;

            var itemModel = new TaskItemModel()
            {
                Id = "Update",
                Info = LocalizationComponent.TranslateText("Update.DownloadUpdateInfo"),
                ValueActuel = 0,
                ValueMax = 0,
            };

            // The ClientTask lives until StartUpdate's coroutine finishes.
            using (new ClientTask(itemModel))
            {
                // Don't quit until nothing else is running
                taskNotificatorComponent.CheckDestroyModal = delegate (List<TaskItemModel> taskList)
                {
                    // The modal may close only once ClientTasksController counts zero tasks,
                    // whatever the task list passed in holds.
                    return ClientTasksController.Instance.Count == 0;
                };

                yield return StartCoroutine(UpdateHelper.StartUpdate(LastVersion, itemModel, Canvas));
            }
        }

        public void OnDestroy()
        {
            // Runs on destroy whether the update finished or not.
            RenvetecBusiness.Instance.UpdateState = UpdateStateEnum.NoUpdate;
        }

        #endregion    

        #region METHODS

        public override void setCanvasRaycasterActive(bool enable)
        {
            // Turning off the canvas's GraphicRaycaster stops its UI from receiving pointer
            // raycasts.
            Canvas.GetComponent<GraphicRaycaster>().enabled = enable;
        }

        #endregion
    }
}
