/*
 * A previous or next page arrow. Setting type rewires the click listener and picks the left or
 * right sprite. A click asks the parent fullscreen to change page and plays a click sound.
 */
using UnityEngine;
using UnityEngine.UI;
using CalbeVio.Infrastructure;

public class MyUIPageNavigationButton : MyUIElement
{
	public enum NaviButtonType
	{
		Prev, Next
	};
    NaviButtonType __type;
	public Sprite leftSprite;
	public Sprite rightSprite;
	public Image image;
	public MyUIFullscreen parent;
	Button _button;
	
	public NaviButtonType type { get { return __type; } set { __SetType (value); } }

	private void __SetType(NaviButtonType t)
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
		// Until Awake finds the Button component, setting type stores the value but wires nothing.
		if (_button)
		{
			// Listeners are cleared so a new type replaces the handler instead of adding one.
			_button.onClick.RemoveAllListeners();
			switch (type)
			{
			case NaviButtonType.Prev:
				_button.onClick. AddListener (Prev);
				image.sprite = leftSprite;
	            break;
			case NaviButtonType.Next:
                _button.onClick.AddListener(Next);
				image.sprite = rightSprite;
	            break;
	        }
	    }
    }

	private void PlaySound()
	{
		GameManager.PlaySound ("MenuStoneButton");
	}
	
	private void Prev()
	{
		// Without a parent, a click only plays the sound.
		if (parent)
			parent.SetPrevPage();
		PlaySound ();
	}
	private void Next()
	{
        if (parent)
            parent.SetNextPage();
        PlaySound();
    }
}
