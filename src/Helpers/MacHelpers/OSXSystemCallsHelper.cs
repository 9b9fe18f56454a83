/*
 * Runs macOS command-line tools (mount, umount, smbutil, df, ifconfig, arp, defaults) through sh
 * and parses their text output to list, mount and unmount SMB shares. Every command goes through
 * RunCommandLine, which returns the stdout lines, or null when the process fails or writes
 * anything to stderr. Path segments, user and password are percent-encoded with PathToHexa before
 * being placed in a //user:password@server/share form. MountSystemCall derives a per-share folder
 * under MountTarget and uses df to see whether a share is already mounted there. It mounts only if
 * none is.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Assets.Scripts.Framework;
using UnityEngine;

namespace Assets.Scripts.Helpers.MacHelpers
{
	public static class OSXSystemCallsHelper
	{
		/// <summary>
		/// Type-column text in smbutil view output that marks a disk share.
		/// </summary>
		private const string SmbTypeDisk = "Disk";

		/// <summary>
		/// ASCII punctuation that PathToHexa leaves as is; '%' is included so the escapes it
		/// inserts are not encoded again.
		/// </summary>
		private const string UrlSafeChars = "-._~%";

		/// <summary>
		/// Reading this property creates the Renvetec/Volumes folder under local application data
		/// if it is missing.
		/// </summary>
		public static string MountTarget
		{
			get
			{
				var path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
				var renvetecPath = Path.Combine(path, "Renvetec");
				var volumesPath = Path.Combine(renvetecPath, "Volumes");
				if (!Directory.Exists(volumesPath))
				{
					Directory.CreateDirectory(volumesPath);
				}
				return volumesPath;
			}
		}

		public static string MountSystemCall(string path, string user, string password)
		{
			var localPath = path;

			// Splits on both slash kinds and drops empty parts; the path needs at least one
			// segment, since pathSplitted[0] is read next.
			var pathSplitted = localPath.Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries);

            // The folder name comes from the first segment, the last segment, user and password,
            // so the same share with the same credentials reuses one folder; only the first 8 hex
            // characters of the SHA-1 are kept.
            string mountdirectoryName = "renvetec_" + Sha1Helper.ComputeSHA1FromUTF8(pathSplitted[0] + pathSplitted.LastOrDefault() + user + password).Substring(0, 8);
            string localMountPath = String.Format("{0}/{1}", MountTarget, mountdirectoryName);

			if (!Directory.Exists(localMountPath))
			{
				Directory.CreateDirectory(localMountPath);				
			}
            // df names the device holding the folder. A /dev entry means the folder is still on
            // the local disk and nothing is mounted there. Any other value means a share is
            // already mounted, and its path is returned. A null result means df failed.
            var result = GetOriginalPathFromMountedPath(localMountPath)?.FirstOrDefault();

            if (result == null || result.StartsWith("/dev"))
            {
	            for (var i = 0; i < pathSplitted.Length; ++i)
					pathSplitted[i] = PathToHexa(pathSplitted[i]);
				user = PathToHexa(user);
				password = PathToHexa(password);

	            // Credentials are used only when both are non-empty; PathToHexa turns empty
	            // strings into null, which also fails this check.
	            if(!string.IsNullOrEmpty(user) && !string.IsNullOrEmpty(password))
		            localPath = string.Format("//{0}:{1}@{2}/{3}", user, password, pathSplitted[0], string.Join("/", pathSplitted.Skip(1).ToArray()));
	            else
		            localPath = "//" + string.Join("/", pathSplitted);

                // The mount point is single-quoted for the shell, while the URL relies on the
                // percent-encoding done above.
                string commandline = string.Format("mount -t smbfs {0} {1}", localPath.Replace(" ", "%20"), ShellQuote(localMountPath));

                var commandResult = RunCommandLine(commandline);

                // If the mount fails, the folder just created is removed and null is returned.
                if (commandResult == null)
                {
                    Directory.Delete(localMountPath);
					localMountPath = null;
                }
            }
		    else
		    {
		    	return localMountPath;
		    }

			return localMountPath;
		}

	    public static int HexadecimalToDecimal(string hex)
	    {
	        // Parses the whole string as one number, so a multi-byte value like "C3A9" gives
	        // 50089.
	        return int.Parse(hex, NumberStyles.HexNumber);
	    }
	    public static string bytesToHex(string text)
	    {
	        Encoding enc = Encoding.UTF8;
	        byte[] bytes = enc.GetBytes(text);
	        char[] hexDigits = "0123456789ABCDEF".ToCharArray();
	        // Two uppercase hex digits per UTF-8 byte, high nibble first: "é" gives "C3A9".
	        char[] chars = new char[bytes.Length * 2];
	        for (int j = 0; j < bytes.Length; j++)
	        {
	            int v = bytes[j] & 0xFF;
	            chars[j * 2] = hexDigits[v >> 4];
	            chars[j * 2 + 1] = hexDigits[v & 0x0F];
	        }
	        return new string(chars);
	    }

        /// <summary>
        /// Splits the hex into "%XX" for the first byte and "%XX" for each further byte. For "é"
        /// this gives "%C3%A9", for "€" "%E2%82%AC".
        /// </summary>
        public static string CharToHex(string c)
	    {
	        string s = bytesToHex(c);
	        string escapteChar = "%" + s.Substring(0, 2);

	        if (s.Length > 2)
	        {
	            string o = Regex.Replace(s.Substring(2), "..", "%$0");
	            escapteChar += o;
	        }
	        return escapteChar;
	    }

	    public static string PathToHexa(string path)
	    {
	        // Returns null, not an empty string, for null or empty input.
	        if (string.IsNullOrEmpty(path))
	            return null;
	        string outp = path;
	        foreach (var c in path)
	        {
	            string o = string.Empty;
	            // A character is escaped if its UTF-8 value read as one hex number is 128 or more,
	            // which is true of every non-ASCII character, or if it is ASCII punctuation
	            // outside UrlSafeChars. Example: "My Music" becomes "My%20Music".
	            if(HexadecimalToDecimal(bytesToHex(c.ToString())) >= 128 || IsUnsafeUrlChar(c))
	            {
	                o = CharToHex(c.ToString());
	                // Replace changes every occurrence at once, so later repeats of the same
	                // character find nothing left; the escapes use only '%', digits and letters,
	                // which are never escaped again.
	                outp = outp.Replace(c.ToString(), o);
	            }
	        }
	        return outp;
	    }

	    private static bool IsUnsafeUrlChar(char c)
	    {
	        return c < 128 && !char.IsLetterOrDigit(c) && UrlSafeChars.IndexOf(c) < 0;
	    }

	    private static string ShellQuote(string value)
	    {
	        // Wraps the value in single quotes, writing each embedded quote as '\''. It then
	        // backslash-escapes \, ", $ and `, because RunCommandLine puts the whole command
	        // inside double quotes for sh -c.
	        var quoted = "'" + (value ?? string.Empty).Replace("'", "'\\''") + "'";
	        return Regex.Replace(quoted, "([\\\\\"$`])", "\\$1");
	    }


        public static bool UmountSystemCall(string path)
		{
			string commandline = string.Format("umount {0}", ShellQuote(path));

			var commandResult = RunCommandLine(commandline);

			// True when umount wrote nothing to stderr.
			return commandResult != null;
		}

		public static List<string> SmbutilViewCall(string devicePath, string user, string password)
		{
			// Backslash UNC paths are converted to slashes and a bare host gets a leading //;
			// Replace changes every double backslash, not only the leading one.
			if (devicePath.StartsWith("\\\\"))
			{
				devicePath = devicePath.Replace("\\\\", "//");
			}
			else if (!devicePath.StartsWith("//"))
			{
				devicePath = String.Format("//{0}", devicePath);
			}
			var devicePathSplitted = devicePath.Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries);
			for (var i = 0; i < devicePathSplitted.Length; ++i)
				devicePathSplitted[i] = PathToHexa(devicePathSplitted[i]);
			user = PathToHexa(user);
			password = PathToHexa(password);

			if (!string.IsNullOrEmpty(user) && !string.IsNullOrEmpty(password))
				devicePath = string.Format("//{0}:{1}@{2}/{3}", user, password, devicePathSplitted[0], string.Join("/", devicePathSplitted.Skip(1).ToArray())).Replace(" ", "%20");
			else
				devicePath = "//" + string.Join("/", devicePathSplitted);

			// The command passes through double quotes for sh -c, so \$d reaches sed as $d, which
			// deletes the last line of the listing.
			string commandline = String.Format("smbutil view {0} | sed \\$d", devicePath);

			var result = RunCommandLine(commandline);
			var resultList = new List<string>();

			if (result == null)
			{
				return null;
			}

			// On each line containing "Disk", keeps the text before the last "Disk", trimmed at
			// the end; a line with "Disk" at index 0 has no name and is skipped.
			foreach (var item in result)
			{
				if (item.Contains(SmbTypeDisk))
				{
					var index = item.LastIndexOf(SmbTypeDisk);
					if (index > 0)
					{
						resultList.Add(item.Substring(0, index).TrimEnd());
					}
				}
			}
			return resultList;
		}

		public static List<string> GetOriginalPathFromMountedPath(string path)
		{
			string finalPath = ShellQuote(path);
			// -P prints one line per filesystem; the first space-separated field of the last line
			// is the device or share the path lives on.
			string commandline = String.Format("df -P {0} | Tail -1 | cut -d' ' -f 1", finalPath);
			
			return RunCommandLine(commandline);
		}

		public static List<string> GetIpListOnNetwork()
		{
			List<string> result = null;

			result = RunCommandLine("ifconfig | grep broadcast");

			// arp is queried only if some interface reports a broadcast address; otherwise the
			// empty or null ifconfig result is returned.
			if (result != null && result.Count > 0)
			{
				result = RunCommandLine("arp -na | cut -d' ' -f 2");
			}
		    
			return result;
		}

		public static List<string> GetHostNameFromIp(string ipAdress)
		{
			// Takes the second space-separated field of each of the last two lines of smbutil
			// status output.
			string commandline = String.Format("smbutil status {0} | tail -2 | cut -d' ' -f 2", ShellQuote(ipAdress));

			return RunCommandLine(commandline);
		}

        public static List<string> GetNetbiosNameSystemCall()
        {
            var commandline = "defaults read /Library/Preferences/SystemConfiguration/com.apple.smb.server NetBIOSName";

            return RunCommandLine(commandline);
        }

		private static List<string> RunCommandLine(string commandline)
		{
            var result = new List<string>();
            var errResult = new List<string>();
			try
			{
                // The command is wrapped in double quotes as the -c argument, which is why
                // ShellQuote escapes characters that are special inside double quotes.
                var startInfo = new ProcessStartInfo("sh", "-c \"" + commandline + "\"")
			    {
                    UseShellExecute = false,
                    RedirectStandardError = true,
                    RedirectStandardOutput = true
                };
				var process = Process.Start(startInfo);

                // Stdout is read to the end before stderr, and WaitForExit runs only after both
                // streams are drained.
                using (var stream = process.StandardOutput)
                {
                    while (!stream.EndOfStream)
                    {
                        result.Add(stream.ReadLine());
                    }
                }

			    using (var errStream = process.StandardError)
			    {
			        while (!errStream.EndOfStream)
			        {
			            errResult.Add(errStream.ReadLine());
			        }
			    }

			    if (errResult.Count > 0)
			    {
			        throw new Exception(String.Format("Failed to execute command : {0}", Regex.Replace(commandline, "//[^/@ ]+@", "//***@")));
			    }

				process.WaitForExit();
			}
			catch (Exception ex)
			{
				Debug.LogError(ex);
                foreach (var item in errResult)
                {
                    Debug.LogError(item);
                }

				// Callers can tell a failed command (null) from one that printed nothing (empty
				// list).
				return null;
			}

			return result;
		}
	}
}
