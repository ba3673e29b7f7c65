/*
 * Static page builders that each fill a freshly created MyUIPageBase with the widgets of one menu
 * screen and return that same page. Each BuildPage only places elements through the page's add
 * methods at fixed local positions, where x is the offset from center and y the height; nothing
 * here shows the page or wires input. Stacked menus start y one step above the top slot and
 * subtract the step before each button, so reordering the lines reorders the buttons. A spit
 * button must be created before addRoundButtonToSpitButton is called with it, because the icon
 * copies that button's position and action.
 */
using UnityEngine;
using SpitNRun;

public class MUFP_GenderFirst
{
	public static MyUIPageBase BuildPage(MyUIPageBase pageBase)
	{
		//add elements...
		var player = pageBase.ShowStagePlayer();
		// The continue button sits above the two gender buttons, which are mirrored 18.5 units
		// left and right of center at y 68.
		pageBase.addSpitButton(MyUISpitButton.SpitButtonType.StartGameContinued, new Vector2(0.0f, 81));
		
		pageBase.addGenderButton(MyUIGenderButton.GenderButtonType.Male, new Vector2(-18.5f, 68), player);
		pageBase.addGenderButton(MyUIGenderButton.GenderButtonType.Female, new Vector2(18.5f, 68), player);
		
		
		
		return pageBase;
	}
}

public class MUFP_MainMenu
{
	public static MyUIPageBase BuildPage(MyUIPageBase pageBase)
	{
		//add elements...
		if ( GameManager.IsFirstStartOfGame() )
		{
			// On first start only the title and a single start button appear; every later start
			// gets the full four-entry menu with the title raised from 80 to 87.
			MyUISpitButton buttonStart;
			pageBase.addAppName(new Vector2(0.0f /* Center */, 80));
			buttonStart = pageBase.addSpitButton(MyUISpitButton.SpitButtonType.StartGame, new Vector2(5, 52));
			pageBase.addRoundButtonToSpitButton(MyUIRoundButton.RoundButtonType.Start, buttonStart);
		}
		else
		{
			MyUISpitButton buttonStart, buttonSkills, buttonMoreGames, buttonStars;

			float btnHeightOffset = 12f;
			// Starting one step above the first slot lets each button decrement before it is
			// placed: y begins at 80, then the buttons land at 68, 56, 44 and 32.
			float btnPositionOffsetY = 68f + btnHeightOffset;

			pageBase.addAppName(new Vector2(0.0f /* Center */, 87));

			btnPositionOffsetY -= btnHeightOffset;
			// The x offsets differ per button (5, 10, 2, 7.5), so the stack is not a straight
			// column; each round icon follows its button wherever it lands.
			buttonStart = pageBase.addSpitButton(MyUISpitButton.SpitButtonType.ContinueGame, new Vector2(5, btnPositionOffsetY));
			// Called right after the spit button is positioned, since the icon takes that button's
			// position plus a fixed left offset and shares its action.
			pageBase.addRoundButtonToSpitButton(MyUIRoundButton.RoundButtonType.Start, buttonStart);

			btnPositionOffsetY -= btnHeightOffset;
			buttonSkills = pageBase.addSpitButton(MyUISpitButton.SpitButtonType.Customize, new Vector2(10, btnPositionOffsetY));
			pageBase.addRoundButtonToSpitButton(MyUIRoundButton.RoundButtonType.Lifes, buttonSkills);

			btnPositionOffsetY -= btnHeightOffset;
			buttonMoreGames = pageBase.addSpitButton(MyUISpitButton.SpitButtonType.MoreGames, new Vector2(2, btnPositionOffsetY));
			pageBase.addRoundButtonToSpitButton(MyUIRoundButton.RoundButtonType.MoreGames, buttonMoreGames);

			btnPositionOffsetY -= btnHeightOffset;
			buttonStars = pageBase.addSpitButton(MyUISpitButton.SpitButtonType.FreeStars, new Vector2(7.5f, btnPositionOffsetY));
			pageBase.addRoundButtonToSpitButton(MyUIRoundButton.RoundButtonType.Star, buttonStars);
		}

		return pageBase;
	}

}

public class MUFP_Shop
{
	public static MyUIPageBase BuildPage(MyUIPageBase pageBase, InAppPurchase iap)
	{
		//add elements...
		if ( iap != null )
		{
			// The purchase's stage object is set first, which hides it at once and registers it
			// with the fullscreen; the page reveals it later when shown.
			pageBase.SetStageObject(iap.getNewStageObject());
			
			pageBase.addItemTitle(iap.title, new Vector2(0.0f /* Center */, 86));
			
			// Gem offers drop the buy button to y 60, six units below the others, leaving room for
			// the ad-free badge placed at y 55.
			if ( iap.type == InAppPurchase.Type.Gem )
				pageBase.addIAPButton(new Vector2(0.0f /* Center */, 60), iap);
			else
				pageBase.addIAPButton(new Vector2(0.0f /* Center */, 66), iap);
			
			// Star packs carry a fixed discount label, 60 for Star5000 and 75 for Star15000; Gem
			// gets the ad-free badge instead, which addAdFree skips in the special version. Other
			// types get neither.
			if ( iap.type == InAppPurchase.Type.Star5000 )
				pageBase.addDiscount(new Vector2(21, 71), 60);
			else if (iap.type == InAppPurchase.Type.Star15000 )
				pageBase.addDiscount(new Vector2(21, 71), 75);
			else if ( iap.type == InAppPurchase.Type.Gem )
				pageBase.addAdFree(new Vector2(-19, 55));
			
			pageBase.addItemDescription(iap.description, new Vector2(0.0f /* Center */, 77));
		}
		else
		{
			// Without a purchase, the page shows a localized free-stars title and the free star
			// system, which the page refreshes on every show.
			pageBase.addItemTitle(GameManager.getLocalizedText("_MenuFreeStars"), new Vector2(0.0f /* Center */, 86));
			pageBase.addFreeStarSystem(new Vector2(0.0f /* Center */, 80));
		}
		
		return pageBase;
	}
}

public class MUFP_Pause
{
	public static MyUIPageBase BuildPage(MyUIPageBase pageBase)
	{
		//add elements...
		MyUISpitButton buttonRestart, buttonCheckpoint, buttonSkills, buttonMoreGames, buttonStar, buttonQuit;
		
		float btnHeightOffset = 11.5f;
		// Six buttons step down 11.5 units from the top slot: y is 91, 79.5, 68, 56.5, 45 and
		// 33.5.
		float btnPositionOffsetY = 91f + btnHeightOffset;
		
		btnPositionOffsetY -= btnHeightOffset;
		buttonRestart = pageBase.addSpitButton(MyUISpitButton.SpitButtonType.RestartLevel, new Vector2(-1.5f, btnPositionOffsetY));
		pageBase.addRoundButtonToSpitButton(MyUIRoundButton.RoundButtonType.Restart, buttonRestart);
		
		btnPositionOffsetY -= btnHeightOffset;
		buttonCheckpoint = pageBase.addSpitButton(MyUISpitButton.SpitButtonType.ReturnCheckpoint, new Vector2(5.9f, btnPositionOffsetY));
		pageBase.addRoundButtonToSpitButton(MyUIRoundButton.RoundButtonType.Checkpoint, buttonCheckpoint);
		
		btnPositionOffsetY -= btnHeightOffset;
		buttonSkills = pageBase.addSpitButton(MyUISpitButton.SpitButtonType.Customize, new Vector2(13.0f, btnPositionOffsetY));
		pageBase.addRoundButtonToSpitButton(MyUIRoundButton.RoundButtonType.Lifes, buttonSkills);
		
		btnPositionOffsetY -= btnHeightOffset;
		buttonMoreGames = pageBase.addSpitButton(MyUISpitButton.SpitButtonType.MoreGames, new Vector2(2.1f, btnPositionOffsetY));
		pageBase.addRoundButtonToSpitButton(MyUIRoundButton.RoundButtonType.MoreGames, buttonMoreGames);
		
		btnPositionOffsetY -= btnHeightOffset;
		buttonStar = pageBase.addSpitButton(MyUISpitButton.SpitButtonType.FreeStars, new Vector2(10.8f, btnPositionOffsetY));
		pageBase.addRoundButtonToSpitButton(MyUIRoundButton.RoundButtonType.Star, buttonStar);
		
		btnPositionOffsetY -= btnHeightOffset;
		// The last entry returns to level select and is paired with the Quit icon.
		buttonQuit = pageBase.addSpitButton(MyUISpitButton.SpitButtonType.ReturnLevelSelect, new Vector2(1.9f, btnPositionOffsetY));
		pageBase.addRoundButtonToSpitButton(MyUIRoundButton.RoundButtonType.Quit, buttonQuit);
		
		return pageBase;
	}
}

public class MUFP_PauseLevelSelect
{
	public static MyUIPageBase BuildPage(MyUIPageBase pageBase)
	{
		//add elements...
		MyUISpitButton buttonSkills, buttonMoreGames, buttonStar, buttonQuit;
		
		float btnHeightOffset = 16f;
		// Four buttons 16 units apart: y is 86, 70, 54 and 38.
		float btnPositionOffsetY = 86f + btnHeightOffset;
		
		btnPositionOffsetY -= btnHeightOffset;
		buttonSkills = pageBase.addSpitButton(MyUISpitButton.SpitButtonType.Customize, new Vector2(0.0f, btnPositionOffsetY));
		pageBase.addRoundButtonToSpitButton(MyUIRoundButton.RoundButtonType.Lifes, buttonSkills);
		
		btnPositionOffsetY -= btnHeightOffset;
		buttonMoreGames = pageBase.addSpitButton(MyUISpitButton.SpitButtonType.MoreGames, new Vector2(8.0f, btnPositionOffsetY));
		pageBase.addRoundButtonToSpitButton(MyUIRoundButton.RoundButtonType.MoreGames, buttonMoreGames);
		
		btnPositionOffsetY -= btnHeightOffset;
		buttonStar = pageBase.addSpitButton(MyUISpitButton.SpitButtonType.FreeStars, new Vector2(3.6f, btnPositionOffsetY));
		pageBase.addRoundButtonToSpitButton(MyUIRoundButton.RoundButtonType.Star, buttonStar);
		
		btnPositionOffsetY -= btnHeightOffset;
		// On this page the quit entry leads to the main menu rather than to level select.
		buttonQuit = pageBase.addSpitButton(MyUISpitButton.SpitButtonType.ReturnMainMenu, new Vector2(11.5f, btnPositionOffsetY));
		pageBase.addRoundButtonToSpitButton(MyUIRoundButton.RoundButtonType.Quit, buttonQuit);
		
		return pageBase;
	}
}

public class MUFP_SettingsA
{
	public static MyUIPageBase BuildPage(MyUIPageBase pageBase)
	{
		//add elements...
		pageBase.addSlider(MyUISlider.SliderType.GlobalVolume, new Vector2(0.0f /* Center */, 70));
		// The three sliders are centered 15 units apart, from y 70 down to 40; each slider's
		// behavior comes from its type.
		pageBase.addSlider(MyUISlider.SliderType.MusicVolume, new Vector2(0.0f /* Center */, 55));
		pageBase.addSlider(MyUISlider.SliderType.JoystickSize, new Vector2(0.0f /* Center */, 40));
		
		return pageBase;
	}
}

public class MUFP_SettingsB
{
	public static MyUIPageBase BuildPage(MyUIPageBase pageBase)
	{
		//add elements...
		pageBase.addItemTitle(GameManager.getLocalizedText("_MenuPerformanceSettings"), 			new Vector2(0.0f /* Center */, 80));
		// Checkboxes sit 13 units apart under the localized title; the type selects which setting
		// each one toggles.
		pageBase.addCheckbox(MyUICheckbox.CheckBoxType.PlayerShadow, 				new Vector2(0.0f /* Center */, 65));
		pageBase.addCheckbox(MyUICheckbox.CheckBoxType.EnemyShadow, 				new Vector2(0.0f /* Center */, 52));
		pageBase.addCheckbox(MyUICheckbox.CheckBoxType.KillPosMarker, 				new Vector2(0.0f /* Center */, 39));
		
		return pageBase;
	}
}

public class MUFP_SettingsC
{
	public static MyUIPageBase BuildPage(MyUIPageBase pageBase)
	{
		//add elements...
		pageBase.addItemTitle(GameManager.getLocalizedText("_MenuAccountBackup"), 	new Vector2(0.0f /* Center */, 83));
		// Backup and restore are nudged 4 units left and right to stagger them; reset sits
		// centered under its own title.
		pageBase.addSpitButton(MyUISpitButton.SpitButtonType.BackupGame, 	new Vector2(-4, 70));
		pageBase.addSpitButton(MyUISpitButton.SpitButtonType.RestoreGame, 	new Vector2(4, 58));
		
		pageBase.addItemTitle(GameManager.getLocalizedText("_MenuResetGame"), 		new Vector2(0.0f /* Center */, 46));
		pageBase.addSpitButton(MyUISpitButton.SpitButtonType.ResetGame, 			new Vector2(0.0f /* Center */, 34));
		
		return pageBase;
	}
}

public class MUFP_SettingsD
{
	public static MyUIPageBase BuildPage(MyUIPageBase pageBase)
	{
		//add elements...
		if ( Debug.isDebugBuild )
		{
			// Cheat buttons are added only when Debug.isDebugBuild is true, so in release builds
			// this builder adds nothing to the page.
			pageBase.addItemTitle("Cheat", new Vector2(0.0f /* Center */, 80));
			pageBase.addSpitButton(MyUISpitButton.SpitButtonType._DebugAddStars, new Vector2(0.0f /* Center */, 70));
			pageBase.addSpitButton(MyUISpitButton.SpitButtonType._DebugAddKeys, new Vector2(0.0f /* Center */, 60));
			pageBase.addSpitButton(MyUISpitButton.SpitButtonType._DebugAddGem, new Vector2(0.0f /* Center */, 50));
			pageBase.addSpitButton(MyUISpitButton.SpitButtonType._DebugAddSkills, new Vector2(0.0f /* Center */, 40));
			pageBase.addSpitButton(MyUISpitButton.SpitButtonType._DebugInterstitial, new Vector2(0.0f /* Center */, 30));
			
		}
		
		return pageBase;
	}
}
