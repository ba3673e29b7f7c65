/*
 * A level-won row that shows a 3D trophy whose mesh follows the rating, and fades it in by raising
 * the material alpha.
 */
using UnityEngine;
using System.Collections;
using SpitNRun;

public class MyUILevelWonElementTrophy : MyUILevelWonElement
{
	public Mesh trophyGoldMesh;
	public Mesh trophySilverMesh;
	public Mesh trophyBronzeMesh;
	public MeshFilter trophyMF;
	public MeshRenderer trophyMR;
	private Material trophyMaterial;
	
	private Achievement.Rating _rating;
	
	public override void Awake ()
	{
		base.Awake ();
		// The sharedMaterial is edited, so the alpha change reaches every renderer that uses this
		// material.
		trophyMaterial = trophyMR.sharedMaterial;
		trophyMaterial.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Ratings other than Bronze, Silver and Gold keep the current mesh.
	/// </summary>
	public Achievement.Rating rating { get { return _rating; } set {_rating = value; switch(_rating)
		{
		case Achievement.Rating.Bronze: trophyMF.sharedMesh = trophyBronzeMesh; break;
		case Achievement.Rating.Silver: trophyMF.sharedMesh = trophySilverMesh; break;
		case Achievement.Rating.Gold: trophyMF.sharedMesh = trophyGoldMesh; break;
		}} }
	
	void PlayTrophySound()
	{
		GameManager.PlaySound ("MenuTrophy");
	}
	
	public override float ShowElement ()
	{
		Show();
		StartCoroutine(_ShowTrophy());
		PlayTrophySound();
		// Returning 0 lets the next step run immediately while the fade continues. Alpha rises by
		// 1 per second, so a fade from 0 takes about one second.
		return 0.0f;
	}
	
	IEnumerator _ShowTrophy()
	{
		float alpha = trophyMaterial.color.a;
		while(alpha < 1.0f)
		{
			alpha += Time.deltaTime;
			trophyMaterial.color = new Color(1.0f, 1.0f, 1.0f, alpha);
			yield return null;
		}
		yield break;
	}
}
