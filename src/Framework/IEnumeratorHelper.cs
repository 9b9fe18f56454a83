/*
 * Supplies a coroutine that ends immediately, for callers needing a no-op IEnumerator.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Framework
{
	internal static class IEnumeratorHelper
	{
		public static IEnumerator Empty()
		{
			yield break;
		}
	}
}
