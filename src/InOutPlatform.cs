/*
 * Moves a platform along Z between an inside and an outside depth; it is solid only while its z
 * lies below the midpoint of the two. In timer mode, DoUpdateAlways alternates: it stays out for
 * outTime seconds and in for inTime seconds. With triggeredByGameEvent set, events choose the
 * direction instead. goIn and goOut ignore repeats via isInside, stop the opposite coroutine and
 * start one that steps z at moveSpeed until it reaches the target.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(BoxCollider2D))]
public class InOutPlatform : DynamicObject
{
	// config
	public float inZPos = 2;
	public float outZPos = 0.0f;
	public float moveSpeed = 2.0f;
	public float outTime = 4.0f;
	public float inTime = 4.0f;
	public float initialTime = 0.0f;
	public bool startsInside = true;
	public bool triggeredByGameEvent = false;

	private bool triggerActive;
	private float centerPos = 0.0f;
	private float _counter = 0.0f;
	private bool _goingOut = true;
	private BoxCollider2D boxCollider;
	private bool isInside;
	
	override public void Awake() {
		base.Awake();
		
		// init
		boxCollider = GetComponent<BoxCollider2D>();
		// initialTime pre-fills the timer to offset the first switch. Starting inside with
		// initialTime 3 and inTime 4, the platform moves out after about 1 second.
		_counter = initialTime;
		_goingOut = !startsInside;
		Vector3 newPos =  this.transform.position;
		newPos.z = startsInside ? inZPos : outZPos;
		this.transform.position = newPos;
		// With the defaults 2 and 0 the midpoint is 1.
		centerPos = (inZPos + outZPos) * 0.5f;
		isInside = startsInside;
	}

	override public void OnDestroy()
	{
		base.OnDestroy();
	}
	
	public override void ResetToInitialValues ()
	{
		base.ResetToInitialValues ();
		
		// init
		_counter = initialTime;
		_goingOut = !startsInside;
		Vector3 newPos =  this.transform.position;
		newPos.z = startsInside ? inZPos : outZPos;
		this.transform.position = newPos;
		centerPos = (inZPos + outZPos) * 0.5f;
		isInside = startsInside;
	}
	
	override public void DoUpdateAlways()
	{
		if (this.triggeredByGameEvent == false) {
			_counter += BbTime.deltaTime();
			if (_goingOut) {
				if (_counter > outTime) {
					_goingOut = false;
					_counter = 0.0f;
					goIn();
				}
			} else {
				if (_counter > inTime) {
					_goingOut = true;
					_counter = 0.0f;
					goOut();
				}
			}
		}
		
		// This works as a solidity switch only when outZPos is below inZPos, which the coroutines
		// also assume, since AnimateOut decreases z.
		boxCollider.enabled = (this.transform.position.z < centerPos);
	}

	void goIn()
	{
		// isInside records the requested side and is set at once, before the animation reaches it.
		if (isInside)
			return;
		isInside = true;
		StopCoroutine("AnimateOut");
		StartCoroutine("AnimateIn");
		GameManager.Play3DSound("inoutPlatform", transform, false);
	}

	void goOut()
	{
		if (!isInside)
			return;
		isInside = false;
		StopCoroutine("AnimateIn");
		StartCoroutine("AnimateOut");
		GameManager.Play3DSound("inoutPlatform", transform, false);
	}

	IEnumerator AnimateOut()
	{
		while (this.transform.position.z > outZPos) {
			Vector3 pos = this.transform.position;
			pos.z -= BbTime.deltaTime() * moveSpeed;
			if (pos.z < outZPos) {
				pos.z = outZPos;
			}
			this.transform.position = pos;
			yield return null;
		}
	}
	
	IEnumerator AnimateIn()
	{
		while (this.transform.position.z < inZPos) {
			Vector3 pos = this.transform.position;
			pos.z += BbTime.deltaTime() * moveSpeed;
			if (pos.z > inZPos) {
				pos.z = inZPos;
			}
			this.transform.position = pos;
			yield return null;
		}
	}
	
	/* GameEventReceiver */
	public override void ActiveGameEventReceived(bool activated)
	{
		if (this.triggeredByGameEvent) {
			triggerActive = activated;
		}
		
		// In timer mode triggerActive stays false, so any event sends the platform in.
		if (triggerActive) {
			goOut();
		} else {
			goIn();
		}
	}
}
