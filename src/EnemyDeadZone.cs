/*
 * Holds only an Enemy reference for other code to read.
 */
using UnityEngine;

public class EnemyDeadZone : MonoBehaviour {

	public Enemy enemy;
}
