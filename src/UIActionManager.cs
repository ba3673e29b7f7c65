/*
 * UI button handlers: a static button-sound helper and a pause toggle.
 */
using UnityEngine;
using SpitNRun;

public class UIActionManager : MonoBehaviour {

	public static void PlayButtonSound(){
		GameManager.PlaySound("guiButton");
	}

	/// <summary>
	/// Ignored while the player can't be steered or the level-won screen is on top. Otherwise a
	/// call while paused pops every screen, and a call while running pauses and pushes the pause
	/// screen.
	/// </summary>
	public void PauseGame(){
		if (!GameManager.player.canBeSteered) {
						return;
				}

		if (MenuSystem.Instance.fullScreenSpawner.TopScreenType () == MyUIFullscreen.FullScreenType.LevelWon){ // dont allow to pause on victory
			return;
		}

		if (GameManager.isPaused) {
						MenuSystem.Instance.fullScreenSpawner.PopAllScreens (true);
				} else {
						GameManager.setPaused (true);
						MenuSystem.Instance.fullScreenSpawner.PushScreen (MyUIFullscreen.FullScreenType.Pause,0);
				}
	}
}
