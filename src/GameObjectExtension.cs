using System.Linq;
using UnityEngine;

public static class GameObjectExtension
{
    /// <summary>
    /// Active ou désactive un tween enfant en fonction de son nom.
    /// </summary>
    /// <param name="monoBehaviour"> La component visée. </param>
    /// <param name="name"> Le nom du tween. </param>
    /// <returns> True si le tween a été trouvé, False sinon. </returns>
    public static bool RunTween(this MonoBehaviour monoBehaviour, string name)
    {
        bool isFind = false;

        // This includes the object itself, but skips inactive children.
        Tween[] tweens = monoBehaviour.GetComponentsInChildren<Tween>();

        // Every tween with a matching name runs, not just the first one. The comparison is exact
        // and case-sensitive.
        foreach (Tween tween in tweens)
            if (tween.Name == name)
            {
                isFind = true;
                tween.DoRun();
            }

        return isFind;
    }

    /// <summary>
    /// Retourne les Tweens en fonction de leur nom.
    /// </summary>
    /// <param name="monoBehaviour"> Le monoBehavior contenant des tweens. </param>
    /// <param name="name">Le nom du tween.</param>
    /// <returns>Les tweens visés.</returns>
    public static Tween[] GetTweens(this MonoBehaviour monoBehaviour, string name)
    {
        Tween[] tweens = monoBehaviour.GetComponentsInChildren<Tween>();

        // If no name matches, this returns an empty array, never null.
        return tweens.Where((tween) =>
        {
            return (tween.Name == name);
        }).ToArray();
    }
}
