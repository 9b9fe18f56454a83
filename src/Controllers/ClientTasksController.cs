/*
 * Holds the client tasks currently in progress in one process-wide list, reached through a lazily
 * created singleton. Registering or unregistering a task sets NeedRefresh, which this class never
 * clears. GetAllClientTask copies the list into an array of TaskItemModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Framework;
using Assets.Scripts.Models;

namespace Assets.Scripts.Controllers
{
    public class ClientTasksController
    {
        private readonly List<ClientTask> _currentTasks;
        private static ClientTasksController _instance;
        private static readonly object Lock = new object();
        
        public bool NeedRefresh;

        private ClientTasksController()
        {
            _currentTasks = new List<ClientTask>();
        }

        public static ClientTasksController Instance
        {
            get
            {
                // The lock makes concurrent first accesses create only one instance.
                lock (Lock)
                {
                    if (_instance == null)
                    {
                        _instance = new ClientTasksController();
                    }
                    return _instance;
                }               
            }
        }

        public static void ResetTaskController()
        {
            lock (Lock)
            {
                // After a reset, the next Instance access builds a new controller with an empty
                // list. References already held to the old instance keep working on the old list.
                _instance = null;
            }
        }

        public void RegisterClientTask(ClientTask clientTask)
        {
            if (_currentTasks == null) return;
            // Duplicates are not checked, so the same task or TaskId can be added twice.
            _currentTasks.Add(clientTask);
            NeedRefresh = true;
        }

        public void UnRegisterClientTask(ClientTask clientTask)
        {

            if (_currentTasks == null) return;
            // Matches by TaskId, not by reference, and removes only the first match, so after a
            // duplicate registration one copy remains. An unknown id leaves both the list and
            // NeedRefresh unchanged.
            ClientTask taskToRemove =
                _currentTasks.FirstOrDefault(k => k.TaskId == clientTask.TaskId);
            if (taskToRemove == null) return;
            _currentTasks.Remove(taskToRemove);
            NeedRefresh = true;
        }

        public void UnRegisterClientTask(Guid taskId)
        {
            if (_currentTasks == null) return;
            ClientTask taskToRemove =
                _currentTasks.FirstOrDefault(k => k.TaskId == taskId);
            if (taskToRemove == null) return;
            _currentTasks.Remove(taskToRemove);
            NeedRefresh = true;
        }

        public ClientTask GetTask(Guid taskId)
        {
            ClientTask clientTask = null;
            if (_currentTasks != null)
            {
                clientTask = _currentTasks.FirstOrDefault(k => k.TaskId == taskId);
            }
            return clientTask;
        }

        public TaskItemModel[] GetAllClientTask()
        {
            List<TaskItemModel> taskItemModels = new List<TaskItemModel>();
            foreach (var item in _currentTasks)
            {
                taskItemModels.Add(item.TaskItemModel);
            }
            return taskItemModels.ToArray();
        }

        public int Count
        {
            get { return _currentTasks.Count; }
        }
    }
}
