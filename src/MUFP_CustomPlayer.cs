/*
 * Fills a page with the stage player, a localized title looked up from the given key, and a
 * player-customization action button.
 */
using UnityEngine;

public class MUFP_CustomPlayer
{
    static public MyUIPageBase BuildPage(MyUIPageBase pageBase, string itemTextKey)
    {
        pageBase.ShowStagePlayer();
        pageBase.addItemTitle(GameManager.getLocalizedText(itemTextKey), new Vector2(0f, 86f));
        pageBase.addActvItemButtonPlayerCust(new Vector2(0f, 73f));
        return pageBase;
    }
}
