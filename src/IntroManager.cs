using System.Collections;
using UnityEngine;

/// <summary>
/// Runs the intro scene for its length with the skip button shown; when it ends or is skipped
/// the game goes on to the level select.
/// </summary>
public class IntroManager : MonoBehaviour
{
	public static IntroManager Instance { get; private set; }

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
		GameManager.LoadLevel(SpitNRun.LevelType.SelectLevel);
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}
}
