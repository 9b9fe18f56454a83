/*
 * Android path helper that turns a browse path into a filesystem path the player can open.
 * GetContextualPath takes one of three routes. Paths under /sdcard are checked directly. Local
 * paths are remapped onto whichever storage volume holds the same relative resource. Remote paths
 * go through GetMountPath, which looks up stored credentials and asks AndroidBridge to mount the
 * share. Results come back only through onCompleted, where null means the path could not be
 * resolved.
 */
using Assets.Scripts.Business;
using Assets.Scripts.Framework;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using UnityEngine;

namespace Assets.Scripts.Helpers.PathHelpers
{
    public class PlayerPathHelper : AbstractPathHelper
    {

        /// <summary>
        /// Steps the bridge's enumerator by hand and yields null once per step, so values the inner
        /// enumerator yields are discarded. mountResult is handed straight to the bridge.
        /// </summary>
        public override IEnumerator Mount(string path, string host, string username, string userPassword, Action<MountResult> mountResult)
        {
            var androidBridge = new AndroidBridge();
            var mounting = androidBridge.Mount(path, host, username, userPassword, mountResult);
            while (mounting.MoveNext())
                yield return null;
        }


        /// <summary>
        /// Stored credentials for the host and share come first; otherwise a new Credential with
        /// user "guest" and no password set is returned, so the result is never null.
        /// </summary>
        public override Credential GetCredentialFromPath(string host, string shareFolderName)
        {
            var credential = RenvetecBusiness.Instance.Configuration.GetCredential(host, shareFolderName);

            if (credential != null)
                return credential;

            return new Credential { User = "guest" };

        }

        /// <summary>
        /// Get the path to Contextual menu path
        /// Can run a mount operation if the current path depends on external disk/smb server
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public override IEnumerator GetContextualPath(string path, Action<string> onCompleted)
        {
            // /sdcard is accepted as a potential root for files
            if (path.StartsWith("/sdcard"))
            {
                if (onCompleted != null)
                {
                    if (File.Exists(path) || Directory.Exists(path))
                        onCompleted(path);
                    else
                        onCompleted(null);
                }
                yield break;
            }
            // IsAndroidLocalPath is three-state: null means unrecognised, true means local, and
            // false means remote.
            var isLocalPath = PathHelper.IsAndroidLocalPath(path);

            if (!isLocalPath.HasValue)
            {
                // incorrect path
                if (onCompleted != null)
                    onCompleted(null);
                yield break;
            }

            if(isLocalPath.Value)
            {
                // valid local path
                var localPath = GetValidLocalPath(path);
                if (onCompleted != null)
                    onCompleted(localPath);
                yield break;
            }
            else
            {
                // mount path
                string mountedPath = null;
                // The enumerator runner must finish GetMountPath before execution continues here,
                // otherwise mountedPath is still null when reported.
                yield return GetMountPath(path, k => mountedPath = k);
                if (onCompleted != null)
                    onCompleted(mountedPath);
            }
        }

        /// <summary>
        /// Check if the resource file/folder exists on a local device
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public string GetValidLocalPath(string path)
        {
            // Drops the first two segments and retries the rest on each local disk. For example,
            // "/storage/ABCD/Music/a.mp3" gives "Music/a.mp3", which is tried as
            // "<disk>/Music/a.mp3" in GetLocalDisks order, and the first existing match wins.
            var tokens = path.Split(new string[] { "/", "\\" }, StringSplitOptions.RemoveEmptyEntries);
            if (tokens == null || tokens.Count() < 2)
            {
                return null;
            }

            var resource = String.Join("/", tokens.Skip(2).ToArray());

            var localDisks = GetLocalDisks();
            foreach (var disk in localDisks)
            {
                var result = String.Join("/", new string[] { disk, resource });
                if (File.Exists(result) || Directory.Exists(result))
                    return result;
            }
            return null;
        }


        /// <summary>
        /// Retreive correct system path depending from the given path
        /// May return different path depending of the type if the given server (SMB, NFS ...)
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public IEnumerator GetMountPath(string path,Action<string> onCompleted)
        {
            // The first segment is the host and the second is the share, e.g. "//nas/media/x.mp3"
            // gives "nas" and "media". Fewer than two segments reports null.
            var tokens = path.Split(new string[] {"/","\\" },StringSplitOptions.RemoveEmptyEntries);
            if (tokens == null || tokens.Count() < 2)
            {
                if(onCompleted != null)
                    onCompleted(null);
                yield break;
            }
            
            var credential = this.GetCredentialFromPath(tokens[0], tokens[1]);

            MountResult result = null;
            yield return this.Mount(path, tokens[0], credential.User, CryptoHelper.Decrypt(credential.CryptedPassword, "CREDENTIAL_DECRYPTION_KEY_PLACEHOLDER"), k => result = k);
            // Any code other than Mounted, or no callback from Mount, reports null rather than a
            // partial path.
            if (result == null || result.MountErrorCode != MountErrorCode.Mounted)
            {
                if (onCompleted != null)
                    onCompleted(null);
                yield break;
            }

            if (onCompleted != null)
                onCompleted(result.MountedPath);
            yield break;
        }

        
        /// <summary>
        /// Find local disk other than sdcard
        /// </summary>
        /// <returns>List of local disks path</returns>
        public List<string> GetLocalDisks()
        {
            var local_disks = new List<string>();

            // Every subdirectory of /storage/ counts except the entries in pathToRemove, which are
            // matched after lowercasing, and anything starting with /storage/sdcard.
            string[] storagePath = System.IO.Directory.GetDirectories("/storage/");
            HashSet<string> pathToRemove = new HashSet<string>()
            {
                "/storage/ls",
                "/storage/emulated",
                "/storage/self"
            };
            foreach (string path in storagePath)
            {
                if (!pathToRemove.Contains(path.ToLowerInvariant()) && !path.StartsWith("/storage/sdcard"))
                {
                    local_disks.Add(path);
                }
            }
            return local_disks;
        }



    }
}
