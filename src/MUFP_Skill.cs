/*
 * Fills a page for one skill type with its stage object, a level bar, and the skill's name and
 * description, all looked up by that type.
 */
using UnityEngine;

public class MUFP_Skill
{
    static public MyUIPageBase BuildPage(MyUIPageBase pageBase, SpitNRun.SkillType type)
    {
        pageBase.SetStageObject(GameManager.gameData.skillData.getSkillStageObject(type));
        pageBase.addSkillBar(type, new Vector2(0f, 71.0f));
        pageBase.addItemTitle(SpitNRun.SkillData.getSkillName(type), new Vector2(0f, 83f));
        pageBase.addItemDescription(SpitNRun.SkillData.getSkillDescription(type), new Vector2(0f, 60f), false);
        return pageBase;
    }
}
