/*
 * Base class for enemies that holds one status value, a table of when each status was last
 * entered, and a lock time that can hold off further status changes until the current state's clip
 * ends. setStatus is the gate for every transition. It refuses changes while the lock is active
 * unless forced, and entering or leaving Dead moves the object and its circle colliders between
 * the alive and dead layers. Awake derives the action-area rectangle, seeds the timestamp table,
 * and starts a coroutine that refreshes the kill-position marker. ResetToInitialValues restores
 * the same status bookkeeping so the object can be reused.
 */
using UnityEngine;
using System.Collections;
using SpitNRun;

public abstract class Enemy : DynamicObject
{
    private EnemyState __status = EnemyState.Undefined;
    public EnemyState status { get { return __status; } }

    /// <summary>
    /// Returns true only when the status really changed. With doNotInterrupt, the new state blocks
    /// non-forced changes for the animator's length of that state; otherwise the lock ends at once.
    /// force skips only the lock check, so asking for the current state again still returns false.
    /// </summary>
    public bool setStatus(EnemyState newState, bool doNotInterrupt = false, bool force = false)
    {
        // Example: an attack clip of 0.8 s started at game time 10 makes every non-forced call
        // before 10.8 return false here.
        if (!force && _nextStateChange > BbTime.passedGameTime)
        {
            return false;
        }

        if (__status != newState)
        {
            __status = newState;
            // The table is indexed by the enum value, so every EnemyState value must stay below
            // the table length of 10 set in Awake.
            __lastStatusChangeTime[((int)__status)] = BbTime.passedGameTime;

            float newStateTime = 0f;
            if (doNotInterrupt)
            {
                newStateTime = enemyAnimator.getLengthForState(newState);
            }
            _nextStateChange = BbTime.passedGameTime + newStateTime;

            if (__status == EnemyState.Dead)
            {
                gameObject.layer = LayerDead;
                foreach (CircleColliderController contr in colliderControllers)
                {
                    contr.SetDead(true);
                    contr.coll2D.gameObject.layer = LayerDead;
                }

                // A dead enemy always hides its markers, so they are refreshed at once instead of
                // waiting for the next coroutine tick.
                UpdateKillPosMarker();
            }
            else if (gameObject.layer != LayerAlive)
            {
                gameObject.layer = LayerAlive;
                foreach (CircleColliderController contr in colliderControllers)
                {
                    contr.SetDead(false);
                    contr.coll2D.gameObject.layer = LayerAlive;
                }
            }

            return true;
        }

        return false;
    }

    public bool canHarm
    {
        get
        {
            return __status != EnemyState.Dead;
        }
    }

    /// <summary>
    /// A state never entered reports the game time plus 9999, because of the -9999 seed.
    /// </summary>
    protected float statusWasSetBeforeSeconds(EnemyState state)
    {
        return BbTime.passedGameTime - __lastStatusChangeTime[((int)state)];
    }


    public static int LayerAlive = 10;//0x0A
    public static int LayerDead = 18;//0x12

    /// <summary>
    /// The Sleep skill lengthens death: level 2 gives 10 + 2 * 5 = 20 seconds here, and 4 + 2 * 2 =
    /// 8 seconds for deadTimeSpit.
    /// </summary>
    public static float deadTime
    {
        get
        {
            return 10f + GameManager.gameData.skillData.getLevel(SkillType.Sleep) * 5f;
        }
    }
    public static float deadTimeSpit
    {
        get
        {
            return 4f + GameManager.gameData.skillData.getLevel(SkillType.Sleep) * 2f;
        }
    }

    public Vector2 actionAreaSize;
    protected Vector2 minAreaPoint;
    protected Vector2 maxAreaPoint;
    protected CircleColliderController[] colliderControllers;

    /// <summary>
    /// The distance is computed at most once per Time.frameCount, so repeated reads in the same
    /// frame share one Vector2.Distance call.
    /// </summary>
    public float distanceToPlayer
    {
        get
        {
            if (__distLastCalc != Time.frameCount)
            {
                __distanceToPlayer = Vector2.Distance(GameManager.player.transform.position, transform.position);
                __distLastCalc = Time.frameCount;
            }

            return __distanceToPlayer;
        }
    }

    private int __distLastCalc;
    private float __distanceToPlayer;
    protected EnemyAnimation enemyAnimator;

    public abstract void KillMe();

    public abstract void StartHitByShotBehaviour();
    protected float angryLevel;
    private float _nextStateChange;
    private float[] __lastStatusChangeTime;

    public float killMeAbove = 0.5f;

    /// <summary>
    /// The marker is only a candidate while the player is airborne and within 5 units, which is a
    /// squared distance below 25.
    /// </summary>
    private bool shouldShowKillPosMarker()
    {
        if (!GameManager.player.grounded)
        {
            Vector3 dist = GameManager.player.transform.position - transform.position;
            return dist.sqrMagnitude < 25f;
        }

        return false;
    }

    protected void UpdateKillPosMarker()
    {
        bool show = GameManager.gameData.showEnemyHitPosition && isInSimulationRange() && (__status != EnemyState.Dead) && shouldShowKillPosMarker();

        foreach (CircleColliderController contr in colliderControllers)
        {
            contr.ShowKillPosMarker(show);
        }
    }

    public override void Awake()
    {
        base.Awake();

        enemyAnimator = GetComponent<EnemyAnimation>();
        colliderControllers = GetComponents<CircleColliderController>();

        //area
        minAreaPoint.x = simulationAreaCenter.x - actionAreaSize.x * 0.5f;
        // The action area is actionAreaSize centred on the simulation centre; centre (0,0) with
        // size (8,4) gives min (-4,-2) and max (4,2).
        minAreaPoint.y = simulationAreaCenter.y - actionAreaSize.y * 0.5f;
        maxAreaPoint.x = simulationAreaCenter.x + actionAreaSize.x * 0.5f;
        maxAreaPoint.y = simulationAreaCenter.y + actionAreaSize.y * 0.5f;

        //states
        __lastStatusChangeTime = new float[10];
        for (int i = 0; i < __lastStatusChangeTime.Length; i++)
        {
            // The -9999 seed makes states that were never entered look as if they were entered
            // long ago.
            __lastStatusChangeTime[i] = -9999f;
        }
        _nextStateChange = 0f;
        setStatus(EnemyState.Undefined, false, false);
        angryLevel = 0f;

        // The coroutine is started by its name string, so renaming _updateKillPos also means
        // changing this string.
        StartCoroutine("_updateKillPos");
    }

    private IEnumerator _updateKillPos()
    {
        while (true)
        {
            // The marker refreshes 8 times per second rather than every frame.
            yield return new WaitForSeconds(0.125f);
            UpdateKillPosMarker();
        }
    }

    /// <summary>
    /// Status is forced to Undefined regardless of any active lock, then the timestamps, lock time
    /// and anger are cleared as in Awake.
    /// </summary>
    public override void ResetToInitialValues()
    {
        base.ResetToInitialValues();

        //states
        setStatus(EnemyState.Undefined, false, true);
        for (int i = 0; i < __lastStatusChangeTime.Length; i++)
        {
            __lastStatusChangeTime[i] = -9999f;
        }
        _nextStateChange = 0f;
        angryLevel = 0f;
    }

    public override void OnDrawGizmosSelected()
    {
        base.OnDrawGizmosSelected();

        Vector3 p1 = transform.TransformPoint(new Vector3(0f, killMeAbove, 0f));
        // While playing, the area is drawn at the stored simulationAreaCenter; in the editor it is
        // placed from the transform and simulationAreaCenterOffset.
        if (Application.isPlaying)
        {
            Gizmos.color = new Color(0f, 1f, 0f, 1f);
            Gizmos.DrawWireCube(simulationAreaCenter, actionAreaSize);

            Gizmos.color = new Color(1f, 0f, 0f, 1f);
            Gizmos.DrawRay(p1 + Vector3.left, Vector3.right * 2f);
        }
        else
        {
            Gizmos.color = new Color(0f, 1f, 0f, 1f);
            Gizmos.DrawWireCube(transform.TransformPoint(simulationAreaCenterOffset), actionAreaSize);

            Gizmos.color = new Color(1f, 0f, 0f, 1f);
            Gizmos.DrawRay(p1 + Vector3.left, Vector3.right * 2f);
        }
    }
}
