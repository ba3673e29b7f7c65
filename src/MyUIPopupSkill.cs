/*
 * A popup announcing a found skill. Init sets the skill bar type and fills the headline and
 * benefit text from the skill's localized name and description. It routes both the OK button and
 * the back key to action, and the OK button also plays a click sound.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MyUIPopupSkill : MyUIPopup
{
    public Text headline;
    public Text text;
	public Button okButton;
	public Text okButtonText;
	public MyUISkillBar bar;
	
	public void Init(SpitNRun.SkillType type, UnityAction action)
	{
		bar.type = type;
        headline.text = GameManager.getLocalizedText("_SkillFound", SpitNRun.SkillData.getSkillName(type));
        text.text = GameManager.getLocalizedText("_SkillBenefit", SpitNRun.SkillData.getSkillDescription(type));
        okButton.onClick.AddListener(action);
		okButton.onClick.AddListener (PlaySound);
		okButtonText.text = GameManager.getLocalizedText("_PopupButtonOK");
		backAction = action;
		Colorize();
	}
}
