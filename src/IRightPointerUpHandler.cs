using UnityEngine.EventSystems;

/// <summary>
/// Interface to implement if you wish to be notified of 'Right Mouse Up' events
/// </summary>
public interface IRightPointerUpHandler : IEventSystemHandler
{
    /// <summary>
    /// called when RMB is released
    /// </summary>
    /// <param name="data"></param>
    void OnRightPointerUp(PointerEventData data);
}
