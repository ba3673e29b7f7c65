/*
 * Bar that shows a skill's level: setting type draws three slots and fills as many as the game
 * data's current level for that skill.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyUISkillBar : HudElementBar
{
    private SpitNRun.SkillType __type;
    public SpitNRun.SkillType type
    {
        get { return __type; }
        set { __SetType(value); }
    }

    private void __SetType(SpitNRun.SkillType t)
    {
        __type = t;
        initBar();
    }

    private void initBar()
    {
        SetNumOfElements(3);
        SetNumOfActiveElements(GameManager.gameData.skillData.getLevel(type));
    }
}
