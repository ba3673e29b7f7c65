/*
 * A single menu page that the page builders fill with widgets and that its parent fullscreen shows
 * and hides. GetPage creates the page from a resource prefab, parents it under the fullscreen and
 * leaves it inactive; builders then call the add methods, each of which instantiates a prefab,
 * parents it to the page at a local position and configures it. Round buttons are kept for a
 * staggered fade-in and the free star system for a refresh on each show. Showing also applies a
 * player customization to the parent's stage player and reveals an optional stage object with a
 * matching shadow on the front overlay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SpitNRun;

public class MyUIPageBase : MyUIElement
{
	/// <summary>
	/// Offset added in world space to a spit button's position, placing its round icon 20.5 units
	/// to the left.
	/// </summary>
	static Vector3 _spitButtonIconOffset = new Vector3(-20.5f, 0, 0);
	/// <summary>
	/// Optional item shown on the page; assigned only through SetStageObject.
	/// </summary>
	public StageObject stageObject { get; private set; }
	public MyUISlider sliderPrefab;
	public MyUISpitButton spitButtonPrefab;
	public MyUIItemDescription itemTitlePrefab;
	public MyUIItemDescription itemDescriptionPrefab;
	public MyUIActivateItemButtonPlayerCust activateItemButPlayerCustPrefab;
	public MyUILevelWon levelWonPrefab;
	public MyUIRoundButton roundButtonPrefab;
	public MyUIGenderButton genderButtonPrefab;
	public MyUICheckbox checkboxPrefab;
	public MyUISkillBar skillBarPrefab;
	public MyUIIAPButtons iapButtonPrefab;
	public MyUISocialButton socialButtonPrefab;
	public MyUIFreeStarSystem freeStarPrefab;
	public MyUIAppName appNamePrefab;
	public MyUIDiscount discountPrefab;
	public MyUINoAds noAdPrefab;
	/// <summary>
	/// Elements faded in one after another on show and hidden on hide; only round buttons are
	/// registered here.
	/// </summary>
	private List<MyUIElement> _fadeableElements;
	/// <summary>
	/// Elements refreshed on every show; only the free star system is registered here.
	/// </summary>
	private List<MyUIElement> _refreshableElements;

	/// <summary>
	/// Preview customization: the saved current customization combined with _playerCust, or null
	/// when the page was built without one.
	/// </summary>
	SpitNRun.PlayerCustomization _playerCustCombined;
	CustomBase _playerCust;
	MyUIFullscreen _parent;

	public static MyUIPageBase GetPage(MyUIFullscreen parent, CustomBase pc = null)
	{
		// The prefab is loaded by resource name on every call, and the instance must carry a
		// MyUIPageBase component.
		GameObject res = (GameObject)GameObject.Instantiate(Resources.Load("MyUIPageBase"), Vector3.zero, Quaternion.identity);
		
		res.transform.SetParent(parent.myTransform, false);
		MyUIPageBase pageComp = res.GetComponent<MyUIPageBase>();

		pageComp._playerCust = pc;
		// With a customization, the stage player later previews it merged onto the saved one;
		// without it, _RefreshStagePlayer falls back to the saved customization.
		if (pc != null)
		{
			pageComp._playerCustCombined = SpitNRun.PlayerCustomization.Combine(GameManager.gameData.getCurrentPlayerCustomization(), pc);
		}
		else
		{
			pageComp._playerCustCombined = null;
		}
	   

		res.GetComponent<MyUIPageBase>()._parent = parent;
		// Left inactive so the page stays invisible until its parent shows it.
		res.SetActive(false);
		
		return pageComp;
	}

	public override void Awake()
	{
		base.Awake();
		// The lists are created here, so the add methods that register elements depend on Awake
		// having run, which Unity does during Instantiate for an active object.
		_fadeableElements = new List<MyUIElement>();
		_refreshableElements = new List<MyUIElement>();
	}

	void addFadeableElement(MyUIElement e)
	{
		_fadeableElements.Add(e);
	}

	void addRefreshableElement(MyUIElement e)
	{
		_refreshableElements.Add(e);
	}

	protected override void _Show()
	{
		base._Show();
		// Cancels a delayed stage object reveal left over from an earlier show so it cannot fire
		// twice.
		this.StopAllCoroutines();
		// Each fadeable element starts 0.15 s after the previous one, in the order added: 0.15,
		// 0.30, 0.45 and so on.
		float delayTime = 0.15f;
		foreach(MyUIElement e in _fadeableElements)
		{
			e.Show(delayTime);
			delayTime += 0.15f;
		}
		foreach(MyUIElement e in _refreshableElements)
		{
			e.Refresh();
		}
		// The stage player is recustomized on every show, so a preview set by another page is
		// replaced.
		_RefreshStagePlayer();
		// A stage object takes precedence over the stage player for the shadow and appears 0.25 s
		// later; if neither exists, no shadow is shown.
		if (stageObject)
		{
			StartCoroutine(__ShowDelayed());
			MenuSystem.Instance.fullScreenSpawner.front.ShowShadow(stageObject.shadowSize, stageObject.shadowColor);
		}
		else if(_parent.getStagePlayer())
		{
			MenuSystem.Instance.fullScreenSpawner.front.ShowShadow(_parent.getStagePlayer().shadowSize, _parent.getStagePlayer().shadowColor);
		}
	}

	IEnumerator __ShowDelayed()
	{
		yield return new WaitForSeconds(0.25f);
		stageObject.Show();
	}

	public override void Hide(bool markedForDestruction = false)
	{
		// Stopping coroutines first keeps a pending delayed reveal from showing the stage object
		// after the page is hidden.
		StopAllCoroutines();
		base.Hide(markedForDestruction);
		foreach(MyUIElement e in _fadeableElements)
		{
			e.Hide(false);
		}
		if (stageObject)
		{
			stageObject.Hide(false);
		}
		MenuSystem.Instance.fullScreenSpawner.front.HideShadow();
	}

	public StagePlayer ShowStagePlayer()
	{
		// The parent owns the stage player; this only asks it to set one up and returns it.
		StagePlayer stagePlayer = _parent.SetStageObjectPlayer();
		return stagePlayer;
	}

	public void SetStageObject(StageObject so)
	{
		stageObject = so;
		// Hidden at once with true so the object stays invisible until __ShowDelayed reveals it.
		stageObject.Hide(true);
		_parent.SetupTheStageObject(stageObject);
	}
	#region Elements

	protected void _RefreshStagePlayer()
	{
		StagePlayer p = _parent.getStagePlayer();
		if ( p )
		{
			if (_playerCustCombined != null)
			{
				p.SetPlayerCustomization(_playerCustCombined);
			}
			else
			{
				p.SetPlayerCustomization(GameManager.gameData.getCurrentPlayerCustomization());
			}
		}
	}

	public void addSlider(MyUISlider.SliderType type, Vector2 position)
	{
		MyUISlider slider = (MyUISlider)Object.Instantiate(sliderPrefab);
		slider.myTransform.SetParent(this.myTransform, false);
		slider.myRectTransform.localPosition = new Vector3(position.x, position.y, 0);
		slider.type = type;
	}

	public void addSkillBar(SkillType type, Vector2 position)
	{
		MyUISkillBar skill = (MyUISkillBar)Object.Instantiate(skillBarPrefab);
		skill.myTransform.SetParent(this.myTransform, false);
		// Skill bars are shifted 10 units left of the given x and placed at z -50.
		skill.myRectTransform.localPosition = new Vector3(position.x - 10.0f, position.y, -50);
		skill.type = type;
	}
	
	public void addCheckbox(MyUICheckbox.CheckBoxType type, Vector2 position)
	{
		MyUICheckbox checkbox = (MyUICheckbox)Object.Instantiate(checkboxPrefab);
		checkbox.myTransform.SetParent(this.myTransform, false);
		checkbox.myRectTransform.localPosition = new Vector3(position.x, position.y, 0);
		checkbox.type = type;
	}

	public MyUISpitButton addSpitButton(MyUISpitButton.SpitButtonType type, Vector2 position)
	{
		MyUISpitButton spitButton = (MyUISpitButton)Object.Instantiate(spitButtonPrefab);
		// Parenting with worldPositionStays false keeps the prefab's local layout, so the
		// localPosition set next is relative to the page.
		spitButton.myTransform.SetParent(this.myTransform, false);
		spitButton.myRectTransform.localPosition = new Vector3(position.x, position.y, 0);
		spitButton.type = type;

		// Returned so the caller can attach a round icon with addRoundButtonToSpitButton.
		return spitButton;
	}

	public void addRoundButtonToSpitButton(MyUIRoundButton.RoundButtonType type, MyUISpitButton spitButton)
	{
		MyUIRoundButton roundButton = (MyUIRoundButton)Object.Instantiate(roundButtonPrefab);
		roundButton.myTransform.SetParent(this.myTransform, false);
		// Works in world positions, so the spit button must already be parented and positioned;
		// the icon then lands 20.5 units to its left.
		roundButton.myRectTransform.position = spitButton.myRectTransform.position + _spitButtonIconOffset;
		roundButton.type = type;
		// Sharing the action makes tapping the icon do the same as tapping the button.
		roundButton.action = spitButton.action;
		addFadeableElement(roundButton);
	}

	public void addRoundButton(MyUIRoundButton.RoundButtonType type, Vector2 position)
	{
		MyUIRoundButton button = (MyUIRoundButton)Object.Instantiate(roundButtonPrefab);
		button.myTransform.SetParent(this.myTransform,false);
		button.myRectTransform.localPosition = new Vector3(position.x, position.y, 0);
		button.type = type;

		addFadeableElement(button);
	}

	public void addGenderButton(MyUIGenderButton.GenderButtonType type, Vector2 position, StagePlayer p)
	{
		MyUIGenderButton button = (MyUIGenderButton)Object.Instantiate(genderButtonPrefab);
		button.myTransform.SetParent(this.myTransform,false);
		button.myRectTransform.localPosition = new Vector3(position.x, position.y, 0);
		button.currentStagePlayer = p;
		button.type = type;
	}
	

	public void addSocialButton(Vector2 position)
	{
		MyUISocialButton button = (MyUISocialButton)Object.Instantiate(socialButtonPrefab);
		button.myTransform.SetParent(this.myTransform,false);
		button.myRectTransform.localPosition = new Vector3(position.x, position.y, 0);
		button.InitButton();
	}

	public void addItemTitle(string descKey, Vector2 position)
	{
		MyUIItemDescription desc = (MyUIItemDescription)Object.Instantiate(itemTitlePrefab);
		desc.myTransform.SetParent(this.myTransform,false);
		desc.myRectTransform.localPosition = new Vector3(position.x, position.y, 0);
		desc.SetText(descKey);
		
	}

	public void addItemDescription(string descKey, Vector2 position, bool darkColor = false)
	{
		MyUIItemDescription desc = (MyUIItemDescription)Object.Instantiate(itemDescriptionPrefab);
		desc.myTransform.SetParent(this.myTransform,false);
		// Descriptions sit at z -70, unlike titles, which stay at 0.
		desc.myRectTransform.localPosition = new Vector3(position.x, position.y, -70);
		desc.SetText(descKey);
		if (darkColor)
			desc.SetDarkColor();
	}

	public void addActvItemButtonPlayerCust(Vector2 position)
	{
		MyUIActivateItemButtonPlayerCust actvButton = (MyUIActivateItemButtonPlayerCust)Object.Instantiate(activateItemButPlayerCustPrefab);
		actvButton.myTransform.SetParent(this.myTransform,false);
		actvButton.myRectTransform.localPosition = new Vector3(position.x, position.y, 0);
		// Receives both the raw customization and the combined preview; both are null when the
		// page was built without one.
		actvButton.SetCustomization(_playerCust, _playerCustCombined);
	}

	public void addIAPButton(Vector2 position, InAppPurchase iap)
	{
		MyUIIAPButtons iapButton = (MyUIIAPButtons)Object.Instantiate(iapButtonPrefab);
		iapButton.myTransform.SetParent(this.myTransform,false);
		iapButton.myRectTransform.localPosition = new Vector3(position.x, position.y, 0);
		iapButton.iap = iap;
	}

	public void addFreeStarSystem(Vector2 position)
	{
		MyUIFreeStarSystem freeStarSystem = (MyUIFreeStarSystem)Object.Instantiate(freeStarPrefab);
		freeStarSystem.myTransform.SetParent(this.myTransform, false);
		freeStarSystem.myRectTransform.localPosition = new Vector3(position.x, position.y, 0);
		
		addRefreshableElement(freeStarSystem);
	}

	public void addLevelWon(Vector2 position)
	{
		MyUILevelWon levelWonBar = (MyUILevelWon)Object.Instantiate(levelWonPrefab);
		levelWonBar.myTransform.SetParent(this.myTransform,false);
		levelWonBar.myRectTransform.localPosition = new Vector3(position.x, position.y, 0);
	}

	public void addAppName(Vector2 position)
	{
		MyUIAppName appNameBar = (MyUIAppName)Object.Instantiate(appNamePrefab);
		appNameBar.myTransform.SetParent(this.myTransform,false);
		appNameBar.myRectTransform.localPosition = new Vector3(position.x, position.y, 0);
	}

	public void addDiscount(Vector2 position, int discount)
	{
		MyUIDiscount discountBar = (MyUIDiscount)Object.Instantiate(discountPrefab);
		discountBar.myTransform.SetParent(this.myTransform,false);
		discountBar.myRectTransform.localPosition = new Vector3(position.x, position.y, 0);
		discountBar.SetPercentage(discount);
	}

	public void addAdFree(Vector2 position)
	{
		// In the special version the ad-free badge is not created at all.
		if (GameManager.Instance.isSpecialVersion)
			return;

		MyUINoAds noAds = (MyUINoAds)Object.Instantiate(noAdPrefab);
		noAds.myTransform.SetParent(this.myTransform, false);
		noAds.myRectTransform.localPosition = new Vector3(position.x, position.y, 0);
	}
	#endregion
}
