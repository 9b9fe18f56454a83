/*
 * Ties a task model to a fresh Guid and registers it with ClientTasksController on construction;
 * Dispose unregisters it, so the object should be disposed when the task ends.
 */
using System;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models;

namespace Assets.Scripts.Framework
{
	public class ClientTask : IDisposable
	{
		public ClientTask(TaskItemModel taskItemModel)
		{
			this.TaskItemModel = taskItemModel;
			this.TaskId = Guid.NewGuid();
			ClientTasksController.Instance.RegisterClientTask(this);
		}

		public TaskItemModel TaskItemModel { get; set; }

		public Guid TaskId;

		public void Dispose()
		{
			ClientTasksController.Instance.UnRegisterClientTask(this);
		}
	}
}
