/*
 * Creates and tracks UI popups under the MenuSystem layers. A single help slot (help text or skip
 * button) and a single in-game slot (life lost, game over, skill) each replace any popup already
 * there; the in-game slot logs an error when it has to. General popups go on a stack: pushing
 * hides the one below without deactivating it and turns on a blocker. Popping shows the previous
 * popup again, or turns the blocker off when none is left. Init must run before the stack methods,
 * because it creates popupStack.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIPopupSpawner : MonoBehaviour {
	public MyUIHelpMessage helpPrefab;
	public MyUISkipButton skipButtonPrefab;
	MyUIPopup activeHelpMessage;
	MyUIPopup activeInGameMessage;
	public MyUIPopupSkill skillPopupPrefab;
	/// <summary>
	/// The top entry is the popup currently shown.
	/// </summary>
	Stack<MyUIPopup> popupStack; // holds the stack of popups

	public MyUIPopupInfo popupInfoPrefab;	
	public MyUIPopupYesNo popupYesNoPrefab;

	void PushHelpMessage(MyUIPopup popup) {
		
		if (!popup) return;
		// The old help message is hidden with Hide(true) before the new one takes its place.
		if (activeHelpMessage) PopHelpMessage();
		
		activeHelpMessage = popup;
		activeHelpMessage.Show();
	}

	public void PopHelpMessage() { 
		if (activeHelpMessage) activeHelpMessage.Hide(true);
		activeHelpMessage = null;
	}
	
	//---
	
	public void PushHelp(string key) {
		string message = GameManager.getLocalizedText(key);
		// Parented with worldPositionStays false, so it keeps its prefab-local layout under the
		// HUD layer.
		MyUIHelpMessage help = (MyUIHelpMessage) Instantiate(helpPrefab);
		help.myTransform.SetParent(MenuSystem.Instance.hudLayer, false);
		help.Init(message);
		PushHelpMessage(help);
	}
	
	public void PushSkipButton() {
		MyUISkipButton help = (MyUISkipButton) Instantiate(skipButtonPrefab);
		help.myTransform.SetParent(MenuSystem.Instance.hudLayer, false);
		PushHelpMessage(help);
	}
		
	public void PopSkipButton() {
		PopHelpMessage();
	}
	
	//---

	void PushInGameMessage(MyUIPopup popup) {
		if (!popup) return;
		if (activeInGameMessage) {
			Debug.LogError("in game popup still visible while a new one is pushed");
			PopInGameMessage();
		}
		activeInGameMessage = popup;
		activeInGameMessage.Show();
		if (GameManager.hud != null) {
			// Every in-game popup also makes the HUD star and key texts show themselves.
			GameManager.hud.starText.AutoShow();
			GameManager.hud.keyText.AutoShow();
		}
		
		PlayShowSound();
	}

	void PopInGameMessage() { 
		if (activeInGameMessage) activeInGameMessage.Hide(true);
		activeInGameMessage = null;
	}
	
	public void PushLifeLost() {
		string header = GameManager.getLocalizedText("_PopupLifeLost");
		// The continue price is read here for the text and read again from the level data when the
		// button is chosen.
		string text = GameManager.getLocalizedText("_PopupPlayerDead", GameManager.getCurrentLevelData().getAtPlaceContinueStarCost());
		string but1 = GameManager.getLocalizedText("_PopupButtonHere");
		string but2 = GameManager.getLocalizedText("_PopupButtonCheckpoint");
		
		UnityEngine.Events.UnityAction action1 = delegate() { _contHere(); };
		UnityEngine.Events.UnityAction action2 = delegate() { _contCheck(); };
		
		MyUIPopupYesNo popup = (MyUIPopupYesNo) Instantiate(popupYesNoPrefab);
		popup.myTransform.SetParent(MenuSystem.Instance.hudLayer, false);
		popup.myTransform.localPosition = new Vector3(0f, 0f, 100f);
		popup.Init(text, header, action1, action2, but1, but2);
		popup.ShowDeadDeco();
		PushInGameMessage(popup);
	}
	
	void _contHere() {
		// is this a testlevel / somehow no runData?
		if (GameManager.runData == null) return;
		
		// check if the player has at least the amount of starts needed
		if (GameManager.getCurrentLevelData().getAtPlaceContinueStarCost() > GameManager.gameData.allAvailableStars) {
			MenuSystem.Instance.fullScreenSpawner.PushScreen(MyUIFullscreen.FullScreenType.Shop, 1);
		}
		else {
			// pay the continue costs
			GameManager.gameData.DidSpendStar(GameManager.getCurrentLevelData().getAtPlaceContinueStarCost());
			// continue on same spot
			GameManager.player.ContinueAfterDead(true);
			// Popped only after ContinueAfterDead, so the dialog closes once the player is
			// restored.
			PopInGameMessage();
		}
	}
	void _contCheck() {
		// is this a testlevel / somehow no runData?
		if (GameManager.runData == null) return;
		
		// continue at checkpoint
		GameManager.player.ContinueAfterDead(false);
		PopInGameMessage();
	}
	
	public void PushGameOver() {
		string header = GameManager.getLocalizedText("_PopupGameOver");
		string text = GameManager.getLocalizedText("_PopupGameOverText");
		string but1 = GameManager.getLocalizedText("_PopupRestartLevel");
		string but2 = GameManager.getLocalizedText("_PopupBackLevelSelect");
		
		UnityEngine.Events.UnityAction action1 = delegate() { _restart(); };
		UnityEngine.Events.UnityAction action2 = delegate() { _backLvlSel(); };
		
		MyUIPopupYesNo popup = (MyUIPopupYesNo) Instantiate(popupYesNoPrefab);
		popup.myTransform.SetParent(MenuSystem.Instance.hudLayer, false);
		popup.Init(text, header, action1, action2, but1, but2);
		popup.ShowDeadDeco();
		PushInGameMessage(popup);
	}
	
	void _restart() {
		// start the current level again
		PopInGameMessage();
		GameManager.LoadLevel(GameManager.getCurrentLevelData().levelType);
		GameManager.runData.resetAll();
	}
	
	void _backLvlSel() {
		// go back to the level selection
		PopInGameMessage();
		GameManager.LoadLevel(SpitNRun.LevelType.SelectLevel);
		GameManager.runData.resetAll();
	}
	
	public void PushSkillPopup(SpitNRun.SkillType type) {
		MyUIPopupSkill popup = (MyUIPopupSkill) Instantiate(skillPopupPrefab);
		popup.myTransform.SetParent(MenuSystem.Instance.hudLayer, false);
		
		UnityEngine.Events.UnityAction action = delegate() { _popSkillPopup(); };

		popup.Init(type, action);
		PushInGameMessage(popup);
		// Skill popups pause the game; only _popSkillPopup unpauses it, so closing must go through
		// that action.
		GameManager.setPaused(true);
	}
	
	void _popSkillPopup() {
		PopInGameMessage();
		GameManager.setPaused(false);
	}
	
	//--
	// normal popups below here
	
	public void Init() {
		popupStack = new Stack<MyUIPopup>();
	}
	
	void Awake() {
		// Logs and hides any popup left in the in-game slot when this component wakes.
		if (activeInGameMessage != null) {
			Debug.LogError("in game popup still visible in new scene");
			PopInGameMessage();
		}
	}

	void PlayShowSound() {
		GameManager.PlaySound("MenuPopup");
	}
	
	void OnDestroy()
	{
	}
	
	public void PushInfoPopup(string message) {
		MyUIPopupInfo popup = (MyUIPopupInfo) Instantiate(popupInfoPrefab);
		popup.myTransform.SetParent(MenuSystem.Instance.popupLayer, false);
		
		// The action passes this popup to Pop, which logs an error if it ends up closing a
		// different one.
		UnityEngine.Events.UnityAction action = delegate() { Pop(popup); };

		popup.Init(message, action);
		Push(popup);
	}
	
	public MyUIPopupInfo PushProgressPopup(string message, UnityEngine.Events.UnityAction action) {
		MyUIPopupInfo popup = (MyUIPopupInfo) Instantiate(popupInfoPrefab);
		popup.myTransform.SetParent(MenuSystem.Instance.popupLayer, false);
		
		// The caller's action is tied to a button labelled with the localized cancel text; the
		// popup is returned so the caller can close it with Pop.
		popup.Init(message, action, GameManager.getLocalizedText("_MenuCancel"));
		Push(popup);
		return popup;
	}
	
	public void PushYesNoPopup(string message, string head, UnityEngine.Events.UnityAction actionA, UnityEngine.Events.UnityAction actionB, bool showStarDeco = true, string butALabel = null, string butBLabel = null) {
		MyUIPopupYesNo popup = (MyUIPopupYesNo) Instantiate(popupYesNoPrefab);
		popup.myTransform.SetParent(MenuSystem.Instance.popupLayer, false);
		
		popup.Init(message, head, actionA, actionB, butALabel, butBLabel);
		if (showStarDeco) popup.ShowStarDeco();
		Push(popup);
	}
	
	void Push(MyUIPopup popup) {
		if (popup) {
			if (popupStack.Count > 0) {
				// Hide(false) keeps the covered popup active, so Pop can show it again.
				popupStack.Peek().Hide(false); // hide, but dont render inactive
			}
			
			popup.Show();
			
			popupStack.Push(popup);
			
			// The blocker stays on while any stacked popup exists.
			MenuSystem.Instance.popupActionBlocker.SetActive(true);

			PlayShowSound();
		}
	}
	
	/// <summary>
	/// Always removes the top popup whatever is passed; the argument only serves the mismatch
	/// check. An empty stack does nothing.
	/// </summary>
	public void Pop(MyUIPopup popup = null) {
		if (popupStack.Count < 1) return;
		
		MyUIPopup lastmenu = popupStack.Pop();
		// A destroyed popup tests false and is skipped, though still removed from the stack.
		if (lastmenu) {
			if (popup && lastmenu != popup) Debug.LogError("closing popup thats not me");
			lastmenu.Hide(true);
		}
		
		if (popupStack.Count > 0) {
			popupStack.Peek().Show();
		}
		else {
			MenuSystem.Instance.popupActionBlocker.SetActive(false);
		}
		
		MyHelper.GarbageCollect();
	}
	
	public void PopAll() {
		// Hides every stacked popup, then empties the stack, the blocker and both single slots.
		foreach (MyUIPopup popup in popupStack) {
			popup.Hide(true);
		}
		
		MenuSystem.Instance.popupActionBlocker.SetActive(false);
		popupStack.Clear();
		
		PopHelpMessage();
		PopInGameMessage();
	}
}
