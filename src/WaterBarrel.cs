/*
 * Barrel platform that fills as shots land in it. Awake takes the first trigger box as the water,
 * and refreshSurfaceLevel moves the surface, resizes that trigger and sets the mass. Bodies
 * entering cause a splash sized by their mass, at most once every 0.25 seconds.
 */
using UnityEngine;

public class WaterBarrel : SpitNRun.Platform {

	public Transform waterSurface = null;

	private BoxCollider2D waterTrigger = null;
	private float surfaceLevel = 0.25f;
	private float nextSplashIn = 0f;

	#region Monobehaviour
	public override void Awake() {
		base.Awake();

		foreach (BoxCollider2D box in this.GetComponents<BoxCollider2D>())
		{
			if (box.isTrigger)
			{
				waterTrigger = box;
				break;
			}
		}
		refreshSurfaceLevel();
	}

	public override void DoFixedUpdate() {
		if (nextSplashIn > 0)
			nextSplashIn -= BbTime.deltaTime();
	}
	#endregion
	
	private void refreshSurfaceLevel()
	{
		waterSurface.localPosition = new Vector3(0, surfaceLevel*0.85f, 0);
		waterTrigger.size = new Vector2(1.5f, surfaceLevel * 0.85f);
		waterTrigger.center = new Vector2(0, surfaceLevel*0.85f);
		// Mass is 20 × level⁴ but at least 1, e.g. level 0.5 gives 1.25 and full gives 20.
		this.rigidbody2D.mass = Mathf.Max(1, 20*Mathf.Pow(surfaceLevel, 4));
	}

	void OnTriggerEnter2D(Collider2D other)
	{
 		if (nextSplashIn <= 0) {
			// spawn Splash parts and sounds
			Rigidbody2D rb = other.rigidbody2D;
			if (rb != null) {
				Vector3 pos = other.transform.position;
				if (rb.mass > 0.99f) {
					GameManager.createWaterSplashBarrelAtPosition(pos);
				} else if (rb.mass > 0.001f) {
					GameManager.createWaterSplashSmallAtPosition(pos);
				}
				nextSplashIn = 0.25f;
			}
		}

		// raise water height
		SpitNRun.Shot shot = other.GetComponent<SpitNRun.Shot>();
		if (shot) {
			shot.enteredWaterSurface();
			// Each shot adds a quarter, so from the starting 0.25 three shots fill the barrel.
			surfaceLevel += 0.25f;
			surfaceLevel = Mathf.Clamp01(surfaceLevel);
			refreshSurfaceLevel();
		}
	}
}
