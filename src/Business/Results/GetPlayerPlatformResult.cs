/*
 * Player-platform result: an ErrorCode and the platform name as a string.
 */
using System;
using Assets.Scripts.API;

namespace Assets.Scripts.Business.Results
{
    public class GetPlayerPlatformResult
    {
        public ErrorCode ErrorCode { get; set; }
        public String PlayerPlatform { get; set; }
    }
}
