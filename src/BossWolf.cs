/*
 * Runs an ice-level boss that paces left and right between two world x limits until falling
 * icicles wear its energy down. DoFixedUpdate starts the playLifeCircle coroutine once, and that
 * coroutine then moves the boss every frame and plays looping run and growl sounds. Each icicle
 * collision costs one energy. At zero energy, SetDead stops the coroutines, removes DeadZone
 * hazards, switches the layer and collider controllers, enables platformEnd, hides the boss bar
 * and triggers the finish checkpoint. Both the current heading and the walking direction are read
 * from the transform's yaw.
 */
using UnityEngine;
using System.Collections;
using SpitNRun;

public class BossWolf : Boss
{
	private static string _WalkAnim="bossE_Run";
	private static string _DeadAnim="bossE_Die";
	
	private static int _layerDefault=10;
	private static int _layerDead=18;
	
	private static float saveWaitTimeStep=0.5f;
	private static float _rightAngle=90.0f;
	private static float _leftAngle=-90.0f;
	private static float _runSpeed=6.0f;
	
	/// <summary>
	/// playLifeCircle sets this flag as soon as it starts, before its first yield, so the next
	/// fixed update does not start a second copy; SetDead clears it after stopping all coroutines.
	/// </summary>
	private bool lifeCircleRunning=false;
	
	public float leftReturnPoint;
	public float rightReturnPoint;
	public MovePlatform platformEnd;
	
	protected CircleColliderController [] colliderControllers;
	private AudioObject runningSound;
	private SingleAudioPlayer growlSound;
	
	public override void Awake(){
		base.Awake();
		growlSound=new SingleAudioPlayer("WolfGrowl",2.0f);
		colliderControllers=GetComponents<CircleColliderController>();
		myTransform.localEulerAngles=new Vector3(0,_rightAngle,0);
		gameObject.layer=_layerDefault;
		isDead=false;
	}
	
	public override void Start(){
		myTransform.localEulerAngles=new Vector3(0,_rightAngle,0);
		// platformEnd stays inactive while the boss lives; SetDead passes true to it.
		platformEnd.ActiveGameEventReceived(false);
	}

	public override void DoFixedUpdate ()
	{
		if ( GameManager.isPaused || isDead ) {
			return;	
		}
		
		if ( !lifeCircleRunning ) {
			StartCoroutine("playLifeCircle");
		}
	}
	
	public override void DoUpdate ()
	{
		if ( GameManager.isPaused ) {
			return;
		}
		
		base.DoUpdate ();
	}
	
	private Coroutine saveWaitForSeconds(float time){
		return StartCoroutine(__saveWait(time));
	}
	
	/// <summary>
	/// Splits the wait into 0.5 second slices and yields GameManager.syncCoroutine before and after
	/// each slice. For example, a time of 1.2 gives two 0.5 second slices and then a final 0.2
	/// second wait.
	/// </summary>
	private IEnumerator __saveWait(float time){
		int steps=Mathf.FloorToInt(time / saveWaitTimeStep);
		for ( int i=0; i<steps; i++) {
			yield return GameManager.syncCoroutine();
			yield return new WaitForSeconds(saveWaitTimeStep);
			yield return GameManager.syncCoroutine();
		}
		yield return new WaitForSeconds(time - steps*saveWaitTimeStep);
	}
	
	/// <summary>
	/// An endless loop that the dead state ends through StopAllCoroutines.
	/// </summary>
	private IEnumerator playLifeCircle(){
		lifeCircleRunning=true;
		animation.Play(_WalkAnim);
		
		while( true ){
			if ( !runningSound ) {
				runningSound=GameManager.Play3DSound("WolfRun",myTransform,false);	
			}
			
			growlSound.Play3D(myTransform);
			
			// The heading only flips once x crosses a limit, so between the limits the boss keeps
			// its last direction.
			if ( myTransform.position.x>=rightReturnPoint ) {
				myTransform.localEulerAngles=new Vector3(0,_leftAngle,0);
			}else if ( myTransform.position.x<=leftReturnPoint ) {
				myTransform.localEulerAngles=new Vector3(0,_rightAngle,0);
			}
			// Unity reports the yaw of -90 as 270, so abs(270 - 90) is 180 and the factor becomes
			// -1; only a yaw within 1 degree of 90 moves the boss toward +x.
			float factor=Mathf.Abs(myTransform.localEulerAngles.y-_rightAngle)<1.0f ? 1 : -1;
			myTransform.position=new Vector3(myTransform.position.x+(BbTime.deltaTime()*_runSpeed*factor),myTransform.position.y,myTransform.position.z);
			
			yield return null;
		}
	}
	
	/// <summary>
	/// Returns at once if already dead, so the end-of-fight steps run only once.
	/// </summary>
	private void SetDead(){
		if ( isDead ) {
			return;	
		}
		
		if ( runningSound ) {
			runningSound.Stop();
			runningSound=null;
		}
		
		DeadZone [] dzs=GetComponentsInChildren<DeadZone>();
		foreach ( var dz in dzs ) {
			Destroy(dz);	
		}
		
		gameObject.layer=_layerDead;
		isDead=true;
		foreach ( CircleColliderController ccc in colliderControllers ) {
			ccc.SetDead(true);
		}
		
		StopAllCoroutines();
		lifeCircleRunning=false;
		
		platformEnd.ActiveGameEventReceived(true);
		GameManager.hud.HideBossBar();
	}
	
	/// <summary>
	/// Puts the boss straight into its dead pose with zero energy, without the death sound or the
	/// checkpoint trigger that DamageCollisionEnter adds.
	/// </summary>
	protected override void _activateMe ()
	{
		SetDead();
		
		energy=0;
		animation.Play(_DeadAnim);
	}

	public override void DamageCollisionEnter (Collision2D coll)
	{
		if ( isDead ) {
			return;	
		}
		
		// Only collisions with FallingIcicleBoss count as hits; the icicle is shattered through
		// HitGround right away.
		FallingIcicleBoss fi=coll.gameObject.GetComponent<FallingIcicleBoss>();
		if ( fi!=null ) {
			fi.HitGround();
			GameManager.Play3DSound("wolfHurt",myTransform,false);
			
			energy--;
			StartBlink();
			if ( energy <= 0 ) {
				SetDead();
				GameManager.Play3DSound("wolfDie",myTransform,false);
				animation.CrossFade(_DeadAnim,0.5f,PlayMode.StopAll);
				finishCheckpoint.TriggerPointActivation();
			}
		}
	}
	
	public override void OnDrawGizmosSelected ()
	{
		base.OnDrawGizmosSelected ();
		
		Gizmos.color=Color.yellow;
		Gizmos.DrawSphere(new Vector3(leftReturnPoint,transform.position.y,0),0.5f);
		Gizmos.DrawSphere(new Vector3(rightReturnPoint,transform.position.y,0),0.5f);
	}
}
