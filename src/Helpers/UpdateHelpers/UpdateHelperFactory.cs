/*
 * Builds the update helper and runs two small coroutines on it. Create returns a new Android
 * helper on every call, so only static members carry state between calls.
 */
namespace Assets.Scripts.Helpers.UpdateHelpers
{
    using System;
    using System.Collections;

    using Assets.Scripts.Business;
    using Assets.Scripts.Business.Enum;

    using UnityEngine;

    using Renvetec.Api.Common.Results;


    internal static class UpdateHelperFactory
    {
        public static AbstractUpdateHelper Create()
        {
            return new AndroidRemoteUpdateHelper();
        }

        public static IEnumerator StartUpdate(VersionInfo lastVersion, Action<bool> updateLaunch)
        {
            // Any state other than NoUpdate reports true at once, without creating a helper or
            // asking it to launch.
            if (RenvetecBusiness.Instance.UpdateState != UpdateStateEnum.NoUpdate)
            {
                updateLaunch.Invoke(true);
                yield break;
            }

            var helper = Create();
            bool result = helper.LaunchPlayerUpdateByRemote(lastVersion);
            updateLaunch.Invoke(result);
        }

        public static IEnumerator GetPlatform(Action<string> platform)
        {
            var helper = Create();
            if (platform != null)
            {
                platform(helper.Platform);
            }
            yield break;
        }
    }
}
