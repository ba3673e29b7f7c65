/*
 * Spins the object by rotateSpeed degrees per second on each axis, only while in simulation range
 * and not paused.
 */
using UnityEngine;

// ReSharper disable once CheckNamespace
public class Rotator : DynamicObject
{
    public Vector3 rotateSpeed = new Vector3(0, 0, 0);
   
    public override void DoFixedUpdate()
    {
       if (GameManager.isPaused)
       {
           return;
       }

       myTransform.Rotate(rotateSpeed * BbTime.deltaTime());
    }
}
