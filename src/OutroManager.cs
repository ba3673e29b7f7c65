using System.Collections;
using UnityEngine;

/// <summary>
/// Runs the outro scene for its length with the skip button shown; when it ends or is skipped
/// the game goes back to the main menu.
/// </summary>
public class OutroManager : MonoBehaviour
{
	public static OutroManager Instance { get; private set; }

	public float length = 20f;

	bool _done;

	void Awake()
	{
		Instance = this;
	}

	IEnumerator Start()
	{
		MenuSystem.Instance.popupSpawner.PushSkipButton();
		yield return new WaitForSeconds(length);
		Skip();
	}

	public void Skip()
	{
		if (_done)
		{
			return;
		}
		_done = true;
		MenuSystem.Instance.popupSpawner.PopSkipButton();
		GameManager.LoadMainMenu(true);
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}
}
