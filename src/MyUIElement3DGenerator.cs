/*
 * Creates an instance of one of six assigned 3D UI prefabs, chosen by element type, and attaches
 * it under a given parent transform.
 */
using UnityEngine;

public class MyUIElement3DGenerator : MonoBehaviour {
	public MyUIElement3D starPrefab;
	public MyUIElement3D gemPrefab;
	public MyUIElement3D clockPrefab;
	public MyUIElement3D spitSplatPrefab;
	public MyUIElement3D spitSodaPrefab;
	public MyUIElement3D heartPrefab;

	/// <summary>
	/// Parents with worldPositionStays false, so the copy keeps the prefab's local position,
	/// rotation and scale relative to the new parent.
	/// </summary>
	MyUIElement3D Instantiate(MyUIElement3D prefab, Transform parent) {
		MyUIElement3D el3d = (MyUIElement3D)Instantiate(prefab);
		el3d.transform.SetParent(parent, false);
		return el3d;
	}

	public MyUIElement3D get3dObject(UI3DElementType type, Transform parent) {
		switch(type) {
		case UI3DElementType.Star:
			return this.Instantiate(this.starPrefab, parent);
		case UI3DElementType.Gem:
			return this.Instantiate(this.gemPrefab, parent);
		case UI3DElementType.Clock:
			return this.Instantiate(this.clockPrefab, parent);
		case UI3DElementType.SpitSplat:
			return this.Instantiate(this.spitSplatPrefab, parent);
		case UI3DElementType.SpitSoda:
			return this.Instantiate(this.spitSodaPrefab, parent);
		case UI3DElementType.Heart:
			return this.Instantiate(this.heartPrefab, parent);
		default:
			// Any type value without a case here yields null, so callers must check the result.
			return null;
		}
	}
}
