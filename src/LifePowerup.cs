/*
 * Swaying extra-life pickup kept in a static list from Awake until OnDestroy for counting.
 * Collecting it records it in the run data, adds a life, spawns an effect and plays a sound.
 */
using System.Collections.Generic;
using UnityEngine;

public class LifePowerup : SpitNRun.Powerup {
	private static List<LifePowerup> _allPowerups = new List<LifePowerup>();
	public static List<LifePowerup> all { get { return _allPowerups; } }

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
		// A random start phase desynchronises the sway of pickups placed together.
		phase = Random.Range(0f, MyHelper.Pi2);
		modelTransform.localEulerAngles = Vector3.zero;
	}

	public static int getOverallCount() {
		return all.Count;
	}
	#endregion

	protected override void hasBeenCollected() {
		GameManager.runData.didCollectPowerup(this);
		GameManager.runData.addLife();
		GameManager.createGetPowerupEffect(this.transform.position);
		GameManager.PlaySound("puLife");
	}

	void Update() {
		phase += BbTime.deltaTime() * 10f;
		if (phase > MyHelper.Pi20)
			phase -= MyHelper.Pi20;

		// Tilts up to 30° about x while yawing 0.2 radians per unit of phase.
		modelTransform.localEulerAngles = new Vector3(Mathf.Sin(phase*0.2f) * 30f, phase*0.2f*Mathf.Rad2Deg, 0f);
	}

	protected override bool canBeCollected() {
		return true;
	}
}
