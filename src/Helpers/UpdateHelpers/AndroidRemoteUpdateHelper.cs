/*
 * Android version of the update helper: reports the platform name and the store page, and stores
 * the chosen version channel in the saved configuration. In this class the package name is null,
 * and Install and the server channel refresh do nothing. Updates from this class therefore go
 * through the store link.
 */
using System.Collections;

namespace Assets.Scripts.Helpers.UpdateHelpers
{
    internal class AndroidRemoteUpdateHelper : AbstractRemoteUpdateHelper
    {
        public AndroidRemoteUpdateHelper()
        {

        }
        protected override string UrlStore
        {
            get
            {
                return "https://play.google.com/store/apps/details?id=com.example.musiccontrol";
            }
        }
        protected override string GetPackageName(Renvetec.Api.Common.Results.VersionInfo version)
        {
            return null;
        }

        protected override void Install(string installerPackage)
        {
        }


        public override string Platform
        {
            get
            {
                return "Android";
            }
        }

        protected override IEnumerator UpdateVersionChannelFromServer()
        {
            yield break;
        }

        /// <summary>
        /// Keeps the picked channel in the configuration, which the update check and the channel
        /// popup read.
        /// </summary>
        public override void SetVersionChannel(string versionChannel)
        {
            // Enum.Parse matches names case-sensitively and throws for a name not in
            // VersionChannel, before anything is saved.
            Business.RenvetecBusiness.Instance.Configuration.VersionChannel = (Renvetec.Api.Common.VersionChannel)System.Enum.Parse(typeof(Renvetec.Api.Common.VersionChannel), versionChannel);
            Business.RenvetecBusiness.Instance.SaveConfiguration();
        }
    }
}
