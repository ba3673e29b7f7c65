/*
 * Fish animation with only a swim clip (Walk) and a death clip (Dead). playAnimForState sets a
 * flag that Update turns into a 3D swim sound. The sound starts when wanted, is stopped once the
 * fish is farther from the level camera than GameManager.maxSoundDistance, and is started again on
 * a later frame while still wanted.
 */
using UnityEngine;

public class FishAnimation : EnemyAnimation
{
    private AudioObject _audio;
    private bool _audioShouldBePlayed;
    private Transform _levelCamTransform;

    #region MonoBehaviour Methods

    protected override void Awake()
    {
        base.Awake();

        // The death clip plays at 0.65 speed.
        myAnimation["dieFish"].speed = 0.65f;
    }

    protected override void Start()
    {
        base.Start();

        _levelCamTransform = GameManager.levelCamera.myTransform;
    }

    protected override void Update()
    {
        base.Update();

        if (_audioShouldBePlayed)
        {
            // A null handle means no sound is playing. After a distance stop the handle is
            // cleared, so the next frame starts the sound again and the frame after that checks
            // the distance again.
            if (_audio == null)
            {
                _audio = GameManager.Play3DSound("fishSwim", transform, false);
            }
            else if (Vector3.Distance(myTransform.position, _levelCamTransform.position) > GameManager.maxSoundDistance)
            {
                _audio.Stop();
                _audio = null;
            }
        }
        else if (_audio != null)
        {
            _audio.Stop();
            _audio = null;
        }
    }

    #endregion

    public override void playAnimForState(EnemyState state)
    {
        switch (state)
        {
            case EnemyState.Dead:
                {
                    myAnimation.wrapMode = WrapMode.ClampForever;
                    myAnimation.CrossFade("dieFish");

                    _audioShouldBePlayed = false;
                    GameManager.Play3DSound("fishDead", myTransform);
                }
                break;
            case EnemyState.Walk:
                {
                    myAnimation.wrapMode = WrapMode.Loop;
                    myAnimation.CrossFade("swimFish");

                    _audioShouldBePlayed = true;
                }
                break;
            default:
                {
                    Debug.Log("ERROR - unsupported state");
                }
                break;
        }
    }

    /// <summary>
    /// Only Dead reports a length. Other states log and return 0, which gives no lock in setStatus.
    /// </summary>
    public override float getLengthForState(EnemyState state)
    {
        switch (state)
        {
            case EnemyState.Dead:
                return myAnimation["dieFish"].length;
        }

        Debug.Log("ERROR - unsupported state");
        return 0;
    }
}
