/*
 * Builds a row of four round buttons and one spit button under this element, and animates a shadow
 * image behind them. Awake creates every button from its prefab and resets the shadow to hidden.
 * The set...State methods then choose which button is shown but made unresponsive, or show only
 * the continue button after a win. ShowShadow and HideShadow only set targets and phases, and
 * Update does the per-frame work: it fades alpha toward maxShadowAlpha or zero and lerps size and
 * color. Hide hides the element and every child button.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyUIFullscreenFront : MyUIElement 
{
	public MyUIRoundButton buttonPrefab;
	public MyUISpitButton spitButtonPrefab;
	
	public RectTransform shadowTransform;
	public Image shadowImage;
	
	private MyUIRoundButton backButton;
	private MyUIRoundButton skillButton;
	private MyUIRoundButton achievementButton;
	private MyUIRoundButton settingButton;
	private MyUIRoundButton shopButton;
	private MyUISpitButton continueLevelWon;
	/// <summary>
	/// Horizontal offsets are multiples of this value. Shop at -1.4, achievements at -0.4, skill at
	/// 0.6 and settings at 1.6 give x = -26.6, -7.6, 11.4 and 30.4, and the continue button sits at
	/// x = 0.
	/// </summary>
	private static float spaceBetweenButtons = 19f;
	private static float yPositionButton = 9f;

	private Vector2 shadowTargetSize;
	private Vector2 shadowSrcSize;
	/// <summary>
	/// Progress of the lerp from shadowSrcSize to shadowTargetSize. A value of 1 means finished,
	/// and Update only advances it while it is below 1.
	/// </summary>
	private float shadowSizePhase;
	private bool shadowShouldHide;
	private float shadowColorPhase;
	private Vector3 shadowSrcColor;
	private Vector3 shadowTrgColor;
	private GameObject shadow;
	/// <summary>
	/// Alpha ceiling while the shadow is shown; the fade-in stops here.
	/// </summary>
	private static float maxShadowAlpha = 0.5f;
    public static Vector2 defaultShadowSize = new Vector2(100.0f, 130.0f);
    public static Vector3 defaultColor = new Vector3(0.0f, 0.0f, 0.0f);

    public override void Awake()
    {
        base.Awake();
		// The shadow starts inactive and fully transparent, with size phase 1, so no size tween
		// runs until ShowShadow starts one.
		shadow = shadowTransform.gameObject;
		shadowShouldHide = true;
		shadowSrcSize   = defaultShadowSize;
		shadowTargetSize= defaultShadowSize;
		shadowImage.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
		shadowSizePhase = 1.0f;
		shadow.SetActive(false);

		// SetParent with worldPositionStays false keeps each button's local layout relative to
		// this element, so the localPosition values below are in this element's space.
		skillButton = (MyUIRoundButton)Instantiate(buttonPrefab);
		skillButton.myTransform.SetParent(myTransform, false);
		skillButton.myRectTransform.localPosition = new Vector3(0.6f * spaceBetweenButtons, yPositionButton, 0.0f);
		skillButton.type = MyUIRoundButton.RoundButtonType.Skill;
		achievementButton = (MyUIRoundButton)Instantiate(buttonPrefab);
		achievementButton.myTransform.SetParent(myTransform, false);
		achievementButton.myRectTransform.localPosition = new Vector3(-0.4f * spaceBetweenButtons, yPositionButton, 0.0f);
		achievementButton.type = MyUIRoundButton.RoundButtonType.Achievements;
		settingButton = (MyUIRoundButton)Instantiate(buttonPrefab);
		settingButton.myTransform.SetParent(myTransform, false);
		settingButton.myRectTransform.localPosition = new Vector3(1.6f * spaceBetweenButtons, yPositionButton, 0.0f);
		settingButton.type = MyUIRoundButton.RoundButtonType.Settings;
		shopButton = (MyUIRoundButton)Instantiate(buttonPrefab);
		shopButton.myTransform.SetParent(myTransform, false);
		shopButton.myRectTransform.localPosition = new Vector3(-1.4f * spaceBetweenButtons, yPositionButton, 0.0f);
		shopButton.type = MyUIRoundButton.RoundButtonType.Shop;
        continueLevelWon = (MyUISpitButton)Instantiate(spitButtonPrefab);
        continueLevelWon.myTransform.SetParent(myTransform, false);
        continueLevelWon.myRectTransform.localPosition = new Vector3(0.0f, yPositionButton, 0.0f);
    }
	
	void Start()
	{
		continueLevelWon.type = MyUISpitButton.SpitButtonType.ContinueAfterWon;
	}

	void Update()
	{
		// Hiding only fades alpha. Size and color tweens stay frozen until the next ShowShadow.
		if (shadowShouldHide)
		{
			if (shadow.activeSelf)
			{
				if (shadowImage.color.a > 0.0f)
				{
					Color col = shadowImage.color;
                    // Alpha falls by 2 per second, so a fade from 0.5 takes about 0.25 s. The
                    // object is deactivated once alpha reaches 0 or below.
                    col.a -= Time.deltaTime * 2.0f;
					shadowImage.color = col;
				}
				if (shadowImage.color.a <= 0.0f)
				{
	   				shadow.SetActive( false );
				}
			}
		}
        else
		{
			if (shadowImage.color.a < maxShadowAlpha)
			{
				Color col = shadowImage.color;
                // The fade-in also runs at 2 per second and is clamped to maxShadowAlpha, so 0 to
                // 0.5 takes about 0.25 s.
                col.a += Time.deltaTime * 2.0f;
                col.a = Mathf.Min(col.a, maxShadowAlpha);
				shadowImage.color = col;
			}

			if (shadowSizePhase < 1.0f)
			{
				// The phase grows by 4 per second, so a size tween lasts about 0.25 s. The phase
				// can overshoot 1, but Vector2.Lerp clamps t to [0,1].
				shadowSizePhase += Time.deltaTime * 4.0f;
				shadowTransform.sizeDelta = Vector2.Lerp(shadowSrcSize, shadowTargetSize, shadowSizePhase);
			}
			if (shadowColorPhase < 1.0f)
			{
				shadowColorPhase += Time.deltaTime * 4.0f;
				// Only RGB is tweened here. Alpha is left to the fade above, so the two animations
				// do not overwrite each other.
				Vector3 res = Vector3.Lerp(shadowSrcColor, shadowTrgColor, shadowColorPhase);
				Color col = shadowImage.color;
				col.r = res.x;
				col.g = res.y;
				col.b = res.z;
				shadowImage.color = col;
			}
		}
	}

	public void ShowShadow(Vector2 size, Vector3 color)
	{
		shadow.SetActive( true );
		shadowShouldHide = false;
		// A new size tween starts from the current sizeDelta, so a call made mid-tween continues
		// from where the shadow is. An unchanged size skips the tween.
		if (shadowTransform.sizeDelta != size)
		{
			shadowSizePhase = 0.0f;
			shadowSrcSize = shadowTransform.sizeDelta;
			shadowTargetSize = size;
		}
		else
			shadowSizePhase = 1.0f;

		// The color tween always restarts from the current RGB, even when the target color is
		// unchanged.
		shadowColorPhase = 0.0f;
		shadowSrcColor = new Vector3(shadowImage.color.r, shadowImage.color.g, shadowImage.color.b);
		shadowTrgColor = color;
	}

	public void HideShadow()
	{
		shadowShouldHide = true;
	}

	/// <summary>
	/// Default state: all four round buttons are responsive and the continue button is hidden.
	/// </summary>
	public void setDefaultState()
	{
		skillButton.SetResponsive(true);
		achievementButton.SetResponsive(true);
		settingButton.SetResponsive(true);
		shopButton.SetResponsive(true);
        continueLevelWon.Hide();
    }
	/// <summary>
	/// The settings, shop, skill and achievements states follow one pattern. The button for the
	/// active screen is shown but made unresponsive, the others are set responsive, and the
	/// continue button is hidden.
	/// </summary>
	public void setSettingsState()
	{
		skillButton.SetResponsive(true);
		achievementButton.SetResponsive(true);
		settingButton.Show();
		settingButton.SetResponsive(false);
		shopButton.SetResponsive(true);
        continueLevelWon.Hide();
    }
	public void setShopState()
	{
		skillButton.SetResponsive(true);
		achievementButton.SetResponsive(true);
		settingButton.SetResponsive(true);
		shopButton.Show();
		shopButton.SetResponsive(false);
        continueLevelWon.Hide();
    }
	public void setSkillState()
	{
		skillButton.Show();
		skillButton.SetResponsive(false);
		achievementButton.SetResponsive(true);
		settingButton.SetResponsive(true);
		shopButton.SetResponsive(true);
        continueLevelWon.Hide();
    }
	public void setAchievementsState()
	{
		skillButton.SetResponsive(true);
		achievementButton.Show();
		achievementButton.SetResponsive(false);
		settingButton.SetResponsive(true);
		shopButton.SetResponsive(true);
        continueLevelWon.Hide();
    }
    /// <summary>
    /// After a win only the continue button is shown.
    /// </summary>
    public void setLevelWonState()
    {
        skillButton.Hide();
        achievementButton.Hide();
        settingButton.Hide();
        shopButton.Hide();
        continueLevelWon.Show();
    }
    public override void Hide(bool markedForDestruction = false)
	{
        base.Hide(markedForDestruction);
        skillButton.Hide();
        achievementButton.Hide();
        settingButton.Hide();
        shopButton.Hide();
        continueLevelWon.Hide();
    }
}
