/*
 * Drives a bat enemy's animation. Each EnemyState is mapped to a clip, a wrap mode and a sound,
 * and the class reports how long the attack, death and laugh states last. While the move clip
 * loops, Update plays a wing sound once per finished loop cycle. This is skipped when the owning
 * FlyingEnemy is outside its simulation range.
 */
using UnityEngine;

public class BatAnimation : EnemyAnimation {
	
	private bool _audioShouldBePlayed;
	/// <summary>
	/// Index of the moveBat2 loop at which the next wing sound plays. The integer part of
	/// normalizedTime counts finished loops.
	/// </summary>
	private int nextTimeToPlay;
	
	private FlyingEnemy _parent;

	protected override void Awake () {
		base.Awake();
		myAnimation["attackBat2"].speed = 0.5f;
		myAnimation["downBat2"].speed = 0.5f;
		myAnimation["moveBat2"].speed = 0.35f;
		_parent = GetComponent<FlyingEnemy>();
		nextTimeToPlay = 0;
	}
	
	protected override void Start() {
		base.Start();
	}
	
	protected override void Update () {
		base.Update();
		if(_parent != null && !_parent.isInSimulationRange()) {
			return;
		}
		if(_audioShouldBePlayed) {
			// For example, normalizedTime 2.3 floors to 2. If nextTimeToPlay is 2, the sound plays
			// and nextTimeToPlay becomes 3, so the next sound waits until the time reaches 3.0.
			int currentTime = Mathf.FloorToInt(myAnimation["moveBat2"].normalizedTime);
			if(currentTime >= nextTimeToPlay) {
				GameManager.Play3DSound("Wing", transform, false);
				nextTimeToPlay = currentTime+1;
			}
		}
	}
	
	override public void playAnimForState(EnemyState state) {
		switch(state) {
		case EnemyState.Attack:
			myAnimation.wrapMode = WrapMode.Once;
			myAnimation.Play("attackBat2");
			GameManager.Play3DSound("waspAttack", transform, false);
			_audioShouldBePlayed = false;
			break;
		case EnemyState.Dead:
			myAnimation.wrapMode = WrapMode.ClampForever;
			myAnimation.CrossFade("downBat2");
			_audioShouldBePlayed = false;
			break;
		case EnemyState.Idle:
			myAnimation.wrapMode = WrapMode.Loop;
			myAnimation.CrossFade("moveBat2");
			_audioShouldBePlayed = true;
			// Resetting to 0 makes the wing sound play on the first Update after entering the
			// state.
			nextTimeToPlay = 0;
			break;
		case EnemyState.Walk:
			myAnimation.wrapMode = WrapMode.Loop;
			myAnimation.CrossFade("moveBat2");
			_audioShouldBePlayed = true;
			nextTimeToPlay = 0;
			break;
		case EnemyState.Laugh:
			GameManager.Play3DSound("waspHit", transform, false);
			_audioShouldBePlayed = false;
			break;
		default:
			Debug.Log("ERROR - unsupported state");
			break;
		}
	}
	
	override public float getLengthForState(EnemyState state) {
		switch(state) {
		case EnemyState.Attack:	
			// Clip length divided by speed gives real seconds. At speed 0.5, a 2-second clip lasts
			// 4 seconds and is reported as 3.5 because 0.5 is subtracted.
			return myAnimation["attackBat2"].length / myAnimation["attackBat2"].speed - 0.5f;
		case EnemyState.Dead:
			return myAnimation["downBat2"].length / myAnimation["downBat2"].speed;
		case EnemyState.Laugh:
			// Laugh plays no clip, only a sound, so its duration is a fixed 3 seconds.
			return 3;
		default:
			Debug.Log("ERROR - unsupported state");
			return 0;
		}
	}
}
