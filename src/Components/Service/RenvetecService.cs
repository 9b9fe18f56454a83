/*
 * Answers service requests that carry an API key, checking the key before doing any work. Each On
 * handler builds its result, runs CheckApiKey and returns early on any error other than None.
 * Otherwise it presets Failed and waits on a coroutine that may replace the result. Key lookups go
 * through a remote third-party check, and the accepted ones are cached in a static dictionary
 * shared by all instances.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using System.Net.Sockets;



using Assets.Scripts.API;

using Assets.Scripts.Controllers;
using Assets.Scripts.Business;
using Renvetec.Api.Common.Results;
using IsAliveResult = Assets.Scripts.API.IsAliveResult;

namespace Assets.Scripts.Components.Service
{
    class RenvetecService : AbstractService
    {
        /// <summary>
        /// Only keys whose remote check returned NoError are stored, and nothing shown ever removes
        /// or refreshes an entry.
        /// </summary>
        private static readonly IDictionary<Guid, CheckThirdPartyResult> ThirdParties =
           new Dictionary<Guid, CheckThirdPartyResult>();

        public RenvetecService()
        {
        }

        // Unity handler

        void Start()
        {
            // Init is started as a coroutine on the first frame, before any queued coroutines run.
            StartCoroutine(Init());
        }

        void Update()
        {
            // Coroutines queued by the request handlers are started from here on each frame.
            StartCoroutinesInQueue();
        }

        private ErrorCode CheckApiKey(Guid apikey)
        {
            // An unknown key triggers a remote lookup, and a failed lookup is not cached, so the
            // same key is looked up again on the next request.
            if (!ThirdParties.ContainsKey(apikey))
            {
                CheckThirdPartyResult result = null;
                StartCoroutineAndWait(RenvetecCloudClient.CheckThirdParty(apikey, r => { result = r; }));
                // A null result and any error code other than NoError both leave the key uncached.
                if (result != null && result.ErrorCode == Renvetec.Api.Common.ErrorCode.NoError)
                {
                    ThirdParties.Add(apikey, result);
                }
            }
            if (!ThirdParties.ContainsKey(apikey))
            {
                return ErrorCode.BadApiKey;
            }
            // A known key can still be refused: an entry with IsAllowed false gives
            // UnauthorizedApiKey on every call.
            return ThirdParties[apikey].IsAllowed ? ErrorCode.None : ErrorCode.UnauthorizedApiKey;
        }

        // Test if service is running.
        public IsAliveResult On(IsAliveRequest request)
        {
            IsAliveResult result = new IsAliveResult();

            // No further work is done for an IsAlive request, so a key that passes the check gives
            // ErrorCode.None.
            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != ErrorCode.None)
            {
                return result;
            }

            return result;
        }

        public CheckRenvetecServiceResult On(CheckRenvetecServiceRequest request)
        {
            CheckRenvetecServiceResult result = new CheckRenvetecServiceResult();

            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != ErrorCode.None)
            {
                return result;
            }

            // Failed is preset so that the result reports failure unless the callback replaces it.
            result.ErrorCode = ErrorCode.Failed;

            StartCoroutineAndWait(CheckRenvetecService((r) => { result = r; }));

            return result;
        }

        public InstallRenvetecServiceResult On(InstallRenvetecServiceRequest request)
        {
            InstallRenvetecServiceResult result = new InstallRenvetecServiceResult();

            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != ErrorCode.None)
            {
                return result;
            }

            // This handler has no callback, so the returned code is always the preset Failed.
            result.ErrorCode = ErrorCode.Failed;

            StartCoroutineAndWait(RootController.Instance.TestRenvetecService());

            return result;
        }

        public StartRenvetecServiceResult On(StartRenvetecServiceRequest request)
        {
            StartRenvetecServiceResult result = new StartRenvetecServiceResult();

            result.ErrorCode = CheckApiKey(request.ApiKey);
            if (result.ErrorCode != ErrorCode.None)
            {
                return result;
            }

            result.ErrorCode = ErrorCode.Failed;

            // The callback replaces the whole result object, including the preset error code.
            StartCoroutineAndWait(StartRenvetecService((r) => { result = r; }));

            return result;
        }

        // Coroutines

        private IEnumerator CheckRenvetecService(Action<CheckRenvetecServiceResult> onCompleted)
        {
            // The coroutine ends at once without calling onCompleted.
            yield break;
        }

        private IEnumerator StartRenvetecService(Action<StartRenvetecServiceResult> onCompleted)
        {
            yield break;
        }
    }
}
