/*
 * Swings two door wings between closed (openPhase 0) and fully open (openPhase 1) when a game
 * event arrives, turning the left wing toward -90 and the right wing toward 90 degrees about Y.
 * open and close set isClosing and start a coroutine. That coroutine steps openPhase each frame,
 * reapplies both wing angles and refreshes the 2D collider.
 */
using UnityEngine;
using System.Collections;

public class CementryDoor : GameEventReceiver
{
	// referenzen:
	public Transform leftWing;
	public Transform rightWing;
	
	private Collider2D _coll;
	private float openPhase;
	private bool isClosing = true;
	
	// Use this for initialization
	void Awake () 
	{
		// init
		openPhase = 0.0f;
		isClosing = true;
		
		leftWing.localEulerAngles = new Vector3(0, Mathf.LerpAngle(0, -90, openPhase), 0);
		rightWing.localEulerAngles = new Vector3(0, Mathf.LerpAngle(0, 90, openPhase), 0);
		_coll = GetComponent<Collider2D>();
		
		UpdateCollider();
	}
	
	void UpdateCollider()
	{
		// The door blocks only while it is less than half open: at openPhase 0.4 the collider
		// stays enabled, and from 0.5 upward it is disabled.
		_coll.enabled = openPhase < 0.5f;
	}
	
	void close()
	{
		isClosing = true;
		StartCoroutine("AnimateClose");
		if (openPhase > 0.0f)
			GameManager.Play3DSound("cemDoorClose", transform, false);
	}
	
	void open()
	{
		isClosing = false;
		StartCoroutine("AnimateOpen");
		if (openPhase < 1.0f)
			GameManager.Play3DSound("cemDoorOpen", transform, false);
	}

	IEnumerator AnimateClose()
	{
		while (openPhase > 0.0f) {
			// Closing runs 2.5 times faster than opening: from fully open it takes about 0.4
			// seconds of BbTime, against 1 second to open.
			openPhase -= BbTime.deltaTime() * 2.5f;
			if (openPhase < 0.0f) {
				openPhase = 0.0f;
			}

			leftWing.localEulerAngles = new Vector3(0, Mathf.LerpAngle(0, -90, openPhase), 0);
			rightWing.localEulerAngles = new Vector3(0, Mathf.LerpAngle(0, 90, openPhase), 0);
			UpdateCollider();
			yield return null;
		}
	}
	
	IEnumerator AnimateOpen()
	{
		while (openPhase < 1.0f) {
			
			// Checked every frame, so a later close() ends this loop and the closing coroutine
			// alone drives openPhase.
			if (isClosing)
				yield break;
			
			openPhase += BbTime.deltaTime();
			if (openPhase > 1.0f) {
				openPhase = 1.0f;
			}

			leftWing.localEulerAngles = new Vector3(0, Mathf.LerpAngle(0, -90, openPhase), 0);
			rightWing.localEulerAngles = new Vector3(0, Mathf.LerpAngle(0, 90, openPhase), 0);
			UpdateCollider();
			yield return null;
		}
	}
	
	/* GameEventReceiver */
	public override void ActiveGameEventReceived(bool activated)
	{
		if (activated) {
			open();
		} else {
			close();
			
		}
	}
}
