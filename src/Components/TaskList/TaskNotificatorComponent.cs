using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers;
using Assets.Scripts.Helpers;
using Assets.Scripts.Models;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Scripts.Components.TaskList
{
    /// <summary>
    /// Task list view (TasksView prefab): one Task row per running client task of Collection, kept
    /// up to date every frame. A modal list closes itself once CheckDestroyModal (without it: an
    /// empty list) says so; OnKill fires whenever the view goes away.
    /// </summary>
    public class TaskNotificatorComponent : MonoBehaviour
    {
        /// <summary>Parent of the rows; the view itself when not set.</summary>
        public GameObject Container;
        /// <summary>Optional object shown while the list is empty.</summary>
        public GameObject EmptyLabel;

        /// <summary>Shows only the tasks whose Id starts with it; null shows every task.</summary>
        public string Collection;
        public bool IsModal;
        public UnityEvent OnKill;
        public Func<List<TaskItemModel>, bool> CheckDestroyModal;

        private readonly List<GameObject> _rows = new List<GameObject>();
        private GameObject _rowPrefab;

        private void Start()
        {
            _rowPrefab = Resources.Load<GameObject>(ResourcesList.Prefabs.Task);
        }

        private void Update()
        {
            var tasks = ClientTasksController.Instance.GetAllClientTask()
                .Where(t => Collection == null || (t.Id != null && t.Id.StartsWith(Collection)))
                .ToList();

            if (IsModal && (CheckDestroyModal != null ? CheckDestroyModal(tasks) : tasks.Count == 0))
            {
                Destroy(gameObject);
                return;
            }

            if (_rows.Count != tasks.Count && _rowPrefab != null)
            {
                foreach (var row in _rows)
                {
                    Destroy(row);
                }
                _rows.Clear();
                foreach (var task in tasks)
                {
                    _rows.Add(GUIHelper.Instanciate(_rowPrefab, Container != null ? Container : gameObject));
                }
            }

            for (var i = 0; i < _rows.Count; i++)
            {
                ShowTask(_rows[i], tasks[i]);
            }
            if (EmptyLabel != null)
            {
                EmptyLabel.SetActive(tasks.Count == 0);
            }
        }

        /// <summary>
        /// The row's first Text gets Info; its Slider, if any, the progress (hidden while ValueMax is 0).
        /// </summary>
        private static void ShowTask(GameObject row, TaskItemModel task)
        {
            var text = row.GetComponentInChildren<Text>();
            if (text != null)
            {
                text.text = task.Info;
            }
            var slider = row.GetComponentInChildren<Slider>(true);
            if (slider != null)
            {
                slider.gameObject.SetActive(task.ValueMax > 0);
                slider.maxValue = Mathf.Max(task.ValueMax, 1);
                slider.value = task.ValueActuel;
            }
        }

        private void OnDestroy()
        {
            if (OnKill != null)
            {
                OnKill.Invoke();
            }
        }
    }
}
