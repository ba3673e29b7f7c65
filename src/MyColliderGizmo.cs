/*
 * Draws editor gizmos for an object's 2D box, circle or edge collider. Fully transparent shapes
 * are drawn on every gizmo pass, and coloured shapes picked by layer are drawn when the object is
 * selected. Both passes work in the object's local space through a TRS matrix, and the static draw
 * flag turns both off.
 */
using UnityEngine;

[RequireComponent (typeof (Collider2D))]
public class MyColliderGizmo : MonoBehaviour 
{
	public static bool draw = true;
	
	private void OnDrawGizmos()
	{
		if(!draw)
			return;
		
		
		Matrix4x4 rotationMatrix = 	Matrix4x4.TRS(
									transform.position, 
									transform.rotation, 
									transform.lossyScale);
		Gizmos.matrix = rotationMatrix;
		// Alpha 0 draws the shapes without making them visible.
		Gizmos.color = new Color(0, 0, 0, 0);
		
		BoxCollider2D box2d = gameObject.GetComponent<BoxCollider2D>();
		if(box2d)
		{
			Gizmos.DrawCube(box2d.center, box2d.size);
		}
		
		CircleCollider2D circle2d = gameObject.GetComponent<CircleCollider2D>();
		if(circle2d)
		{
			Gizmos.DrawSphere(circle2d.center, circle2d.radius);
		}
		
		EdgeCollider2D edge2d = gameObject.GetComponent<EdgeCollider2D>();
		if(edge2d)
		{
			// Edge bounds are already in world space, so the local matrix is cleared before
			// drawing them.
			Gizmos.matrix = Matrix4x4.identity;
			
			Gizmos.DrawCube(edge2d.bounds.center, edge2d.bounds.size);
		}
    }
	 
	void OnDrawGizmosSelected() 
	{
		if(!draw)
			return;
		
		Matrix4x4 rotationMatrix = 	Matrix4x4.TRS(
									transform.position, 
									transform.rotation, 
									transform.lossyScale);
		Gizmos.matrix = rotationMatrix;
		
		Vector3 centerPos = Vector3.zero;
		
		// Layer 21 draws blue; layer 22 draws yellow and is pushed 0.1 along z; any other layer
		// draws green.
		if(gameObject.layer == 21)
		{
			Gizmos.color = new Color(0, 0, 1, 1f);
		}
		else if(gameObject.layer == 22)
		{
			Gizmos.color = new Color(1, 1, 0, 1f);
			centerPos.z += 0.1f;
		}
		else
		{
			Gizmos.color = new Color(0, 1f, 0, 1f);
		}
		
		BoxCollider2D box2d = gameObject.GetComponent<BoxCollider2D>();
		if(box2d)
		{
			Gizmos.DrawCube((Vector3)box2d.center + centerPos, box2d.size);
		}
		
		CircleCollider2D circle2d = gameObject.GetComponent<CircleCollider2D>();
		if(circle2d)
		{
			Gizmos.DrawSphere((Vector3)circle2d.center + centerPos, circle2d.radius);
		}
		
		EdgeCollider2D edge2d = gameObject.GetComponent<EdgeCollider2D>();
		if(edge2d)
		{
			foreach(Vector2 point in edge2d.points)
			{
				// Each edge point gets a sphere of radius 0.25 in local space.
				Gizmos.DrawSphere(point, 0.25f);
			}
		}
	}
}
