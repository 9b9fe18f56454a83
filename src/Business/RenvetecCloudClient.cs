/*
 * Wraps each cloud API call as a static coroutine. Each call first checks the shared
 * IsInternetActive flag, builds a request object carrying the API key and call arguments, and
 * passes it to Get together with the cloud endpoint. When the flag is false, the callback is
 * invoked with null at once and an empty enumerator is returned, so every caller must handle a
 * null result. The endpoint is rebuilt from RenvetecBusiness.CloudServerUrl on each call, which
 * can block while the six-hourly version refresh runs.
 */
using System;
using System.Collections;
using Assets.Scripts.Framework;
using Renvetec.Api.Common;
using Renvetec.Api.Common.Requests;
using Renvetec.Api.Common.Results;

namespace Assets.Scripts.Business
{
    /// <summary>
    /// The private constructor means only the static members are usable.
    /// </summary>
    class RenvetecCloudClient: AbstractRenvetecClient
    {
        #region Singletone
        private RenvetecCloudClient()
        {
        }
        #endregion

        /// <summary>
        /// Formats ApiCloudFormat with the cloud host and CloudServerPort in that order. The format
        /// is rebuilt on every read, so it follows cloud version changes without a restart.
        /// </summary>
        private static string CloudApi
        {
            get { return string.Format(ApiCloudFormat, RenvetecBusiness.CloudServerUrl, RenvetecBusiness.CloudServerPort); }
        }

        /// <summary>
        /// Generic only so it can pass null as the typed result; the class constraint makes null
        /// valid for T. It returns false after calling onResult, and each caller then returns an
        /// empty enumerator.
        /// </summary>
        private static bool IsInternetActive<T>(Action<T> onResult) where T : class
        {
            if (RenvetecBusiness.Instance.IsInternetActive)
                return true;

            if (onResult != null)
                onResult(null);
            return false;
        }

        public static IEnumerator IsAlive(Action<IsAliveResult> onCompleted)
        {
            if (!IsInternetActive(onCompleted))
                return IEnumeratorHelper.Empty();

            var request = new IsAliveRequest
                {
                    ApiKey = ApiKey
                };
            return Get(CloudApi, request, onCompleted);
        }

        public static IEnumerator CreateAccount(string email, string password, string firstname, string lastname, Action<RegisterResult> onCompleted)
        {
            if (!IsInternetActive(onCompleted))
                return IEnumeratorHelper.Empty();

            var request = new RegisterRequest
                {
                    ApiKey = ApiKey,
                    Email = email,
                    Password = password,
                    FirstName = firstname,
                    LastName = lastname
                };
            return Get(CloudApi, request, onCompleted);
        }

        public static IEnumerator ResetPassword(string email, Action<ErrorCodeResult> onCompleted)
        {
            if (!IsInternetActive(onCompleted))
                return IEnumeratorHelper.Empty();

            var request = new ResetPasswordRequest
                {
                    ApiKey = ApiKey,
                    Email = email
                };
            return Get(CloudApi, request, onCompleted);
        }

        /// <summary>
        /// Passes a GetConfiguration with Timeout set to 120, making this the only call here that
        /// overrides the request configuration. It also sends the app version with the credentials.
        /// </summary>
        public static IEnumerator Auth(string email, string password, Action<AuthResult> onCompleted)
        {
            if (!IsInternetActive(onCompleted))
                return IEnumeratorHelper.Empty();

            var request = new AuthRequest
                {
                    ApiKey = ApiKey,
                    Email = email,
                    Password = password,
                    Version = DeviceVersion.Version
                };
            return Get(CloudApi, request, onCompleted, null,
                       new GetConfiguration
                           {
                               Timeout = 120
                           });
        }

        /// <summary>
        /// The session key, token and device id are forwarded unchecked; the result carries only an
        /// error code.
        /// </summary>
        public static IEnumerator ActivateToken(Guid authKey, string token, string deviceId, Action<ErrorCodeResult> onCompleted)
        {
            if (!IsInternetActive(onCompleted))
                return IEnumeratorHelper.Empty();

            var request = new ActivateTokenRequest
                {
                    ApiKey = ApiKey,
                    AuthKey = authKey,
                    Token = token,
                    DeviceId = deviceId
                };
            return Get(CloudApi, request, onCompleted);
        }

        public static IEnumerator GetAvailableVersions(string application, string platform, Action<AvailableVersionResult> onCompleted)
        {
            if (!IsInternetActive(onCompleted))
                return IEnumeratorHelper.Empty();

            var request = new AvailableVersionRequest
                {
                    ApiKey = ApiKey,
                    Application = application,
                    Platform = platform
                };
            return Get(CloudApi, request, onCompleted);
        }

        public static IEnumerator SetVersionChannel(Guid authKey, string application, VersionChannel channel, Action<SetVersionChannelResult> onCompleted)
        {
            if (!IsInternetActive(onCompleted))
                return IEnumeratorHelper.Empty();

            var request = new SetVersionChannelRequest
                              {
                                  ApiKey = ApiKey,
                                  AuthKey = authKey,
                                  Application = application,
                                  Channel = channel
                              };
            return Get(CloudApi, request, onCompleted);
        }

        public static IEnumerator VersionChannel(Guid authKey, string application, Action<VersionChannelResult> onCompleted)
        {
            if (!IsInternetActive(onCompleted))
                return IEnumeratorHelper.Empty();

            var request = new VersionChannelRequest
                {
                    ApiKey = ApiKey,
                    AuthKey = authKey,
                    Application = application
                };
            return Get(CloudApi, request, onCompleted);
        }

        /// <summary>
        /// Asks for translations in Configuration.LastCultureUsed, so each call reads Configuration
        /// and may load it from disk. The result arrives as a raw string.
        /// </summary>
        public static IEnumerator DownloadTranslate(Guid authKey, Action<string> onCompleted)
        {
            if (!IsInternetActive(onCompleted))
                return IEnumeratorHelper.Empty();

            var request = new DownloadTranslateRequest
                {
                    Apikey = ApiKey,
                    AuthKey = authKey,
                    Language = RenvetecBusiness.Instance.Configuration.LastCultureUsed
                };
            return Get(CloudApi, request, onCompleted);
        }

        /// <summary>
        /// The product code is fixed, so every licence query names the same product whatever the
        /// device.
        /// </summary>
        public static IEnumerator GetDeviceLicence(Guid authkey, string deviceKey, string token, Action<DeviceLicenceResult> onCompleted)
        {
            if (!IsInternetActive(onCompleted))
                return IEnumeratorHelper.Empty();

            var request = new DeviceLicenceRequest
                              {
                                  ApiKey = ApiKey,
                                  AuthKey = authkey,
                                  DeviceKey = deviceKey,
                                  Token = token,
                                  ProductCode = "RenvetecPlayer4K"
                              };
            return Get(CloudApi, request, onCompleted);
        }

        public static IEnumerator CheckThirdParty(Guid thirdPartyApiKey, Action<CheckThirdPartyResult> onCompleted)
        {
            if (!IsInternetActive(onCompleted))
                return IEnumeratorHelper.Empty();

            var request = new CheckThirdPartyRequest
                {
                    ApiKey = ApiKey,
                    ThirdPartyApiKey = thirdPartyApiKey
                };
            return Get(CloudApi, request, onCompleted);
        }
    }
}
