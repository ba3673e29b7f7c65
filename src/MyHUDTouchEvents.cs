/*
 * Wraps the three MyHUDTouchHandler callbacks as EventSystem event functions, so
 * ExecuteEvents.Execute can deliver touch start, end and enter to components that implement the
 * interface. Each wrapper ignores the event data.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public static class MyHUDTouchEvents {

    private static void ExecuteTouchStart (MyHUDTouchHandler handler, BaseEventData eventData)
    {
        handler.OnMyTouchStart();
    }

    private static void ExecuteTouchEnd (MyHUDTouchHandler handler, BaseEventData eventData)
    {
        handler.OnMyTouchEnd();
    }

    private static void ExecuteTouchEnter (MyHUDTouchHandler handler, BaseEventData eventData)
    {
        handler.OnMyTouchEnter();
    }

    public static ExecuteEvents.EventFunction<MyHUDTouchHandler> touchStartHandler
    {
        get { return ExecuteTouchStart; }
    }

    public static ExecuteEvents.EventFunction<MyHUDTouchHandler> touchEndHandler
    {
        get { return ExecuteTouchEnd; }
    }

    public static ExecuteEvents.EventFunction<MyHUDTouchHandler> touchEnterHandler
    {
        get { return ExecuteTouchEnter; }
    }
}
