/*
 * Shows a loader, asks Helper for the "LaunchScene" expansion-file settings with an error
 * callback, and forwards every OnGUI event to those settings' expansion files.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using CalbeVio.ExpansionFiles;
using CalbeVio.SpitAndRun;
using UnityEngine.UI;

public class FastLaunch : MonoBehaviour
{
	public GameObject Loader;
	public GameObject Error;
	public Text ErrorText;
	public Button ErrorButton;
	ExpansionFilesSettings Settings;

	// Use this for initialization
	void Start()
	{
		Error.SetActive(false);
		Loader.SetActive(true);
		// On error, the callback swaps the loader for an error panel showing the message, with its
		// button wired to quit.
		Settings = Helper.GetExpansionFilesSettings("LaunchScene", (string obj) =>
		{
			Error.SetActive(true);
			Loader.SetActive(false);
			ErrorButton.onClick.AddListener(_Quit);
			ErrorText.text = obj;
		});
	}

	void _Quit()
	{
		Application.Quit();
	}

	void OnGUI()
	{
		Settings.GetExpansionFiles().DoWorkInOnGUI();
	}
}
