/*
 * Button for one player customization item that switches between locked, available and activated
 * states. SetCustomization stores the item and the combined result customization, then UpdateState
 * reads game data to pick the state. RefreshVisual then shows either the star price or a localized
 * label. A click in PerformAction does one of three things: when locked it opens the shop or a buy
 * confirmation, when available it equips the result, and when activated it removes the item.
 * SetCustomization has to run before a click or a show, because every state check reads
 * _customization.
 */
using UnityEngine;
using UnityEngine.UI;
using SpitNRun;

public class MyUIActivateItemButtonPlayerCust : MyUIActivateItemButton {
	
	private CustomBase _customization;
	private PlayerCustomization _resultCustomization;

	// only for the star price:
	public GameObject starElement;
	protected Text _starText;

	public override void Awake() {
		base.Awake ();
		_customization = null;
		_starText = starElement.GetComponentInChildren<Text>();
		
		textKeyActivated = "_MenuRemovePlayerConfig";
		textKeyAvailable = "_MenuUsePlayerConfig";
		textKeyLocked = "_MenuBuyPlayerConfig";
	}
	
	public void SetCustomization(CustomBase cust, PlayerCustomization resultCust){
		_customization = cust;
		_resultCustomization = resultCust;
		UpdateState();
		RefreshVisual();
	}
	
	#region implemented abstract members of MyUIActivateItemButton
	
	public override void UpdateState (){
		if(GameManager.gameData.getCurrentPlayerCustomization().Contains(_customization)){
			currentState = State.Activated;
			return;
		}

		// An item counts as available once it is purchased or when its price is zero or below, so
		// a free item never shows the lock.
		if(GameManager.gameData.IsPlayerCustomizationPurchased(_customization) || _customization.starPrice <= 0){
			currentState = State.Available;
			return;
		}
		
		currentState = State.Locked;
	}
	
	#endregion

	#region implemented abstract members of MyUIActivateItemButton
	
	protected override void PerformAction ()
	{
		// hotfix: show shop for the tale when theres no starts

		switch(currentState){
		case State.Locked:
			// The player lacks the stars. For example, a price of 50 with 30 stars opens the shop
			// screen instead of the purchase popup.
			if(_customization.starPrice > GameManager.gameData.allAvailableStars){
				MenuSystem.Instance.fullScreenSpawner.PushScreen(MyUIFullscreen.FullScreenType.Shop,1);				
			}
			else{
				MenuSystem.Instance.popupSpawner.PushYesNoPopup(GameManager.getLocalizedText("_PopupConfirmBuyItem", _customization.starPrice), null, _BuyYes, _BuyNo, true);
			}
			break;
		case State.Available:

            // Equipping stores the whole result customization as current, notifies listeners of
            // the player change and pops the current screen.
            currentState = State.Activated;
            GameManager.gameData.SetCurrentPlayerCustomization(_resultCustomization);
            MenuSystem.Instance.fullScreenSpawner.NotifyPlayerChanged();
			
			MenuSystem.Instance.fullScreenSpawner.PopScreen();
			break;
			
		case State.Activated:
			currentState = State.Available;
            // Removal stores, as current, what PlayerCustomization.Remove returns for the result
            // customization and this item.
            GameManager.gameData.SetCurrentPlayerCustomization(PlayerCustomization.Remove(_resultCustomization, _customization));
            MenuSystem.Instance.fullScreenSpawner.NotifyPlayerChanged();
			break;
		}
		RefreshVisual();
		GameManager.PlaySound("MenuStoneButton");
	}
	
	#endregion

	/// <summary>
	/// Runs when the popup is confirmed. It records the purchase and marks the item available, so
	/// the next click equips it. Then it closes the popup.
	/// </summary>
	private void _BuyYes (){
		
		GameManager.gameData.PurchasePlayerCustomization(_customization);
		currentState = State.Available;
		RefreshVisual();
		MenuSystem.Instance.popupSpawner.Pop();

	}

	private void _BuyNo(){
		MenuSystem.Instance.popupSpawner.Pop();
	}

	/// <summary>
	/// Replaces the base text logic. When locked, the label is hidden and the star element shows
	/// the price. The other states hide the star element and show a label. Unlike the base,
	/// activation does not hide the button here.
	/// </summary>
	protected override void RefreshVisual ()
	{
		switch(currentState){
		case State.Locked:
			centerText.gameObject.SetActive(false);
			starElement.SetActive(true);
			_starText.text = _customization.starPrice.ToString();
			break;
			
		case State.Available:
			centerText.gameObject.SetActive(true);
			starElement.SetActive(false);
			centerText.text = GameManager.getLocalizedText(textKeyAvailable);
			break;
			
		case State.Activated:
			centerText.gameObject.SetActive(true);
			starElement.SetActive(false);
			centerText.text = GameManager.getLocalizedText(textKeyActivated);
			break;
		}
	}
}
