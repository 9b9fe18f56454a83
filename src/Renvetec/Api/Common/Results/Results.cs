// Contract types shared with the player and the cloud: the cloud's answers and the build versions it lists.
using System;

namespace Renvetec.Api.Common.Results
{
    public class ErrorCodeResult
    {
        public ErrorCode ErrorCode { get; set; }
    }

    public class IsAliveResult : ErrorCodeResult
    {
    }

    public class RegisterResult : ErrorCodeResult
    {
    }

    public class AuthResult : ErrorCodeResult
    {
    }

    public class SetVersionChannelResult : ErrorCodeResult
    {
    }

    public class VersionChannelResult : ErrorCodeResult
    {
    }

    public class DeviceLicenceResult : ErrorCodeResult
    {
    }

    public class CheckThirdPartyResult : ErrorCodeResult
    {
        public string Name { get; set; }
        public bool IsAllowed { get; set; }
        public Guid ThirdPartyApiKey { get; set; }
    }

    /// <summary>
    /// One build; Version is in System.Version form ("1.0.18").
    /// </summary>
    public class VersionInfo
    {
        public string Version { get; set; }
        public VersionChannel Channel { get; set; }
    }

    public class AvailableVersionResult
    {
        public VersionInfo[] Versions { get; set; }
    }

    /// <summary>
    /// Sorted by its text, which is its name.
    /// </summary>
    public class FolderInfo
    {
        public string Name { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
