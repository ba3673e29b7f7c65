/*
 * Reports pull as held on touch start and as released on touch end; a finger sliding onto the
 * button does nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class HudButtonPull : HudButton, MyHUDTouchHandler {

    #region MyHUDTouchHandler implementation

    void MyHUDTouchHandler.OnMyTouchStart ()
    {
        GameManager.touchScreenPullPressed(true);
        Hit();
    }

    void MyHUDTouchHandler.OnMyTouchEnd ()
    {
        GameManager.touchScreenPullPressed(false);
    }

    void MyHUDTouchHandler.OnMyTouchEnter ()
    {
    }

    #endregion
}
