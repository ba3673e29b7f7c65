/*
 * Scene hook that gives its front overlay to the fullscreen spawner and exposes its back prefab
 * through a static accessor. Awake keeps the latest instance, positions the front and passes it to
 * SetFrontOverlayBase. It then destroys the scene object and logs an error when either reference
 * is missing.
 */
using UnityEngine;
using SpitNRun;

public class UI3DLevelModelNotifier : MonoBehaviour {

	public MyUIFullscreenFront front;
	public MyUIFullscreenBack back;
	
	private static UI3DLevelModelNotifier Instance = null;

	void Awake(){
		Instance = this;
		if(front != null){
			front.transform.localPosition = new Vector3(0,-100,-100);
			MenuSystem.Instance.fullScreenSpawner.SetFrontOverlayBase(front);
			DestroyImmediate(front.gameObject);
			front = null;
		}
		else{
			Debug.LogError("No Front found");
		}
		
		if(back == null){
			Debug.LogError("No Back found");
		}
		
	}
	
	/// <summary>
	/// Returns null until some instance has run Awake.
	/// </summary>
	public static MyUIFullscreenBack backgroundPrefab{
		get{
			if(Instance != null){
				return Instance.back;
			}
			else {
				return null;
			}
		}
	}
}
