/*
 * Drops pooled icicles from this object's position on an activation event, at most one per 0.5 s
 * of unpaused time.
 */
using UnityEngine;

public class BossIcicleGenerator : DynamicObject {
	
	private static float _icicleWaitTime = 0.5f;
	
	private float nextIcicleCounter;
	private int currentIcicle;
	
	public FallingIcicleBoss[] allIcicles;
	
	public override void Awake () {
		base.Awake();
		nextIcicleCounter = 0;
		currentIcicle = 0;
	}
	
	public override void DoUpdate() {
		if(!GameManager.isPaused) {
			if(nextIcicleCounter > 0) {
				nextIcicleCounter -= BbTime.deltaTime();
			}
		}	
	}
	
	public override void ActiveGameEventReceived(bool activated) {
		if(activated && nextIcicleCounter<=0) {

			CreateIcicle();
			
		}
	}
	
	private void CreateIcicle() {
		// Reuses allIcicles round-robin, so it must hold at least one icicle; with N icicles, drop
		// N+1 reuses the first.
		FallingIcicleBoss icicle = allIcicles[currentIcicle];
		
		icicle.transform.position = myTransform.position;
		icicle.gameObject.SetActive(true);
		icicle.ResetIcicle();
		++currentIcicle;
		if(currentIcicle >= allIcicles.Length) {
			currentIcicle = 0;
		}
		
		nextIcicleCounter = _icicleWaitTime;
	}
}
