/*
 * Settings checkbox that binds a Toggle to one of three display flags in game data. Assigning type
 * stores the option and reruns initToggle. initToggle attaches the matching handler, loads the
 * saved value and sets the localized label. Each handler writes the new value back to game data,
 * applies shadow visibility where it applies, and plays the button sound.
 */
using UnityEngine;
using UnityEngine.UI;
using SpitNRun;

public class MyUICheckbox : MyUIElement
{
	public enum CheckBoxType{
		PlayerShadow,
		EnemyShadow,
		KillPosMarker
	}
	
	public CheckBoxType type{
		get{return __type;}
		set{__SetType(value);}
	}
	
	private CheckBoxType __type;

	private Toggle _toggle;
	private Text _text;

	private void __SetType(CheckBoxType t){
		__type = t;
		initToggle();
	}

	public override void Awake ()
	{
		base.Awake ();
		_toggle = GetComponent<Toggle>();
		_text = GetComponentInChildren<Text>();
	}

	/// <summary>
	/// Does nothing until Awake has found the Toggle, so a type assigned before Awake leaves the
	/// toggle unbound.
	/// </summary>
	private void initToggle(){
		if(_toggle){
			
			// Listeners are cleared before isOn is set. This way loading the saved value triggers
			// no handler or sound, and changing type again does not stack handlers.
			_toggle.onValueChanged.RemoveAllListeners();

			switch(type){
			case CheckBoxType.PlayerShadow:

				_toggle.isOn = GameManager.gameData.showShadowPlayer;
				_toggle.onValueChanged.AddListener(PlayerShadow);
				_text.text = GameManager.getLocalizedText("_SettingsPlayerShadow");
				break;
			case CheckBoxType.EnemyShadow:

				_toggle.isOn = GameManager.gameData.showShadowEnemy;
				_toggle.onValueChanged.AddListener(EnemyShadow);
				_text.text = GameManager.getLocalizedText("_SettingsEnemyShadow");
				break;
			case CheckBoxType.KillPosMarker:

				_toggle.isOn = GameManager.gameData.showEnemyHitPosition;
				_toggle.onValueChanged.AddListener(KillPosMarker);
				_text.text = GameManager.getLocalizedText("_SettingsEnemyHitPos");
				break;
			}
		}
	}

	private void PlaySound(){
		GameManager.PlaySound("MenuStoneButton");
	}

	private void PlayerShadow(bool value){
		GameManager.gameData.showShadowPlayer = value;
		Shadow.showPlayerShadow(value);
		PlaySound();
	}

	private void EnemyShadow(bool value){
		GameManager.gameData.showShadowEnemy = value;
		Shadow.showEnemyShadows(value);
		PlaySound();
	}

	/// <summary>
	/// For the hit position marker only the flag is stored. Nothing else is applied at once.
	/// </summary>
	private void KillPosMarker(bool value){
		GameManager.gameData.showEnemyHitPosition = value;
		PlaySound();
	}
	



}
