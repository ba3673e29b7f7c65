/*
 * Drives a pooled falling icicle that starts inactive and shatters when it hits layer 8 or 9 or
 * when HitGround is called directly. Shattering freezes the rigidbody, hides the mesh, plays
 * particles and deactivates the object after 1 second. ResetIcicle restores the physics, layer and
 * model but does not reactivate the object.
 */
using UnityEngine;
using System.Collections;

public class FallingIcicleBoss : MonoBehaviour 
{
	private Rigidbody2D _myRigidbody2D;
	public ParticleSystem _myParticleSystem;
	private GameObject _myModel;
	
	public void Awake(){
		_myRigidbody2D=rigidbody2D;
		// The first MeshRenderer found in the children is treated as the visible model.
		_myModel=GetComponentInChildren<MeshRenderer>().gameObject;
		gameObject.SetActive(false);
		_myParticleSystem.Stop();
	}
	
	private void OnCollisionEnter2D(Collision2D coll){
		if ( coll.gameObject.layer == 9 || coll.gameObject.layer==8 ) {
			HitGround();
		}
	}
	
	public void HitGround(){
		GameManager.Play3DSound("SnowHit",transform,false);
		_myRigidbody2D.isKinematic=true;
		_myRigidbody2D.gravityScale=0;
		_myRigidbody2D.gameObject.layer=0;
		_myModel.SetActive(false);
		_myParticleSystem.Play();
		
		// Started by name, so ResetIcicle can stop it by name.
		StartCoroutine("HideCoroutine");
	}
	
	private IEnumerator HideCoroutine(){
		yield return new WaitForSeconds(1.0f);
		gameObject.SetActive(false);
		yield return null;
	}
	
	/// <summary>
	/// Stopping the hide coroutine first keeps an earlier shatter from deactivating a reused
	/// icicle.
	/// </summary>
	public void ResetIcicle(){
		StopCoroutine("HideCoroutine");
		_myRigidbody2D.isKinematic=false;
		_myRigidbody2D.gravityScale=1.0f;
		_myRigidbody2D.gameObject.layer=9;
		_myParticleSystem.Stop();
		_myParticleSystem.Clear();
		_myModel.SetActive(true);
	}
}
