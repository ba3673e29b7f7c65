/*
 * Cycles a fixed pool of GameObjects: they are hidden and stacked in Awake, a random countdown
 * releases one at a time near the spawner, and a released object is hidden and re-stacked when its
 * own collider enters this spawner's trigger. livingObjects records what is out, so only objects
 * this spawner released are taken back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObjectSpawner : DynamicObject {
	public GameObject[] allObjects;
	public Vector2 minMaxSpawnDelta = new Vector2(0.5f, 1);
	public Vector2 spawnRange = new Vector2(-1, 1);

	private Stack<GameObject> availableObjects;
	private List<GameObject> livingObjects;
	private float nextSpawnIn;

	public override void Awake () {
		base.Awake();
		nextSpawnIn = 0;
		availableObjects = new Stack<GameObject>();
		livingObjects = new List<GameObject>();
		foreach(GameObject obj in allObjects) {
			availableObjects.Push(obj);
			obj.SetActive(false);
		}
	}

	public override void OnDestroy () {
		base.OnDestroy();
	}

	private Vector3 getSpawnPos() {
		Vector3 pos = this.transform.position;
		// Only x is offset, in world units, by a value from Random.Range over spawnRange (defaults
		// -1..1).
		pos.x += Random.Range(spawnRange.x, spawnRange.y);
		return pos;
	}

	public override void DoFixedUpdate () {
		nextSpawnIn -= BbTime.deltaTime();
		if(nextSpawnIn <= 0) {
			if (availableObjects.Count > 0) {
				GameObject obj = availableObjects.Pop();
				obj.transform.position = getSpawnPos();
				obj.transform.localEulerAngles = Vector3.zero;
				obj.SetActive(true);
				livingObjects.Add(obj);
				// With the default (0.5, 1) the next release comes 0.5 to 1 time units later; an
				// empty pool leaves the countdown expired until an object returns.
				nextSpawnIn = Random.Range(minMaxSpawnDelta.x, minMaxSpawnDelta.y);
			}
		}
	}

	void OnTriggerEnter2D (Collider2D other) {
		GameObject obj = other.gameObject;
		if(livingObjects.Contains(obj)) {
			livingObjects.Remove(obj);
			availableObjects.Push(obj);
			obj.SetActive(false);
		}
	}

	public override void OnDrawGizmosSelected () {
		base.OnDrawGizmosSelected();
		Matrix4x4 mat = Matrix4x4.TRS(this.transform.position, this.transform.rotation, this.transform.lossyScale);
		Gizmos.matrix = mat;
		Gizmos.color = Color.green;
		Gizmos.DrawSphere(Vector3.right*spawnRange.x, 0.25f);
		Gizmos.DrawSphere(Vector3.right*spawnRange.y, 0.25f);
		Gizmos.DrawLine(Vector3.right*spawnRange.x, Vector3.right*spawnRange.y);
	}
}
