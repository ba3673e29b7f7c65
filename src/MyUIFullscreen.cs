/*
 * Builds and runs a full-screen paged menu whose content depends on its screen type. Setting the
 * type resets the page index, creates a localized headline and fills the page list. It also adds
 * prev/next buttons once a second page appears, an exit button for most types and an auto-hide
 * flag. Showing activates any attached stage object, shows the current page and pushes a back-key
 * handler; hiding hides the page and pops that handler. Awake creates the page list and the 3D
 * background that holds the stage, so it must run before the type is set.
 */
using System.Collections.Generic;

using CalbeVio.Singleton;
using CalbeVio.Infrastructure;

using UnityEngine;
using UnityEngine.UI;

using SpitNRun;

public class MyUIFullscreen : MyUIElement {
	/// <summary>
	/// Kept so that the exact delegate pushed in _Show can be popped again in Hide, OnDestroy and
	/// _quitYes.
	/// </summary>
	CalbeVio.Infrastructure.OnBackKeyPressedDelegate backKeyDelegate;

	#region prefabs
	public MyUIPageNavigationButton pageNaviButtonPrefab;
	public Text headlinePrefab;
	public Button exitButtonPrefab;
	#endregion

	#region attributes
	public MyUIFullscreenBack background { get; private set; }
	public Transform stage;
	MyUIPageNavigationButton nextButton, prevButton;
	Button exitButton;
	List<MyUIPageBase> pages;
	int currentPageIndex;
	/// <summary>
	/// Optional object placed on the stage: activated on show, deactivated when the hide animation
	/// ends, and destroyed then if the screen is marked for destruction.
	/// </summary>
	StageObject stageObject;

	public enum FullScreenType {
		Undefined,
		MainMenu,
		Settings,
		Pause,
		Customize,
		CustomizeFirstTime,
		Skills,
		Hair,
		Cloth,
		Hand,
		Shoe,
		Hat,
		Shop,
		LevelWon,
		Achievements
	}
	FullScreenType __type;
	public FullScreenType type {
		get { return __type; }
		set { this.__SetType(value); }
	}
	/// <summary>
	/// Every assignment, even of the same value, reruns initFullscreen, which creates another
	/// headline and appends pages to the existing list without clearing it.
	/// </summary>
	void __SetType(FullScreenType t) {
		__type = t;
		this.initFullscreen();
	}

	public bool isAutoHiding { get; private set; }
	#endregion

	/// <summary>
	/// An existing StagePlayer is reused; if the stage object is missing or some other StageObject
	/// kind, a new player from the spawner replaces it.
	/// </summary>
	public StagePlayer SetStageObjectPlayer() {
		// Get new player, if there already is a player use it
		if(this.stageObject != null && this.stageObject is StagePlayer)
			return (StagePlayer)this.stageObject;

		StagePlayer stagePlayer = MenuSystem.Instance.fullScreenSpawner.getNewStagePlayer();
		this.SetStageObject(stagePlayer);
		return stagePlayer;
	}
	/// <summary>
	/// A null or destroyed object is skipped through Unity's bool conversion; otherwise it is
	/// parented to the stage with worldPositionStays false, taking the stage's local frame.
	/// </summary>
	public void SetupTheStageObject(StageObject obj) {
		if(obj)
			obj.transform.SetParent(this.stage, false);
	}
	void SetStageObject(StageObject obj) {
		this.stageObject = obj;
		SetupTheStageObject(obj);
	}
	public StagePlayer getStagePlayer() {
		return this.stageObject is StagePlayer ? (StagePlayer)this.stageObject : null;
	}

	void initFullscreen() {
		this.currentPageIndex = 0;

		this._initHeadline();
		this._initPages();
	}
	
	/// <summary>
	/// Rebuilds pages in place: the current page is hidden with kill set, the buttons are
	/// destroyed, _initPages refills the list and may recreate them, and the old index is shown
	/// again. ShowPageIdx clamps that index if the new list is shorter. The headline is not
	/// rebuilt.
	/// </summary>
	public void RefreshContent() {
		HidePage(this.currentPageIndex, true);
		this.pages.Clear();
		if(this.exitButton)
			Destroy(this.exitButton.gameObject);
		if(this.nextButton)
			Destroy(this.nextButton.gameObject);
		if(this.prevButton)
			Destroy(this.prevButton.gameObject);
		this._initPages();
		ShowPageIdx(this.currentPageIndex);
	}
	
	public override void Awake() {
		base.Awake();
		this.currentPageIndex = 0;
		this.pages = new List<MyUIPageBase>();
		// The background sits at local (0, 50, 5) under this element; the stage is then moved
		// under the background while keeping its world position.
		this.background = (MyUIFullscreenBack)Instantiate(UI3DLevelModelNotifier.backgroundPrefab);
		this.background.transform.SetParent(this.myTransform, false);
		this.background.transform.localPosition = new Vector3(0, 50, 5);

		// attach container
		this.stage.SetParent(this.background.transform, true);
	}
	void OnDestroy() {
		if(Singleton<BackKeyHandler>.Instance != null) {
			Singleton<BackKeyHandler>.Instance.PopDelegate(this.backKeyDelegate);
		}
	}
	/// <summary>
	/// Only records the index, and only when the page is in the list; nothing is shown until
	/// ShowPageIdx runs.
	/// </summary>
	protected void SetPage(MyUIPageBase page) {
		int idx = this.pages.IndexOf(page);
		if(idx >= 0)
			this.currentPageIndex = idx;
	}
	/// <summary>
	/// Negative indexes are ignored; indexes that are too large are stored and clamped later by
	/// ShowPageIdx.
	/// </summary>
	public void SetPageIndex(int index) {
		if(index >= 0)
			this.currentPageIndex = index;
	}
	/// <summary>
	/// Clamps before comparing: with 3 pages on index 2, SetNextPage asks for 3, which clamps to 2,
	/// so no page is hidden and page 2 is shown again. The old page is hidden only when the index
	/// really changes.
	/// </summary>
	public void ShowPageIdx(int index) {
		if(this.pages.Count > 0) {
			index = Mathf.Clamp(index, 0, this.pages.Count - 1);
			if(index != this.currentPageIndex) {
				HidePage(this.currentPageIndex);
				this.currentPageIndex = index;
			}
			this.pages[index].Show();
		}

		// Navigation buttons exist only after a second page was added, so this block runs with two
		// or more pages: prev hides on the first page, next on the last.
		if(this.pages.Count > 1) {
			if(index == 0)
				this.prevButton.Hide();
			else
				this.prevButton.Show();
			if(index >= (this.pages.Count - 1))
				this.nextButton.Hide();
			else
				this.nextButton.Show();
		}
	}
	/// <summary>
	/// Clamps like ShowPageIdx; with an empty list nothing is hidden, and kill is passed on to the
	/// page's Hide.
	/// </summary>
	protected void HidePage(int index, bool kill = false) {
		if(this.pages.Count > 0) {
			index = Mathf.Clamp(index, 0, this.pages.Count - 1);
			this.pages[index].Hide(kill);
		}
	}
	/// <summary>
	/// Navigation buttons are created exactly when the count reaches two, so single-page screens
	/// never get them.
	/// </summary>
	protected MyUIPageBase addPage(MyUIPageBase page) {
		this.pages.Add(page);
		// second page, add buttons
		if(this.pages.Count == 2)
			this.addNavigationButtons();
		return page;
	}
	protected void addNavigationButtons() {
		// Next button
		this.nextButton = (MyUIPageNavigationButton)Instantiate(this.pageNaviButtonPrefab);
		this.nextButton.myTransform.SetParent(this.myTransform, false);
		this.nextButton.myRectTransform.localPosition = new Vector3(37, 58.5f, 0);
		this.nextButton.parent = this;
		this.nextButton.type = MyUIPageNavigationButton.NaviButtonType.Next;
		//prevButton
		this.prevButton = (MyUIPageNavigationButton)Instantiate(this.pageNaviButtonPrefab);
		this.prevButton.myTransform.SetParent(this.myTransform, false);
		this.prevButton.myRectTransform.localPosition = new Vector3(-36, 58, 0);
		this.prevButton.parent = this;
		this.prevButton.type = MyUIPageNavigationButton.NaviButtonType.Prev;
	}
	public void SetNextPage() {
		ShowPageIdx(this.currentPageIndex + 1);
	}
	public void SetPrevPage() {
		ShowPageIdx(this.currentPageIndex - 1);
	}
	/// <summary>
	/// Settings has three pages plus a fourth only in debug builds. Shop adds one page per purchase
	/// not yet bought and then a final page built with null. Skills and Achievements add one page
	/// per entry, and the customization types add one per item for the current gender. Undefined
	/// gets no pages.
	/// </summary>
	void _initPages() {
		MyUIPageBase fistPickPage = null;
		MyUIPageBase page;

		switch(this.type) {
		case FullScreenType.Settings:
			this.addPage(MUFP_SettingsA.BuildPage(MyUIPageBase.GetPage(this)));
			this.addPage(MUFP_SettingsB.BuildPage(MyUIPageBase.GetPage(this)));
			this.addPage(MUFP_SettingsC.BuildPage(MyUIPageBase.GetPage(this)));
			if(Debug.isDebugBuild)
				this.addPage(MUFP_SettingsD.BuildPage(MyUIPageBase.GetPage(this)));
			break;
		case FullScreenType.MainMenu:
			this.addPage(MUFP_MainMenu.BuildPage(MyUIPageBase.GetPage(this)));
			break;
		case FullScreenType.Shop:
			foreach(InAppPurchase iap in InAppPurchase.allInAppPurchases) {
				if(!iap.alreadyPurchased())
					this.addPage(MUFP_Shop.BuildPage(MyUIPageBase.GetPage(this), iap));
			}
			this.addPage(MUFP_Shop.BuildPage(MyUIPageBase.GetPage(this), null));
			break;
		case FullScreenType.Skills:
			foreach(SkillType st in GameManager.gameData.skillData.allSkillTypes) {
				this.addPage(MUFP_Skill.BuildPage(MyUIPageBase.GetPage(this), st));
			}
			break;
		case FullScreenType.LevelWon:
			this.addPage(MUFP_LevelWon.BuildPage(MyUIPageBase.GetPage(this)));
			break;
		case FullScreenType.Pause:
			if(GameManager.getCurrentLevelData().levelType == LevelType.SelectLevel)
				this.addPage(MUFP_PauseLevelSelect.BuildPage(MyUIPageBase.GetPage(this)));
			else
				this.addPage(MUFP_Pause.BuildPage(MyUIPageBase.GetPage(this)));
			break;
		case FullScreenType.Customize:
			this.addPage(MUFP_Customize.BuildPage(MyUIPageBase.GetPage(this)));
			break;
		case FullScreenType.CustomizeFirstTime:
			this.addPage(MUFP_GenderFirst.BuildPage(MyUIPageBase.GetPage(this)));
			break;
		case FullScreenType.Hair:
			foreach(CustomHair c in PlayerCustomizationItems.getHairs(GameManager.gameData.gender)) {
				page = this.addPage(MUFP_CustomPlayer.BuildPage(MyUIPageBase.GetPage(this, c), c.nameKey));
				// When several items match, the last one wins, so the screen opens on an item
				// contained in the player's current customization.
				if(GameManager.gameData.getCurrentPlayerCustomization().Contains(c))
					fistPickPage = page;
			}
			break;
		case FullScreenType.Cloth:
			foreach(CustomShort c in PlayerCustomizationItems.getShorts(GameManager.gameData.gender)) {
				page = this.addPage(MUFP_CustomPlayer.BuildPage(MyUIPageBase.GetPage(this, c), c.nameKey));
				if(GameManager.gameData.getCurrentPlayerCustomization().Contains(c))
					fistPickPage = page;
			}
			break;
		case FullScreenType.Hand:
			foreach(CustomHand c in PlayerCustomizationItems.getHands(GameManager.gameData.gender)) {
				page = this.addPage(MUFP_CustomPlayer.BuildPage(MyUIPageBase.GetPage(this, c), c.nameKey));
				if(GameManager.gameData.getCurrentPlayerCustomization().Contains(c))
					fistPickPage = page;
			}
			break;
		case FullScreenType.Shoe:
			foreach(CustomShoe c in PlayerCustomizationItems.getShoe(GameManager.gameData.gender)) {
				page = this.addPage(MUFP_CustomPlayer.BuildPage(MyUIPageBase.GetPage(this, c), c.nameKey));
				if(GameManager.gameData.getCurrentPlayerCustomization().Contains(c))
					fistPickPage = page;
			}
			break;
		case FullScreenType.Hat:
			foreach(CustomHat c in PlayerCustomizationItems.getHat(GameManager.gameData.gender)) {
				page = this.addPage(MUFP_CustomPlayer.BuildPage(MyUIPageBase.GetPage(this, c), c.nameKey));
				if(GameManager.gameData.getCurrentPlayerCustomization().Contains(c))
					fistPickPage = page;
			}
			break;
		case FullScreenType.Achievements:
			foreach(Achievement achievement in Achievement.allAchievements) {
				page = this.addPage(MUFP_Achievements.BuildPage(MyUIPageBase.GetPage(this), achievement));
			}
			break;
		}

		// If first item could be pre-picked make sure this happens
		this.InitExitButton();
		this.InitAutoHide();
		// SetPage only stores the index; the page is shown later when the screen itself is shown.
		if(fistPickPage != null) {
			this.SetPage(fistPickPage);
		}
	}
	/// <summary>
	/// Main menu and level-won screens get no exit button; every other type gets one at (37, 93)
	/// that pops the current screen through the spawner.
	/// </summary>
	void InitExitButton() {
		switch(this.type) {
		case FullScreenType.MainMenu:
		case FullScreenType.LevelWon:
			break;
		default:
			Button exit = this.exitButton = (Button)Instantiate(this.exitButtonPrefab);
			exit.transform.SetParent(this.myTransform, false);
			exit.transform.localPosition = new Vector2(37, 93);
			exit.onClick.AddListener(MenuSystem.Instance.fullScreenSpawner.PopScreen);
			break;
		}
	}
	void InitAutoHide() {
		switch(this.type) {
		case FullScreenType.Shop:
		case FullScreenType.Achievements:
		case FullScreenType.Settings:
		case FullScreenType.Skills:
			this.isAutoHiding = true;
			break;
		default:
			this.isAutoHiding = false;
			break;
		}
	}
	/// <summary>
	/// Undefined, MainMenu, Pause and LevelWon have no key here and get no headline; Hand picks its
	/// key by gender.
	/// </summary>
	void _initHeadline() {
		string headlineLoca = null;

		switch(this.type) {
		case FullScreenType.Settings:
			headlineLoca = GameManager.getLocalizedText("_MenuSettings");
			break;
		case FullScreenType.Customize:
			headlineLoca = GameManager.getLocalizedText("_MenuCustomize");
			break;
		case FullScreenType.CustomizeFirstTime:
			headlineLoca = GameManager.getLocalizedText("_MenuGender");
			break;
		case FullScreenType.Skills:
			headlineLoca = GameManager.getLocalizedText("_MenuSkills");
			break;
		case FullScreenType.Hair:
			headlineLoca = GameManager.getLocalizedText("_MenuHair");
			break;
		case FullScreenType.Cloth:
			headlineLoca = GameManager.getLocalizedText("_MenuCloth");
			break;
		case FullScreenType.Hand:
			if(GameManager.gameData.gender == Gender.Boy)
				headlineLoca = GameManager.getLocalizedText("_MenuBandages");
			else
				headlineLoca = GameManager.getLocalizedText("_MenuGloves");
			break;
		case FullScreenType.Shoe:
			headlineLoca = GameManager.getLocalizedText("_MenuShoes");
			break;
		case FullScreenType.Hat:
			headlineLoca = GameManager.getLocalizedText("_MenuHat");
			break;
		case FullScreenType.Shop:
			headlineLoca = GameManager.getLocalizedText("_MenuShop");
			break;
		case FullScreenType.Achievements:
			headlineLoca = GameManager.getLocalizedText("_MenuAchievements");
			break;
		}

		if(headlineLoca != null) {
			Text title = (Text)Instantiate(this.headlinePrefab);
			title.transform.SetParent(this.myTransform, false);
			title.text = headlineLoca;
		}
	}
	/// <summary>
	/// Hides the current page without kill and pops the delegate that _Show pushed.
	/// </summary>
	public override void Hide(bool markedForDestruction = false) {
		base.Hide(markedForDestruction);

		this.HidePage(this.currentPageIndex);

		// Pop
		Singleton<BackKeyHandler>.Instance.PopDelegate(this.backKeyDelegate);
	}
	/// <summary>
	/// The stage object is destroyed only after the hide animation, and only when
	/// _markedForDestruction is set.
	/// </summary>
	public override void HideAnimEnded() {
		base.HideAnimEnded();
		// disable the stage object if any got attached
		if(this.stageObject) {
			this.stageObject.gameObject.SetActive(false);
			if(this._markedForDestruction) {
				Destroy(this.stageObject.gameObject);
			}
		}
	}
	/// <summary>
	/// The stage object is reactivated and the player's animation reset before the page is shown;
	/// after that, StopFadingAndShowInstantly is called on the stage object.
	/// </summary>
	protected override void _Show() {
		base._Show();
		if(this.stageObject) {
			this.stageObject.gameObject.SetActive(true);
		}
		StagePlayer player = getStagePlayer();
		if(player != null)
			player.ResetAnimation();
		this.ShowPageIdx(this.currentPageIndex);
		if(this.stageObject) {
			this.stageObject.StopFadingAndShowInstantly();
		}
		// A new delegate is built on each show and replaces the stored one, so Hide pops the
		// latest push. Back does nothing while a level loads; main menu asks before quitting,
		// level-won loads level select, and other types pop the screen.
		this.backKeyDelegate = delegate() {
			if(GameManager.isLevelLoading) {
				return;
			}
			if(this.type == FullScreenType.MainMenu) {
				MenuSystem.Instance.popupSpawner.PushYesNoPopup(
					GameManager.getLocalizedText("_PopupQuit"),
					GameManager.getLocalizedText("_PopupQuitHead"),
					() => {
						this._quitYes();
					},
					() => {
						this._quitNo();
					}
				);
			} else if (this.type == FullScreenType.LevelWon) {
				GameManager.LoadLevel(LevelType.SelectLevel);
			} else {
				MenuSystem.Instance.fullScreenSpawner.PopScreen();
			}
		};
		Singleton<BackKeyHandler>.Instance.PushDelegate(this.backKeyDelegate);
	}
	/// <summary>
	/// Closes the yes/no popup before popping the delegate and quitting.
	/// </summary>
	private void _quitYes() {
		MenuSystem.Instance.popupSpawner.Pop(null);

		// Remove our delegate since after the pop ended it will still be called once "Back" is pressed
		Singleton<BackKeyHandler>.Instance.PopDelegate(this.backKeyDelegate);

		// Now quit
		Application.Quit();
	}
	private void _quitNo() {
		MenuSystem.Instance.popupSpawner.Pop(null);
	}
}
