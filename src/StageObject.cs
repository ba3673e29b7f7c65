/*
 * Shows a spinning 3D object whose materials are replaced by per-object copies, optionally
 * switched to the menu system's stage shader, so that fading changes only those copies. Fades run
 * as coroutines at a rate of 8 per second on an inverted alpha value, and Hide, Show and
 * HideActionAndShow each stop any running fade first. HideActionAndShow fades out, runs an action,
 * then fades back in. StopFadingAndShowInstantly cuts that short by running the stored action and
 * making the object fully visible.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

public class StageObject : MonoBehaviour {

	public Vector2 shadowSize = MyUIFullscreenFront.defaultShadowSize;
	public Vector3 shadowColor = MyUIFullscreenFront.defaultColor;
	public bool keepShader;

	protected List<Material> materials;
	private UnityAction __action;

	protected Transform myTransform;

	protected float __currentAlpha;
	/// <summary>
	/// currentAlpha is the fade-out amount: 0 means opaque materials and 1 fully transparent. The
	/// backing field holds the material alpha, so setting 0.25 stores 0.75, and values beyond 0..1
	/// are clamped.
	/// </summary>
	protected float currentAlpha{ get{ return 1f - __currentAlpha; } set{ __currentAlpha = 1f - Mathf.Clamp01 (value); } }

	protected virtual void Awake(){
		materials = new List<Material> ();
		myTransform = transform;
		RefreshMaterials ();
		// Starts fully visible.
		SetFadeOut (0f);
	}

	void Update(){
		// Turns 90 degrees per second around its own y axis.
		myTransform.Rotate (new Vector3 (0f, Time.deltaTime * 90f, 0f));
	}

	protected void RefreshMaterials(){
		var renderers = new List<Renderer>();
		Renderer[] r = GetComponentsInChildren<SkinnedMeshRenderer> ();
		renderers.AddRange ((IEnumerable<Renderer>)r);
		r = GetComponentsInChildren<MeshRenderer> ();
		renderers.AddRange ((IEnumerable<Renderer>)r);
		var newMaterials = new List<Material> ();
		foreach (var renderer in renderers) {
			newMaterials.Add (renderer.sharedMaterial);
		}
		// Copies that no renderer uses any more are removed from the list and destroyed.
		var matsToRemove = new List<Material> (materials);
		matsToRemove.RemoveAll(newMat=>newMaterials.Contains(newMat));
		foreach (var mat in matsToRemove) {
			materials.Remove (mat);
			DestroyImmediate (mat);
		}

		foreach (var renderer in renderers) {
			// Renderers that already show one of this object's copies are left alone, so a
			// repeated call never copies a copy.
			if (!materials.Contains(renderer.sharedMaterial)){
				var newMat =  new Material (renderer.sharedMaterial);
				if (!keepShader){
					// With keepShader off, MenuSystem.Instance must already exist.
					newMat.shader = MenuSystem.Instance.stageShader;
					newMat.color = Color.white;
				}
				renderer.sharedMaterial = newMat;
				materials.Add (newMat);
			}
		}
	}

	private void SetFadeOut (float a){
		currentAlpha = a;
		foreach(var material in materials){
			var color = material.color;
			color.a = __currentAlpha;
			material.color = color;
		}
	}

	void OnDestroy () {
		foreach (var material in materials) {
			DestroyImmediate(material);
		}
	}

	public void Hide(bool instantly = false){
		StopAllCoroutines ();
		if (instantly) {
			// Applies a full fade before deactivating, so a later Show starts from transparent.
			SetFadeOut (1f);
			gameObject.SetActive (false);
		} else if (gameObject.activeSelf) {
			StartCoroutine (__Hide ());
		} else {
			SetFadeOut (1f);
		}
	}

	IEnumerator __Hide ()
	{
		while (currentAlpha < 1f) {
			// At 8 per second a full fade takes about an eighth of a second; the setter clamps at
			// 1, which ends the loop.
			SetFadeOut (currentAlpha + Time.deltaTime * 8f); 
			yield return null;
		}
		gameObject.SetActive (false);
	}

	public virtual void Show(){
		// The object is activated first because a coroutine cannot start on an inactive object.
		gameObject.SetActive (true);
		StopAllCoroutines ();
		StartCoroutine (__Show ());
	}

	IEnumerator __Show ()
	{
		while (currentAlpha > 0f) {
			SetFadeOut (currentAlpha - Time.deltaTime * 8f); 
			yield return null;
		}
	}

	public void HideActionAndShow (UnityAction action)
	{
		StopAllCoroutines ();
		// Stored so StopFadingAndShowInstantly can run it.
		__action = action;
		StartCoroutine (__HideActionAndShow (action));
	}

	public void StopFadingAndShowInstantly ()
	{
		StopAllCoroutines ();
		// Runs the last action given to HideActionAndShow, then makes the object fully visible.
		if (__action != null) {
			__action ();
		}
		SetFadeOut (0f);
	}

	IEnumerator __HideActionAndShow (UnityAction action)
	{
		while (currentAlpha < 1f) {
			SetFadeOut (currentAlpha + Time.deltaTime * 8f); 
			yield return null;
		}
		// The action runs only after the fade-out reaches 1.
		action ();
		while (currentAlpha > 0f) {
			SetFadeOut (currentAlpha - Time.deltaTime * 8f); 
			yield return null;
		}
	}
}
