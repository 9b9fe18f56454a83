/*
 * Base MonoBehaviour holding the shared file-operation state: a set of selected paths, a paste
 * buffer with a cut flag, and a list of pending FileOperation tasks. The selection methods
 * tolerate a null set, and the set is created on the first add. SetPasteBuffer moves the whole
 * selection into the buffer, or only the given path when nothing is selected, and empties the
 * selection. Instance and OperationList are assigned only in Start, so both are null until Unity
 * runs Start. Paste, delete, rename, folder creation and cancellation are left to subclasses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Business.MusicExplorerItem;
using Assets.Scripts.Business.MusicExplorerItemModels;
using Assets.Scripts.Business.Results;
using Assets.Scripts.Components;
using Assets.Scripts.Controllers;
using Assets.Scripts.Helpers.PathHelpers;
using UnityEngine;

namespace Assets.Scripts.Helpers.FileProcessHelpers
{
    public abstract class AbstractFileProcessHelper : MonoBehaviour
    {
        public const string PrefabName = "FileProcessHelper";
        /// <summary>
        /// Holds whichever instance ran Start last; a second instance replaces the first.
        /// </summary>
        private static AbstractFileProcessHelper _instance;

        public List<FileOperation> OperationList { get; set; }

        public string[] FilesPasteBuffer { get; set; }
        public bool IsCutFiles { get; set; }

        /// <summary>
        /// Null until AddFileToSelection or SelectAllFiles creates it. Readers go through
        /// IsAnyFileSelected so they never dereference null.
        /// </summary>
        public HashSet<string> FilesSelected { get; protected set; }

        public bool IsBusy { get; set; }

        public static AbstractFileProcessHelper Instance
        {
            get { return _instance; }
        }

        public AbstractPathHelper AbstractPathHelper { get; set; }
        public RenvetecMusicViewComponent Parent { get; set; }

        /// <summary>
        /// Both delegates start as no-op lambdas, so calling them does nothing until a listener is
        /// assigned.
        /// </summary>
        public Action<string> OnAlert = alert => { };
        public Action<string> OnError = error => { };

        private void Start()
        {
            _instance = this;
            OperationList = new List<FileOperation>();
        }

        public abstract IEnumerator PasteFiles(string[] files, string destination, bool isCutOperation,
            bool replaceFile,
            Action<PasteFilesResult> onCompleted);

        /// <summary>
        /// Abstract, so every subclass must supply Unity's per-frame Update.
        /// </summary>
        public abstract void Update();

        public abstract IEnumerator CreateNewFolder(string newFolderPath, Action<CreateFolderResult> onCompleted);

        public abstract IEnumerator DeleteFiles(string[] files, Action<DeleteFilesResult> onCompleted);

        public abstract IEnumerator RenameFile(string oldPath, string newFileName,
            Action<RenameFileResult> onCompleted);

        public abstract IEnumerator PrepareFilesListToPaste(FileOperation fileOperation);

        public abstract void CancelTask(Guid taskId);

        public void AddFileToSelection(string path)
        {
            try
            {
                // Null or empty paths are ignored. Adding a path that is already present leaves
                // the set unchanged.
                if (string.IsNullOrEmpty(path))
                {
                    return;
                }

                if (FilesSelected == null)
                {
                    FilesSelected = new HashSet<string>();
                }

                FilesSelected.Add(path);
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
            }
        }

        public void RemoveFileFromSelection(string path)
        {
            try
            {
                if (!IsAnyFileSelected() || string.IsNullOrEmpty(path))
                {
                    return;
                }

                FilesSelected.Remove(path);
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
            }
        }

        public bool IsSelected(string path)
        {
            try
            {
                if (!IsAnyFileSelected() || string.IsNullOrEmpty(path))
                {
                    return false;
                }

                if (FilesSelected.Contains(path))
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
            }
            return false;
        }

        public void ClearFileSelectedList()
        {
            try
            {
                if (!IsAnyFileSelected())
                {
                    return;
                }
                FilesSelected.Clear();
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
            }
        }

        public void ClearFilesInBuffer()
        {
            // Clears only the buffer and leaves IsCutFiles as it was. IsCut checks the buffer
            // first, so it still returns false afterwards.
            FilesPasteBuffer = null;
        }

        public bool IsAnyFileSelected()
        {
            return FilesSelected != null && FilesSelected.Any();
        }

        public void SelectAllFiles()
        {
            // A null or empty list returns before FilesSelected is touched, so an existing
            // selection survives.
            if (RenvetecMusicViewComponent.Instance.ScrollElemList == null ||
                !RenvetecMusicViewComponent.Instance.ScrollElemList.Any())
            {
                return;
            }

            // Replaces the set instead of adding to it, so earlier picks that are not in the list
            // are dropped.
            FilesSelected = new HashSet<string>();

            BaseModel m;

            foreach (var s in RenvetecMusicViewComponent.Instance.ScrollElemList)
            {
                if (s.ModelsContainer == null)
                {
                    continue;
                }

                m = s.ModelsContainer.GetCurrentModel<BaseModel>();
                if (m == null)
                {
                    continue;
                }

                // Only these four model types are selectable; every other type is skipped.
                switch (m.Type)
                {
                    case Business.Enum.ModelEnum.LocalFolder:
                    case Business.Enum.ModelEnum.Track:
                    case Business.Enum.ModelEnum.Playlist:
                    case Business.Enum.ModelEnum.NetworkFolder:
                        FilesSelected.Add(s.ModelsContainer.GetPath());
                        break;
                }
            }
        }

        public bool IsAnyFileInBuffer()
        {
            return FilesPasteBuffer != null && FilesPasteBuffer.Any();
        }

        public bool IsCut(string path)
        {
            try
            {
                // A path counts as cut only while the buffer holds it and the buffer came from a
                // cut action.
                if (!IsAnyFileInBuffer() || !IsCutFiles || string.IsNullOrEmpty(path))
                {
                    return false;
                }

                if (FilesPasteBuffer.Contains(path))
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
            }
            return false;
        }

        public void SetPasteBuffer(string path, bool isCutAction = false)
        {
            // A null or empty path aborts even when files are selected.
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            var l = new List<string>();
            // Example: with A and B selected, SetPasteBuffer(C, true) buffers A and B but not C,
            // and empties the selection. With nothing selected, it buffers only C.
            if (IsAnyFileSelected())
            {
                l.AddRange(FilesSelected);
                FilesSelected.Clear();
            }
            else
            {
                l.Add(path);
            }

            FilesPasteBuffer = l.ToArray();
            IsCutFiles = isCutAction;
        }

        /// <summary>
        /// Overload with no arguments that opens the create-folder popup for the view's current
        /// folder, using a translated default name. It returns without a popup when there is no
        /// current folder path.
        /// </summary>
        public IEnumerator CreateNewFolder()
        {
            var currentPath = RenvetecMusicViewComponent.Instance.CurrentFolderPath;
            if (string.IsNullOrEmpty(currentPath))
            {
                yield break;
            }
            // Started but not yielded, so this coroutine ends at once while the popup coroutine
            // keeps running.
            StartCoroutine(RenvetecMusicController.Instance.ShowCreateFolderPopup(currentPath,
                LocalizationComponent.TranslateText("FileOperation.NewFolderDefaultName")));
        }
    }
}
