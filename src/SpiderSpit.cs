/*
 * Spit effect that deactivates its object once its particle system stops playing. Its circle
 * collider is switched on and off separately through activateCollider and deactivateCollider.
 */
using UnityEngine;

public class SpiderSpit : MonoBehaviour 
{
	private ParticleSystem _pSys;
	private CircleCollider2D _collider2d;
	
	private void Awake () 
	{
		_pSys = GetComponent<ParticleSystem>();
		_collider2d = GetComponent<CircleCollider2D>();
	}

	private void Update () 
	{
		if(!_pSys.isPlaying)
		{
			gameObject.SetActive(false);
		}
	}
	
	public void activateCollider()
	{
		_collider2d.enabled = true;
	}
	
	public void deactivateCollider()
	{
		_collider2d.enabled = false;
	}
}
