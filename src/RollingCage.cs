/*
 * A crate that plays a roll sound while it is grounded and moving sideways faster than 0.2, and
 * stops it otherwise. It keeps its shadow 6 units above itself. It plays aPlayer's sound on
 * collisions with anything but shots or the player. grounded is set by OnCollisionStay2D and
 * cleared at the end of each fixed step.
 */
using UnityEngine;

public class RollingCage : Crate
{
    public string rollSoundName = "cageRoll";

    private AudioObject rollSound;

    bool grounded;


    // Use this for initialization
    override public void Awake()
    {
        base.Awake();
    }

    override public void DoFixedUpdate()
    {
        float vel = Mathf.Abs(myRigidbody2D.velocity.x);
        if (grounded && vel > 0.2f)
        {
            if (rollSound == null)
            {
                rollSound = GameManager.Play3DSound(rollSoundName, transform, false);
            }
        }
        else if (rollSound != null)
        {
            rollSound.Stop(0.5f);
            rollSound = null;
        }

        if (shadowTransform)
        {
            // The shadow gets a fixed offset and rotation each step, so it does not turn with the
            // rolling cage.
            shadowTransform.position = transform.position + 6*Vector3.up;
            shadowTransform.eulerAngles = new Vector3(90, 90, 0);
        }

        grounded = false;
    }

    void OnCollisionEnter2D(Collision2D collisionInfo)
    {
        if (collisionInfo.gameObject.GetComponent<SpitNRun.Shot>())
            return;
        if (collisionInfo.gameObject.GetComponentInParent<SpitNRun.Player>())
            return;

        aPlayer.Play3D(transform);
    }

    void OnCollisionStay2D(Collision2D collisionInfo)
    {
        if (collisionInfo.contacts.Length > 0)
        {
            var normal = collisionInfo.contacts[0].normal;
            // A normal y above 0.5 means the contact is within 60 degrees of straight up, so walls
            // do not count as ground.
            if (normal.y > 0.5f)
                grounded = true;
        }
    }
}
