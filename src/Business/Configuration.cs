/*
 * Holds persisted app settings: playback mode flags, device id, last culture, update channel,
 * per-sequence done flags and network share credentials keyed by path. Both dictionaries may be
 * null after loading, so the methods that use them create them on demand. Of the methods here,
 * only UpdateSequenceState saves the configuration, through the shared business instance.
 * AddCredentials changes memory only, so its callers must save. Credential lookup tries the
 * share-level key before the host-level key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renvetec.Api.Common;

namespace Assets.Scripts.Business
{
    public class Configuration
    {
        public bool RandomMode { get; set; }

        public bool LoopMode { get; set; }

        public bool ChainedMode { get; set; }

        public Guid DeviceId { get; set; }

        public Dictionary<string, bool> DoneSequences { get; set; }

        public Dictionary<string, Credential> Credentials { get; set; }

        public string LastCultureUsed { get; set; }

        public string IgnoreVersion { get; set; }

        public VersionChannel VersionChannel { get; set; }

        /// <summary>
        /// Where the player search (ZMC and SSDP) is sent: the broadcast address unless set.
        /// </summary>
        public string DiscoveryAddress { get; set; } = "255.255.255.255";

        /// <summary>
        /// The code that the parental control prompt accepts besides the player's own code.
        /// </summary>
        public string MasterCode { get; set; } = "4017";

        /// <summary>
        /// Returns false for keys never recorded. It creates the dictionary when it is null, so
        /// even a read can change state. A null key makes TryGetValue throw ArgumentNullException.
        /// </summary>
        public bool IsSequenceDone(string key)
        {
            if (DoneSequences == null)
            {
                DoneSequences = new Dictionary<string, bool>();
            }

            bool result;
            if (DoneSequences.TryGetValue(key, out result))
            {
                return result;
            }

            return false;
        }

        /// <summary>
        /// Inserts or overwrites the flag, then saves the whole configuration, so each call writes
        /// to storage.
        /// </summary>
        public void UpdateSequenceState(string key, bool value)
        {
            if (DoneSequences == null)
            {
                DoneSequences = new Dictionary<string, bool>();
            }

            if (DoneSequences.ContainsKey(key))
            {
                DoneSequences[key] = value;
            }
            else
            {
                DoneSequences.Add(key, value);
            }

            RenvetecBusiness.Instance.SaveConfiguration();
        }

        /// <summary>
        /// Keys have the form "//host/share/" or "//host/". For example, hostname "nas" with
        /// sharedFolder "music" first tries "//nas/music/" and then falls back to "//nas/". Keys
        /// must match exactly and case-sensitively. With no credentials or an empty host, the
        /// result is null.
        /// </summary>
        public Credential GetCredential(string hostname, string sharedFolder = null)
        {
            if (Credentials == null)
            {
                return null;
            }

            if (String.IsNullOrEmpty(hostname))
            {
                return null;
            }

            string rebuildedPath;
            if (sharedFolder != null)
            {
                rebuildedPath = "//" + hostname + "/" + sharedFolder + "/";
                var tmp = Credentials.Where(credential => credential.Key.Equals(rebuildedPath));
                if (tmp != null && tmp.Any())
                {
                    return tmp.First().Value;
                }
            }

            rebuildedPath = "//" + hostname + "/";
            var tmpcredential = Credentials.Where(credential => credential.Key.Equals(rebuildedPath));
            if (tmpcredential != null && tmpcredential.Any())
            {
                return tmpcredential.First().Value;
            }

            return null;
        }

        public void AddCredentials(string name, Credential credential)
        {
            if (Credentials == null)
            {
                Credentials = new Dictionary<string, Credential>();
            }

            // An existing entry is kept when the new credential has an empty User. Otherwise it is
            // replaced, but the stored IsHostNameManual is copied over, so updates keep the
            // manual-hostname flag.
            if (Credentials.ContainsKey(name))
            {
                if (String.IsNullOrEmpty(credential.User))
                {
                    return;
                }

                credential.IsHostNameManual = Credentials[name].IsHostNameManual;
                Credentials[name] = credential;
            }
            else
            {
                Credentials.Add(name, credential);
            }
        }
    }
}
