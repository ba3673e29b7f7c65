/*
 * Supplies a frame delta that is zero while paused, and sums unpaused time into passedGameTime,
 * which Awake resets to zero.
 */
using UnityEngine;

public class BbTime : MonoBehaviour
{
	public static float passedGameTime{get; private set;}
	
	private void Awake()
	{
		passedGameTime = 0f;
	}
	
	public static float deltaTime()
	{
		if(GameManager.isPaused == true)
			return 0f;
		
		return Time.deltaTime;
	}
	
	private void Update()
	{
		if(GameManager.isPaused == false)
			passedGameTime += deltaTime();
	}
}
