/*
 * Star pickup kept in a static list while it exists, tumbling about three axes. Collecting it
 * records it in the run data, adds one star to the game data, spawns an effect and plays a sound.
 */
using System.Collections.Generic;
using UnityEngine;

public class StarPowerup : SpitNRun.Powerup {
	private static List<StarPowerup> _allPowerups = new List<StarPowerup>();
	public static List<StarPowerup> all { get { return _allPowerups; } }

	#region Monobehaviour
	public override void Awake() {
		base.Awake();
		_allPowerups.Add(this);
	}

	void OnDestroy() {
		_allPowerups.Remove(this);
	}

	Vector3 getRot(float delta) {
		// Degrees per second: 45 about x, 180 about y and 90 about z.
		return new Vector3(delta * 45, delta * 180f, delta * 90f);
	}

	public static int getOverallCount() {
		return all.Count;
	}

	void Update() {
		modelTransform.Rotate(this.getRot(BbTime.deltaTime()));
	}
	#endregion

	protected override void hasBeenCollected() {
		GameManager.runData.didCollectPowerup(this);
		GameManager.gameData.DidCollectStar(1);
		GameManager.createGetPowerupEffect(this.transform.position);
		GameManager.PlaySound("powerup");
	}
	protected override bool canBeCollected() {
		return true;
	}

}
