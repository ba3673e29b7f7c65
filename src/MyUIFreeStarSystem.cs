/*
 * Shows the free-star offers (offerwall, video, survey) and keeps their buttons and texts in step
 * with the online state and which offers are available. Refresh starts a coroutine that calls
 * RefreshMe and then waits two seconds, in a loop. That loop is restarted on Start, on every show
 * and on resume from pause. Hide stops the loop and makes the canvas group non-interactive, and
 * destruction stops the loop.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;

public class MyUIFreeStarSystem : MyUIElement {
	public Button butOfferwall;
	public Text textOfferwall;
	public Text rewardOfferwall;

	public Button butVideo;
	public Text textVideo;
	public Text rewardVideo;

	public Button butSurvey;
	public Text textSurvey;
	public Text rewardSurvey;

	public Text textOffline;

	/// <summary>
	/// Seconds between availability checks in the refresh loop; being static, the value is shared
	/// by every instance.
	/// </summary>
	static float refreshIV = 2.0f;

	CanvasGroup canvasGroup;

	public override void Awake() {
		base.Awake();
		// Offerwall
		textOfferwall.text = GameManager.getLocalizedText("_MenuOfferwall");
		butOfferwall.onClick.AddListener(this.Offerwall);
		rewardOfferwall.text = GameManager.getLocalizedText("_MenuRewardOfferwall");
		// Video
		butVideo.onClick.AddListener(this.Video);
		textVideo.text = GameManager.getLocalizedText("_MenuVideo");
		// Survey
		butSurvey.onClick.AddListener(this.Survey);
		textSurvey.text = GameManager.getLocalizedText("_MenuSurvey");

		// A CanvasGroup is expected on the same object, because _Show and Hide use it directly.
		this.canvasGroup = this.GetComponent<CanvasGroup>();
	}
	void Start() {
		this.Refresh();
	}
	void OnDestroy() {
		StopCoroutine("__Refresh");
	}
	void OnApplicationPause(bool pauseStatus) {
		if(!pauseStatus) {
			// if resumed refresh
			this.Refresh();
		}
	}
	IEnumerator __Refresh() {
		while(true) {
			this.RefreshMe();
			yield return new WaitForSeconds(refreshIV);
		}
	}

	/// <summary>
	/// Stopping by name before starting keeps a single refresh loop running; without it, each call
	/// from Start, resume or show would add another loop.
	/// </summary>
	public override void Refresh() {
		StopCoroutine("__Refresh");
		StartCoroutine("__Refresh");
	}

	/// <summary>
	/// The offline text doubles as the no-offers notice: it is hidden only when the game is online
	/// and at least one of the three offers is available, and its text changes between the two
	/// cases.
	/// </summary>
	void RefreshMe() {
		if(GameManager.isOnline) {
			bool hasFreeStars = false;
			// Offerwall
			if(GameManager.hasOfferwall()) {
				this.butOfferwall.gameObject.SetActive(true);
				hasFreeStars = true;
			} else
				this.butOfferwall.gameObject.SetActive(false);

			// Reused as the out value for both the video and the survey checks; each check
			// overwrites it before its own reward text is built from it.
			int freeStars;

			// Video
			if(GameManager.hasVideo(out freeStars)) {
				this.butVideo.gameObject.SetActive(true);
				rewardVideo.text = GameManager.getLocalizedText("_MenuRewardVideo", freeStars);
				hasFreeStars = true;
			} else
				this.butVideo.gameObject.SetActive(false);
			// Survey
			if(GameManager.hasSurvey(out freeStars)) {
				this.butSurvey.gameObject.SetActive(true);
				rewardSurvey.text = GameManager.getLocalizedText("_MenuRewardSurvey", freeStars);
				hasFreeStars = true;
			} else
				this.butSurvey.gameObject.SetActive(false);

			if(hasFreeStars)
				textOffline.gameObject.SetActive(false);
			else {
				textOffline.gameObject.SetActive(true);
				textOffline.text = GameManager.getLocalizedText("_MenuNoFreeStars");
			}
		} else {
			// Offline
			textOffline.gameObject.SetActive(true);
			textOffline.text = GameManager.getLocalizedText("_MenuOnlineFreeStars");
			this.butOfferwall.gameObject.SetActive(false);
			this.butVideo.gameObject.SetActive(false);
			this.butSurvey.gameObject.SetActive(false);
		}
	}

	void Offerwall() {
		GameManager.PlaySound("MenuSpitButton");
		GameManager.ShowOfferwall();
	}
	void Video() {
		GameManager.PlaySound("MenuSpitButton");
		GameManager.ShowVideo();
	}
	void Survey() {
		GameManager.PlaySound("MenuSpitButton");
		GameManager.ShowSurvey();
	}
	
	protected override void _Show() {
		base._Show();
		this.canvasGroup.interactable = true;
		this.Refresh();
	}

	public override void Hide(bool markedForDestruction = false) {
		this.canvasGroup.interactable = false;
		StopCoroutine("__Refresh");
		base.Hide(markedForDestruction);
	}
}
