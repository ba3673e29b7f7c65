/*
 * A level-won row showing the run time. When showToBeat is true it also shows a localized message
 * with the gold target time; otherwise that text is empty.
 */
using UnityEngine;

public class MyUILevelWonElementTime : MyUILevelWonElement
{
	public UnityEngine.UI.Text timeText;
	public UnityEngine.UI.Text toBeatText;

	public void Init (string time, string toBeat, bool showToBeat)
	{
		timeText.text = time;
		toBeatText.text = showToBeat ? GameManager.getLocalizedText("_RatingMessageGold", toBeat) : string.Empty;
	}
}
