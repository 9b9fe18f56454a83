using UnityEngine.EventSystems;

/// <summary>
/// Interface to implement if you wish to be notified of 'Right Click' events
/// </summary>
public interface IRightPointerClickHandler : IEventSystemHandler
{
    /// <summary>
    /// called when RMB is pressed and released off the object
    /// </summary>
    /// <param name="data"></param>
    void OnRightPointerClick(PointerEventData data);
}
