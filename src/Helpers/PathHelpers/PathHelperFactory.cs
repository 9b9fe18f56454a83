/*
 * Static factory for an AbstractPathHelper, whose Create as shown returns null.
 */
using UnityEngine;

namespace Assets.Scripts.Helpers.PathHelpers
{
    public class PathHelperFactory
    {
        public static AbstractPathHelper Create()
        {
            return null;
        }

    }
}
