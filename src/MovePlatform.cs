/*
 * Moves a platform in straight steps through world positions at speed units per second, either
 * bouncing back and forth (pingPong) or wrapping to the first point. targetPositionIdx and
 * isMovingUpward hold the next waypoint and the direction. DoUpdate spins the platform separately
 * by rotateSpeed. With triggeredByGameEvent set, movement and the sound loop run only after an
 * activating event.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class MovePlatform : SpitNRun.Platform
{
	// config
	public Vector3[] positions;
	public float speed = 1.0f;
	public bool pingPong = true;
	public Vector3 rotateSpeed = Vector3.zero;
	public bool triggeredByGameEvent = false;

	public bool beamToStart = false;
	public int startPos = 0;

	private bool triggerActive;
	private int targetPositionIdx;
	private bool isMovingUpward = true;
	private SoundLoopPlayer soundLoopPlayer;

	override public void Awake() {
		base.Awake();

		// startPos wraps, so 5 with three positions targets index 2. An empty positions array
		// makes this modulo throw.
		targetPositionIdx = startPos % positions.Length;
		soundLoopPlayer = GetComponentInChildren<SoundLoopPlayer>();
	}

	override public void OnDestroy()
	{
		base.OnDestroy();
	}

	public override void ResetToInitialValues ()
	{
		base.ResetToInitialValues ();
		triggerActive = false;
	}

	override public void DoFixedUpdate () {

		if (this.triggeredByGameEvent && triggerActive == false) {
			return;
		}

		Vector3 currentPosition = myTransform.position;
		Vector3 targetPosition = positions[targetPositionIdx];
		Vector3 posDelta = targetPosition - currentPosition;
		float distance = posDelta.magnitude;
		
		float stepLenth = speed * BbTime.deltaTime();
		
		// When the target is nearer than one step, the index advances and this frame's step
		// shrinks to the remaining distance.
		if (distance < stepLenth) {
			if (isMovingUpward) {
				targetPositionIdx++;
				if (targetPositionIdx >= positions.Length) {
					if (pingPong) {
						// With four positions, reaching index 3 next targets 2 heading down;
						// reaching index 0 going down next targets 1 heading up. pingPong
						// therefore needs at least two positions.
						targetPositionIdx = positions.Length-2;
						isMovingUpward = false;
					} else {
						if (beamToStart) {
							// new position will be set below, in order to have
							// the platform's player standing on top of the platform
							// and hence take part of the lift.
							targetPositionIdx = 0;
							myTransform.position = positions[targetPositionIdx];
						} else {
							targetPositionIdx = 0;
						}
					}
				}
			} else {
				targetPositionIdx--;
				if (targetPositionIdx < 0) {
					if (pingPong) {
						targetPositionIdx = 1;
						isMovingUpward = true;
					} else {
						targetPositionIdx = positions.Length-1;
					}
				}
			}
			// The platform lands exactly on the waypoint it just reached instead of overshooting
			// it.
			stepLenth = distance;
		}
		
		posDelta = posDelta.normalized * stepLenth;
		
		myTransform.position += posDelta;
	}

	override public void DoUpdate () {
		if (GameManager.isPaused) {
			return;
		}

		myTransform.localEulerAngles += rotateSpeed * BbTime.deltaTime();
	}

	public override void OnDrawGizmosSelected() {
		base.OnDrawGizmosSelected();
		Gizmos.color = new Color(1.0f, 0.0f, 1.0f, 1.0f);
		for (int i = 0; i < positions.Length; i++) {
			Gizmos.DrawSphere(positions[i], 0.3f);
		}
	}
	
	/* GameEventReceiver */
	public override void ActiveGameEventReceived(bool activated)
	{
		if (this.triggeredByGameEvent) {
			triggerActive = activated;
			if (soundLoopPlayer) {
				soundLoopPlayer.isActive = activated;
			}
		}
	}
}
