using UnityEngine.EventSystems;

/// <summary>
/// Interface to implement if you wish to be notified of 'Middle Mouse Down' events.
/// </summary>
public interface IMiddlePointerDownHandler : IEventSystemHandler
{
    /// <summary>
    /// When you click mouse down, this method will be called
    /// </summary>
    /// <param name="data"></param>
    void OnMiddlePointerDown(PointerEventData data);
}
