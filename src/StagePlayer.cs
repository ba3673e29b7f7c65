/*
 * Menu stage figure that keeps spinning, cycles through idle animations and can change its look.
 * Update rotates the model at 66 degrees per second and counts down a timer. When the timer runs
 * out, Update crossfades to the next clip in the list. A walk cycle gets a random 4 to 12 seconds,
 * and any other clip gets its own length. SetPlayerCustomization applies a look either instantly
 * or through HideActionAndShow.
 */
using UnityEngine;
using System.Collections.Generic;
using SpitNRun;

public class StagePlayer : StageObject {

	public PlayerCustomizer customizer { get; private set; }
	
	private static string _animIdleQuestion = "PlayerIdleQuestion";
	private static string _animIdleStretch = "PlayerIdleStretch";
	private static string _animWalkCycle = "PlayerWalkCycle";

	// Animation switching
	float _nextAnimSwitch = 0;
	int _animListPosition;
	List<string> _animations;

	protected Animation myAnimation;

	protected override void Awake() {
		customizer = GetComponent<PlayerCustomizer>();
		myAnimation = animation;
		base.Awake();

		// The walk cycle fills two of the four entries (walk, question, walk, stretch), so half of
		// all switches lead to walking.
		_animations = new List<string> {
			_animWalkCycle, _animIdleQuestion,
			_animWalkCycle /* twice as often*/, _animIdleStretch
        };
		
		animation[_animIdleQuestion].speed = 1;
		animation[_animIdleQuestion].wrapMode = WrapMode.Loop;
		animation[_animIdleStretch].speed = 1;
		animation[_animIdleStretch].wrapMode = WrapMode.Loop;
		// The walk cycle plays at half speed, while both idle clips play at normal speed.
		animation[_animWalkCycle].speed = 0.5f;
		animation[_animWalkCycle].wrapMode = WrapMode.Loop;

		// start animating
		_animListPosition = 0;
		myAnimation.Play(_animWalkCycle);
		_nextAnimSwitch = Random.Range(4f, 12f);
	}

	// Update is called once per frame
	void Update () {
		myTransform.Rotate(new Vector3(0f, Time.deltaTime*66f, 0f));
		_nextAnimSwitch -= Time.deltaTime;

		// Example: at position 3 (stretch) the index goes to 4, which equals Count, so it wraps to
		// 0, the walk cycle.
		if (_nextAnimSwitch <= 0){
			_animListPosition += 1;
			if(_animListPosition >= _animations.Count){
				_animListPosition = 0;
			}
			myAnimation.CrossFade(_animations[_animListPosition], 1f); 

			if (_animations[_animListPosition] == _animWalkCycle){
				_nextAnimSwitch = Random.Range(4f, 12f);
			}
			else{
				// A non-walk clip holds until its full length has passed, then the next switch
				// follows.
				_nextAnimSwitch = myAnimation[_animations[_animListPosition]].length;
			}
		}
	}

	/// <summary>
	/// Returns to walking with a shorter 4 to 8 second window. The list position is not reset, so
	/// later switches continue from where the cycle was.
	/// </summary>
	public void ResetAnimation(){
		myAnimation.CrossFade(_animWalkCycle, 1f);
		_nextAnimSwitch = Random.Range(4f, 8f);
	}

	// sets the currently used player customization / look of a player
	// uses the default data if none is given
	public void SetPlayerCustomization(PlayerCustomization cust){

		// Use current customization automatically if null is given.
		if(cust == null){
			// With null, the stored current customization is applied at once, without animation
			// and without the alreadySet check.
			cust = GameManager.gameData.getCurrentPlayerCustomization();
			_customizeAction(cust); // set it instantly, without animation
			return;
		}
		else{
			// Skips the work when the customizer already shows this look, so no needless hide and
			// show happens.
			if (customizer.alreadySet(cust)) {
				return;
			}
		}

		// The change is wrapped in a delegate so that HideActionAndShow can run it as its action.
		UnityEngine.Events.UnityAction action = delegate {
			_customizeAction(cust);
		};

		HideActionAndShow(action);
	}

	private void _customizeAction (PlayerCustomization cust)
	{
		customizer.SetCustomization(cust);
		RefreshMaterials();
	}



	public void PlayQuestion(){
		PlayerVoice.PlayQuestion(Gender.Boy);
	}

	public void PlayStretch(){
		PlayerVoice.PlayStretch(Gender.Boy);
	}

	public void PlayImpatient(){
		PlayerVoice.PlayImpatient(Gender.Boy);
	}
}
