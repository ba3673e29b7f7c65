/*
 * HUD controller that registers itself on GameManager.hud and drives the bars, counters, touch
 * buttons and boss bar. Setting style switches between the in-game layout and the main menu
 * layout, fades the HUD in and refreshes every value. Fades run as coroutines on two canvas
 * groups, canvasGroupAll for the whole HUD and canvasGroupButtons for the controls. The responsive
 * and unresponsive button looks stop each other. SetPullMode swaps the spit button for the pull
 * button on touch screens and remembers when the tutorial forced that swap.
 */
using UnityEngine;
using System.Collections;
using SpitNRun;

public class UIHUDRefresh : MonoBehaviour {

	public HudElementBar eneryBar;
	public HudSalivaBar salivaBar;
	public HudElementText starText;
	public HudElementText timeText;
	public HudElementText keyText;
	public HudElementText livesText;

	public HudButtonPull butPull;
	public HudButtonSpit butFire;
	public HudButtonLeft butLeft;
	public HudButtonRight butRight;
	public HudButtonJump butJump;

	public HUDBossEnergyBar barBoss;

	public CanvasGroup canvasGroupButtons;
	public CanvasGroup canvasGroupAll;

	/// <summary>
	/// True while the tutorial forces pull mode. While it is set, only a call that is itself forced
	/// from the tutorial can switch back to the spit button.
	/// </summary>
	bool _pullForcedByTutorial = false;

	public void RefreshAllValues(){

		// Run values and game values are refreshed separately, so each group is skipped while its
		// data is null.
		if(GameManager.runData != null){
			RefreshLives(GameManager.runData.lifes);
			RefreshEnergy(GameManager.runData.maxEnergy, GameManager.runData.energy);
			RefreshSaliva(GameManager.runData.maxSaliva, GameManager.runData.saliva);
			RefreshTime();
		}

		if(GameManager.gameData != null){
			RefreshStars();
			RefreshKeys();
		}
	}

	public void TouchKeyOrStar(){
		// The star touch and the key auto show are suppressed while the game is paused.
		if(!GameManager.isPaused){
			starText.Touch ();
			keyText.AutoShow();
		}
	}
	private void SetMainMenuUpperLeft(){
		eneryBar.gameObject.SetActive(false);
		salivaBar.gameObject.SetActive(false);
		starText.gameObject.SetActive(true);
		timeText.gameObject.SetActive(false);
		keyText.gameObject.SetActive(false);
		livesText.gameObject.SetActive(false);
		
		starText.MoveUp();
	}

	private void SetDefaultUpperLeft(){
		eneryBar.gameObject.SetActive(true);
		salivaBar.gameObject.SetActive(true);
		starText.gameObject.SetActive(true);
		timeText.gameObject.SetActive(true);
		keyText.gameObject.SetActive(true);
		livesText.gameObject.SetActive(true);

		// The star counter moves down only outside pause. While paused it keeps its current
		// position.
		if(!GameManager.isPaused){
			starText.MoveDown();
		}
	}

	private void __hideAll(){
		eneryBar.FadeOut();
		salivaBar.FadeOut();
		starText.FadeOut();
		timeText.FadeOut();
		keyText.FadeOut();
		livesText.FadeOut();
	}

	public void HighliteLifes(){
		livesText.FadeIn();
		livesText.Highlite(true);

		eneryBar.FadeIn();
		eneryBar.Highlite(true);

	}
	
	public void HighliteSpit(){
		salivaBar.FadeIn();
		salivaBar.Highlite(true);
	}
	
	public void HighliteTime(){
		timeText.FadeIn();
		timeText.Highlite(true);
	}
	
	public void HighliteKey(){
		keyText.FadeIn();
		keyText.Highlite(true);
		keyText.ActivateAutohide(false);
	}
	
	public void HighliteStar(){
		starText.FadeIn();
		starText.Highlite(true);
		starText.ActivateAutohide(false);
	}
	
	public void Unhighlite(){
		eneryBar.Highlite(false);
		salivaBar.Highlite(false);
		starText.Highlite(false);
		timeText.Highlite(false);
		keyText.Highlite(false);
		livesText.Highlite(false);

		keyText.ActivateAutohide(true);
		starText.ActivateAutohide(true);
	}

	private void ShowUpperLeft(){
		eneryBar.FadeIn();
		salivaBar.FadeIn();
		starText.FadeIn();
		timeText.FadeIn();
		keyText.FadeIn();
		livesText.FadeIn();
	}

	/// <summary>
	/// Unlike ShowUpperLeft, this leaves the star counter visible. SetResponsive(false) moves the
	/// counter up instead.
	/// </summary>
	private void HideUpperLeft(){
	
		eneryBar.FadeOut();
		salivaBar.FadeOut();
		timeText.FadeOut();
		keyText.FadeOut();
		livesText.FadeOut();
	}



	
	public void RefreshSaliva(float maxSaliva, float saliva){
		// The maximum is truncated to whole slots, so 3.7 gives 3 slots, while the level itself
		// stays a float.
		salivaBar.SetMaxSlots((int)maxSaliva);
		salivaBar.SetSalivaLevel(saliva);
	}

	public void RefreshLives(int lives){
		livesText.SetInt(lives);
	}	

	public void RefreshEnergy(int maxEnergy, int energy){
		eneryBar.SetNumOfElements(maxEnergy);
		eneryBar.SetNumOfActiveElements(energy);
	}

	public void RefreshStars(){
		starText.SetInt(GameManager.gameData.allAvailableStars);
		starText.AutoShow();
	}

	public void RefreshKeys(){
		keyText.SetInt(GameManager.gameData.getAllAvailableKeys());
		keyText.AutoShow();
	}

	public void RefreshTime(){
		if(GameManager.runData != null){
			timeText.SetTime(GameManager.runData.levelTime);
		}
	}

	HUDSTyle __style = HUDSTyle.InGame;
	public HUDSTyle style{
		get{return __style;}
		set{
			__style = value;
			// Show fades the HUD in before the layout is applied. With keyboard input, Show
			// returns early and leaves the active state and alpha unchanged.
			Show ();
			switch(__style){
			case HUDSTyle.InGame:
				canvasGroupButtons.gameObject.SetActive(true);
				SetDefaultUpperLeft();
				SetResponsive(true);
				break;
			case HUDSTyle.MainMenu:
				canvasGroupButtons.gameObject.SetActive(false);
				SetMainMenuUpperLeft();
				// SetResponsive returns at once in the main menu style, and __style is already
				// MainMenu here, so this call leaves the button alpha and the upper-left elements
				// unchanged.
				SetResponsive(false);
				break;
			}
			RefreshAllValues();
		}
	}

	void Awake () {
		// Registering in Awake lets other components reach the HUD through GameManager.hud by the
		// time they run Start.
		GameManager.hud = this;
		barBoss.Hide(false); // do it instantly (false)
	}


	// Use this for initialization
	void Start () {
		// Starts in spit mode with no tutorial flag, applies the saved joystick scale and fills
		// all values.
		SetPullMode(false, false);
		SetScale(GameManager.getJoystickScale());
		RefreshAllValues();
	}
	
	/// <summary>
	/// The time becomes a rate. The default 0.5 seconds gives speed 2, so alpha falls from 1 to 0
	/// in about half a second.
	/// </summary>
	public void Hide(float time = 0.5f){
		// The fade starts only on an active HUD, since coroutines can't be started on an inactive
		// object.
		if(gameObject.activeSelf){
			StopAllCoroutines();
			StartCoroutine(__Hide(1f/time));
		}
	}

	IEnumerator __Hide(float speed){
		while(canvasGroupAll.alpha > 0){
			canvasGroupAll.alpha -= (Time.deltaTime*speed);
			yield return null;
		}
		gameObject.SetActive(false);
		yield return null;
	}

	void Show(){

		// With keyboard input the HUD is never shown through this path.
		if(GameManager.input == InputVersion.Keyboard){
			return;
		}
		// Stopping every coroutine cancels a running hide fade that would otherwise deactivate the
		// HUD after this show. It also ends any running button-look fade.
		StopAllCoroutines();
		gameObject.SetActive(true);
		StartCoroutine(__Show ());
	}

	IEnumerator __Show(){
		while(canvasGroupAll.alpha < 1){
			// Fixed rate of 2 per second, so from alpha 0 the HUD is fully visible after about
			// half a second.
			canvasGroupAll.alpha += (Time.deltaTime*2f);
			yield return null;
		}
		
		yield return null;
	}
	
	public void SetScale(float scale){
		// The scale is clamped to 0.5..1.5 and applied only to the left and jump buttons, with z
		// kept at 1. For example, 2 becomes 1.5.
		scale = Mathf.Clamp(scale, 0.5f, 1.5f);
		RectTransform r = butLeft.GetComponent<RectTransform>();
		r.localScale = new Vector3(scale, scale,1);

		r = butJump.GetComponent<RectTransform>();
		r.localScale = new Vector3(scale, scale,1);
	}
	
	public void SetPullMode(bool pull, bool forceFromTutorial = false) {

		// Does nothing for any other input version.
		if(GameManager.input == InputVersion.TouchScreen){
			// Pull mode is not shown while the player has a power shot. That case falls through to
			// the restore branch.
			if(pull && !GameManager.player.isPowerShot){
				if(butPull){
					butPull.SetVisible(true);
				}
				if(butFire){
					butFire.SetVisible(false);
				}
				if(forceFromTutorial){
					_pullForcedByTutorial = true;
				}
			}
			else{
				// A tutorial-forced pull (flag true) is undone only by a call with
				// forceFromTutorial true. A normal call does nothing then. With no forced pull, a
				// normal call restores the spit button, but a forced call leaves things as they
				// are.
				if(_pullForcedByTutorial == forceFromTutorial){
					if(butPull){
						butPull.SetVisible(false);
					}
					if(butFire){
						butFire.SetVisible(true);
					}
					_pullForcedByTutorial = false;
				}
			}
		}
	}

	public void ShowBossBar(){
		barBoss.Show( 0f);
	}
	
	public void HideBossBar(){
		barBoss.Hide(false);
	}

	public void SetBossBarValue(float value){
		barBoss.SetValue(value);
	}

	public void SetResponsive(bool value){

		// In the main menu style responsiveness is ignored entirely.
		if(style == HUDSTyle.MainMenu){
			return;
		}

		// Making an inactive HUD unresponsive is skipped. Making it responsive activates it first,
		// so the look coroutine can start.
		if(value == false && !this.gameObject.activeSelf){
			return;
		}
		if(value == true){
			this.gameObject.SetActive(true);
		}

		butLeft.SetResponsive(value);
		butRight.SetResponsive(value);
		butJump.SetResponsive(value);
		butPull.SetResponsive(value);
		butFire.SetResponsive(value);
	

		// Only one look coroutine runs at a time. The opposite one is stopped before the new one
		// starts, and the new handle is kept for the next call.
		if(value){
			if(_SetUnresponsiveLook != null){
				StopCoroutine(_SetUnresponsiveLook);
				_SetUnresponsiveLook = null;
			}
			_SetResponsiveLook = __SetResponsiveLook();
			StartCoroutine(_SetResponsiveLook);

			starText.MoveDown();
			ShowUpperLeft();
		}
		else{
			if(_SetResponsiveLook != null){
				StopCoroutine(_SetResponsiveLook);
				_SetResponsiveLook = null;
			}
			_SetUnresponsiveLook = __SetUnresponsiveLook();
			StartCoroutine(_SetUnresponsiveLook);

			starText.MoveUp();
			HideUpperLeft();
		}

	}

	/// <summary>
	/// Handles of the running look coroutines, kept so that SetResponsive can stop the opposite
	/// one.
	/// </summary>
	System.Collections.IEnumerator _SetUnresponsiveLook;
	System.Collections.IEnumerator _SetResponsiveLook;


	IEnumerator __SetUnresponsiveLook(){
		// Fades the buttons down at 2 per second and holds them at 0.3. From 1, alpha reaches 0.3
		// in about 0.35 seconds.
		while(canvasGroupButtons.alpha > 0.3f){
			canvasGroupButtons.alpha -= (Time.deltaTime*2f);
			canvasGroupButtons.alpha = Mathf.Max (0.3f, canvasGroupButtons.alpha);
			yield return null;
		}
		yield return null;
	}
	
	IEnumerator __SetResponsiveLook(){
		while(canvasGroupButtons.alpha < 1){
			canvasGroupButtons.alpha += (Time.deltaTime*2f);
			yield return null;
		}
		
		yield return null;
	}
}
