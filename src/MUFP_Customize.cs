/*
 * Fills the customization page: shows the stage player, adds male and female gender buttons bound
 * to that same StagePlayer, then adds five round buttons for hat, hair, cloth, hand and shoe.
 */
using UnityEngine;

public class MUFP_Customize
{
    static public MyUIPageBase BuildPage(MyUIPageBase pageBase)
    {
        // The returned player is passed to both gender buttons, so ShowStagePlayer has to run
        // first.
        StagePlayer p = pageBase.ShowStagePlayer();
        pageBase.addGenderButton(MyUIGenderButton.GenderButtonType.Male, new Vector2(-18.5f,79.2f), p);
        pageBase.addGenderButton(MyUIGenderButton.GenderButtonType.Female, new Vector2(0.4f, 79.4f), p);
        pageBase.addRoundButton(MyUIRoundButton.RoundButtonType.Hat, new Vector2(15f, 65f));
        pageBase.addRoundButton(MyUIRoundButton.RoundButtonType.Hair, new Vector2(-17.7f, 59f));
        pageBase.addRoundButton(MyUIRoundButton.RoundButtonType.Cloth, new Vector2(16.4f, 34f));
        pageBase.addRoundButton(MyUIRoundButton.RoundButtonType.Hand, new Vector2(20.7f, 49f));
        pageBase.addRoundButton(MyUIRoundButton.RoundButtonType.Shoe, new Vector2(-18f, 37f));
        return pageBase;
    }
}
