/*
 * Text button whose type picks a localized label and one action, covering menu navigation, game
 * start, reset, level flow, backups and debug cheats. Setting type reruns initButton, which clears
 * old listeners, stores the chosen handler in action and adds it as the only click listener. Most
 * handlers play the click sound and call GameManager or the menu system's spawners; reset asks
 * through a yes/no popup first. Show and Hide toggle whether the button can be clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyUISpitButton : MyUIElement
{
    public enum SpitButtonType
    {
        StartGame,
        StartGameContinued,
        ContinueGame,
        ResetGame,
        Intro,
        ReturnCheckpoint,
        ReturnLevelSelect,
        ReturnMainMenu,
        RestartLevel,
        Customize,
        FreeStars,
        MoreGames,
        ContinueAfterWon,
        BackupGame,
        RestoreGame,

        /// <summary>
        /// Debug types use fixed English labels instead of localized text. Their handlers, except
        /// the interstitial one, act only in debug builds.
        /// </summary>
        _DebugAddKeys,
        _DebugAddStars,
        _DebugAddGem,
        _DebugAddSkills,
        _DebugInterstitial,
    }

    private SpitButtonType __type;
    public SpitButtonType type
    {
        get { return __type; }
        set { __SetType(value); }
    }

    private void __SetType(SpitButtonType t)
    {
        __type = t;
        initButton();
    }

    public Button button;
    public Text text;

    /// <summary>
    /// Exposes the handler that the current type selected; only initButton sets it, and it stays
    /// null until a type is set while button is assigned.
    /// </summary>
    public UnityEngine.Events.UnityAction action { get; private set; }

    private void initButton()
    {
        // With no button assigned, setting type stores the value but leaves action and the label
        // untouched.
        if (button)
        {
            button.onClick.RemoveAllListeners();
            switch (type)
            {
                case SpitButtonType.StartGame:
                    action = StartGame;
                    text.text = GameManager.getLocalizedText("_MenuStartNewGame");
                    break;
                case SpitButtonType.StartGameContinued:
                    action = StartGameAfterGender;
                    text.text = GameManager.getLocalizedText("_MenuStartNewGame");
                    break;
                case SpitButtonType.ContinueGame:
                    action = ContinueGame;
                    text.text = GameManager.getLocalizedText("_MenuContinueGame");
                    break;
                case SpitButtonType.ResetGame:
                    action = ResetGame;
                    text.text = GameManager.getLocalizedText("_MenuResetGame");
                    break;
                case SpitButtonType.Intro:
                    action = Intro;
                    text.text = GameManager.getLocalizedText("_MenuIntro");
                    break;
                case SpitButtonType.ReturnCheckpoint:
                    action = ReturnCheckpoint;
                    text.text = GameManager.getLocalizedText("_MenuReturnCheckpoint");
                    break;
                case SpitButtonType.ReturnLevelSelect:
                    action = ReturnLevelSelect;
                    text.text = GameManager.getLocalizedText("_MenuReturnLevelSelect");
                    break;
                case SpitButtonType.ReturnMainMenu:
                    action = ReturnMainMenu;
                    text.text = GameManager.getLocalizedText("_MenuReturnMainMenu");
                    break;
                case SpitButtonType.RestartLevel:
                    action = RestartLevel;
                    text.text = GameManager.getLocalizedText("_MenuRestartLevel");
                    break;
                case SpitButtonType.Customize:
                    action = Customize;
                    text.text = GameManager.getLocalizedText("_MenuCustomize");
                    break;
                case SpitButtonType.FreeStars:
                    action = FreeStars;
                    text.text = GameManager.getLocalizedText("_MenuFreeStars");
                    break;
                case SpitButtonType.MoreGames:
                    action = MoreGames;
                    text.text = GameManager.getLocalizedText("_MenuMoreGames");
                    break;
				case SpitButtonType.ContinueAfterWon:
                    action = ContinueAfterWon;
                    text.text = GameManager.getLocalizedText("_MenuContinueAfterWon");
					break;
                case SpitButtonType.BackupGame:
                    action = BackupGame;
                    text.text = GameManager.getLocalizedText("_MenuBackupAccount");
                    break;
                case SpitButtonType.RestoreGame:
                    action = RestoreGame;
                    text.text = GameManager.getLocalizedText("_MenuRestoreAccount");
                    break;

                case SpitButtonType._DebugAddKeys:
                    action = _addKeys;
                    text.text = "Keys";
                    break;
                case SpitButtonType._DebugAddStars:
                    action = _addStars;
                    text.text = "Stars";
                    break;
                case SpitButtonType._DebugAddGem:
                    action = _addDiamond;
                    text.text = "Diamond";
                    break;
                case SpitButtonType._DebugAddSkills:
                    action = _addSkills;
                    text.text = "Skills";
                    break;
                case SpitButtonType._DebugInterstitial:
                    action = _interstitial;
                    text.text = "Ad";
                    break;
            }

            // This leaves exactly one listener, since all were removed above; the label and the
            // action change together.
            button.onClick.AddListener(action);
        }
    }

    void PlaySound()
    {
        GameManager.PlaySound("MenuSpitButton");
    }

    #region Button Actions
    /// <summary>
    /// Static, so code outside this button can start the game too. A first start opens the
    /// first-time customization screen; any later start goes straight to level select.
    /// </summary>
    public static void StartOrContinueGame()
    {
        if (GameManager.IsFirstStartOfGame())
        {
            // start the game and let the player choose their character
            MenuSystem.Instance.fullScreenSpawner.PushScreen(MyUIFullscreen.FullScreenType.CustomizeFirstTime);
        }
        else // this is a normal start of the game or a continued game !
        {
            GameManager.LoadLevel(SpitNRun.LevelType.SelectLevel);
        }
    }

    /// <summary>
    /// StartGame and ContinueGame behave identically; only their labels differ.
    /// </summary>
    void StartGame()
    {
        StartOrContinueGame();
        PlaySound();
    }

    void ContinueGame()
    {
        StartOrContinueGame();
        PlaySound();
    }

    /// <summary>
    /// Logs true when the stored gender is Boy and false for any other value, then loads the intro
    /// rather than level select.
    /// </summary>
    void StartGameAfterGender()
    {
        GameManager.LogStartPlayerGender(GameManager.gameData.gender == SpitNRun.Gender.Boy);
        GameManager.LoadIntro();
        PlaySound();
    }

    void Intro()
    {
        GameManager.LoadIntro();
        PlaySound();
    }

    /// <summary>
    /// Asks for confirmation first; the click sound plays when an answer is chosen, not here.
    /// </summary>
    void ResetGame()
    {
        MenuSystem.Instance.popupSpawner.PushYesNoPopup(
            GameManager.getLocalizedText("_PopupReset"),
            GameManager.getLocalizedText("_MenuResetGame"),
            _ResetGameYes,
            _ResetGameNo,
            false);
    }

    /// <summary>
    /// Closes every popup and every fullscreen before resetting the game data.
    /// </summary>
    void _ResetGameYes()
    {
        PlaySound();
        MenuSystem.Instance.popupSpawner.PopAll();
        MenuSystem.Instance.fullScreenSpawner.PopAllScreens(true);
        GameManager.ResetGame();
    }

    /// <summary>
    /// Declining pops only the confirmation popup and leaves the screen underneath open.
    /// </summary>
    void _ResetGameNo()
    {
        PlaySound();
        MenuSystem.Instance.popupSpawner.Pop();
    }

    void ReturnCheckpoint()
    {
        // Without run data there is no checkpoint to return to, so the click does nothing, not
        // even play the sound.
        if (GameManager.runData == null)
        {
            return;
        }

        GameManager.player.MoveToCheckpoint(GameManager.runData.lastCheckpoint);
        PlaySound();
    }

    void ReturnLevelSelect()
    {
        // The abort is logged for the current level before level select replaces it.
        GameManager.LogLevelAborted(GameManager.getCurrentLevelData().levelType);
        GameManager.LoadLevel(SpitNRun.LevelType.SelectLevel);
        PlaySound();
    }

    void ReturnMainMenu()
    {
        GameManager.LoadMainMenu(true);
        PlaySound();
    }

    void RestartLevel()
    {
        // Logs the restart, reloads the same level type, then clears the run data so the retry
        // starts fresh.
        GameManager.LogLevelRestart(GameManager.getCurrentLevelData().levelType);
        GameManager.LoadLevel(GameManager.getCurrentLevelData().levelType);
        GameManager.runData.resetAll();
        PlaySound();
    }

    void Customize()
    {
        MenuSystem.Instance.fullScreenSpawner.PushScreen(MyUIFullscreen.FullScreenType.Customize);
        PlaySound();
    }

    void FreeStars()
    {
        // Free stars reuse the shop fullscreen; the extra argument 4 is what separates this push
        // from a plain shop push.
        MenuSystem.Instance.fullScreenSpawner.PushScreen(MyUIFullscreen.FullScreenType.Shop, 4);
        PlaySound();
    }

    void MoreGames()
    {
        // MoreGames, BackupGame and RestoreGame play the sound before calling GameManager, the
        // reverse of most other handlers.
        PlaySound();
        GameManager.ShowMoreGames();
    }

    void ContinueAfterWon()
    {
        GameManager.LoadLevel(SpitNRun.LevelType.SelectLevel);
        PlaySound();
    }

    void BackupGame()
    {
        PlaySound();
        GameManager.BackupGame();
    }

    void RestoreGame()
    {
        PlaySound();
        GameManager.RestoreGame();
    }


    /// <summary>
    /// Adds 10 keys, then refreshes the HUD key display only when a HUD exists; outside debug
    /// builds the click does nothing.
    /// </summary>
    void _addKeys()
    {
        if (Debug.isDebugBuild)
        {
            int amount = 10;

            GameManager.gameData.DidCollectKey(amount);
            if (GameManager.hud != null)
            {
                GameManager.hud.RefreshKeys();
            }
        }
    }

    /// <summary>
    /// Adds 50 stars; unlike _addKeys, it refreshes no HUD.
    /// </summary>
    void _addStars()
    {
        if (Debug.isDebugBuild)
        {
            int amount = 50;

            GameManager.gameData.DidCollectStar(amount);
        }
    }

    /// <summary>
    /// Calls the game data's gem-purchase method directly, and only in debug builds.
    /// </summary>
    void _addDiamond()
    {
        if (Debug.isDebugBuild)
        {
            GameManager.gameData.BuyLevelGemWithIAP();
        }
    }

    /// <summary>
    /// Raises each of the four listed skills, Health, Refill, Reservoir and Sleep, to its maximum
    /// level.
    /// </summary>
    void _addSkills()
    {
        if (Debug.isDebugBuild)
        {
            GameManager.gameData.skillData._debugSetMaxSkillLevel(SpitNRun.SkillType.Health);
            GameManager.gameData.skillData._debugSetMaxSkillLevel(SpitNRun.SkillType.Refill);
            GameManager.gameData.skillData._debugSetMaxSkillLevel(SpitNRun.SkillType.Reservoir);
            GameManager.gameData.skillData._debugSetMaxSkillLevel(SpitNRun.SkillType.Sleep);
        }
    }

    /// <summary>
    /// Unlike the other debug handlers, this one has no debug-build check.
    /// </summary>
    void _interstitial()
    {
        GameManager.ShowInterstitial(true);
    }
    #endregion // button actions

    /// <summary>
    /// Show re-enables clicks and Hide disables them after the base hide, so a hidden button
    /// ignores presses.
    /// </summary>
    protected override void _Show()
    {
        base._Show();

        button.interactable = true;
    }

    public override void Hide(bool markedForDestruction = false)
    {
        base.Hide(markedForDestruction);

        button.interactable = false;
    }
}
