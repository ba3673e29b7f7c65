/*
 * Enemy that patrols the corners of its action-area rectangle with physics gravity off. Each fixed
 * step runs UpdateStatus, which tries Attack, then Walk, then Idle through TryToSetState; then
 * updateDirection picks the travel direction; then the body flies, turns, or, when dead, falls at
 * a fixed x under added force. DoUpdateAlways counts down anger and the resurrection timer and
 * blinks the model in the last 3 seconds. A spit hit gives a death of deadTimeSpit, while KillMe
 * gives deadTime.
 */
using UnityEngine;
using SpitNRun;

public abstract class FlyingEnemy : Enemy
{
    /// <summary>
    /// true steps to the next index of _corners and false to the previous one.
    /// </summary>
    public bool clockwiseFlyer = true;
    public float flySpeed = 3f;
    public float gravity = 35f;
    /// <summary>
    /// A dead enemy gets downward force only while its vertical velocity is above this value.
    /// </summary>
    private float maxFallingSpeed = -20f;

    public bool isLookingToTheRight { get; private set; }

    public override void Awake()
    {
        base.Awake();

        // Physics gravity is off, so a dead enemy falls only through the force added in
        // DoFixedUpdate.
        rigidbody2D.gravityScale = 0f;
        ressurectionTime = 0f;
        enemyAnimator.SetBlinkAnim(false);
        isLookingToTheRight = true;
        _rightAngle = rightLookAngle();
        _leftAngle = leftLookAngle();
        myTransform.rotation = Quaternion.Euler(0, _rightAngle, 0);
        _realAnglePhase = 0f;

        targetCorner = RectCorner.TopLeft;
        // The corners come from the action area computed in Enemy.Awake, so base.Awake must run
        // first. Index 0 is (min.x, max.y), 1 is (max.x, max.y), 2 is (max.x, min.y) and 3 is
        // (min.x, min.y).
        _corners = new Vector3[] {
            new Vector3(minAreaPoint.x, maxAreaPoint.y, 0),
            new Vector3(maxAreaPoint.x, maxAreaPoint.y, 0),
            new Vector3(maxAreaPoint.x, minAreaPoint.y, 0),
            new Vector3(minAreaPoint.x, minAreaPoint.y, 0)};
    }

    protected abstract float rightLookAngle();
    protected abstract float leftLookAngle();
    protected abstract float laughInterval();

    protected abstract bool isInAttackDistance();
    protected abstract void doAdditionalAttackActions();
    protected abstract float currentSpeed();
    private static float __rotateSpeed = 4f;
    private float _realAnglePhase;
    private float ressurectionTime;
    private float dieXPosition;
    private float _rightAngle, _leftAngle;

    #region flying thing
    private RectCorner targetCorner;
    private Vector3[] _corners;
    private Vector3 targetVector;
    private float __onTheWayToTargetSince;

    /// <summary>
    /// Steps one index and wraps, so going backwards from 0 gives -1, which becomes 3. A corner
    /// that equals the current one, as happens when the area has zero width or height, is skipped
    /// by recursing. Choosing a new target resets the travel timer.
    /// </summary>
    private RectCorner getNextTarget(RectCorner currentCorner)
    {
        int curr = (int)currentCorner;
        int next = clockwiseFlyer ? curr + 1 : curr - 1;

        if (next < 0)
        {
            //loop
            next = _corners.Length - 1;
        }
        else if (next >= _corners.Length)
        {
            //loop
            next = 0;
        }

        if (_corners[curr] == _corners[next])
        {
            return getNextTarget((RectCorner)next);
        }
        else
        {
            __onTheWayToTargetSince = 0f;
            return (RectCorner)next;
        }
    }

    private Vector3 getTargetCorner(RectCorner corner)
    {
        int idx = (int)corner;
        Vector3 ret = _corners[idx];
        return ret;
    }
    #endregion

    #region MonoBehaviour Methods

    public override void OnDestroy()
    {
        base.OnDestroy();
    }
    #endregion

    public override void ResetToInitialValues()
    {
        base.ResetToInitialValues();

        ressurectionTime = 0f;
        enemyAnimator.SetBlinkAnim(false);
        isLookingToTheRight = true;
        _realAnglePhase = 0f;
        myTransform.rotation = Quaternion.Euler(0, _rightAngle, 0);
    }

    private void updateDirection(bool lookAtPlayer = false)
    {
        if (GameManager.isPaused)
        {
            return;
        }

        targetVector = getTargetCorner(targetCorner) - myTransform.position;

        // The enemy moves to the next corner once it is within 1 unit of the target (squared
        // distance below 1) or after more than 5 seconds of travel without arriving.
        if (targetVector.sqrMagnitude < 1f || __onTheWayToTargetSince > 5f)
        {
            targetCorner = getNextTarget(targetCorner);

            targetVector = getTargetCorner(targetCorner) - myTransform.position;
        }

        targetVector.Normalize();
        // Facing follows horizontal travel; when the path is nearly vertical (|x| at most 0.1
        // after normalizing), the enemy faces the player instead.
        if (Mathf.Abs(targetVector.x) > 0.1f)
        {
            isLookingToTheRight = targetVector.x > 0;
        }
        else
        {
            isLookingToTheRight = myTransform.position.x < GameManager.player.myTransform.position.x;
        }

    }

    /// <summary>
    /// True only when the player is strictly on the side the enemy faces; an equal x returns false.
    /// </summary>
    protected bool isLookingAtPlayer()
    {
        if (isLookingToTheRight)
        {
            if (GameManager.player.myTransform.position.x > myTransform.position.x)
            {
                return true;
            }
        }
        else
        {
            if (GameManager.player.myTransform.position.x < myTransform.position.x)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Re-entering the current state returns false. Attack needs a damageable player who is faced
    /// and in range, and it locks for the attack clip. Idle and Walk give no lock. Dead is forced
    /// and locked, starts the deadTime countdown, stores x for the fall, and spawns the dead effect
    /// at an offset of (0, 2, -1).
    /// </summary>
    protected bool TryToSetState(EnemyState newState)
    {
        if (status == newState)
        {
            return false;
        }

        switch (newState)
        {
            case EnemyState.Attack:
                if (GameManager.player.canBeDamaged && isLookingAtPlayer() && isInAttackDistance() && setStatus(newState, true))
                {
                    enemyAnimator.playAnimForState(newState);
                    doAdditionalAttackActions();

                    return true;
                }
                break;
            case EnemyState.Idle:
                if (setStatus(newState))
                {
                    enemyAnimator.playAnimForState(newState);

                    return true;
                }
                break;
            case EnemyState.Walk:
                if (setStatus(newState))
                {
                    enemyAnimator.playAnimForState(newState);

                    return true;
                }
                break;
            case EnemyState.Dead:
                if (setStatus(newState, true, true))
                {
                    enemyAnimator.playAnimForState(newState);
                    ressurectionTime = deadTime;
                    dieXPosition = myTransform.position.x;

                    GameManager.createEnemyDeadAtPosition(myTransform.position + new Vector3(0f, 2f, -1f));
                    return true;
                }
                break;
        }

        return false;
    }

    /// <summary>
    /// Also true when an attack is still running, because both Walk and Attack count as moving.
    /// </summary>
    private bool TryToMove()
    {
        TryToSetState(EnemyState.Walk);
        return isMoving;
    }

    private bool isMoving
    {
        get
        {
            return status == EnemyState.Walk || status == EnemyState.Attack;
        }
    }

    /// <summary>
    /// A dead enemy stays dead while its timer runs. Afterwards 6 anger is added on every step
    /// until a new state is accepted, and DoUpdateAlways clamps the anger to 10.
    /// </summary>
    private void UpdateStatus()
    {
        if (status == EnemyState.Dead)
        {
            if (ressurectionTime > 0f)
            {
                return;
            }

            angryLevel += 6f;
        }

        if (TryToSetState(EnemyState.Attack))
        {
            return;
        }

        if (TryToMove())
        {
            return;
        }

        TryToSetState(EnemyState.Idle);
    }

    public override void DoFixedUpdate()
    {
        if (GameManager.isPaused)
        {
            return;
        }

        UpdateStatus();

        updateDirection();

        // While dead, x is pinned to the death position, y may not go below the bottom of the
        // simulation circle, and a force of gravity * mass (an acceleration of 35) pulls it down
        // until it falls faster than 20.
        if (status == EnemyState.Dead)
        {
            Vector2 v = myRigidbody2D.velocity;
            v.x = 0;
            myRigidbody2D.velocity = v;

            Vector3 pos = myTransform.position;
            pos.x = dieXPosition;
            if (pos.y < simulationAreaCenter.y - simulationAreaRadius)
            {
                pos.y = simulationAreaCenter.y - simulationAreaRadius;
            }
            myTransform.position = pos;


            if (myRigidbody2D.velocity.y > maxFallingSpeed)
            {
                myRigidbody2D.AddForce(new Vector2(0, -gravity * myRigidbody2D.mass));
            }
        }
        else
        {
            if (isMoving)
            {
                // The velocity is the normalized direction times the speed; flySpeed 3 toward
                // (0.6, 0.8) gives (1.8, 2.4).
                myRigidbody2D.velocity = new Vector2(targetVector.x * currentSpeed(), targetVector.y * currentSpeed());
                __onTheWayToTargetSince += BbTime.deltaTime();
            }
            else
            {
                myRigidbody2D.velocity = new Vector2(0, 0);
            }

            //rotate
            if (isLookingToTheRight)
            {
                if (_realAnglePhase > 0f)
                {
                    _realAnglePhase -= BbTime.deltaTime() * __rotateSpeed;
                    if (_realAnglePhase < 0f)
                    {
                        _realAnglePhase = 0f;
                    }
                }
            }
            else
            {
                if (_realAnglePhase < 1f)
                {
                    _realAnglePhase += BbTime.deltaTime() * __rotateSpeed;
                    if (_realAnglePhase > 1f)
                    {
                        _realAnglePhase = 1f;
                    }
                }
            }

            myTransform.rotation = Quaternion.Euler(0, Mathf.LerpAngle(_rightAngle, _leftAngle, _realAnglePhase), 0f);
        }
    }

    public override void DoUpdateAlways()
    {
        if (GameManager.isPaused)
        {
            return;
        }

        // Anger decays by 1 per game second and stays within 0 to 10.
        if (angryLevel > 0f)
        {
            angryLevel -= BbTime.deltaTime();
            angryLevel = Mathf.Clamp(angryLevel, 0f, 10f);
        }

        // The model blinks once less than 3 seconds of the countdown remain, and stops blinking
        // when it ends.
        if (ressurectionTime > 0f)
        {
            ressurectionTime -= BbTime.deltaTime();
            if (ressurectionTime <= 0f)
            {
                enemyAnimator.SetBlinkAnim(false);
            }
            else
            {
                if (ressurectionTime < 3f)
                {
                    enemyAnimator.SetBlinkAnim(true);
                }
            }
        }
    }

    /// <summary>
    /// Only a living enemy reacts. deadTimeSpit replaces the deadTime that TryToSetState set.
    /// </summary>
    public override void StartHitByShotBehaviour()
    {
        if (status != EnemyState.Dead)
        {
            if (TryToSetState(EnemyState.Dead))
            {
                ressurectionTime = deadTimeSpit;
            }
        }
    }
    
    /// <summary>
    /// Plays the mocking voice, then dies with the full deadTime.
    /// </summary>
    public override void KillMe()
{
    PlayerVoice.PlayMock(Gender.Boy);
    TryToSetState(EnemyState.Dead);
}
}
