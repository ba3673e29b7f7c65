/*
 * Reports fire as held on touch start and as released on touch end; sliding onto the button does
 * not fire.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class HudButtonSpit : HudButton, MyHUDTouchHandler{

    #region MyHUDTouchHandler implementation

    void MyHUDTouchHandler.OnMyTouchStart ()
    {
        GameManager.touchScreenFirePressed(true);
        Hit();
    }

    void MyHUDTouchHandler.OnMyTouchEnd ()
    {
        GameManager.touchScreenFirePressed(false);
    }

    void MyHUDTouchHandler.OnMyTouchEnter ()
    {
    }

    #endregion
}
