/*
 * Each action starts the matching RenvetecHttpClient request coroutine on this component, yields
 * until that coroutine ends, and passes the typed result to the caller's optional callback. The
 * request functions receive a wrapping delegate rather than the caller's callback, so a null
 * callback just means the result is dropped. Update, CancelTask and PrepareFilesListToPaste return
 * without doing any work here.
 */
using System;
using System.Collections;
using Assets.Scripts.Business;
using Assets.Scripts.Business.Results;

namespace Assets.Scripts.Helpers.FileProcessHelpers
{
    /// <summary>
    /// Performs file actions on the server through RenvetecHttpClient. Each action is a coroutine
    /// that waits for the request's own coroutine to finish, so callers can yield on it and know
    /// the result has arrived.
    /// </summary>
    public class RemoteFileProcessHelper : AbstractFileProcessHelper
    {
        public RemoteFileProcessHelper()
        {
        }


        public override void Update()
        {
        }

        public override void CancelTask(Guid taskId)
        {
        }

        public override IEnumerator PrepareFilesListToPaste(FileOperation fileOperation)
        {
            // Ends the coroutine at once, so a caller yielding on it resumes on the next step with
            // nothing prepared.
            yield break;
        }

        public override IEnumerator CreateNewFolder(string newFolderPath, Action<CreateFolderResult> onCompleted)
        {
            // Yielding on the started coroutine suspends this one until the request coroutine has
            // finished, so a caller that yields on CreateNewFolder resumes only after that point.
            yield return this.StartCoroutine(RenvetecHttpClient.CreateFolder(newFolderPath,
                delegate(CreateFolderResult result)
                {
                    // onCompleted may be null; the result is then discarded without error.
                    if (onCompleted != null)
                    {
                        onCompleted(result);
                    }
                }));
        }

        public override IEnumerator RenameFile(string oldPath, string newFileName, Action<RenameFileResult> onCompleted)
        {
            yield return this.StartCoroutine(RenvetecHttpClient.RenameFile(oldPath, newFileName,
                delegate(RenameFileResult result)
                {
                    if (onCompleted != null)
                    {
                        onCompleted(result);
                    }
                }));
        }

        public override IEnumerator DeleteFiles(string[] files, Action<DeleteFilesResult> onCompleted)
        {
            yield return this.StartCoroutine(RenvetecHttpClient.DeleteFiles(files,
                delegate(DeleteFilesResult result)
                {
                    if (onCompleted != null)
                    {
                        onCompleted(result);
                    }
                }));
        }

        public override IEnumerator PasteFiles(string[] files, string destinationPath, bool isCutOperation,
            bool replaceFile, Action<PasteFilesResult> onCompleted)
        {
            // isCutOperation and replaceFile are passed through unchanged; the request function
            // decides what they mean for the paste.
            yield return this.StartCoroutine(RenvetecHttpClient.PasteFiles(files, destinationPath, isCutOperation,
                replaceFile,
                delegate(PasteFilesResult result)
                {
                    if (onCompleted != null)
                    {
                        onCompleted(result);
                    }
                }));
        }
    }
}
