/*
 * Declares an empty class with no members or behaviour.
 */
namespace Assets.Scripts.Helpers
{
    using UnityEngine;

    public class Vector3Helper
    {
    }
}
