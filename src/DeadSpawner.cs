/*
 * Recycles a fixed set of DeadBalls through a stack: a countdown releases one at the spawner's
 * position every spawnInterval, and BallDestroyed resets, hides and re-stacks it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DeadSpawner : DynamicObject {
	public DeadBall[] deadBalls;
	public float spawnInterval = 5;

	private Stack<DeadBall> availableBalls;
	private float nextSpawnIn;

	public override void Awake () {
		base.Awake();
		nextSpawnIn = 0;
		availableBalls = new Stack<DeadBall>();
		foreach(DeadBall ball in deadBalls) {
			availableBalls.Push(ball);
		}
	}

	public override void OnDestroy () {
		base.OnDestroy();
	}

	public override void DoFixedUpdate () {
		nextSpawnIn -= BbTime.deltaTime();
		// With an empty stack the countdown stays at or below zero, so the next returned ball is
		// released on the following step.
		if(nextSpawnIn <= 0) {
			if (availableBalls.Count > 0) {
				DeadBall ball = availableBalls.Pop();
				ball.transform.position = this.transform.position;
				ball.gameObject.SetActive(true);
				nextSpawnIn = spawnInterval;
			}
		}
	}

	public void BallDestroyed(DeadBall ball) {
		availableBalls.Push(ball);
		ball.ResetToInitialValues();
		ball.gameObject.SetActive(false);
	}
}
