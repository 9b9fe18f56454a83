/*
 * Holds the outcome of a mount and the base contract for platform path helpers. Mount and
 * GetContextualPath are enumerators that report through a callback instead of a return value, so
 * callers must run them to the end before reading the result. A mount's cleanup callback travels
 * with MountResult through CopyFrom, so it runs from whichever result is disposed.
 */
using System;
using System.Collections;
using System.IO;
using Assets.Scripts.API;
using Assets.Scripts.Business;
using Assets.Scripts.Controllers;
using Assets.Scripts.Framework;
using Assets.Scripts.Helpers.PathHelpers;
using UnityEngine;

namespace Assets.Scripts.Helpers.PathHelpers
{
    [Serializable]
    public class MountResult : IDisposable
    {
        public MountErrorCode MountErrorCode { get; set; }
        public string MountedPath { get; set; }
        public Credential Credentials { get; set; }
        public Action OnDispose;

        public void Dispose()
        {
            if (OnDispose != null)
                OnDispose();
        }

        /// <summary>
        /// Takes over the source's cleanup callback and clears it on the source, so disposing the
        /// source no longer triggers it. Credentials is not copied, and a null source only sets
        /// Failed, leaving the other fields as they were.
        /// </summary>
        public void CopyFrom(MountResult mounthResult)
        {
            if (mounthResult == null)
            {
                MountErrorCode = MountErrorCode.Failed;
                return;
            }

            MountErrorCode = mounthResult.MountErrorCode;
            MountedPath = mounthResult.MountedPath;
            OnDispose = mounthResult.OnDispose;
            mounthResult.OnDispose = null;
        }
    }

    public abstract class AbstractPathHelper
    {
        public static AbstractPathHelper Create()
        {
            return null;
        }

        public abstract IEnumerator Mount(string path, string host, string username, string userPassword, Action<MountResult> mountResult);
        public abstract Credential GetCredentialFromPath(string host,string shareFolderName);

        public abstract IEnumerator GetContextualPath(string path,Action<string> onCompleted);

        /// <summary>
        /// Any exception while parsing yields false. Names starting with "." or "$" are rejected
        /// before the extension is lowercased and checked, e.g. ".song.mp3".
        /// </summary>
        public bool IsValidMusic(string filePath)
        {
            var filename = string.Empty;
            try
            {
                filename = PathHelper.GetFileName(filePath);
                if (String.IsNullOrEmpty(filename)) return false;

                if(filename.StartsWith(".") || filename.StartsWith("$"))
                    return false;

                if (PathHelper.IsDirectoryHidden(Path.GetDirectoryName(filePath)))
                    return false;

                var extension = Path.GetExtension(filename).ToLowerInvariant();
                if(!ScanConst.IsMusicFile(extension)) return false;

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
