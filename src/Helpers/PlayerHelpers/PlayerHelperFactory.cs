/*
 * Static factory for an AbstractPlayerHelper; Create as shown returns null.
 */
using Assets.Scripts.Framework;
using Assets.Scripts.Helpers.PlayerHelpers;
using UnityEngine;

namespace Assets.Scripts.Helpers.PlayerHelpers
{
    public class PlayerHelperFactory
    {
        public static AbstractPlayerHelper Create()
        {
            return null;
        }
    }
}
