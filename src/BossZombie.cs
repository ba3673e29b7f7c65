/*
 * Runs a boss that appears on the walkway nearest the player, walks along it, and attacks with
 * roars, stomps and thrown balls. Its behaviour is a script in the playLifeCircle coroutine. In
 * that script the boss spawns at a random end, may roar, may stomp, then walks in steps. While
 * walking it picks up any active DeadBall just ahead and throws it. DoFixedUpdate moves the
 * rigidbody along currentWay at walkSpeed. When the boss runs past the walkway's end,
 * DoFixedUpdate swaps the life cycle for a Jump, and after landing the Jump restarts the life
 * cycle, which respawns the boss near the player. Shot hits lower its energy, and SetDead stops
 * everything and enables finishedWind.
 */
using UnityEngine;
using System.Collections;
using SpitNRun;

public class BossZombie : Boss 
{
	private static string _SpawnAnim="bossB_Spawn";
	private static string _WalkAnim="bossB_Walk";
	private static string _JumpAnim="bossB_Jump";
	private static string _RoarAnim="bossB_Roar";
	private static string _SlamAnim="bossB_Slam";
	private static string _StompAnim="bossB_Stomp";
	private static string _ThrowAnim="bossB_Throw";
	private static string _DeadAnim="bossB_Die";
	
	private static int _layerDefault=10;
	private static int _layerJumping=15;
	private static int _layerDead=10;
	
	private static float saveWaitTimeStep=0.5f;
	private static float _rightAngle=90.0f;
	private static float _leftAngle=-90.0f;
	private static Vector3 _pickupPositionLeft=new Vector3(-2.8f,1,0);
	private static Vector3 _pickupPositionRight=new Vector3(2.8f,1,0);
	private static Vector3 _centerPositionLeft=new Vector3(-0.2f,2.8f,-0.5f);
	private static Vector3 _centerPositionRight=new Vector3(0.2f,2.8f,0.5f);
	private static Vector3 _centerPosition2Left=new Vector3(0.2f,1.8f,-1.0f);
	private static Vector3 _centerPosition2Right=new Vector3(-0.2f,1.8f,1.0f);
	private static Vector3 _throwPositionLeft=new Vector3(-1.6f,2.1f,0);
	private static Vector3 _throwPositionRight=new Vector3(1.6f,2.1f,0);
	
	private static float _ballSpawnYPos=-25;
	
	/// <summary>
	/// Static, so it is shared by all instances and set by each Awake; it holds the clip length
	/// divided by its 0.5 playback speed.
	/// </summary>
	private static float _WalkAnimLength;
	private float walkSpeed;
	/// <summary>
	/// Seconds left until Stomp may fire again; DoUpdate counts it down only while the boss is
	/// alive.
	/// </summary>
	private float nextStompCountDown=0.0f;
	private BossWalkWay currentWay;
	
	private SingleAudioPlayer walkPlayer;
	
	public DeadBall[] deadBalls;
	public WindForce finishedWind;
	
	private bool lifeCircleRunning=false;
	
	protected CircleColliderController [] colliderControllers;
	
	public override void Awake ()
	{
		base.Awake ();
		colliderControllers=GetComponents<CircleColliderController>();
		animation[_WalkAnim].speed=0.5f;
		animation[_WalkAnim].wrapMode=WrapMode.Loop;
		// At half speed a clip plays twice as long; for example, a 1.2 second clip gives 2.4
		// seconds.
		_WalkAnimLength=animation[_WalkAnim].length / animation[_WalkAnim].speed;
		myTransform.localEulerAngles=new Vector3(0,90,0);
		
		walkPlayer=new SingleAudioPlayer("scuffle",1.15f);
		
		foreach ( CircleColliderController ccc in colliderControllers ) {
			ccc.center.gameObject.layer=_layerDefault;
		}
		isDead=false;
	}
	
	public override void Start(){
		foreach ( DeadBall db in deadBalls ) {
			db.gameObject.SetActive(false);
		}
		
		finishedWind.isActive=false;
	}
	
	public override void DoFixedUpdate ()
	{
		if ( GameManager.isPaused || isDead ) {
			return;	
		}
		
		// Until SetNextRespawnPosition picks a walkway, there is nothing to move along, so the
		// life cycle is started instead.
		if ( currentWay ) {
			if ( walkSpeed > 0.0f ) {
				Vector2 newPos=currentWay.move(walkSpeed*BbTime.deltaTime());
				myRigidbody2D.MovePosition(newPos);
					
				// Reaching the end stops the life cycle, which was started by name, and starts
				// Jump, which restarts the life cycle by name when it lands.
				if ( currentWay.isAtEnd() && lifeCircleRunning) {
					StopCoroutine("playLifeCircle");
					lifeCircleRunning=false;
					StartCoroutine("Jump");
				}
				
				walkPlayer.Play3D(myTransform);
			}
		}else if ( !lifeCircleRunning ) {
			StartCoroutine("playLifeCircle");
		}
	}
	
	/// <summary>
	/// Takes the first inactive ball in array order and places it 7 to 8.5 units ahead, at y of
	/// -25. For example, at x of 10 facing left with a random value of 0.4, the offset is 7.6, so
	/// the ball lands at x 2.4. If every ball is active, nothing happens.
	/// </summary>
	private void SpawnBall(){
		if ( !currentWay ) {
			return;	
		}
		
		foreach ( DeadBall db in deadBalls ) {
			if ( !db.gameObject.activeSelf ){
				db.gameObject.SetActive(true);
				
				db.gameObject.SetActive(false);
				db.gameObject.SetActive(true);
				
				Vector3 pos=myTransform.position;
				float z=7+Random.value*1.5f;
				pos.x+=currentWay.isMovingLeft ? -z : z;
				pos.z=0;
				pos.y=_ballSpawnYPos;
				
				db.myTransform.position=pos;
				// The pooled ball's leftover spin and velocity are cleared so it starts at rest.
				db.myRigidbody2D.angularVelocity=0;
				db.myRigidbody2D.velocity=Vector2.zero;
				db.myRigidbody2D.MovePosition(pos);
				
				break;
			}
		}
	}
	
	public override void DoUpdate ()
	{
		if ( GameManager.isPaused ) {
			return;
		}
		
		base.DoUpdate ();
		
		if ( !isDead ) {
			nextStompCountDown-=BbTime.deltaTime();
		}
	}
	
	private void ThrowBall(DeadBall db){
		if ( currentWay.isMovingLeft ) {
			db.myRigidbody2D.AddForce(new Vector2(-8000,2000),ForceMode2D.Impulse);
		}else{
			db.myRigidbody2D.AddForce(new Vector2(8000,2000),ForceMode2D.Impulse);
		}
	}
	
	/// <summary>
	/// Returns the first active ball, in array order, that is on the side the boss walks toward,
	/// less than 3 units away horizontally and above the boss's origin; otherwise it returns null.
	/// </summary>
	private DeadBall CheckForDeadBallToThrow(){
		Vector3 ownPos=myTransform.position;
		foreach ( DeadBall db in deadBalls ) {
			if ( !db.gameObject.activeSelf ) {
				continue;
			}
			
			Vector3 ballPos=db.myTransform.position;
			if ( currentWay.isMovingLeft && ballPos.x < ownPos.x ||
				!currentWay.isMovingLeft && ballPos.x > ownPos.x ) {
				
				//found
				if ( Mathf.Abs(ballPos.x - ownPos.x) < 3.0f && ballPos.y>ownPos.y ) {
					return db;
				}
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Picks the walkway whose center is nearest the player, comparing squared distances. It then
	/// puts the boss at a random end, facing inward with a yaw of 90 at the left end and -90 at the
	/// right end. The result is how long the caller should wait: the spawn clip's length minus 2
	/// seconds, or 0 if no walkway exists.
	/// </summary>
	private float SetNextRespawnPosition(){
		Vector2 playerPos=new Vector2(GameManager.player.myTransform.position.x,GameManager.player.myTransform.position.y);
		currentWay=null;
		walkSpeed=0;
		
		float curDist=0;
		float nearestDist=float.MaxValue;
		foreach ( BossWalkWay way in BossWalkWay.all ) {
			curDist=(playerPos-way.center).sqrMagnitude;
			if ( curDist < nearestDist ) {
				nearestDist=curDist;
				currentWay=way;
			}
		}
		
		if ( currentWay ) {
			if ( Random.value<0.5f ) {
				myTransform.localEulerAngles=new Vector3(0,90,0);
				myTransform.position=currentWay.leftPoint;
				currentWay.SetToLeftPos();
			}else{
				myTransform.localEulerAngles=new Vector3(0,-90,0);
				myTransform.position=currentWay.rightPoint;
				currentWay.SetToRightPos();
			}
			
			animation.Rewind(_SpawnAnim);
			animation.Play(_SpawnAnim);
			GameManager.Play3DSound("boss02Spawn",myTransform,false);
			return animation[_SpawnAnim].length-2.0f;
		}else{
			Debug.LogError("No Boss Waypoints");
		}
		
		return 0.0f;
	}
	
	/// <summary>
	/// Sets a walking speed that DoFixedUpdate applies, and returns the length of one slowed walk
	/// cycle for the caller to wait out.
	/// </summary>
	private float StepForward(){
		walkSpeed=2.0f;
		animation.Rewind(_WalkAnim);
		animation.CrossFade(_WalkAnim,0.5f);
		return _WalkAnimLength;
	}
	
	
	/// <summary>
	/// For the whole jump the rigidbody is dynamic and the colliders use the jumping layer. After
	/// 0.5 seconds, a sideways impulse of three times the mass pushes the boss in its walking
	/// direction. The rigidbody becomes kinematic again after the clip length plus 0.5 seconds.
	/// </summary>
	private IEnumerator Jump(){
		walkSpeed=0;
		animation.Rewind(_JumpAnim);
		animation.CrossFade(_JumpAnim,1.0f);
		GameManager.Play3DSound("boss02Jump",myTransform,false);
		
		myRigidbody2D.isKinematic=false;
	
		foreach ( CircleColliderController cc in colliderControllers ) {
			cc.center.gameObject.layer=_layerJumping;
		}
		
		yield return saveWaitForSeconds(0.5f);
		myRigidbody2D.AddForce(new Vector2((currentWay.isMovingLeft ? -myRigidbody2D.mass : myRigidbody2D.mass)*3,0),ForceMode2D.Impulse);
		
		yield return saveWaitForSeconds(animation[_JumpAnim].length + 0.5f);
		myRigidbody2D.isKinematic=true;
		foreach ( CircleColliderController cc in colliderControllers ) {
			cc.center.gameObject.layer=_layerDefault;
		}
		StartCoroutine("playLifeCircle");
	}
	
	
	/// <summary>
	/// Fires only when the boss faces the player, the cooldown has run out, and a coin flip
	/// succeeds; otherwise it returns 0, which callers read as no stomp. The result is shorter than
	/// the clip by a rest time, so the impact effects the caller plays come that long before the
	/// clip ends.
	/// </summary>
	private float Stomp(){
		if ( isLookingAtPlayer() && nextStompCountDown<=0.0f && Random.value < 0.5f) {
			walkSpeed=0.0f;
			string anim;
			float neededRestTime;
			
			if ( Random.Range(0,2)==1){
				anim=_SlamAnim;
				neededRestTime=1.8f;
			}else{
				anim=_StompAnim;
				neededRestTime=1.0f;
			}
			
			animation.Rewind(anim);
			animation.CrossFade(anim,1.0f);
			GameManager.Play3DSound("boss02Attack",myTransform,false);
			
			// Blocks another stomp for 8 seconds of DoUpdate time.
			nextStompCountDown=8.0f;
			return animation[anim].length - neededRestTime;
		}
		
		return 0.0f;
	}
	
	private float Roar(){
		walkSpeed=0;
		animation.Rewind(_RoarAnim);
		animation.CrossFade(_RoarAnim,0.5f);
		GameManager.Play3DSound("boss02Roar",myTransform,false);
		
		// Callers wait 1 second less than the clip before the next action.
		return animation[_RoarAnim].length-1.0f;
	}
	
	private Coroutine ThrowDB(DeadBall db){
		return StartCoroutine(__throw(db));
	}
	
	/// <summary>
	/// The ball is kinematic while carried through four offsets from the boss. Each target is read
	/// from the boss's position when its move starts. After the last move the ball becomes dynamic
	/// again and ThrowBall launches it.
	/// </summary>
	private IEnumerator __throw(DeadBall db){
		animation.Rewind(_ThrowAnim);
		animation.CrossFade(_ThrowAnim,0.5f);
		
		db.myRigidbody2D.isKinematic=true;
	
		GameManager.Play3DSound("boss02PickBall",myTransform,false);
		yield return MoveTo(db.myTransform,myTransform.position+(currentWay.isMovingLeft ? _pickupPositionLeft : _pickupPositionRight),0.8f);
		
		yield return MoveTo(db.myTransform,myTransform.position+(currentWay.isMovingLeft ? _centerPositionLeft : _centerPositionRight),0.65f);
		
		GameManager.Play3DSound("boss02Throw",myTransform,false);
		yield return MoveTo(db.myTransform,myTransform.position+(currentWay.isMovingLeft ? _centerPosition2Left : _centerPosition2Right),0.4f);
		
		yield return saveWaitForSeconds(0.1f);
		yield return MoveTo(db.myTransform,myTransform.position+(currentWay.isMovingLeft ? _throwPositionLeft : _throwPositionRight),0.2f);
		db.myRigidbody2D.isKinematic=false;
		ThrowBall(db);
	}
	
	private Coroutine MoveTo(Transform trans,Vector3 target,float time){
		return StartCoroutine(__MoveTo(trans,target,time));
	}
	
	/// <summary>
	/// The speed is fixed up front as dist/time, so the object covers the starting distance in
	/// about time seconds; MoveTowards stops at the target, so a longer final frame does not
	/// overshoot.
	/// </summary>
	private IEnumerator __MoveTo(Transform trans,Vector3 target,float time){
		float dist=(trans.position-target).magnitude;
		float remainingTime=time;
		while ( remainingTime>0) {
			float delta=BbTime.deltaTime();
			trans.position=Vector3.MoveTowards(trans.position,target,dist*delta/time);
			remainingTime-=delta;
			
			yield return GameManager.syncCoroutine();
		}
	}
	
	private bool isLookingAtPlayer(){
		// A yaw within 90 degrees of 90 counts as facing +x. For example, a yaw of 270 gives
		// DeltaAngle(270, 90) = 180, so the left-facing branch is used.
		if ( Mathf.Abs(Mathf.DeltaAngle(myTransform.eulerAngles.y,_rightAngle))<90 ) {
			if ( myTransform.position.x<GameManager.player.myTransform.position.x ) {
				return true;
			}
		}else{
			if ( myTransform.position.x>GameManager.player.myTransform.position.x ) {
				return true;
			}	
		}
		
		return false;
	}
	
	private IEnumerator setWalkSpeedAfterSec(float speed,float afterSeconds){
		yield return saveWaitForSeconds(afterSeconds);
		walkSpeed=speed;
	}
	
	private Coroutine saveWaitForSeconds(float time){
		return StartCoroutine(__saveWait(time));
	}
	
	/// <summary>
	/// Same slicing as in BossWolf: 0.5 second slices bracketed by GameManager.syncCoroutine, then
	/// the remainder.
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
	/// The one-time opening runs first: respawn, an optional roar, and an optional stomp that
	/// spawns a ball. After that the loop alternates walking and stomp attempts forever, until Jump
	/// or SetDead stops it.
	/// </summary>
	private IEnumerator playLifeCircle(){
		lifeCircleRunning=true;
		float walkLen=0;
		float len=0;
		bool walking=false;
		yield return saveWaitForSeconds(1.0f);

		len=SetNextRespawnPosition();
		yield return saveWaitForSeconds(len);
		
		if ( isLookingAtPlayer() && Random.value<0.5f ) {
			len=Roar();
			yield return saveWaitForSeconds(len);
		}

		len=Stomp();
		if ( len > 0.0f ) {
			walking=false;
			yield return saveWaitForSeconds(len);
			GameManager.Play3DSound("ballImpact",myTransform,false);
			GameManager.levelCamera.Shake(GameManager.player.myTransform.position);
			SpawnBall();
		}
		
		while ( true ) {
			// This branch continues the current walk without calling StepForward again, so
			// walkSpeed and the animation carry on.
			if ( walking ) {
				// Every 0.5 second slice checks for a ball to throw. A throw waits for the whole
				// __throw sequence, leaves the slice loop, and sets walking to false, so the next
				// pass starts a fresh step. The remainder wait after the loop still runs.
				int steps=Mathf.FloorToInt(walkLen / saveWaitTimeStep);
				for ( int i=0; i<steps; i++) {
					yield return GameManager.syncCoroutine();
					
					DeadBall db=CheckForDeadBallToThrow();
					if ( db ){
						walkSpeed=0.0f;
						walking=false;
						yield return ThrowDB(db);
						break;
					}
					
					yield return new WaitForSeconds(saveWaitTimeStep);
				}
				yield return new WaitForSeconds(walkLen - steps*saveWaitTimeStep);
			}else {
				walking=true;
				walkLen=StepForward();
				int steps=Mathf.FloorToInt(walkLen / saveWaitTimeStep);
				for ( int i=0; i<steps; i++) {
					yield return GameManager.syncCoroutine();
					
					DeadBall db=CheckForDeadBallToThrow();
					if ( db ){
						walkSpeed=0.0f;
						walking=false;
						yield return ThrowDB(db);
						break;
					}
					
					yield return new WaitForSeconds(saveWaitTimeStep);
				}
				yield return new WaitForSeconds(walkLen - steps*saveWaitTimeStep);
			}
			
			len=Stomp();
			if ( len > 0.0f ) {
				walking=false;
				walkSpeed=0.0f;
				yield return saveWaitForSeconds(len);
				GameManager.Play3DSound("ballImpact",myTransform,false);
				GameManager.levelCamera.Shake(GameManager.player.myTransform.position);
				SpawnBall();
			}
		}
	}
	
	/// <summary>
	/// Idempotent: the guard stops a second call from stopping coroutines, enabling the wind or
	/// hiding the bar again.
	/// </summary>
	private void SetDead(){
		if ( isDead ) {
			return;	
		}
		
		DeadZone [] dzs=GetComponentsInChildren<DeadZone>();
		foreach ( var dz in dzs ) {
			Destroy(dz);	
		}
		
		foreach ( CircleColliderController ccc in colliderControllers ) {
			ccc.center.gameObject.layer=_layerDead;
			ccc.SetDead(true);
		}
		isDead=true;
		
		walkSpeed=0;
		// This also ends the life cycle and any running Jump or throw coroutines.
		StopAllCoroutines();
		lifeCircleRunning=false;
		
		this.finishedWind.isActive=true;
		GameManager.hud.HideBossBar();
	}
	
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
		
		// Only Shot hits cost energy, one per collision.
		Shot s=coll.gameObject.GetComponent<Shot>();
		if ( s!=null ) {
			GameManager.Play3DSound("boss02Hurt",myTransform,false);
			
			energy--;
			StartBlink();
			if ( energy <= 0 ) {
				SetDead();
				GameManager.Play3DSound("boss02Die",myTransform,false);
				animation.CrossFade(_DeadAnim,0.5f,PlayMode.StopAll);
				finishCheckpoint.TriggerPointActivation();
			}
		}
	}
}
