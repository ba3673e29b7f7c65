/*
 * Keeps this collider on the player's position every physics step and turns particle hits into
 * player damage.
 */
using UnityEngine;
using SpitNRun;

public class Playercollider3D : MonoBehaviour {
	
	Player parent;

	void Start()
	{
		parent = GameManager.player;
	}
	
	void FixedUpdate ()
	{
		transform.position = parent.transform.position;
	}
	
	void OnParticleCollision (GameObject other)
	{
		parent.DamagePlayer(false);
	}
}
