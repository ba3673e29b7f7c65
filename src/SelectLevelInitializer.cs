/*
 * On Awake, shows or hides the blocker graphic and collider together. They are shown only when
 * just the tutorial has been played and fewer than two keys are available.
 */
using UnityEngine;

public class SelectLevelInitializer : MonoBehaviour
{
	public GameObject blockerGfx;
	public GameObject blockerCollider;
	
	private void Awake()
	{
		ShowBlocker(isBlockCondition());
	}

	private bool isBlockCondition()
	{
		return GameManager.isOnlyTutorialPlayed() && GameManager.gameData.getAllAvailableKeys() < 2;
	}

	private void ShowBlocker(bool show)
	{
		blockerGfx.SetActive(show);
		blockerCollider.SetActive(show);
	}
}
