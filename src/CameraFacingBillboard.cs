/*
 * Each frame, points this object's forward opposite the main camera's view, using the camera's up,
 * so it stays parallel to the screen.
 */
using UnityEngine;

public class CameraFacingBillboard : MonoBehaviour
{
	Camera m_Camera;
	Transform m_Transform;
	
	void Awake()
	{
		m_Camera = Camera.main;
		m_Transform = this.transform;
	}
	
	void Update()
	{
		m_Transform.LookAt(m_Transform.position + m_Camera.transform.rotation * Vector3.back,
			m_Camera.transform.rotation * Vector3.up);
	}
}
