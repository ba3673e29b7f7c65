/*
 * Fills a level-won page with a single level-won element.
 */
using UnityEngine;

public class MUFP_LevelWon
{
    static public MyUIPageBase BuildPage(MyUIPageBase pageBase)
    {
        pageBase.addLevelWon(new Vector2(0f, 50f));
        return pageBase;
    }
}
