/*
 * Base popup behaviour. Showing registers a back-key delegate with BackKeyHandler that calls
 * backAction unless a level is loading, and hiding or destruction removes it. MyUIHelpMessage is
 * left out of back-key handling everywhere. Colorize tints the listed images with the background's
 * popup color, or white when no background is set.
 */
using UnityEngine;
using UnityEngine.UI;
using CalbeVio.Infrastructure;
using CalbeVio.Singleton;

public class MyUIPopup : MyUIElement
{
    protected OnBackKeyPressedDelegate backKeyDelegate;
    protected UnityEngine.Events.UnityAction backAction;

    public Image[] toColorize;

	protected void PlaySound()
	{
		GameManager.PlaySound ("MenuStoneButton");
	}

	protected void Colorize()
	{
		Color col = Color.white;
		if (UI3DLevelModelNotifier.backgroundPrefab)
			col = UI3DLevelModelNotifier.backgroundPrefab.popupColorMultiplier;
		foreach (var i in toColorize)
			i.color = col;
	}

    protected override void _Show()
    {
        base._Show();
        if (!(this is MyUIHelpMessage))
        {
            // The delegate is stored in backKeyDelegate so that BackKeyPressed, Hide and OnDestroy
            // can pop the same instance.
            backKeyDelegate = () => {
                if (GameManager.isLevelLoading)
                    return;

                BackKeyPressed(); };
            Singleton<BackKeyHandler>.Instance.PushDelegate(backKeyDelegate);
        }
    }

    protected void BackKeyPressed()
    {
        if (!(this is MyUIHelpMessage))
        {
            if (backKeyDelegate != null)
            {
                // The delegate is popped before backAction runs; backAction is set by Init (the
                // skip button sets it in Awake).
                Singleton<BackKeyHandler>.Instance.PopDelegate(backKeyDelegate);
                backAction();
            }
        }
    }

    public override void Hide(bool markedForDestruction = false)
    {
        base.Hide(markedForDestruction);
        if (!(this is MyUIHelpMessage))
        {
            if (backKeyDelegate != null)
            {
                Singleton<BackKeyHandler>.Instance.PopDelegate(backKeyDelegate);
                // Nulling the field stops OnDestroy from popping the delegate again and stops
                // BackKeyPressed from acting after Hide.
                backKeyDelegate = null;
            }
        }
    }

    void OnDestroy()
    {
        // The handler instance may already be gone at destroy time, so it is checked before
        // popping.
        if (Singleton<BackKeyHandler>.Instance != null)
        {
            if (backKeyDelegate != null)
                Singleton<BackKeyHandler>.Instance.PopDelegate(backKeyDelegate);
        }
    }
}
