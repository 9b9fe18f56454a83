// Contract types shared with the cloud: the requests RenvetecCloudClient sends (the type name minus "Request" is the URL).
using System;

namespace Renvetec.Api.Common.Requests
{
    /// <summary>
    /// IsAliveRequest carries nothing but the ApiKey.
    /// </summary>
    public class IsAliveRequest
    {
        public Guid ApiKey { get; set; }
    }

    public class RegisterRequest
    {
        public Guid ApiKey { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }

    public class ResetPasswordRequest
    {
        public Guid ApiKey { get; set; }
        public string Email { get; set; }
    }

    public class AuthRequest
    {
        public Guid ApiKey { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string Version { get; set; }
    }

    /// <summary>
    /// ActivateToken, SetVersionChannel, VersionChannel, DownloadTranslate and DeviceLicence
    /// requests carry an AuthKey besides the API key; the other requests here carry no AuthKey.
    /// </summary>
    public class ActivateTokenRequest
    {
        public Guid ApiKey { get; set; }
        public Guid AuthKey { get; set; }
        public string Token { get; set; }
        public string DeviceId { get; set; }
    }

    public class AvailableVersionRequest
    {
        public Guid ApiKey { get; set; }
        public string Application { get; set; }
        public string Platform { get; set; }
    }

    /// <summary>
    /// Channel is a VersionChannel, so None (-1) can be sent as well as the real channels;
    /// VersionChannelRequest below has the same keys and Application but no Channel.
    /// </summary>
    public class SetVersionChannelRequest
    {
        public Guid ApiKey { get; set; }
        public Guid AuthKey { get; set; }
        public string Application { get; set; }
        public VersionChannel Channel { get; set; }
    }

    public class VersionChannelRequest
    {
        public Guid ApiKey { get; set; }
        public Guid AuthKey { get; set; }
        public string Application { get; set; }
    }

    /// <summary>
    /// "Apikey" (lower-case k) is the name the client sends.
    /// </summary>
    public class DownloadTranslateRequest
    {
        /// <summary>
        /// A serializer that matches property names with their case sees this as a different field
        /// from the ApiKey of every other request.
        /// </summary>
        public Guid Apikey { get; set; }
        public Guid AuthKey { get; set; }
        public string Language { get; set; }
    }

    public class DeviceLicenceRequest
    {
        public Guid ApiKey { get; set; }
        public Guid AuthKey { get; set; }
        public string DeviceKey { get; set; }
        public string Token { get; set; }
        public string ProductCode { get; set; }
    }

    /// <summary>
    /// Two keys travel together: the caller's ApiKey and the ThirdPartyApiKey being checked, which
    /// CheckThirdPartyResult sends back next to IsAllowed and Name.
    /// </summary>
    public class CheckThirdPartyRequest
    {
        public Guid ApiKey { get; set; }
        public Guid ThirdPartyApiKey { get; set; }
    }
}
