/*
 * Maps touch start and touch enter to a right press, and touch end to a right release, so a finger
 * sliding onto the button also presses it.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class HudButtonRight : HudButton, MyHUDTouchHandler{

    #region MyHUDTouchHandler implementation

    void MyHUDTouchHandler.OnMyTouchStart ()
    {
        GameManager.touchScreenRightPressed();
        Hit();
    }

    void MyHUDTouchHandler.OnMyTouchEnd ()
    {
        GameManager.touchScreenRightReleased();
    }

    void MyHUDTouchHandler.OnMyTouchEnter ()
    {
        GameManager.touchScreenRightPressed();
    }

    #endregion
}
