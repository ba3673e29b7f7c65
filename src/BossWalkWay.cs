/*
 * Keeps a global registry of horizontal walkways, each defined by two endpoints given in the
 * component's local space and converted to world space on Awake. A walker places itself at one end
 * with SetToLeftPos or SetToRightPos, then advances by calling move or autoMove each step.
 * Progress is stored as a fraction of the segment's length, where 0 is the left point and 1 is the
 * right point. The registry is filled in Awake and emptied in OnDestroy, so it only lists walkways
 * that are currently alive.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossWalkWay : MonoBehaviour 
{
	/// <summary>
	/// Shared by every instance; BossZombie searches it for the walkway nearest the player.
	/// </summary>
	private static List<BossWalkWay> _allWalkways=new List<BossWalkWay>();
	private Vector2 _center;
	private bool _movingLeft;
	
	public static List<BossWalkWay> all {
		get{
			return _allWalkways;
		}
	}
	public Vector2 center {
		get{
			return _center;
		}
		private set{
			_center=value;
		}
	}
	public bool isMovingLeft {
		get{
			return _movingLeft;
		}
		private set{
			_movingLeft=value;
		}
	}
	
	public Vector2 leftPoint=Vector2.zero;
	public Vector2 rightPoint=Vector2.zero;
	
	/// <summary>
	/// Fraction along the segment, where 0 is leftPoint and 1 is rightPoint; move does not clamp
	/// it, so it can leave this range.
	/// </summary>
	private float currentRelativePosition;
	private float length;
	
	public void SetToLeftPos(){
		currentRelativePosition=0.0f;
		_movingLeft=false;
	}
	
	public void SetToRightPos(){
		currentRelativePosition=1.0f;
		_movingLeft=true;
	}
	
	/// <summary>
	/// Converts a distance into a fraction of the segment. For example, with a length of 10 and a
	/// step of 2 while moving right, the position rises from 0.5 to 0.7, and the returned point is
	/// the interpolation at 0.7.
	/// </summary>
	public Vector2 move(float len){
		float dir=_movingLeft ? -1 : 1;
		currentRelativePosition += dir*len/length;
		return Vector2.Lerp(leftPoint,rightPoint,currentRelativePosition);
	}
	
	/// <summary>
	/// Turns around only after the position has already reached or passed an end, clamps it back to
	/// that end, and then takes the step in the new direction; inversed reports that a turn
	/// happened.
	/// </summary>
	public Vector2 autoMove(float len,out bool inversed){
		inversed=false;
		if(_movingLeft){
			if(currentRelativePosition <= 0.0f){
				_movingLeft=false;
				currentRelativePosition=0.0f;
				inversed=true;
			}
		}else{
			if(currentRelativePosition >= 1.0f){
				_movingLeft=true;
				currentRelativePosition=1.0f;
				inversed=true;
			}
		}
		
		return move(len);
	}
	
	/// <summary>
	/// The Vector2 result converts to a Vector3 with z of 0.
	/// </summary>
	public Vector3 getRandomPoint(){
		return leftPoint+Random.value*(rightPoint-leftPoint);
	}
	
	/// <summary>
	/// True only once move has carried the position strictly beyond the end it is heading for;
	/// autoMove clamps before that happens, so only move leads here.
	/// </summary>
	public bool isAtEnd(){
		return (_movingLeft && currentRelativePosition < 0.0f) || (!_movingLeft && currentRelativePosition > 1.0f);
	}
	
	/// <summary>
	/// The endpoints are overwritten with world coordinates here, so center and length are
	/// world-space values from then on.
	/// </summary>
	void Awake(){
		_allWalkways.Add(this);
		leftPoint=transform.TransformPoint(leftPoint);
		rightPoint=transform.TransformPoint(rightPoint);
		_center=leftPoint+(rightPoint-leftPoint)*0.5f;
		length=(leftPoint-rightPoint).magnitude;
	}
	
	void OnDestroy(){
		_allWalkways.Remove(this);
	}
	
	/// <summary>
	/// Outside play mode the endpoints are still local, so a TRS matrix of the transform is used to
	/// place them; during play they are already world points and are drawn without it.
	/// </summary>
	void OnDrawGizmos(){
		if(!Application.isPlaying){
			var localPosition=transform.position;
			var localRotation=transform.rotation;
			var localScale=transform.lossyScale;
			Matrix4x4  localToWorld = Matrix4x4.TRS(localPosition, localRotation, localScale);
			Gizmos.matrix=localToWorld;		
			Gizmos.color=new Color(0f,1.0f,0f,1.0f);
		}
		Vector3 left=new Vector3(leftPoint.x,leftPoint.y,0);
		Vector3 right=new Vector3(rightPoint.x,rightPoint.y,0);
		Gizmos.DrawSphere(left,0.25f);
		Gizmos.DrawSphere(right,0.25f);
		Gizmos.DrawLine(left,right);
		Gizmos.color=new Color(1.0f,1.0f,0.0f,1.0f);
		Gizmos.DrawSphere(center,0.25f);
	}
	
	void OnDrawGizmosSelected(){
		OnDrawGizmos();
	}
}
