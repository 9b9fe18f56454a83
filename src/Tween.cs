/*
 * Base for named components that run an animation and signal completion.
 */
using UnityEngine;
using UnityEngine.Events;

public abstract class Tween : MonoBehaviour
{
    public string Name;
    public UnityEvent OnCompleted;

    public abstract void DoRun();

}
