/*
 * Adapts custom right- and middle-button pointer interfaces to Unity's ExecuteEvents dispatch.
 * Each private Execute overload converts the generic event data to PointerEventData through
 * ValidateEventData and calls the matching handler method. Each public property exposes one
 * overload as the EventFunction delegate that ExecuteEvents dispatch takes.
 */
using UnityEngine.EventSystems;

public static class ExtraMouseEvents
{
    /// <summary>
    /// All six overloads share the name Execute, so the property's delegate type picks the overload
    /// through its handler parameter. ValidateEventData throws if the data is not a
    /// PointerEventData.
    /// </summary>
    static void Execute(IRightPointerClickHandler handler, BaseEventData data)
    {
        handler.OnRightPointerClick(ExecuteEvents.ValidateEventData<PointerEventData>(data));
    }

    /// <summary>
    /// Returns the overload whose first parameter matches the generic argument; the other five
    /// properties follow this same pattern for their own interfaces.
    /// </summary>
    public static ExecuteEvents.EventFunction<IRightPointerClickHandler> rightClickHandler
    {
        get { return Execute; }
    }


    static void Execute(IRightPointerDownHandler handler, BaseEventData data)
    {
        handler.OnRightPointerDown(ExecuteEvents.ValidateEventData<PointerEventData>(data));
    }

    public static ExecuteEvents.EventFunction<IRightPointerDownHandler> rightDownHandler
    {
        get { return Execute; }
    }


    static void Execute(IRightPointerUpHandler handler, BaseEventData data)
    {
        handler.OnRightPointerUp(ExecuteEvents.ValidateEventData<PointerEventData>(data));
    }

    public static ExecuteEvents.EventFunction<IRightPointerUpHandler> rightUpHandler
    {
        get { return Execute; }
    }

    static void Execute(IMiddlePointerClickHandler handler, BaseEventData data)
    {
        handler.OnMiddlePointerClick(ExecuteEvents.ValidateEventData<PointerEventData>(data));
    }

    public static ExecuteEvents.EventFunction<IMiddlePointerClickHandler> middleClickHandler
    {
        get { return Execute; }
    }


    static void Execute(IMiddlePointerDownHandler handler, BaseEventData data)
    {
        handler.OnMiddlePointerDown(ExecuteEvents.ValidateEventData<PointerEventData>(data));
    }

    public static ExecuteEvents.EventFunction<IMiddlePointerDownHandler> middleDownHandler
    {
        get { return Execute; }
    }


    static void Execute(IMiddlePointerUpHandler handler, BaseEventData data)
    {
        handler.OnMiddlePointerUp(ExecuteEvents.ValidateEventData<PointerEventData>(data));
    }

    public static ExecuteEvents.EventFunction<IMiddlePointerUpHandler> middleUpHandler
    {
        get { return Execute; }
    }
}
