/*
 * Base for level objects that only simulate while the player is near, and that can be frozen,
 * reset to their start pose and switched on from a saved checkpoint. Every instance joins a static
 * list in Awake and leaves it in OnDestroy; the static Pause, ResetAllToInitialValues and
 * ActivateAllAfterLoad walk that list. Update and FixedUpdate always call the Always hooks and
 * call DoUpdate or DoFixedUpdate only while isInSimulationRange is true. That check freezes or
 * resumes the object through SendSleep whenever its range state flips. Subclasses override the
 * hooks and _activateMe.
 */
using System.Collections.Generic;
using UnityEngine;

// ReSharper disable once CheckNamespace
public class DynamicObject : GameEventReceiver
{
    public Rigidbody2D myRigidbody2D { get; protected set; }
    public Transform myTransform { get; private set; }

    public Vector3 simulationAreaCenterOffset = Vector3.zero;
    public float simulationAreaRadius = 30.0f;

    private Vector3 _initialLocalPosition;
    private Vector3 _initialLocalScale;
    private Quaternion _initialLocalRotation;

    public DynamicObject simulationParent;

    /// <summary>
    /// Last known range state; it starts false, so Start freezes the object until a range check
    /// finds it in range.
    /// </summary>
    private bool _isInSimulationRange;

    /// <summary>
    /// Countdown to the next distance check, lowered each Update; starting at 0 makes the first
    /// check happen at once.
    /// </summary>
    private float _nextRecalcSimRangeInSec;

    protected Animation _myAnimation;
    /// <summary>
    /// Kinematic flag restored on resume, captured again at each pause.
    /// </summary>
    private bool _isKinematic;

    protected List<ParticleSystem> _allParticles;
    protected List<ParticleSystem> _particlesToRestart;

    public bool simulateAlways;

    /// <summary>
    /// Squared radius, compared with a squared distance so no square root is needed; radius 30
    /// gives 900.
    /// </summary>
    protected float simulationAreaQRadius;
    /// <summary>
    /// World centre fixed once in Awake, so later movement of the object does not move its area.
    /// </summary>
    protected Vector3 simulationAreaCenter;

    /// <summary>
    /// Checkpoint progress needed for _activateMe; the default int.MaxValue is only met by a
    /// checkpoint whose value is also int.MaxValue.
    /// </summary>
    public int progressValue = int.MaxValue;

    private Vector2 __savedVelocity;
    private float __savedAngVelocity;
    /// <summary>
    /// Animation speeds by state name, filled on pause and read back on resume.
    /// </summary>
    private Dictionary<string, float> __savedAnimSpeed;
    /// <summary>
    /// Current frozen state; SendSleep uses it to ignore repeated requests.
    /// </summary>
    private bool __isPaused;

    public override void ActiveGameEventReceived(bool activated)
    {
    }

    private static List<DynamicObject> _allDynamics = new List<DynamicObject>();

    public virtual void Awake()
    {
        myTransform = GetComponent<Transform>();
        // This local pose is what ResetToInitialValues restores.
        _initialLocalPosition = myTransform.localPosition;
        _initialLocalScale = myTransform.localScale;
        _initialLocalRotation = myTransform.localRotation;
        myRigidbody2D = GetComponent<Rigidbody2D>(); 
        
        _isKinematic = myRigidbody2D != null ? myRigidbody2D.isKinematic : false;

        _myAnimation = GetComponent<Animation>();

        _allParticles = new List<ParticleSystem>(GetComponentsInChildren<ParticleSystem>());
        _particlesToRestart = new List<ParticleSystem>();

        _allDynamics.Add(this);

        simulationAreaCenter = new Vector3(myTransform.position.x, myTransform.position.y, 0) + simulationAreaCenterOffset;
        simulationAreaQRadius = simulationAreaRadius*simulationAreaRadius;

        _isInSimulationRange = false;
        _nextRecalcSimRangeInSec = 0;

        __savedAnimSpeed = new Dictionary<string, float>();
    }
    

    public virtual void Start()
    {
        SendSleep(!_isInSimulationRange);
    }

    public virtual void ResetToInitialValues()
    {
        myTransform.localPosition = _initialLocalPosition;
        myTransform.localScale = _initialLocalScale;
        myTransform.localRotation = _initialLocalRotation;

        if (myRigidbody2D != null)
        {
            myRigidbody2D.velocity = Vector2.zero;
            myRigidbody2D.angularVelocity = 0;
        }
    }

    /// <summary>
    /// Only objects in range are paused or resumed here; objects out of range were already frozen
    /// by the range logic.
    /// </summary>
    public static void Pause(bool paused)
    {
        foreach (var d in _allDynamics)
        {
            if (d.isInSimulationRange())
            {
                d.SendSleep(paused);
            }
        }
    }

    private void SendSleep(bool paused)
    {
        // Repeated requests for the same state return at once, so saved velocities and speeds are
        // not overwritten with the zeroed values.
        if (paused == __isPaused)
        {
            return;
        }

        __isPaused = paused;
        if (paused)
        {
            if (myRigidbody2D != null)
            {
                // Velocities are saved and the body made kinematic so physics stops moving it
                // while frozen.
                _isKinematic = myRigidbody2D.isKinematic;
                __savedVelocity = myRigidbody2D.velocity;
                __savedAngVelocity = myRigidbody2D.angularVelocity;

                myRigidbody2D.velocity = Vector2.zero;
                myRigidbody2D.angularVelocity = 0;
                myRigidbody2D.isKinematic = true;
            }

            if (_myAnimation != null)
            {
                __savedAnimSpeed.Clear();
                // Each state's speed is stored by name and set to 0; on resume only names found in
                // the dictionary get their speed back.
                foreach (AnimationState state in _myAnimation)
                {
                    __savedAnimSpeed.Add(state.name, state.speed);
                    state.speed = 0;
                }
            }

            _particlesToRestart.Clear();
            // Only systems playing now are paused and remembered, so systems that were stopped
            // stay stopped after resume.
            foreach (var p in _allParticles)
            {
                if (p.isPlaying)
                {
                    _particlesToRestart.Add(p);
                    p.Pause(true);
                }
            }
        }
        else
        {
            if (myRigidbody2D != null)
            {
                myRigidbody2D.isKinematic = _isKinematic;

                // A body that was kinematic before the pause gets no velocity back.
                if (!_isKinematic)
                {
                    myRigidbody2D.velocity = __savedVelocity;
                    myRigidbody2D.angularVelocity = __savedAngVelocity;
                }
            }

            if (_myAnimation != null)
            {
                float spd;
                foreach (AnimationState state in _myAnimation)
                {
                    if (__savedAnimSpeed.TryGetValue(state.name, out spd))
                    {
                        state.speed = spd;
                    }
                }
            }

            foreach (var p in _particlesToRestart)
            {
                p.Play(true);
            }
            _particlesToRestart.Clear();
        }
    }

    public void Update()
    {
        // The timer counts down every frame, even out of range, so a far object still rechecks the
        // distance about once a second.
        _nextRecalcSimRangeInSec -= Time.deltaTime;

        DoUpdateAlways();

        if (isInSimulationRange())
        {
            DoUpdate();
        }
    }

    public void FixedUpdate()
    {
        DoFixedUpdateAlways();

        if (isInSimulationRange())
        {
            DoFixedUpdate();
        }
    }

    /// <summary>
    /// Resolves in order: a simulation parent decides for its child, then simulateAlways, then a
    /// player-distance test rerun at most once a second. Each change of state freezes or resumes
    /// the object, so this call has side effects and is made from Update, FixedUpdate and Pause.
    /// </summary>
    public bool isInSimulationRange()
    {
        if (simulationParent)
        {
            bool parentInRange = simulationParent.isInSimulationRange();
            if (!parentInRange && _isInSimulationRange)
            {
                SendSleep(true);
            }
            else if (parentInRange && !_isInSimulationRange)
            {
                SendSleep(false);
            }

            _isInSimulationRange = parentInRange;

            return parentInRange;
        }

        if (simulateAlways)
        {
            if (!_isInSimulationRange)
            {
                SendSleep(false);
            }

            _isInSimulationRange = true;

            return true;
        }


        if (_nextRecalcSimRangeInSec <= 0)
        {
            // Example: centre at the origin, radius 30; a player at (20, 25, 5) gives 400 + 625 +
            // 25 = 1050, above 900, so the object is out of range.
            bool nowInSimRange = (GameManager.player.myTransform.position - simulationAreaCenter).sqrMagnitude <= simulationAreaQRadius;

            if (!nowInSimRange && _isInSimulationRange)
            {
                SendSleep(true);
            }
            else if (nowInSimRange && !_isInSimulationRange)
            {
                SendSleep(false);
            }

            _isInSimulationRange = nowInSimRange;

            // Between checks the cached state is returned unchanged.
            _nextRecalcSimRangeInSec = 1.0f;
        }

        return _isInSimulationRange;
    }

    public virtual void DoFixedUpdate()
    {

    }

    public virtual void DoUpdate()
    {

    }


    public virtual void DoFixedUpdateAlways()
    {

    }

    public virtual void DoUpdateAlways()
    {

    }

    /// <summary>
    /// Base objects report no movement; Crusher reads this to decide whether a hit crushes.
    /// </summary>
    public virtual Vector2 moveDirection()
    {
        return Vector2.zero;
    }

    public static void ResetAllToInitialValues()
    {
        foreach (var d in _allDynamics)
        {
            d.ResetToInitialValues();
        }
    }

    public static void ActivateAllAfterLoad()
    {
        foreach (var d in _allDynamics)
        {
            d.activateAfterLoad();
        }
    }

    public virtual void OnDestroy()
    {
        _allDynamics.Remove(this);
    }

    /// <summary>
    /// Calls _activateMe when run data has a last checkpoint whose progress value is at least this
    /// object's progressValue.
    /// </summary>
    protected void activateAfterLoad()
    {
        if (GameManager.runData != null)
        {
            SpitNRun.Checkpoint c = GameManager.runData.lastCheckpoint;
            if (c != null && c.progressValue >= progressValue)
            {
                _activateMe();
            }
        }
    }
    protected virtual void _activateMe()
    {
    }

    public virtual void OnDrawGizmosSelected()
    {
        if (simulateAlways || simulationParent)
        {
            return;
        }

        // Draws the range as a square with sides of twice the radius: in play mode at the fixed
        // centre, in the editor at the offset from the current transform.
        Gizmos.color = new Color(0, 0, 1, 0.5f);
        if (Application.isPlaying)
        {
            Gizmos.DrawCube(simulationAreaCenter, new Vector3(simulationAreaRadius*2, simulationAreaRadius*2, 0));
        }
        else
        {
            Gizmos.DrawCube(transform.TransformPoint(simulationAreaCenterOffset), new Vector3(simulationAreaRadius*2, simulationAreaRadius*2, 0));
        }
    }
}
