/*
 * Shows a help popup while at least one collider is inside this trigger and, for the chosen
 * special action, highlights the matching HUD controls. Entering colliders are kept in a list; the
 * popup is pushed only when the list is empty and nothing is shown, and popped when the last
 * collider leaves. performStartSpecialAction and performStopSpecialAction are matched pairs, so a
 * highlight started on entry is ended on exit. Every HUD call is skipped when no HUD exists.
 */
using UnityEngine;
using System.Collections.Generic;

// ReSharper disable once CheckNamespace
public class HelpItem : MonoBehaviour
{
    public string textKey;
    public SpecialAction specialAction;
    /// <summary>
    /// none runs no HUD action; each other value has one start case and one stop case below.
    /// </summary>
    public enum SpecialAction
    {
        none,
        highliteLeftRight,
        highliteJump,
        highliteSpit,
        highlitePull,
        highliteLifes,
        highliteSaliva,
        highliteTime,
        highliteKeys,
        highliteStars,
    }

    /// <summary>
    /// Colliders currently inside; the Contains check keeps each collider once, so a single exit
    /// removes it.
    /// </summary>
    private List<Collider2D> colliders;
    private bool visible;

    void Awake()
    {
        colliders = new List<Collider2D>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // A collider entering while paused shows nothing but still joins the list, so no popup
        // appears until every collider has left and one enters again.
        if (colliders.Count == 0 && visible == false && !GameManager.isPaused)
        {
            visible = true;
            MenuSystem.Instance.popupSpawner.PushHelp(textKey);
            if (specialAction != SpecialAction.none)
            {
                performStartSpecialAction(specialAction);
            }
        }
        if (!colliders.Contains(other))
        {
            colliders.Add(other);
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        // Removing a collider that was never added leaves the list unchanged.
        colliders.Remove(other);
        if (colliders.Count == 0)
        {
            // The popup is only popped when not paused, but visible is reset and the highlight
            // stopped either way.
            if (!GameManager.isPaused)
            {
                MenuSystem.Instance.popupSpawner.PopHelpMessage();
            }
            visible = false;
            if (specialAction != SpecialAction.none)
            {
                performStopSpecialAction(specialAction);
            }
        }
    }

    static void performStartSpecialAction(SpecialAction action)
    {
        switch (action)
        {
            case SpecialAction.highliteLeftRight:
                if (GameManager.hud)
                {
                    GameManager.hud.butLeft.StartHighLite();
                    GameManager.hud.butRight.StartHighLite();
                }
                break;
            case SpecialAction.highliteJump:
                if (GameManager.hud)
                {
                    GameManager.hud.butJump.StartHighLite();
                }
                break;
            case SpecialAction.highliteSpit:
                if (GameManager.hud)
                {
                    GameManager.hud.butFire.StartHighLite();
                }
                break;
            case SpecialAction.highlitePull:
                if (GameManager.hud)
                {
                    // Pull mode is switched on before the pull button is highlighted, and switched
                    // off again in the stop case.
                    GameManager.hud.SetPullMode(true, true);
                    GameManager.hud.butPull.StartHighLite();
                }
                break;
            case SpecialAction.highliteLifes:
                if (GameManager.hud)
                {
                    GameManager.hud.HighliteLifes();
                }
                break;
            case SpecialAction.highliteSaliva:
                if (GameManager.hud)
                {
                    GameManager.hud.HighliteSpit();
                }
                break;
            case SpecialAction.highliteTime:
                if (GameManager.hud)
                {
                    GameManager.hud.HighliteTime();
                }
                break;
            case SpecialAction.highliteKeys:
                if (GameManager.hud)
                {
                    GameManager.hud.HighliteKey();
                }
                break;
            case SpecialAction.highliteStars:
                if (GameManager.hud)
                {
                    GameManager.hud.HighliteStar();
                }
                break;
        }
    }

    static void performStopSpecialAction(SpecialAction action)
    {
        switch (action)
        {
            case SpecialAction.highliteLeftRight:
                if (GameManager.hud)
                {
                    GameManager.hud.butLeft.StopHighLite();
                    GameManager.hud.butRight.StopHighLite();
                }
                break;
            case SpecialAction.highliteJump:
                if (GameManager.hud)
                {
                    GameManager.hud.butJump.StopHighLite();
                }
                break;
            case SpecialAction.highliteSpit:
                if (GameManager.hud)
                {
                    GameManager.hud.butFire.StopHighLite();
                }
                break;
            case SpecialAction.highlitePull:
                if (GameManager.hud)
                {
                    GameManager.hud.butPull.StopHighLite();
                    GameManager.hud.SetPullMode(false, true);
                }
                break;
            // These five highlights share one stop, a single Unhighlite call on the HUD.
            case SpecialAction.highliteLifes:
            case SpecialAction.highliteSaliva:
            case SpecialAction.highliteTime:
            case SpecialAction.highliteKeys:
            case SpecialAction.highliteStars:
                if (GameManager.hud)
                {
                    GameManager.hud.Unhighlite();
                }
                break;
        }
    }
}
