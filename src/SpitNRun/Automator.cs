/*
 * Drives DynamicObjects on timers. Each object is sent an activation after activateAfterTime
 * seconds inactive and a deactivation after deactivateAfterTime seconds active, and each switch
 * resets that index's timer. The four arrays are matched by index. currentTime values set in
 * advance shift each object's first switch.
 */
using UnityEngine;

namespace SpitNRun
{
	public class Automator : DynamicObject
	{
		public DynamicObject[] objects;
		public float[] currentTime;
		public float[] activateAfterTime;
		public float[] deactivateAfterTime;
		private bool[] isActive;
		
		public override void Awake()
		{
			base.Awake();
			// A size mismatch is only logged; the loops still index every array up to
			// objects.Length.
			if (objects.Length != currentTime.Length || objects.Length != activateAfterTime.Length || objects.Length != deactivateAfterTime.Length) {
				Debug.LogError ("Automator - arraysizes do not match");
			}
			
			isActive = new bool[currentTime.Length];
			for (int i=0; i<objects.Length; i++) {
				isActive[i] = false;
			}
		}

		public override void DoFixedUpdate ()
		{
			if (GameManager.isPaused) {
				return;
			}
			
			for (int i=0; i<objects.Length; i++) {
				// Timers advance only while not paused. With activate 2 and deactivate 1, an
				// object runs a 3-second cycle.
				currentTime[i] += BbTime.deltaTime();
				if (isActive[i]) {
					if (deactivateAfterTime[i] <= currentTime[i]) {
						objects[i].ActiveGameEventReceived(false);
						currentTime[i] = 0.0f;
						isActive[i] = false;
					}
				} else {
					if (activateAfterTime[i] <= currentTime[i]) {
						objects[i].ActiveGameEventReceived(true);
						currentTime[i] = 0.0f;
						isActive[i] = true;
					}
				}
			}
		}
	}
}
