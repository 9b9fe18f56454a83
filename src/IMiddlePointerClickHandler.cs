using UnityEngine.EventSystems;

/// <summary>
/// Interface to implement if you wish to be notified of 'Middle Click' events
/// </summary>
public interface IMiddlePointerClickHandler : IEventSystemHandler
{
    /// <summary>
    /// called when MMB is pressed and released off the object
    /// </summary>
    /// <param name="data"></param>
    void OnMiddlePointerClick(PointerEventData data);
}
