using UnityEngine.EventSystems;

/// <summary>
/// Interface to implement if you wish to be notified of 'Middle Mouse Up' events
/// </summary>
public interface IMiddlePointerUpHandler : IEventSystemHandler
{
    /// <summary>
    /// called when MMB is released
    /// </summary>
    /// <param name="data"></param>
    void OnMiddlePointerUp(PointerEventData data);
}
