/*
 * Fades a HUD element's CanvasGroup in and out, and can hide it automatically after a set time
 * without touches. Awake makes it invisible and Start fades it in. Update counts the autohide
 * timer down only while a player exists and is not dead; Touch, AutoShow and FadeIn restart the
 * timer. Every fade goes through SetAlpha, which first stops any running coroutine, so only one
 * fade drives the alpha at a time. Without a CanvasGroup, autohide is turned off and the public
 * fade methods return at once.
 */
using UnityEngine;
using System.Collections;
using SpitNRun;

public class HudElement : MyUIElement {
    
    protected static int _animTriggerUp = Animator.StringToHash("MoveUp");
    protected static int _animTriggerDown = Animator.StringToHash("MoveDown");
    protected static int _animTriggerTouch = Animator.StringToHash("Touch");

    /// <summary>
    /// Zero or below disables autohide; Awake forces -1 when there is no CanvasGroup.
    /// </summary>
    public float autohideAfterSeconds = -1f;

    private bool isAutoHidden ;
    private float autohideIn;
    protected CanvasGroup canvasGroup;

    public override void Awake ()
    {
        base.Awake();
        canvasGroup = GetComponent<CanvasGroup>();
        isAutoHidden = false;
        autohideIn = autohideAfterSeconds;
        if (canvasGroup){
            canvasGroup.alpha = 0f;
        }else{
            autohideAfterSeconds = -1f;
        }



    }

    void Start ()
    {
        SetAlpha(1f, 0.5f);
    }


    void Update ()
    {
        if (autohideAfterSeconds > 0f && !isAutoHidden && GameManager.player && GameManager.player.status != PlayerState.Dead){
            autohideIn -= BbTime.deltaTime();
            if (autohideIn <= 0f){
                SetAlpha(0f, 1f);
                isAutoHidden = true;
            }
        }
    }


    public void Touch ()
    {
        if (myAnimator != null && gameObject.activeInHierarchy){
            myAnimator.SetTrigger(_animTriggerTouch);
        }
        AutoShow();
    }

    public void ActivateAutohide (bool activate)
    {
        if (!canvasGroup)
            return;

        if (activate){
            autohideIn = autohideAfterSeconds;
        }else{
            // Subtracting frame times from float.MaxValue never brings it to zero, so this pauses
            // autohide until ActivateAutohide(true), AutoShow or FadeIn resets the timer.
            autohideIn = float.MaxValue;
        }

    }

    public void AutoShow ()
    {
        if (!canvasGroup)
            return;
        
        autohideIn = autohideAfterSeconds;
        // Fades back in only when autohide had hidden the element; otherwise it just restarts the
        // timer.
        if (isAutoHidden && autohideAfterSeconds > 0f){
            isAutoHidden = false;
            SetAlpha(1f, 0.25f);
        }
    }

    public void FadeIn ()
    {
        if (!canvasGroup)
            return;
        SetAlpha(1f, 0.5f);
        if (autohideAfterSeconds > 0f){
            isAutoHidden = false;
            autohideIn = autohideAfterSeconds;
        }
    }

    public void FadeOut ()
    {
        if (!canvasGroup)
            return;
        SetAlpha(0f, 0.5f);
        if (autohideAfterSeconds > 0f){
            isAutoHidden = true;
        }
    }

    private void SetAlpha(float value,  float duration = 0.5f){
        if (!canvasGroup)
            return;
        StopAllCoroutines();
        if (duration<=0f){
            canvasGroup.alpha = value;
        }else{
            // No coroutine starts when the alpha is already at the target.
            if (!Mathf.Approximately(value, canvasGroup.alpha)){
                StartCoroutine(__Fade(value, duration));
            }
        }
    }

    IEnumerator __Fade (float toAlpha, float duration)
    {
        float fadeTime = 0f;
        float fromAlpha = canvasGroup.alpha;

        // SmoothStep clamps its t, so once fadeTime reaches duration the alpha equals toAlpha
        // exactly and the loop ends; with duration 0.5, after 0.25 s the alpha is halfway.
        while (!Mathf.Approximately(canvasGroup.alpha, toAlpha)){
            fadeTime += Time.deltaTime;
            canvasGroup.alpha = Mathf.SmoothStep(fromAlpha, toAlpha, fadeTime / duration);
            yield return null;
        }
        yield return null;
    }


}
