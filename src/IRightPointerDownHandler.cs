using UnityEngine.EventSystems;

/// <summary>
/// Interface to implement if you wish to be notified of 'Right Mouse Down' events.
/// </summary>
public interface IRightPointerDownHandler : IEventSystemHandler
{
    /// <summary>
    /// When you click mouse down, this method will be called
    /// </summary>
    /// <param name="data"></param>
    void OnRightPointerDown(PointerEventData data);
}
