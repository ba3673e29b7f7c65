/*
 * While the right mouse button is held, rotates the object around the world origin by the mouse
 * movement scaled by speed.
 */
using UnityEngine;

public class MouseOrbit : MonoBehaviour 
{
	public float speed = 10.0F;

	private void Update () 
	{
		if (Input.GetMouseButton(1)) 
		{
			float x = Input.GetAxis("Mouse X") * speed;
			float y = Input.GetAxis("Mouse Y") * speed;
			
			Vector3 rotBpitvotVect = Vector3.zero;
			transform.RotateAround(rotBpitvotVect, Vector3.up, x);
			transform.RotateAround(rotBpitvotVect, Vector3.right, y);
		}
	}
}
