/*
 * Base for level-won rows. ShowElement shows the row, plays a sound and returns the seconds to
 * wait before the next row.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// MyUI level won element.
/// </summary>
public class MyUILevelWonElement : MyUIElement
{
	public Image icon;
	
	public virtual float ShowElement()
	{
		Show();
		PlayShowSound();
		return 1.0f;
	}
	
	protected void PlayShowSound()
	{
		GameManager.PlaySound ("MenuWonElement");
	}
}
