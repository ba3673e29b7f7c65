/*
 * A ballista that loads bolts from a fixed pool, fires the bolt on its arrow when the fire switch
 * sends an active event, and swings its aim while a button plate is pressed. After each shot
 * Update counts up a reload timer and plays the loading animation when it runs out. Once loaded,
 * an activated switch is reset and a hidden bolt is attached to the arrow. ChangeAngle only
 * advances a sine phase, and LateUpdate turns that phase into the rotation every frame.
 */
using UnityEngine;

public class Ballista : GameEventReceiver {
	public SpitSwitch fireSwitch;
	public ButtonPlate button;
	public bool firesLeft = false;
	/// <summary>
	/// Seconds since the last shot. Start sets it just under _reloadTime, so the first unpaused
	/// Update ends the wait and plays the load animation at once.
	/// </summary>
	private float waitTimeAfterFire;
	private static string _LoadAnim = "Ballista_loading";
	private static string _ShotAnim = "Ballista_shot";
	private static float _reloadTime = 5;
	private BallistaBolt currentBolt = null;
	public BallistaBolt[] bolts;
	public Transform rotationTransform;
	public Transform arrowTransform;
	private float minAngle;
	private float angleRange;
	/// <summary>
	/// Phase of a sine wave that drives the aim. At 1.5π the sine is -1, so the ballista starts at
	/// minAngle.
	/// </summary>
	private float anglePhase = Mathf.PI*1.5f;

	private SingleAudioPlayer creakPlayer;

	
	// Use this for initialization
	void Start () {
		creakPlayer = new SingleAudioPlayer("creakPlatformLoud", 1.5f);
		animation[_LoadAnim].speed = 0.5f;
		waitTimeAfterFire = _reloadTime-0.1f;
		minAngle = rotationTransform.localEulerAngles.x;
		angleRange = 30;
		anglePhase = Mathf.PI*1.5f;
		
		currentBolt = null;
		foreach(BallistaBolt bolt in bolts)
		{
			bolt.Hide();
		}
		addBolt();
	}
	
	// Update is called once per frame
	void Update () {
		if(GameManager.isPaused) {
			return;
		}
		// The fire switch is only read once the reload wait has ended.
		if(waitTimeAfterFire < _reloadTime) {
			waitTimeAfterFire += BbTime.deltaTime();
			if(waitTimeAfterFire >= _reloadTime) {
				Reload();
			}
		}
		else {
			if(fireSwitch.isActivated)
			{
				// A bolt is attached only after the loading clip has finished. Deactivating the
				// switch keeps this branch from adding another bolt on the next frame.
				if (!animation.IsPlaying(_LoadAnim)) {
					fireSwitch.Deactivate();
					addBolt();
				}
			}
		}
		
		if(button.isButtonActive()) {
			ChangeAngle();
		}
	}
	
	void LateUpdate() {
		ApplyAngle();
	}
	
	private void Fire() {
		animation.Play(_ShotAnim);
		
		
		waitTimeAfterFire = 0;
		if(currentBolt != null)
		{
			currentBolt.Fire();
			// The sign of the impulse follows firesLeft, so the same bolt prefab can be used on
			// either side.
			currentBolt.rigidbody2D.AddForce((firesLeft ? -Vector2.right : Vector2.right) * 800);
			GameManager.Play3DSound("XBowFire", transform, false);
		}
	}
	
	private void getBolt()
	{
		currentBolt = null;
		foreach(BallistaBolt bolt in bolts)
		{
			if(bolt.isHidden())
			{
				currentBolt = bolt;
				break;
			}
		}
	}
	
	private void addBolt()
	{
		getBolt();
		if(currentBolt != null)
		{
			currentBolt.transform.parent = arrowTransform;
			currentBolt.transform.localPosition = Vector3.zero;
			currentBolt.transform.localEulerAngles = new Vector3(90,0,0);
			currentBolt.transform.localScale = Vector3.one;
			
			currentBolt.Show();
		}
	}
	
	private void Reload() {
		animation.Play(_LoadAnim);
		
		GameManager.Play3DSound("XBowLoad", transform, false);
	}
	
	private void ChangeAngle() {
		// The phase advances 3 radians per second only while the button is held. Wrapping at 2π
		// keeps it small without changing the sine.
		anglePhase += BbTime.deltaTime() * 3;
		if(anglePhase > MyHelper.Pi2) {
			anglePhase -= MyHelper.Pi2;
		}
		
		creakPlayer.Play3D(transform);
	}
	
	private void ApplyAngle() {
		// Maps the sine from -1..1 to 0..1. For example, phase π/2 gives 1, so x is minAngle+30;
		// phase π gives 0.5, so x is minAngle+15; phase 1.5π gives 0, so x is minAngle.
		float percentage = (Mathf.Sin(anglePhase) + 1) * 0.5f;
		
		Vector3 angles = rotationTransform.localEulerAngles;
		angles.x = minAngle + percentage * angleRange;
		rotationTransform.localEulerAngles = angles;
	}
	
	public override void ActiveGameEventReceived (bool activated, GameObject source) {
		if(activated) {
			if(source == fireSwitch.gameObject) {
				Fire();
			}
		}
	}
}
