/*
 * Pushes rigidbodies inside its trigger along a fixed direction, with a force that falls off with
 * distance from a source point. OnTriggerStay2D collects bodies, and the next FixedUpdate applies
 * the force once per body and clears the list.
 */
using UnityEngine;
using System.Collections.Generic;

// ReSharper disable once CheckNamespace
public class WaterForce : MonoBehaviour
{
    public float power = 40.0f;
    public Vector3 direction = Vector3.up;
    public Vector3 sourceOfPowerPos = Vector3.zero;
    public float forceLength = 5.0f;
    private Vector3 globalSourcePos;
    private List<Rigidbody2D> affectedRigidBodies;

    void Start()
    {
        affectedRigidBodies = new List<Rigidbody2D>();
        // The source point is fixed at Start; moving the object later does not move it.
        globalSourcePos = transform.position + sourceOfPowerPos;
    }

    void FixedUpdate()
    {
        foreach (var body in this.affectedRigidBodies)
        {
            body.AddForce(direction * getPower(body.transform));
        }
        affectedRigidBodies.Clear();
    }

    void OnTriggerStay2D(Collider2D other)
    {
        var body = other.attachedRigidbody;
        if (body != null)
        {
            // A body with several colliders in the trigger is added once, so it gets one push.
            if (!affectedRigidBodies.Contains(body))
            {
                affectedRigidBodies.Add(body);
            }
        }
    }

    private float getPower(Transform other)
    {
        var distance = Vector3.Distance(other.position, globalSourcePos);
        // Force falls off quadratically to zero at forceLength. Example: power 40, length 5,
        // distance 2.5 gives 0.25 × 40 = 10.
        if (distance < this.forceLength)
            return Mathf.Pow((this.forceLength - distance) / this.forceLength, 2f) * this.power;
        return 0;
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = new Color(1.0f, 0.0f, 1.0f, 1.0f);
        Gizmos.DrawSphere(transform.position + sourceOfPowerPos, 0.3f);
    }
}
