using UnityEngine;
using UnityEngine.UI;

public abstract class MyUIActivateItemButton : MyUIElement {
	/* This class represents a button that can toggle between three states, like the toggle byt more generic and has an additonal touch up event
	 * 
	 * whenever the player touches it something happens in a derived class */
	

	protected enum State{Locked, Available, Activated}

	protected Image _buttonImage;
	protected Button _button;

	public Text centerText;
	
	protected string textKeyLocked;
	protected string textKeyAvailable;
	protected string textKeyActivated;
	
	protected State currentState;
	
	
	/// <summary>
	/// All three text keys start as null, which RefreshVisual shows as empty text. Subclasses set
	/// them after calling base.Awake.
	/// </summary>
	public override void Awake() {
		base.Awake ();
		_buttonImage = GetComponent<Image>();
		_button = GetComponent<Button>();
		_button.onClick.AddListener(PerformAction);
		
		textKeyActivated = null;
		textKeyAvailable = null;
		textKeyLocked = null;
		currentState = State.Locked;
	}
	
	public abstract void UpdateState();

	protected virtual void RefreshVisual(){
		switch(currentState){
			
		case State.Locked:
			centerText.text = (textKeyLocked == null) ? string.Empty : GameManager.getLocalizedText(textKeyLocked);
			break;
			
		case State.Available:
			centerText.text = (textKeyAvailable == null) ? string.Empty : GameManager.getLocalizedText(textKeyAvailable);
			break;
			
		case State.Activated:
			centerText.text = (textKeyActivated == null) ? string.Empty : GameManager.getLocalizedText(textKeyActivated);
			// An activated button hides itself in this base version.
			Hide(false);
			break;
		}
	}

	#region implemented abstract members of MyUIElement
	
	protected override void _Show ()
	{
		base._Show ();
		// The state is recomputed each time the button is shown, because the game data may have
		// changed while it was hidden.
		UpdateState();
		RefreshVisual();
	}
	
	#endregion
	
	protected abstract void PerformAction();
}
