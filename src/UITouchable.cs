using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Graphic that accepts every raycast and builds no vertices, giving a touch area that draws
/// nothing.
/// </summary>
public class UITouchable : Graphic {

	public override bool Raycast (Vector2 sp, Camera eventCamera)
	{
		return true;
	}

	protected override void OnFillVBO (System.Collections.Generic.List<UIVertex> vbo)
	{
	}
}
