/*
 * Raycast filter that rejects every location, so graphics on this object never receive pointer
 * hits.
 */
using UnityEngine;

public class UIPreventRaycast : MonoBehaviour , ICanvasRaycastFilter {

	#region ICanvasRaycastFilter implementation
	
	public bool IsRaycastLocationValid (Vector2 screenPoint, Camera eventCamera)
	{
		return false;
	}
	
	#endregion

}
