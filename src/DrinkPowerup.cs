/*
 * Swaying drink pickup kept in a static list from Awake until OnDestroy for counting. When
 * collected, it records itself in the run data, refills saliva, spawns an effect and plays a
 * sound.
 */
using System.Collections.Generic;
using UnityEngine;

public class DrinkPowerup : SpitNRun.Powerup {
	private static List<DrinkPowerup> _allPowerups = new List<DrinkPowerup>();
	public static List<DrinkPowerup> all { get { return _allPowerups; } }

	private float phase;

	#region Monobehaviour
	public override void Awake() {
		base.Awake();
		_allPowerups.Add(this);
	}

	void OnDestroy() {
		_allPowerups.Remove(this);
	}

	void Start() {
		phase = Random.Range(0f, MyHelper.Pi2);
		modelTransform.localEulerAngles = Vector3.zero;
	}

	void Update() {
		phase += BbTime.deltaTime() * 10f;
		// Subtracting Pi20 keeps phase from growing without bound.
		if (phase > MyHelper.Pi20)
			phase -= MyHelper.Pi20;

		// Tilts up to 35° about x while yawing 0.2 radians per unit of phase.
		modelTransform.localEulerAngles = new Vector3(Mathf.Sin(phase*0.4f)*35f, phase*0.2f*Mathf.Rad2Deg, 0f);
	}

	public static int getOverallCount() {
		return all.Count;
	}

	#endregion

	protected override void hasBeenCollected() {
		GameManager.runData.didCollectPowerup(this);
		GameManager.runData.drinkSalivaCan();
		GameManager.createGetPowerupEffect(this.transform.position);
		GameManager.PlaySound("puSoda");
	}
	protected override bool canBeCollected() {
		return true;
	}

}
