/*
 * Fills a page for one achievement: shows its stage object only when getStageObject returns
 * non-null, then adds a social button and the achievement's name.
 */
using UnityEngine;

public class MUFP_Achievements
{
    static public MyUIPageBase BuildPage(MyUIPageBase pageBase, SpitNRun.Achievement ach)
    {
        StageObject so = ach.getStageObject();
        if (so != null)
        {
            pageBase.SetStageObject(so);
        }

        pageBase.addSocialButton(new Vector2(-20f, 33f));
        pageBase.addItemTitle(ach.name, new Vector2(0f, 83f));

        // A rating of 0 gets two lines: the plain description lower down, and the Gold before-text
        // at the spot the earned text would otherwise use.
        if (ach.rating != 0)
        {
            pageBase.addItemDescription(ach.GetAfterDescription(ach.rating), new Vector2(0f, 75f), false);
        }
        else
        {
            pageBase.addItemDescription(ach.description, new Vector2(0f, 29f), false);
            pageBase.addItemDescription(ach.GetBeforeDescription(SpitNRun.Achievement.Rating.Gold), new Vector2(0f, 75f), false);
        }

        return pageBase;
    }
}
