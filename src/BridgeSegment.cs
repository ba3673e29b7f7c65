/*
 * Bridge plank that drops off its hinge when hit if willBreak is set, plays an impact sound unless
 * a player hit it, and creaks.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(HingeJoint2D))]
public class BridgeSegment : DynamicObject
{
	public bool willBreak = false;

	/// <summary>
	/// Static, so every segment shares one creak cooldown of 1 to 3 seconds.
	/// </summary>
	static float nextCreak = 0;
	public static void PlayCreak(Transform t)
	{
		if (BbTime.passedGameTime >= nextCreak)
		{
			GameManager.Play3DSound("BridgeCreak", t, false);
			nextCreak = BbTime.passedGameTime + UnityEngine.Random.Range(1.0f, 3.0f);
		}
	}


	void OnCollisionEnter2D(Collision2D coll)
	{
		if (this.willBreak)
		{
			HingeJoint2D joint = this.GetComponent<HingeJoint2D>();
			if (joint != null && joint.enabled)
			{
				joint.enabled = false;
			}
		}
		if (!coll.gameObject.GetComponentInParent<SpitNRun.Player>())
		{
			GameManager.Play3DSound("woodImpact", this.transform, false);
		}

		PlayCreak(this.transform);
	}

}
