/*
 * A description label that starts in lightColor and can be switched to darkColor.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyUIItemDescription : MyUIElement
{
	public Text text;
	public Color darkColor;
	public Color lightColor;
	
	public override void Awake ()
	{
		base.Awake ();
        text.color = lightColor;
    }

    public void SetDarkColor()
    {
        text.color = darkColor;
    }
    
    public void SetText(string t)
    {
        text.text = t;
    }
}
