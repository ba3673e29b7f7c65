/*
 * Sends a touch start on this button to the game manager as a jump press, but only while the
 * player can be steered; touch end and touch enter do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class HudButtonJump : HudButton, MyHUDTouchHandler {

    #region MyHUDTouchHandler implementation

    void MyHUDTouchHandler.OnMyTouchStart ()
    {
        if (GameManager.player.canBeSteered){
            GameManager.touchScreenJumpPressed();
            Hit();
        }
    }

    void MyHUDTouchHandler.OnMyTouchEnd ()
    {
    }

    void MyHUDTouchHandler.OnMyTouchEnter ()
    {
    }

    #endregion
}
