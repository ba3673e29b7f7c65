/*
 * Base for HUD touch buttons. It plays highlight and hide/unhide animator triggers, and it turns
 * touch response on or off by collapsing the rect to zero size and restoring it later. SetVisible
 * does both at once and ignores repeated calls with the same value.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class HudButton : UITouchable {

	private Animator _myAnimator;
	private Vector2 _baseSize;

	// Use this for initialization
	protected override void Awake () {
		base.Awake();
		_myAnimator = GetComponentInChildren<Animator>();
		// The size is kept so SetResponsive(true) can restore it after a collapse.
		_baseSize = rectTransform.sizeDelta;
		_visible = true;
	}


	private int _animHighlite = Animator.StringToHash("Highlite");
	private int _animDefault = Animator.StringToHash("Default");
	private int _animHide = Animator.StringToHash("Hide");
	private int _animUnhide = Animator.StringToHash("Unhide");
	public void StartHighLite(){
		_myAnimator.SetTrigger(_animHighlite);
	}
	
	public void StopHighLite(){
		_myAnimator.ResetTrigger(_animHighlite);
		_myAnimator.SetTrigger(_animDefault);
	}

	public void Hit(){

	}

	public void SetResponsive(bool resp){
		if (resp){
			rectTransform.sizeDelta = _baseSize;
		}else{
			// A zero-sized rect has no area, so raycasts no longer hit the button.
			rectTransform.sizeDelta = Vector2.zero;
		}
	}

	private bool _visible = true;
	public void SetVisible(bool vis){
		if (vis == _visible){
			return;
		}
		_visible = vis;
		SetResponsive(vis);
		// Animator triggers are only set while the object is active in the hierarchy; the size
		// change above applies either way.
		if (gameObject.activeInHierarchy){
			if (vis){
				_myAnimator.SetTrigger(_animUnhide);
				// Resetting the opposite trigger stops a pending one from firing after this one.
				_myAnimator.ResetTrigger(_animHide);
			}else{
				_myAnimator.SetTrigger(_animHide);
				_myAnimator.ResetTrigger(_animUnhide);
			}
		}
	}

}
