/*
 * Tumbling energy pickup kept in a static list from Awake until OnDestroy for counting. When
 * collected, it records itself in the run data, refills energy, spawns an effect and plays a
 * sound.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnergyPowerup : SpitNRun.Powerup {
	private static List<EnergyPowerup> _allPowerups = new List<EnergyPowerup>();
	public static List<EnergyPowerup> all { get { return _allPowerups; } }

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
		// A random start phase keeps neighbouring pickups out of step.
		phase = Random.Range(0f, MyHelper.Pi2);
		modelTransform.localEulerAngles = Vector3.zero;
	}

	void Update() {
		phase += BbTime.deltaTime() * 10f;
		if (phase > MyHelper.Pi20)
			phase -= MyHelper.Pi20;

		// Tilts up to 50° about x and 60° about y while rolling steadily about z.
		modelTransform.localEulerAngles = new Vector3(Mathf.Sin(phase * 0.2f) * 50f, Mathf.Sin(phase * 0.4f) * 60f, phase * 0.2f * Mathf.Rad2Deg);
	}

	public static int getOverallCount() {
		return all.Count;
	}

	#endregion

	protected override void hasBeenCollected() {
		GameManager.runData.didCollectPowerup(this);
		GameManager.runData.addFullEnergy();
		GameManager.createGetPowerupEffect(this.transform.position);
		GameManager.PlaySound("puHeart");
	}
	protected override bool canBeCollected() {
		return true;
	}

}
