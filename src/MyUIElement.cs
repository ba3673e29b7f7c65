using UnityEngine;
using System.Collections;

/* Derive a class from this to provide an UI element, which must provide animations for show, hide , responsiveness and for general features like pull button
 * 
 * Usage: Create a gameobject with an animator controller. adapt the following methods if necessary, then call Show() and Hide() to enable or hide the element and call SetResponsive(bool) to tell the element to look responsive or unresponsive.
 * 
 * Note: use Show(0) to show instantly
 * 
 * Set canBeUnresponsive to true if SetResponsive should behave differently on this element (otherwise setresponsive is ignored)
 * 
 */

public abstract class MyUIElement : MonoBehaviour {

	protected bool _isHidden = true;

	public Animator myAnimator {get; private set;}
	public RectTransform myRectTransform {get; private set;}
	public Transform myTransform {get; private set;}

	protected bool _markedForDestruction {get;private set;}

	public bool canBeUnresponsive {get;protected set;}

	public virtual void Awake() {
		myAnimator = GetComponent<Animator>();
        myRectTransform = GetComponent<RectTransform>();
        myTransform = GetComponent<Transform>();
		_isHidden = true;
		_markedForDestruction = false;
		canBeUnresponsive = false;
	}
	
	public void Show(float inTime = 0f){
		// Calling Show on an element that is already visible does nothing, and no pending show
		// timer is restarted.
		if(_isHidden)
		{
			gameObject.SetActive(true);
			StopAllCoroutines();
			
			if(myAnimator != null){
				// Clears any pending Hide trigger, so a queued hide cannot follow this show.
				myAnimator.ResetTrigger(_animTriggerHide);
			}
            _isHidden = false;
            if (inTime > 0)
			{
				StartCoroutine(__ShowCR(inTime));
			} else {
				_Show();
            }
        }
	}

	protected virtual void _Show(){
		// Skips the show if Hide ran during the delay.
		if(_isHidden){
			return;
		}
		if(myAnimator){
			myAnimator.SetTrigger(_animTriggerShow);
		}
		
	}
	
	IEnumerator __ShowCR(float time){
		
		yield return new WaitForSeconds(time);
		_Show();
	}

	protected static int _animTriggerShow = Animator.StringToHash("Show");
	protected static int _animTriggerHide = Animator.StringToHash("Hide");

	protected static int _animHighlite = Animator.StringToHash("Highlite");
	protected static int _animDefault = Animator.StringToHash("Default");

	protected static int _animDeactivate = Animator.StringToHash("Deactivate");
	protected static int _animActivate = Animator.StringToHash("Activate");
	
	public void SetResponsive(bool responsive){

		// Ignored unless a subclass enables canBeUnresponsive.
		if(!canBeUnresponsive){return;}

		if(responsive){
			Show(0); // make sure its visible
		}

		_SetResponsive(responsive);

		if(myAnimator != null){
			if(responsive){
				myAnimator.SetTrigger(_animActivate);
				myAnimator.ResetTrigger(_animDeactivate);
			}
			else{
				myAnimator.ResetTrigger(_animActivate);
				myAnimator.SetTrigger(_animDeactivate);
			}
		}
	}
	
	// override alway that can be modified the element. usually not needed
	protected virtual void _SetResponsive(bool responsive){
	}
	
	public void Highlite(bool highlite){
		if(myAnimator != null){
			if(highlite){
				myAnimator.ResetTrigger(_animDefault);
				myAnimator.SetTrigger(_animHighlite);
			}
			else
			{
				myAnimator.ResetTrigger(_animHighlite);
				myAnimator.SetTrigger(_animDefault);
			}
		}
	}
	
	// Update menu
	public virtual void Refresh(){
	}


	/// <summary>
	/// The destruction flag is stored even when the element is already hidden, in which case it is
	/// finished at once.
	/// </summary>
	public virtual void Hide(bool markedForDestruction = false){
		_markedForDestruction = markedForDestruction;
		if(!_isHidden){
			StopAllCoroutines();
			_isHidden = true;
			if(myAnimator){
				myAnimator.ResetTrigger(_animTriggerShow);
				myAnimator.SetTrigger(_animTriggerHide);
			}
			else{
				HideAnimEnded(); // if no animator is assigned just call end animation instant
			}
		}
		else{
			HideAnimEnded();
		}
	}

	/// <summary>
	/// To be defined in child-components: Called if the hide animation stated and ended so you can proceed in calling something further
	/// </summary>
	public virtual void HideAnimEnded(){
		// Returns if a Show came in after the hide started.
		if(!_isHidden){return;}
		
		// Leaves the element active while the animator's base layer is still in a transition.
		if(myAnimator && myAnimator.IsInTransition(0)){
			Debug.LogWarning("Emergency Abort");
			
			return;
		}
		
		this.gameObject.SetActive(false);

		if(_markedForDestruction){
			Destroy(this.gameObject);
		}
	}
}
