/*
 * Drives a 2D platformer character: it turns touch input into horizontal speed, applies its own
 * gravity and jumps, and runs the damage, death and respawn flow. Collision callbacks only queue
 * contacts and crusher hits; each FixedUpdate first processes that queue, then casts rays for
 * ground, sets velocity and animation, and clears the per-step wall and jump flags. Update handles
 * breath particles and crate pushing and pulling, while LateUpdate bends the head and shoulder
 * toward the aimed shot angle. Damage goes through GameManager.runData, and death and respawn
 * chain coroutines that set the status back to Immune and then Default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

using UnityEngine;

namespace SpitNRun
{
    public class Player : DynamicObject
    {
        #region PULIC_MEMBERS
        public float speed = 5;
        public float gravity = 35;
        public float jumpHeight = 3.4f;
        public bool isIce { get; private set; }
        public bool isFrozen { get; set; }
        /// <summary>
        /// Facing direction. It stays fixed while pulling a crate, so the player keeps facing the
        /// crate while walking backward.
        /// </summary>
        public bool isLookingToTheRight { get; private set; }
        /// <summary>
        /// Set once per FixedUpdate by calculateGrounded from three short downward raycasts.
        /// </summary>
        public bool grounded { get; private set; }
        private Ground currentGround;
        private LayerMask groundedCheckMask;
        public bool isPowerShot { get; private set; }
        public PlayerAnimation playerAnimator { get; private set; }
        /// <summary>
        /// Transform the player rides on. FixedUpdate adds its per-step movement to the player's
        /// position.
        /// </summary>
        public Transform platform { get; private set; }
        public bool isInWater = false;

        public bool wasInstantDead { get; private set; }
        public PlayerCustomizer customizer { get; private set; }
        public Transform rootHead;
        public Transform rootShoulder;
        public Transform rootBreast;
        public Transform rootLeftArm;
        public Transform rootRightArm;
        public Transform rootUpperJar;
        public Transform rootLowerJar;
        /// <summary>
        /// Extra head and shoulder pitch, in degrees, applied in LateUpdate. It follows the aim
        /// angle during a power shot and eases back to zero afterwards.
        /// </summary>
        private float powerShotRotationOffset = 0f;

        public Transform animationRoot;
        #endregion

        #region PRIVATE_MEMBERS
        /// <summary>
        /// Wall-contact flags set by performCollisionActions from contact normals and reset at the
        /// end of each FixedUpdate, so they only describe the current step.
        /// </summary>
        private bool leftWallHit;
        private bool rightWallHit;
        /// <summary>
        /// Latched by Jump() and consumed and cleared by the next FixedUpdate, so a press made
        /// between physics steps is not lost.
        /// </summary>
        private bool jumpPressed;
        private GameObject _colliderGameObject;
        /// <summary>
        /// True when the player had no horizontal input in the last FixedUpdate. MyCollision only
        /// plays the landing animation then.
        /// </summary>
        private bool _playLandingAnim;

        // Player Breathe
        private bool showBreathe;
        private ParticleSystem _playerBreathe;
        /// <summary>
        /// Seconds until the next breath puff. float.MaxValue effectively disables it while dead or
        /// outside winter levels.
        /// </summary>
        private float _nextBreathIn = 3f;

        private Vector3 lastPlatformPosition;

        /// <summary>
        /// Collisions reported by Enter and Stay callbacks, processed and emptied at the start of
        /// the next FixedUpdate.
        /// </summary>
        private List<Collision2D> _collsToProcess;

        #endregion

        #region PRIVATE_VARIABLES
        #region CONSTANTS
        /// <summary>
        /// Minimum ground-normal y for walking up a slope. 0.7 corresponds to a slope of roughly 45
        /// degrees.
        /// </summary>
        private static float __slopeNormalWalkStop = 0.7f;
        private static int __aliveLayer = 8;
        private static int __deadLayer = 19;
        #endregion
        private Crate possiblePullCrate;
        private bool isPullMode;
        private bool isPushMode;
        private Vector2 lastPosition;
        /// <summary>
        /// Offset from the player to the pulled crate, captured when pull mode starts, so the crate
        /// keeps the same horizontal gap while pulled.
        /// </summary>
        private Vector2 crateDistToPlayer;
        #endregion

        public PlayerState status
        {
            get { return __status; }
            // The side effects only run when the state really changes, so assigning the current
            // state again does not restart the immunity timer or move the collider to another
            // layer again.
            protected set
            {
                if (__status != value)
                {
                    __status = value;
                    switch (status)
                    {
                        case PlayerState.Immune:
                            playerAnimator.Idle(isLookingToTheRight);
                            playerAnimator.SetImmuneAnim(true);
                            // Immunity ends by itself after two seconds through BackToDefault.
                            Invoke("BackToDefault", 2f);

                            _colliderGameObject.layer = __aliveLayer;
                            break;

                        case PlayerState.Dead:
                            playerAnimator.Dead();
                            _colliderGameObject.layer = __deadLayer;
                            // The horizontal position at death. FixedUpdate pins the player to it
                            // while dead, so the corpse does not slide.
                            dieXPosition = myTransform.position.x;
                            _nextBreathIn = float.MaxValue;
                            break;

                        default:
                            _colliderGameObject.layer = __aliveLayer;
                            _nextBreathIn = 3f;
                            break;
                    }
                }
            }
        }
        private PlayerState __status;
        private Vector2 groundNormal;

        /// <summary>
        /// Only switches back to Default if nothing else changed the status during the two-second
        /// immunity, but it always switches the immune animation off.
        /// </summary>
        private void BackToDefault()
        {
            if (status == PlayerState.Immune)
            {
                status = PlayerState.Default;
            }

            playerAnimator.SetImmuneAnim(false);
        }


        public void jumpedOnJumpPad(JumpPad p) {
            if (canBeSteered) {
                if (!GameManager.isPaused) {
                    // Uses v = sqrt(2·g·h) so the launch reaches the pad's height under this
                    // script's gravity. For example, height 2 with gravity 35 gives sqrt(140) ≈
                    // 11.8 upward while keeping horizontal speed.
                    myRigidbody2D.velocity = new Vector2(myRigidbody2D.velocity.x, Mathf.Sqrt(2f * p.height * gravity));
                    GameManager.Play3DSound("jumpPad", p.transform, false);
                }
            }
        }

        #region STATIC_MEMBERS
        public static bool moveLeft { get; private set; }

        public static bool moveRight { get; private set; }
        #endregion

        public bool isDead { get { return status == PlayerState.Dead; } }
        /// <summary>
        /// Also blocked while a checkpoint move fades the screen, while frozen and while a level
        /// loads. _getXVelocity, Jump, Fire and DamagePlayer all check it.
        /// </summary>
        public bool canBeSteered { get { return status != PlayerState.Dead && !isMovingToCheckpoint && !isFrozen && !GameManager.isLevelLoading; } }
        /// <summary>
        /// Only Default can take energy damage, so Immune and Dead ignore normal hits. Instant
        /// kills in DamagePlayer bypass this check.
        /// </summary>
        public bool canBeDamaged { get { return status == PlayerState.Default && !isMovingToCheckpoint; } }
        public bool canShoot { get { return status != PlayerState.Dead && !isMovingToCheckpoint; } }

        /// <summary>
        /// Pressing one direction clears the other, so the most recent touch wins. Releasing only
        /// clears its own flag, and any touch interrupts a power shot.
        /// </summary>
        public static void leftTouched()
        {
            moveLeft = true;
            moveRight = false;
            GameManager.InterruptPowerShot();
        }

        public static void rightTouched()
        {
            moveRight = true;
            moveLeft = false;
            GameManager.InterruptPowerShot();
        }

        public static void leftReleased()
        {
            moveLeft = false;
        }

        public static void rightReleased()
        {
            moveRight = false;
        }

        #region MONO_BEHAVIOUR

        public override void Start()
        {
            base.Start();

        }

        public override void Awake()
        {
            base.Awake();
            isFrozen = false;

            // The first child collider is cached so the status setter can switch its layer between
            // alive and dead.
            _colliderGameObject = GetComponentInChildren<Collider2D>().gameObject;
            customizer = GetComponent<PlayerCustomizer>();
            shotIndicatorTransform = shotIndicator.transform;

            isInWater = false;
            wasInstantDead = false;
            __crushers = new List<Crusher>();
            // The Rigidbody2D must be cached before gravityScale is set and before FixedUpdate
            // reads it.
            myRigidbody2D = rigidbody2D;
            // Ground rays hit level collision, enemies, crates, bridges and spit traps, so any of
            // them counts as standing ground.
            groundedCheckMask = GameManager.CollisionLayerMask | GameManager.EnemyLayerMask | GameManager.CrateLayerMask | GameManager.BridgeLayerMask | GameManager.SpitTrapLayerMask;
            GameManager.player = this;
            playerAnimator = GetComponent<PlayerAnimation>();
            myRigidbody2D.gravityScale = 0f; // I'll use player rigidbody's gravity
            isLookingToTheRight = true;
            myTransform.rotation = Quaternion.Euler(0, 90, 0);

            // The player starts at a far-off coordinate and stays there until code places it, for
            // example through MoveToCheckpoint.
            myTransform.position = new Vector3(10000000000.0f, 10000000000.0f, 0.0f);


            // Needs shotIndicatorTransform to be cached first. This also clears isPowerShot.
            HideShotIndicator();
            isIce = false;

            _collsToProcess = new List<Collision2D>();

            // Breath particles only exist in levels whose name starts with "LevelWinter". In other
            // levels _playerBreathe stays null, and Update never touches it because showBreathe is
            // false.
            showBreathe = Application.loadedLevelName.StartsWith("LevelWinter");
            if (showBreathe)
            {
                // The breath effect is parented to the lower jaw at zero offset, turned to match
                // the body's 90-degree yaw, so it moves with the mouth.
                _playerBreathe = (Instantiate(Resources.Load("PlayerBreathe"), Vector3.zero, Quaternion.identity) as GameObject).particleSystem;
                _playerBreathe.transform.parent = rootLowerJar;
                _playerBreathe.transform.localPosition = new Vector3(0, 0, 0);
                _playerBreathe.transform.localEulerAngles = new Vector3(0, 90, 0);
                _playerBreathe.transform.localScale = Vector3.one;

                _nextBreathIn = 3f;
            }
            else
            {
                _playerBreathe = null;
                _nextBreathIn = float.MaxValue;
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        public override void ResetToInitialValues()
        {
        }
        #endregion

        #region EVENTS_CALLS

        /// <summary>
        /// Spawns the hit effect one unit above and one unit toward the camera from the player,
        /// then starts the two-second immunity.
        /// </summary>
        public void StartEnergyLostBehaviour()
        {
            Vector3 pos = myTransform.position;
            pos.y += 1f;
            pos.z -= 1f;
            GameManager.createPlayerHitAtPosition(pos);
            status = PlayerState.Immune;
        }

        /// <summary>
        /// Game over only depends on runData. Otherwise the player either continues automatically
        /// after two seconds (instant kill, or the checkpoint forbids respawning in place) or is
        /// shown the life-lost popup after two seconds.
        /// </summary>
        public void StartLifeLostBehaviour()
        {
            PlayerVoice.PlayDie(Gender.Boy);

            if (isGameOver())
            {
                StartGameOverBehaviour();
            }
            else
            {
                GameManager.createPlayerDeadAtPosition(myTransform.position);
                status = PlayerState.Dead;

                GameManager.playLifeLost();

                if (wasInstantDead || GameManager.runData.lastCheckpoint.isRespawnInPlaceSuppressed())
                {
                    StartCoroutine(__ContinueAfterInstantKill());
                }
                else
                {
                    StartCoroutine(__respawnMenu());
                }
            }
        }

        private IEnumerator __respawnMenu()
        {
            yield return new WaitForSeconds(2);
            MenuSystem.Instance.popupSpawner.PushLifeLost();
        }

        public void StartGameOverBehaviour(bool showEffect = true)
        {
            if (showEffect)
            {
                GameManager.createPlayerDeadAtPosition(myTransform.position);
            }

            status = PlayerState.Dead;

            GameManager.playGameOver();

            StartCoroutine(__deadMenu());
        }

        private IEnumerator __deadMenu()
        {
            yield return new WaitForSeconds(2.0f);
            MenuSystem.Instance.popupSpawner.PushGameOver();
        }

        private IEnumerator __ContinueAfterInstantKill()
        {
            yield return new WaitForSeconds(2.0f);
            ContinueAfterDead();
        }

        /// <summary>
        /// Only valid while Dead. The default path fades to the last checkpoint and then, through
        /// __continueAfterDeadRespawn, becomes Immune. onPlace revives the player where they are
        /// and makes them Immune straight away.
        /// </summary>
        public void ContinueAfterDead(bool onPlace = false)
        {
            if (status == PlayerState.Dead)
            {
                //I reset the health (and that will block me)
                GameManager.runData.setEnergyToMax();
                if (!onPlace)
                {
                    MoveToCheckpoint(GameManager.runData.lastCheckpoint, true, __continueAfterDeadRespawn());
                }
                else
                {
                    status = PlayerState.Immune;
                }
            }
            else
            {
                Debug.LogError("ContinueAfterDead but player is not dead");
            }
        }

        private IEnumerator __continueAfterDeadRespawn()
        {
            // Waits one frame after the checkpoint move before the status changes from Dead to
            // Immune.
            yield return null;
            status = PlayerState.Immune;
        }

        /// <summary>
        /// A missing runData counts as game over, which ends the run instead of continuing with no
        /// data.
        /// </summary>
        public bool isGameOver()
        {
            CurrentRunData data = GameManager.runData;

            if (data == null)
            {
                Debug.LogError("Asking for Dead without rundata.");
                return true;
            }

            return data.isGameOver();
        }
        #endregion

        /// <summary>
        /// Midpoint between the upper and lower jaw roots. Update keeps the shot indicator here
        /// during a power shot.
        /// </summary>
        public Vector3 mouthPosition { get { return ((rootUpperJar.position + rootLowerJar.position) * 0.5f); } }
        #region SHOTS
        public ParticleSystem shotIndicator;
        private Transform shotIndicatorTransform;

        /// <summary>
        /// Enters power-shot aiming and plays the collect animation. The indicator particles only
        /// play if the player's settings allow it, but LateUpdate aims it either way.
        /// </summary>
        public void ShowShotIndicator(float angle)
        {
            if (!canShoot)
            { //FIX PROBLEM WHEN Spit and Dies.
                return;
            }
            isPowerShot = true;

            if (GameManager.gameData.showShotIndicator)
            {
                shotIndicator.Play();
            }
            playerAnimator.SpitCollect();
        }

        /// <summary>
        /// Stop and Clear also remove particles already emitted, so no trail stays behind.
        /// </summary>
        public void HideShotIndicator()
        {
            isPowerShot = false;
            shotIndicator.Stop();
            shotIndicator.Clear();
        }

        public void setPullMode(bool pull)
        {
            // Pull mode needs a crate in reach, found by checkForPullCrate, and no power shot.
            // Otherwise any request leaves it off.
            isPullMode = pull && possiblePullCrate != null && !isPowerShot;
            if (isPullMode)
            {
                crateDistToPlayer = possiblePullCrate.myRigidbody2D.position - myRigidbody2D.position;
            }
        }
        #endregion

        /// <summary>
        /// Returns a direction factor from -1 to 1, scaled down on slopes. FixedUpdate multiplies
        /// it by speed afterwards.
        /// </summary>
        private float _getXVelocity()
        {
            if (GameManager.isPaused || !canBeSteered)
            {
                return 0f;
            }

            float xVelocity = 0f;
            if (moveLeft)
            {
                xVelocity--;
            }
            if (moveRight)
            {
                xVelocity++;
            }

            //I check for inclined terrain to avoid getting stuck. Normal ones are ignored though
            if (grounded && xVelocity != 0f)
            {
                // A normal pointing against the movement means walking uphill. For example, a
                // normal of (-0.6, 0.8) while moving right is a slope rising to the right.
                if (xVelocity > 0f && groundNormal.x < 0f || xVelocity < 0f && groundNormal.x > 0f)
                { //If the direction is the same as the normal
                    // Too steep: with normal y 0.6, below 0.7, walking stops completely.
                    if (groundNormal.y < __slopeNormalWalkStop)
                    {//if it's too steep, INTO it or START to go down
                        xVelocity = 0;
                    }
                    else
                    {
                        // Climbable slopes slow the walk by normal y squared. With normal y 0.8
                        // the factor becomes 0.64, which is 3.2 units per second at speed 5.
                        xVelocity *= groundNormal.y * groundNormal.y;
                    }
                }
            }

            return xVelocity;
        }

        /// <summary>
        /// Casts up to three rays, at the center and then 0.35 to each side, from 0.25 above the
        /// pivot with length 0.5, so ground is found up to 0.25 below the feet. The first hit
        /// decides.
        /// </summary>
        private void calculateGrounded()
        {
            Vector3 origin = myTransform.position;
            float radius = .5f;
            origin.y += 0.25f;
            bool prevGrounded = grounded;
            RaycastHit2D hit = Physics2D.Raycast(origin, -Vector2.up, radius, groundedCheckMask);
            if (!hit)
            {
                origin.x += 0.35f;
                hit = Physics2D.Raycast(origin, -Vector2.up, radius, groundedCheckMask);
                if (!hit)
                {
                    origin.x -= 0.7f;
                    hit = Physics2D.Raycast(origin, -Vector2.up, radius, groundedCheckMask);
                }
            }

            // Ice is reset every step and only set again if the ground hit below is an Ice Ground.
            isIce = false;
            if (hit)
            {
                currentGround = hit.collider.GetComponent<Ground>();

                if (currentGround)
                {
                    Vector2 myVelocity = myRigidbody2D.velocity;
                    // Ground move sounds only play at horizontal speeds above 0.5.
                    if (Mathf.Abs(myVelocity.x) > .5f)
                    {
                        currentGround.PlayMoveSound(myTransform);
                    }
                    switch (currentGround.type)
                    {
                        case GroundType.Ice:
                            isIce = true;
                            break;
                    }
                }
            }

            grounded = hit;

            groundNormal = grounded ? hit.normal : Vector2.zero;

            if (grounded && prevGrounded == false)
            {
                // Set when the player lands, and consumed by MyCollision when a collision with an
                // upward normal arrives.
                soundNeedsToBePlayed = true;
            }
        }

        float fallingTime = 0;
        List<Crusher> __crushers;
        private bool soundNeedsToBePlayed;
        /// <summary>
        /// Order matters: queued collisions set the wall flags, then grounding is refreshed before
        /// the input and slope logic read grounded and groundNormal, then velocity, jump and
        /// gravity are applied, and finally the per-step flags are cleared.
        /// </summary>
        private void FixedUpdate()
        {
            if (GameManager.isPaused)
            {
                return;
            }
            performCollisionActions();
            // Crushers are gathered by OnCollisionStay2D and cleared here, so the danger check
            // only sees crushers reported since the last step.
            __crushers.Clear();

            calculateGrounded();

            float xVelocity = _getXVelocity();
            _playLandingAnim = xVelocity == 0;

            #region anims
            bool animIdle = false;
            bool animJump = false;

            if (xVelocity > 0)
            {
                // While pulling, facing stays put so the player walks backward while dragging the
                // crate. Turning around resets the head pitch offset.
                if (!isPullMode)
                {
                    if (!isLookingToTheRight)
                    {
                        powerShotRotationOffset = 0f;
                    }
                    isLookingToTheRight = true;
                }

                if (grounded)
                {
                    if (isPullMode) playerAnimator.Pull();
                    else if (isPushMode) playerAnimator.Push();
                    else playerAnimator.Walk(isInWater);
                }
                else
                {
                    animJump = true;
                }
            }
            else if (xVelocity < 0)
            {
                if (!isPullMode)
                {
                    if (isLookingToTheRight)
                    {
                        powerShotRotationOffset = 0f;
                    }
                    isLookingToTheRight = false;
                }

                if (grounded)
                {
                    if (isPullMode) playerAnimator.Pull();
                    else if (isPushMode) playerAnimator.Push();
                    else playerAnimator.Walk(isInWater);
                }
                else
                {
                    animJump = true;
                }
            }
            else if (canBeSteered)
            {
                if (grounded)
                {
                    if (isPullMode) playerAnimator.Pull();
                    else playerAnimator.Idle(isLookingToTheRight);
                    animIdle = true;
                }
                else
                {
                    animJump = true;
                }
            }

            if (animJump)
            {
                // Falling voice: airborne time with downward velocity builds up, and after one
                // second the sound plays once. float.MinValue keeps it from playing again until
                // landing or rising resets the timer.
                playerAnimator.Jump(myRigidbody2D.velocity.y);
                if (myRigidbody2D.velocity.y < 0f)
                {
                    fallingTime += BbTime.deltaTime();
                    if (fallingTime > 1f)
                    {
                        PlayerVoice.PlayFall(Gender.Boy);
                        fallingTime = float.MinValue;
                    }
                }
                else
                {
                    fallingTime = 0f;
                }
            }
            else
            {
                fallingTime = 0;
            }
            LevelData d = GameManager.getCurrentLevelData();
            if (d != null && d.levelType != LevelType.SelectLevel)
            {
                // The idle camera is used in all levels except level-select ones, and only while
                // standing still and not aiming.
                GameManager.levelCamera.StartIdleCam(animIdle && !isPowerShot);
            }

            // The damage animation turns the body to 180 degrees. Otherwise 90 degrees means
            // facing right and 270 means facing left.
            if (playerAnimator.isDamaging())
            {
                myTransform.rotation = Quaternion.Euler(0f, 180f, 0);
            }
            else if (isLookingToTheRight)
            {
                myTransform.rotation = Quaternion.Euler(0, 90, 0);
            }
            else
            {
                myTransform.rotation = Quaternion.Euler(0, 270, 0);
            }
            #endregion
            #region MOVE
            if (!grounded)
            {
                // In the air, input toward a wall already being touched is cancelled so friction
                // does not hold the player against it.
                if (leftWallHit && xVelocity < 0 || rightWallHit && xVelocity > 0)
                { // to avoid sticking to the wall while on air. Floor sticking is fixed in other place
                    xVelocity = 0;
                }
                else
                {
                    xVelocity *= speed;
                }
            }
            else
            {
                xVelocity *= speed;
            }

            if (isPullMode)
            {
                xVelocity *= 0.5f;
            }

            // On ice the speed changes gradually. Existing speed moves by deltaTime toward zero
            // each step, input adds speed times deltaTime (5 units per second squared at speed 5),
            // and the result is clamped to ±speed.
            if (isIce && grounded)
            {
                float x = myRigidbody2D.velocity.x;
                x = x > 0 ? x - BbTime.deltaTime() : x + BbTime.deltaTime();
                x += (xVelocity * BbTime.deltaTime());
                x = Mathf.Clamp(x, -speed, speed);
                myRigidbody2D.velocity = new Vector2(x, myRigidbody2D.velocity.y);
            }
            else
            {
                myRigidbody2D.velocity = new Vector2(xVelocity, myRigidbody2D.velocity.y);
            }

            #endregion
            #region JUMP

            float jumpVelocity = CalculateJumpVerticalSpeed();
            // Taking the larger value means a jump never lowers an upward speed the player already
            // has, for example from a jump pad. When steering is off, the base value is 0.
            jumpVelocity = Mathf.Max(jumpVelocity, myRigidbody2D.velocity.y);

            if (grounded && jumpPressed && canBeSteered)
            {
                myRigidbody2D.velocity = new Vector2(myRigidbody2D.velocity.x, jumpVelocity);
                PlayerVoice.PlayJump(Gender.Boy);
            }

            // Gravity is added by hand because gravityScale is 0. It stops once falling reaches 20
            // units per second, which caps the fall speed.
            if (myRigidbody2D.velocity.y > -maxFallFlySpeed)
            {
                // Apply downwards gravity
                myRigidbody2D.AddForce(new Vector2(0, -gravity * myRigidbody2D.mass));
            }
            #endregion
            #region Die
            Vector3 vel = myRigidbody2D.velocity;
            if (isDead)
            {
                // While dead, horizontal velocity is zeroed and x is pinned to the death position,
                // but gravity still acts vertically.
                vel.x = 0;
                Vector3 pos = myTransform.position;
                pos.x = dieXPosition;
                myTransform.position = pos;
            }
            #endregion
            #region platform
            myRigidbody2D.velocity = vel;
            if (platform)
            {
                Vector3 diff = platform.position - lastPlatformPosition;
                lastPlatformPosition = platform.position;
                diff.z = 0f;
                // Only horizontal and downward platform movement is copied to the player. Upward
                // movement is dropped here.
                if (diff.y > 0)
                {
                    diff.y = 0;
                }
                myTransform.position += diff;
            }
            #endregion

            leftWallHit = false;
            rightWallHit = false;
            jumpPressed = false;

        }
        float dieXPosition;
        private const float maxFallFlySpeed = 20f;

        /// <summary>
        /// Skips the 0.25-second hold so the head starts returning to neutral at once.
        /// </summary>
        public void ShotUnsuccessful()
        {
            __wait = 0;
        }
        float __wait;
        /// <summary>
        /// Runs after animation so the added pitch applies on top of the animated pose of the
        /// shoulder and head.
        /// </summary>
        private void LateUpdate()
        {
            if (isPowerShot)
            {
                powerShotRotationOffset = GameManager.getShotTargetAngle();
                // After aiming ends, the pose holds for 0.25 seconds, then eases back at 120
                // degrees per second, never overshooting zero. An offset of 30 is back to zero
                // about 0.5 seconds after release.
                __wait = 0.25f;
                shotIndicatorTransform.localEulerAngles = new Vector3(-powerShotRotationOffset, 0f, 90f);
            }
            else
            {
                if (__wait > 0)
                {
                    __wait -= BbTime.deltaTime();
                }
                if (__wait <= 0)
                {
                    powerShotRotationOffset -= Mathf.Sign(powerShotRotationOffset) * Mathf.Min(Mathf.Abs(powerShotRotationOffset), BbTime.deltaTime() * 120);
                }
            }

            if (!Mathf.Approximately(powerShotRotationOffset, 0f))
            {
                // Half the offset is applied, scaled by 0.8 upward and 1.1 downward. For an offset
                // of 40, v is 20 and the shoulder and head each tilt 16 degrees.
                float v = powerShotRotationOffset * 0.5f;
                Vector3 eulerAngles;

                if (v > 0)
                {
                    eulerAngles = rootShoulder.eulerAngles;
                    eulerAngles.x += v * 0.8f;
                    rootShoulder.eulerAngles = eulerAngles;

                    eulerAngles = rootHead.eulerAngles;
                    eulerAngles.x += v * 0.8f;
                    rootHead.eulerAngles = eulerAngles;

                }
                else
                {
                    eulerAngles = rootShoulder.eulerAngles;
                    eulerAngles.x += v * 1.1f;
                    rootShoulder.eulerAngles = eulerAngles;

                    eulerAngles = rootHead.eulerAngles;
                    eulerAngles.x += v * 1.1f;
                    rootHead.eulerAngles = eulerAngles;

                }
            }
        }

        #region ACTIONS

        public void Jump()
        {
            if (canBeSteered)
            {
                jumpPressed = true;
            }
        }

        public void Fire()
        {
            if (canBeSteered)
            {
                // Shoots in the facing direction. The spit animation only plays if GameManager
                // actually created a shot.
                Vector2 dir = isLookingToTheRight ? Vector2.right : -Vector2.right;
                if (GameManager.createPlayerShot(dir))
                {
                    playerAnimator.SpitOut();
                }
            }//player shoot
        }
        #endregion

        private void Update()
        {
            if (showBreathe)
            {
                _nextBreathIn -= BbTime.deltaTime();
                if (_nextBreathIn <= 0f && !isPowerShot)
                {
                    _playerBreathe.Play();
                    _nextBreathIn = 3f;
                }
            }
            checkForPullCrate();

            // PULL CRATE
            if (isPullMode)
            {
                // Pulling means walking away from the crate. Moving toward the facing side by more
                // than deltaTime in one frame counts as pushing back in, and ends pull mode.
                Vector2 diff = myRigidbody2D.position - lastPosition;
                if ((isLookingToTheRight && diff.x > BbTime.deltaTime()) ||
                    (!isLookingToTheRight && diff.x < -BbTime.deltaTime()))
                {
                    // Going wrong way
                    isPullMode = false;
                }
                else
                {
                    // Set Crate position
                    Vector2 crPos = possiblePullCrate.GetRigidPosition();
                    // Only the crate's x follows the player, at the offset saved when pulling
                    // started, and its own y is kept.
                    crPos.x = myRigidbody2D.position.x + crateDistToPlayer.x;
                    possiblePullCrate.UpdatePosition(crPos);
                    if (Mathf.Abs(diff.x) > 0.01f)
                    {
                        possiblePullCrate.PlaySlideSound();
                    }
                    PlayerVoice.PlayPush(Gender.Boy);
                }
            }
            else if (isPushMode && grounded && possiblePullCrate.crateWasMoved)
            {
                PlayerVoice.PlayPush(Gender.Boy);
            }
            // PULL CRATE END

            lastPosition = myRigidbody2D.position;
            if (isPowerShot)
            {
                shotIndicatorTransform.position = mouthPosition;
            }
        }
        /// <summary>
        /// Casts a one-unit ray in the facing direction from 0.8 above the pivot. Any crate hit
        /// enables push mode and tells GameManager pulling is possible, and no hit forces pull mode
        /// off.
        /// </summary>
        private void checkForPullCrate()
        {
            //Check for pullable crates
            Vector3 center = myTransform.position + Vector3.up * .8f;
            RaycastHit2D hit = Physics2D.Raycast(center, isLookingToTheRight ? Vector2.right : -Vector2.right, 1, GameManager.CrateLayerMask);
            if (hit)
            {
                possiblePullCrate = hit.transform.GetComponent<Crate>();
            }
            else
            {
                possiblePullCrate = null;
            }
            if (possiblePullCrate != null)
            {
                GameManager.SetPullMode(true);
                isPushMode = true;
            }
            else
            {
                GameManager.SetPullMode(false);
                setPullMode(false);
                isPushMode = false;
            }
        }

        private bool isMovingToCheckpoint;
        /// <summary>
        /// Without animation the player jumps to the checkpoint at once. With animation the screen
        /// fades out, steering, shooting and damage stay blocked until the coroutine moves the
        /// player, and the optional follow-up coroutine runs after the fade-in starts.
        /// </summary>
        public void MoveToCheckpoint(Checkpoint p, bool animated = false, IEnumerator coroutineAfterReached = null, float fadeInTime = 0.5f, float fadeOutTime = 0.5f)
        {
            if (animated)
            {
                MenuSystem.Instance.vignette.FadeOut(fadeOutTime);
                isMovingToCheckpoint = true;
                StartCoroutine(__doneMoveToCheckpoint(p, coroutineAfterReached, fadeInTime, fadeOutTime));
            }
            else
            {

                Vector3 newpos = p.transform.position;
                // Updates the pinned death x too, so a dead player held by FixedUpdate stays at
                // the new spot.
                dieXPosition = newpos.x;
                newpos.z = 0;
                myTransform.position = newpos;
            }
        }

        private IEnumerator __doneMoveToCheckpoint(Checkpoint p, IEnumerator coroutineAfterReached, float fadeInTime, float fadeOutTime)
        {
            yield return new WaitForSeconds(fadeOutTime);
            Vector3 newpos = p.transform.position;
            newpos.z = 0;
            myTransform.position = newpos;
            dieXPosition = newpos.x;
            isMovingToCheckpoint = false;
            MenuSystem.Instance.vignette.FadeIn(fadeInTime);
            // Any full-screen menus are closed once the player has arrived.
            MenuSystem.Instance.fullScreenSpawner.PopAllScreens(true);
            if (coroutineAfterReached != null)
            {
                yield return StartCoroutine(coroutineAfterReached);
            }
        }

        /// <summary>
        /// The last position is only reset when the platform changes, so staying on the same
        /// platform keeps the per-step difference correct and a new platform does not cause a jump
        /// by the distance between platforms.
        /// </summary>
        public void SetPlatform(Transform p)
        {
            if (p)
            {
                if (p != platform)
                {
                    lastPlatformPosition = p.position;
                }
                platform = p;
            }
            else
            {
                platform = null;
            }
        }

        /// <summary>
        /// Ignored while steering is off or the game is paused. Instant kills skip canBeDamaged, so
        /// they also hit an Immune player. The animation and hurt sound only play when runData
        /// reports the energy loss.
        /// </summary>
        public void DamagePlayer(bool instantKill)
        {
            if (!canBeSteered || (!instantKill && !canBeDamaged) || GameManager.isPaused) { return; }

            wasInstantDead = instantKill;

            CurrentRunData data = GameManager.runData;

            #region parameter Check
            if (data == null)
            {
                Debug.LogError("Player damaged without rundata.");
                return;
            }
            #endregion

            if (instantKill)
            {
                data.LifeLost();
            }
            else
            {
                if (data.EnergyLost())
                {
                    playerAnimator.Damage();
                    PlayerVoice.PlayHurt(Gender.Boy);
                }
            }
        }



        #region EVENTS
        private void OnCollisionEnter2D(Collision2D coll)
        {
            MyCollision(coll);
        }

        /// <summary>
        /// Each step a crusher pressing in the contact direction is added to the list. Two or more
        /// reported crushers that Crusher judges dangerous kill the player instantly.
        /// </summary>
        private void OnCollisionStay2D(Collision2D coll)
        {
            Crusher crush = coll.collider.GetComponent<Crusher>();
            // Only the first contact's normal is checked.
            if (crush != null && crush.willCrush(coll.contacts[0].normal))
            {
                __crushers.Add(crush);
            }
            if (__crushers.Count > 1 && Crusher.isDangerous(__crushers))
            {
                DamagePlayer(true);
            }
            _collsToProcess.Add(coll);
        }

        /// <summary>
        /// Handles the queued contacts: stomping enemies from above, touching dead zones and
        /// detecting walls from the contact normals, then an upward boost if an enemy was stomped.
        /// </summary>
        private void performCollisionActions()
        {
            bool hit = false;
            foreach (var coll in _collsToProcess)
            {
                bool addToCollided = true;
                Vector2 normal;
                if (coll.contacts.Length < 1)
                {
                    normal = Vector2.zero;
                }
                else
                {
                    normal = coll.contacts[0].normal;
                }

                Enemy enemy = coll.collider.GetComponentInParent<Enemy>();

                if (enemy)
                {
                    // A stomp needs the player above the enemy's kill height and either not moving
                    // up or touching a surface above it. For example, an enemy at y 2 with
                    // killMeAbove 0.5 can be stomped by a player above y 2.5.
                    if (enemy.myTransform.position.y + enemy.killMeAbove < myTransform.position.y)
                    {//I collide from above
                        if (myRigidbody2D.velocity.y <= 0f || normal.y > 0f)
                        {//not going up or I did hit stuff above
                            enemy.KillMe();
                            hit = true;
                            addToCollided = false;
                        }
                    }
                }
                // hit carries over between contacts, so once an enemy has been stomped in this
                // step, later enemy contacts skip the dead-zone check.
                if (addToCollided && (!enemy || !hit))
                {
                    DeadZone dead = coll.collider.GetComponent<DeadZone>();

                    if (dead)
                    {
                        bool instant = dead.instantDead;
                        DamagePlayer(instant);
                    }
                }

                // A normal pointing left means a wall on the right, and one pointing right means a
                // wall on the left. The 0.5 threshold ignores floors and gentle slopes.
                if (normal.x < -0.5f)
                {
                    rightWallHit = true;
                }
                else if (normal.x > 0.5f)
                {
                    leftWallHit = true;
                }
            }
            _collsToProcess.Clear();
            if (hit)
            { // Apply a little boost if killed an enemy
                // The 12-unit impulse only applies if upward speed is below 5, so repeated stomps
                // do not stack into a huge bounce.
                if (myRigidbody2D.velocity.y < 5)
                {
                    myRigidbody2D.AddForce(Vector2.up * 12, ForceMode2D.Impulse);
                }
            }
        }

        /// <summary>
        /// Queues the contact for the next FixedUpdate, and plays landing feedback once after
        /// grounding has been detected. It uses the current ground's own sound and particles, or a
        /// generic footstep when there is no Ground component.
        /// </summary>
        private void MyCollision(Collision2D coll)
        {
            _collsToProcess.Add(coll);
            if (soundNeedsToBePlayed == true)
            {
                Vector2 normal;
                if (coll.contacts.Length < 1)
                {
                    normal = Vector2.zero;
                }
                else
                {
                    normal = coll.contacts[0].normal;
                }

                if (normal.y > 0.5f)
                { // Reaching ground
                    if (currentGround)
                    {
                        currentGround.PlayHitSound(myTransform);
                        currentGround.PlayHitParticles(myTransform.position, coll.transform.eulerAngles.z);
                    }
                    else
                    {
                        GameManager.Play3DSound("footStepSingle", myTransform);
                    }

                    if (_playLandingAnim && !isDead)
                    {
                        // The landing animation needs an impact faster than 8 units per second
                        // downward and a player standing still.
                        if (coll.relativeVelocity.y < -8f)
                        {
                            playerAnimator.Landing();
                        }
                    }
                    soundNeedsToBePlayed = false;
                }
            }
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            MyTriggerAction(other);
        }

        private void OnTriggerStay2D(Collider2D other)
        {
            // Also runs on stay, so a player standing in a dead zone keeps getting damage
            // requests. canBeDamaged filters them while Immune.
            MyTriggerAction(other);
        }

        private void MyTriggerAction(Collider2D other)
        {
            if (!other) { return; }

            GameObject go = other.gameObject;
            if (!go) { return; }

            DeadZone d = go.GetComponent<DeadZone>();

            if (d)
            {
                DamagePlayer(d.instantDead);
            }
        }
        #endregion

        /// <summary>
        /// Speed needed to rise jumpHeight under the script's gravity: sqrt(2·3.4·35) ≈ 15.4 with
        /// the default values. It returns 0 when steering is off.
        /// </summary>
        private float CalculateJumpVerticalSpeed()
        {
            if (!canBeSteered)
            {
                return 0;
            }
            return Mathf.Sqrt(2f * jumpHeight * gravity);
        }

        #region Voices
        public void PlayQuestion()
        {
            PlayerVoice.PlayQuestion(Gender.Boy);
        }

        public void PlayStretch()
        {
            PlayerVoice.PlayStretch(Gender.Boy);
        }

        public void PlayImpatient()
        {
            PlayerVoice.PlayImpatient(Gender.Boy);
        }
        #endregion
    }
}
