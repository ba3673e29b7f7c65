using UnityEngine;

/// <summary>
/// The loading overlay: MenuSystem keeps one under its root, shown from the start and whenever
/// GameManager loads a scene, hidden once the scene is ready.
/// </summary>
public class Loader : MonoBehaviour
{
	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
