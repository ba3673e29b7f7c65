/*
 * A button that picks the boy or girl customization for the player. Setting type rewires the click
 * listener and the icon. A click stores the choice in game data, applies it to currentStagePlayer
 * if one is set, notifies the fullscreen spawner and plays a click sound. Show and Hide toggle
 * whether the button accepts clicks.
 */
using UnityEngine;
using UnityEngine.UI;
using CalbeVio.Infrastructure;

public class MyUIGenderButton : MyUIElement
{
	public enum GenderButtonType
	{
		Male, Female
	};

    GenderButtonType __type;
    Button _button;
	public Sprite maleSprite;
	public Sprite femaleSprite;
	public Image iconImage;
	public StagePlayer currentStagePlayer { set; get; }

	public GenderButtonType type { get { return __type; } set { __SetType (value); } }

	private void __SetType(GenderButtonType t)
	{
        __type = t;
        initButton();
	}

	/// <summary>
	/// Awake is called when the script instance is being loaded.
	/// </summary>
	public override void Awake()
    {
        base.Awake();
        _button = this.GetComponent<Button>();
    }

    private void initButton()
    {
		// Until Awake has found the Button component, a type assignment only stores the value and
		// sets no listener or sprite.
		if (_button)
		{
			// Clearing listeners first stops repeated type assignments from stacking handlers.
			_button.onClick.RemoveAllListeners();
			switch (type)
			{
			case GenderButtonType.Male:
				_button.onClick. AddListener (() => {Male();});
				iconImage.sprite = maleSprite;
	            break;
			case GenderButtonType.Female:
                _button.onClick.AddListener(() => { Female(); });
				iconImage.sprite = femaleSprite;
	            break;
	        }
	    }
    }

	private void PlaySound()
	{
		GameManager.PlaySound ("MenuStoneButton");
	}

	private void Male()
	{
		GameManager.gameData.SetCurrentPlayerCustomization (GameManager.gameData.boyCustomization);
		// currentStagePlayer may be unset. The choice is still saved and the spawner is still
		// notified.
		if (currentStagePlayer) currentStagePlayer.SetPlayerCustomization (GameManager.gameData.getCurrentPlayerCustomization ());
		MenuSystem.Instance.fullScreenSpawner.NotifyPlayerChanged();
		PlaySound ();
	}
	private void Female()
	{
        GameManager.gameData.SetCurrentPlayerCustomization (GameManager.gameData.girlCustomization);
		if (currentStagePlayer) currentStagePlayer.SetPlayerCustomization (GameManager.gameData.getCurrentPlayerCustomization ());
		MenuSystem.Instance.fullScreenSpawner.NotifyPlayerChanged();
        PlaySound();
    }

    protected override void _Show()
    {
        base._Show();
        _button.interactable = true;
    }

    public override void Hide(bool markedForDestruction = false)
    {
        base.Hide(markedForDestruction);
        _button.interactable = false;
    }
}
