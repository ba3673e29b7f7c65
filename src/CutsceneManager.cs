using System.Collections;
using UnityEngine;

/// <summary>
/// Runs a cutscene (the intro or the outro) for its length with the skip button shown; when it
/// ends or is skipped, the game goes on.
/// </summary>
public abstract class CutsceneManager<T> : MonoBehaviour where T : CutsceneManager<T>
{
	public static T Instance { get; private set; }

	public float length = 20f;

	bool _done;

	void Awake()
	{
		Instance = (T)this;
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
		GoOn();
	}

	protected abstract void GoOn();

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}
}
