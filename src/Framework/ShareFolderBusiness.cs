/*
 * Shares a monitored folder on the network when it has no UNC path yet, and reports the resulting
 * UNC path. DoWorkShareFolder runs the lookup and sharing on a ThreadedMethod, yielding one frame
 * at a time until the thread ends, then passes the UNC or null to its callback. GetUnc and
 * IsSharable query a ShareCollection for the folder path. ShareFolder starts an external console
 * tool with elevation, retrying once under a generated name, and the path is looked up again after
 * a one-second pause.
 */
using Assets.Scripts.Helpers;
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using Renvetec.Api.Common;

namespace Assets.Scripts.Framework
{
    /// <summary>
    /// Méthodes renvoyées par le share api. 
    /// </summary>
    public class ShareFolderBusiness
    {
        /// <summary>
        /// Within this class only Success and UnknownFailure are ever produced.
        /// </summary>
        public enum MethodStatus : uint
        {
            Success = 0x0,
            AccessDenied = 0x2,
            UnknownFailure = 0x8,
            InvalidName = 0x09,
            InvalidLevel = 0xA,
            InvalidParameter = 0x15,
            DuplicateShare = 0x16,
            RedirectedPath = 0x17,
            UnknownDevice = 0x18,
            NetNameNotFound = 0x19
        }

        private readonly Folder _folder;

        public ShareFolderBusiness(Folder folder)
        {
            _folder = folder;
        }

        //Partage le dossier monitoré sur le réseau si nécessaire.
        public IEnumerator DoWorkShareFolder(Action<string> onResult)
        {
            // Written by the worker thread and read only after the wait loop ends, so onResult
            // sees its final value.
            string unc = null;
            
            ThreadedMethod shareThread = new ThreadedMethod(() =>
            {
                unc = GetUnc(_folder.Path);
                // A path that already resolves to a UNC needs no sharing.
                if (!string.IsNullOrEmpty(unc))
                    return;

                bool sharable = IsSharable();
                if (sharable)
                {
                    ShareFolder();
                    // Process.Start does not wait for the tool to exit, so the pause gives the new
                    // share time to appear before the second lookup.
                    System.Threading.Thread.Sleep(1000);
                    unc = GetUnc(_folder.Path);
                }
            });

            while (shareThread.WaitThreadOver().MoveNext()) yield return null;

            // Receives null when the folder is not sharable or the share still cannot be resolved.
            onResult(unc);
        }

        public static string GetUnc(string path)
        {
            string result = null;
            // A path already in UNC form, such as \\server\music, is returned unchanged.
            if (path.StartsWith(@"\\"))
            {
                result = path;
            }
            else
            {
                ShareCollection collection = new ShareCollection();
                Share share = collection.PathToShare(path);
                if (share != null)
                {
                    // An existing share of a non-disk type yields null; a path with no share at
                    // all still goes through PathToUnc.
                    if(share.ShareType == ShareType.Disk)
                        result = collection.PathToUnc(path);
                }
                else
                {
                    result = collection.PathToUnc(path);
                }
            }
            return result;
        }

        private bool IsSharable()
        {
            ShareCollection collection = new ShareCollection();
            Share share = collection.PathToShare(_folder.Path);

            if (share != null && share.ShareType == ShareType.Disk)
            {
                string unc = collection.PathToUnc(_folder.Path);
                return (!string.IsNullOrEmpty(unc));
            }

            // A path with no share counts as sharable; a disk share counts only if it maps to a
            // non-empty UNC.
            return true;
        }
       
        private bool ShareFolder()
        {
            string name = Path.GetFileNameWithoutExtension(_folder.Path);
            MethodStatus status = ShareWithConsole(name);

            // Failure here only means the process could not be started.
            if (status != MethodStatus.Success)
            {
                // The retry name adds a prefix and 5 chars of a Guid so it won't clash, e.g.
                // "Renvetec_Music_3f2a1".
                name = "Renvetec_" + Path.GetFileNameWithoutExtension(_folder.Path) + "_" + Guid.NewGuid().ToString().Substring(0, 5);

                status = ShareWithConsole(name);
            }

            return status == MethodStatus.Success;
        }

        private MethodStatus ShareWithConsole(string name)
        {
            try
            {
                string path = GetType().Assembly.Location;
                // Climbs three levels from the assembly file, e.g. C:\App\Data\Managed\X.dll
                // becomes C:\App, so the tool is looked for in C:\App\Externals.
                for (int i = 0; i < 3; i++)
                    path = Path.GetDirectoryName(path);
                path = Path.Combine(path, "Externals");
                ProcessStartInfo procinfo = new ProcessStartInfo()
                {
                    FileName = Path.Combine(path, "Renvetec.Console.exe"),
                    Arguments = string.Format("Win32Share {0} {1}", QuoteArgument(_folder.Path), QuoteArgument(name))
                };
                // Asks Windows to run the tool with elevated rights.
                procinfo.Verb = "runas";
                Process.Start(procinfo);

                return MethodStatus.Success;
            }
            catch (Exception)
            {
                return MethodStatus.UnknownFailure;
            }
        }

        /// <summary>
        /// Escapes embedded quotes as \" and doubles trailing backslashes so the closing quote
        /// stays literal, e.g. C:\Music\ becomes "C:\Music\\".
        /// </summary>
        private static string QuoteArgument(string value)
        {
            if (value == null)
                return "\"\"";
            string escaped = value.Replace("\"", "\\\"");
            int trailing = escaped.Length - escaped.TrimEnd('\\').Length;
            escaped += new string('\\', trailing);
            return "\"" + escaped + "\"";
        }
    }
}
