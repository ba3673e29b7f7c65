/*
 * Maps touch start and touch enter to a left press, and touch end to a left release, so a finger
 * sliding onto the button also presses it.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class HudButtonLeft : HudButton, MyHUDTouchHandler {

    #region MyHUDTouchHandler implementation

    void MyHUDTouchHandler.OnMyTouchStart ()
    {
        GameManager.touchScreenLeftPressed();
        Hit();
    }

    void MyHUDTouchHandler.OnMyTouchEnd ()
    {
        GameManager.touchScreenLeftReleased();
    }

    void MyHUDTouchHandler.OnMyTouchEnter ()
    {
        GameManager.touchScreenLeftPressed();
    }

    #endregion
}
