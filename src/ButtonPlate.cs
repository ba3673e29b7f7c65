/*
 * Pressure plate on a slider joint that tells every event receiver when it gets pressed or
 * released. Awake anchors the slider at the start position with 0 to downLimit of travel. Each
 * fixed step checks the height and reports only changes, with a sound.
 */
using UnityEngine;

[RequireComponent(typeof(SliderJoint2D))]
public class ButtonPlate : DynamicObject
{
	public float downLimit = 0.2f;
	public GameEventReceiver[] eventReceivers;
	private float initialUpPosition;
	private SliderJoint2D slider;

	/// <summary>
	/// Last reported state: 1 pressed, 0 released; -1 after a reset makes the next fixed step
	/// report whatever state holds.
	/// </summary>
	private int __buttonActive;

	#region Monobehaviour
	public override void Awake()
	{
		base.Awake();
		initialUpPosition = this.transform.position.y;

		slider = this.GetComponent<SliderJoint2D>();
		slider.connectedAnchor = new Vector2(this.transform.position.x, this.transform.position.y);
		slider.useLimits = true;
		JointTranslationLimits2D t;
		t = new JointTranslationLimits2D();
		t.max = this.downLimit;
		t.min = 0.0f;
		slider.limits = t;
		__buttonActive = 0;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
	}

	public override void ResetToInitialValues()
	{
		base.ResetToInitialValues();
		__buttonActive = -1;
	}
	#endregion

	public bool isButtonActive()
	{
		// Pressed means past half the travel: with downLimit 0.2, the plate must sit more than 0.1
		// below its start height.
		return this.transform.position.y < initialUpPosition - this.downLimit * 0.5f;
	}

	public override void DoFixedUpdate()
	{
		if (isButtonActive() && __buttonActive != 1)
		{
			foreach (GameEventReceiver receiver in eventReceivers)
			{
				receiver.ActiveGameEventReceived(true, this.gameObject);
			}
			__buttonActive = 1;
			GameManager.Play3DSound("stoneBut", this.transform, false);
		}
		else if (!isButtonActive() && __buttonActive != 0)
		{
			foreach (GameEventReceiver receiver in eventReceivers)
			{
				receiver.ActiveGameEventReceived(false, this.gameObject);
			}
			__buttonActive = 0;
			GameManager.Play3DSound("stoneBut", this.transform, false);
		}
	}
}
