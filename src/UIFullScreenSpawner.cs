/*
 * Manages a stack of fullscreen menu screens and the shared front overlay drawn above them. Init
 * must run before any push or pop, since it creates the stack. Pushing hides or discards the
 * current top screen, shows the new one and shows the overlay when the stack goes from empty to
 * one screen; popping reverses this and, once the stack is empty, hides the overlay, unpauses the
 * game and applies any player change flagged through NotifyPlayerChanged. After each change the
 * overlay's state follows the top screen's type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIFullScreenSpawner : MonoBehaviour
{
	private Stack<MyUIFullscreen> screenStack;
	public MyUIFullscreenFront front { get; private set; }
	public StagePlayer stagePlayerPrefab;
	public StageObject stageGemPrefab;
	public StageObject stageBagStarPrefab;
	public StageObject stageBarrelStarPrefab;
	public StageObject stageChestStarPrefab;
	public StageObject stagePUCanPrefab;
	public StageObject stagePUClockPrefab;
	public StageObject stagePUHeartPrefab;
	public StageObject stagePUSplatPrefab;
	public StageObject stageTrophyGoldPrefab;
	public StageObject stageTrophySilverPrefab;
	public StageObject stageTrophyBronzePrefab;
	public MyUIFullscreen fullScreenPrefab;


	/// <summary>
	/// Set by NotifyPlayerChanged and cleared when the stack empties, so the saved customization is
	/// applied to the live player once.
	/// </summary>
	bool _playerCustomizationChanged;

	public void SetFrontOverlayBase(MyUIFullscreenFront f)
	{
		// The previous overlay is destroyed immediately so only one front exists in the front
		// layer.
		if (front != null)
		{
			DestroyImmediate(front.gameObject);
		}
		
		front = (MyUIFullscreenFront)Instantiate(f);
		front.myTransform.SetParent(MenuSystem.Instance.frontLayer, false);
		// Placed 150 units below the front layer's origin.
		front.myRectTransform.localPosition = new Vector3(0, -150f, 0);
		front.gameObject.SetActive(true);
	}

	public void Init()
	{
		screenStack = new Stack<MyUIFullscreen>();
		_playerCustomizationChanged = false;
	}
	
	public StagePlayer getNewStagePlayer()
	{
		return (StagePlayer)Instantiate(stagePlayerPrefab);
	}
	
	void OnDestroy()
	{

	}


	void CustomizeForActiveScreen()
	{
		if (front == null)
			return;

		// With an empty stack the overlay keeps its last state.
		if (screenStack.Count > 0)
		{
			MyUIFullscreen screen = screenStack.Peek();
			if (screen)
			{
				switch(screen.type)
				{
				case MyUIFullscreen.FullScreenType.Settings:
					front.setSettingsState();
					break;
				case MyUIFullscreen.FullScreenType.Shop:
					front.setShopState();
					break;
				case MyUIFullscreen.FullScreenType.Skills:
					front.setSkillState();
					break;
				case MyUIFullscreen.FullScreenType.Achievements:
					front.setAchievementsState();
					break;
				case MyUIFullscreen.FullScreenType.LevelWon:
					front.setLevelWonState();
					break;
				default:
					front.setDefaultState();
					break;
				}
			}
		}
	}

	public void NotifyPlayerChanged()
	{
		_playerCustomizationChanged = true;
	}

	public MyUIFullscreen.FullScreenType TopScreenType()
	{
		MyUIFullscreen screen = screenStack.Count > 0 ? screenStack.Peek() : null;
		// Returns Undefined when the stack is empty or its top screen has been destroyed.
		return screen == null ? MyUIFullscreen.FullScreenType.Undefined : screen.type;
	}

	public void PushScreen(MyUIFullscreen.FullScreenType type, int pageIdx = 0)
	{
		MyUIFullscreen newScreen = (MyUIFullscreen)Instantiate(fullScreenPrefab);
		if (newScreen)
		{
			newScreen.myTransform.SetParent(MenuSystem.Instance.fullscreenLayer, false);
			newScreen.type = type;
			// Index 0 is the default, so SetPageIndex is called only for other pages.
			if (pageIdx != 0)
			{
				newScreen.SetPageIndex(pageIdx);
			}
			if (screenStack.Count > 0)
			{
				MyUIFullscreen oldscreen = screenStack.Peek();
				// An auto-hiding screen is removed and hidden for destruction, so popping the new
				// screen returns past it; any other screen is only hidden and comes back on pop.
				if (oldscreen.isAutoHiding)
				{
					screenStack.Pop();
					oldscreen.Hide(true);
				}
				else
				{
					oldscreen.Hide();
				}
			}
			newScreen.Show();
			screenStack.Push(newScreen);

			// The overlay appears only when the stack goes from empty to one screen.
			if (screenStack.Count == 1 && front != null)
			{
				front.Show();
			}
			GameManager.PlaySound("MenuScreen");
		}

		// Runs even if instantiation failed, then reflecting whatever screen is on top.
		CustomizeForActiveScreen();

	}
	
	public void PopScreen()
	{
		if (screenStack.Count >= 1)
		{
			MyUIFullscreen lastscreen = screenStack.Pop();
			if (lastscreen)
			{
				lastscreen.Hide(true);
			}
			if (screenStack.Count > 0)
			{
				// The screen beneath is shown again rather than rebuilt.
				screenStack.Peek().Show();
			}
			else
			{
				if (front != null)
				{
					front.Hide();
				}
				// Only emptying the stack unpauses the game and applies a flagged customization
				// change.
				GameManager.setPaused(false);
				if (_playerCustomizationChanged)
				{
					_playerCustomizationChanged = false;
					if ( GameManager.player )
						GameManager.player.customizer.SetCustomization(GameManager.gameData.getCurrentPlayerCustomization());
				}
			}
			CustomizeForActiveScreen();
			GameManager.ExternalSurveyViewClosed();
			MyHelper.GarbageCollect();
			GameManager.PlaySound("MenuScreen");
		}
	}
	
	public void PopAllScreens(bool doUnpause = true)
	{
		// Unlike PopScreen, this plays no sound and leaves the overlay state unchanged; passing
		// false for doUnpause keeps the game paused.
		while(screenStack.Count > 0)
		{
			MyUIFullscreen lastscreen = screenStack.Pop();
			if (lastscreen)
			{
				lastscreen.Hide(true);
			}
		}
		if (front != null)
		{
			front.Hide();
		}
		if (doUnpause)
		{
			GameManager.setPaused(false);
		}
		if (_playerCustomizationChanged)
		{
			_playerCustomizationChanged = false;
			if ( GameManager.player )
				GameManager.player.customizer.SetCustomization(GameManager.gameData.getCurrentPlayerCustomization());
		}
		GameManager.ExternalSurveyViewClosed();
		MyHelper.GarbageCollect();
	}
}
