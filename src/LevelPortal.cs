/*
 * Shows a floating gate panel on the in-game canvas when a player collider enters the portal's
 * trigger, and lets the player enter the target level, unlock it, or be sent to the shop. Start
 * builds and wires the panel, Refresh rewrites its text and buttons from the level's saved data,
 * and the trigger callbacks fade the panel in and out. The static activePortal points at the
 * portal whose panel was last shown, so outside code can refresh the open panel.
 */
using SpitNRun;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LevelPortal : MonoBehaviour
{
    public LevelType targetLevel;
    public GatePanel gatePanelPrefab;
    public Canvas inGameCanvas;
    public GameObject gateObject;
    public ParticleSystem openEffect;

    /// <summary>
    /// Set by FadeIn and cleared by FadeOut or OnDestroy, so it holds at most one portal: the one
    /// whose panel was last shown.
    /// </summary>
    static public LevelPortal activePortal = null;

    static public void RefreshActivePortal()
    {
        // Passes false so that a gate unlocked since the last refresh plays its opening effect and
        // sound.
        if (activePortal != null) activePortal.Refresh(false);
    }

    GatePanel gatePanel;
    LevelData levelData;
    /// <summary>
    /// Player colliders now inside the trigger. The panel fades in on the first one and out when
    /// the list empties, so a player made of several colliders does not make it flicker.
    /// </summary>
    List<Collider2D> colliders;

    void Start()
    {
        levelData = GameManager.getLevelData(targetLevel);
        colliders = new List<Collider2D>();

        gatePanel = Instantiate(gatePanelPrefab) as GatePanel;
        gatePanel.transform.SetParent(inGameCanvas.transform, false);
        Vector3 pos = transform.position;
        // The panel keeps the portal's x and y but takes a fixed z of -7.
        pos.z = -7;
        gatePanel.transform.position = pos;

        gatePanel.nameText.text = levelData.name;
        // The panel starts hidden and ignores clicks until a player enters.
        gatePanel.canvas.alpha = 0;
        gatePanel.canvas.interactable = false;
        gatePanel.canvas.blocksRaycasts = false;

        gatePanel.enterButton.onClick.AddListener(ButtonEnterPressed);
        gatePanel.unlockButton.onClick.AddListener(ButtonUnlockPressed);
        // At press time, ButtonDoorPressed chooses between entering and unlocking.
        gatePanel.additionalButton.onClick.AddListener(ButtonDoorPressed);

        if (targetLevel == LevelType.LevelEnd_A)
        {
            // special adaption, because info text is too big to fit
            var doorButtonTransform = gatePanel.additionalButton.GetComponent<RectTransform>();
            doorButtonTransform.sizeDelta = new Vector2(70, 60);
        }

        // Passing true hides an already unlocked gate at scene start without playing the opening
        // effect or sound.
        Refresh(true);
    }

    public void Refresh(bool initial = false)
    {
        if (levelData.unlocked)
        {
            // Only a gate that is still visible counts as opening. With initial false and the gate
            // object active, the effect and sound play once, and hiding the gate below keeps later
            // refreshes silent.
            if (!initial && gateObject.activeSelf)
            {
                openEffect.Play();
                GameManager.Play3DSound("StartLock", transform, false);
            }

            gateObject.SetActive(false);

            gatePanel.enterButton.gameObject.SetActive(true);
            gatePanel.unlockButton.gameObject.SetActive(false);

            if (targetLevel == LevelType.LevelEnd_A)
            {
                // A best time of float.MaxValue marks a level with no recorded time, so the
                // localized "none" text is shown instead of a minutes-and-seconds string.
                gatePanel.infoText.text = "\n" + GameManager.getLocalizedText("_LevelGateBestTime", levelData.bestTime == float.MaxValue ? GameManager.getLocalizedText("_LevelGateBestTimeNone") : "" + MyHelper.getTimeStringMinSec(levelData.bestTime));
            }
            else
            {
                gatePanel.infoText.text =
                    GameManager.getLocalizedText("_LevelGateKeys", levelData.getCollectedKeyCount(), LevelData.getLevelKeyCount(levelData.levelType)) + "\n" +
                    GameManager.getLocalizedText("_LevelGateBestScore", Achievement.getDescriptionForRating(levelData.bestRating)) + "\n" +
                    GameManager.getLocalizedText("_LevelGateBestTime", levelData.bestTime == float.MaxValue ? GameManager.getLocalizedText("_LevelGateBestTimeNone") : "" + MyHelper.getTimeStringMinSec(levelData.bestTime));
            }
        }
        else
        {
            // A locked gate shows only how many keys unlocking needs, with the enter button
            // hidden.
            int keyCountToEnter = LevelData.getKeyCountToEnter(targetLevel);

            gatePanel.infoText.text = "\n" + GameManager.getLocalizedText("_LevelGateKeysToUnlock", keyCountToEnter);

            gatePanel.enterButton.gameObject.SetActive(false);
            gatePanel.unlockButton.gameObject.SetActive(true);
        }
    }

    private void FadeOut()
    {
        // The fades are started by name, so they must also be stopped by name. Stopping the other
        // fade first keeps the two from fighting over alpha.
        StopCoroutine("__fadeIn");
        StartCoroutine("__fadeOut");

        gatePanel.canvas.interactable = false;
        gatePanel.canvas.blocksRaycasts = false;

        GameManager.hud.Unhighlite();

        // Clears the static reference only if no other portal has taken it over since.
        if (activePortal == this)
        {
            activePortal = null;
        }
    }

    private void FadeIn()
    {
        // Refreshing before showing keeps the text and buttons current, for example after keys
        // were collected elsewhere.
        Refresh();

        StopCoroutine("__fadeOut");
        StartCoroutine("__fadeIn");

        gatePanel.canvas.interactable = true;
        gatePanel.canvas.blocksRaycasts = true;

        if (!levelData.unlocked)
        {
            GameManager.hud.HighliteKey();
        }

        activePortal = this;
    }

    IEnumerator __fadeOut()
    {
        while (gatePanel.canvas.alpha > 0)
        {
            // Alpha changes by twice the frame time, so a full fade takes about half a second. At
            // 60 frames per second each step is about 0.033.
            gatePanel.canvas.alpha = Mathf.Clamp01(gatePanel.canvas.alpha - Time.deltaTime * 2);
            yield return null;
        }
    }

    IEnumerator __fadeIn()
    {
        while (gatePanel.canvas.alpha < 1)
        {
            gatePanel.canvas.alpha = Mathf.Clamp01(gatePanel.canvas.alpha + Time.deltaTime * 2);
            yield return null;
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        Player character = other.GetComponentInParent<Player>();
        if (character)
        {
            // Checked before adding, so only the first player collider starts the fade in.
            if (colliders.Count == 0)
            {
                FadeIn();
            }

            if (!colliders.Contains(other))
            {
                colliders.Add(other);
            }
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        // Remove leaves the list unchanged for a collider that is not in it. The fade out still
        // runs whenever the list is empty afterwards.
        colliders.Remove(other);

        if (colliders.Count == 0)
        {
            FadeOut();
        }
    }

    void OnDestroy()
    {
        if (activePortal == this)
        {
            activePortal = null;
        }
    }

    void PlaySound()
    {
        GameManager.PlaySound("MenuSpitButton");
    }

    public void ButtonDoorPressed()
    {
        if (levelData.unlocked)
        {
            ButtonEnterPressed();
        }
        else
        {
            ButtonUnlockPressed();
        }
    }

    public void ButtonEnterPressed()
    {
        // Ignored while paused, which also blocks repeat presses once the shop has paused the
        // game.
        if (GameManager.isPaused) return;

        // The gem check runs before the unlocked check, so a level that needs the gem opens the
        // shop instead of loading, even when already unlocked.
        if (LevelData.needsDiamond(targetLevel) && !GameManager.gameData.levelGemPurchased)
        {
            GameManager.setPaused(true);

            // open shop without any tab
            MenuSystem.Instance.fullScreenSpawner.PushScreen(MyUIFullscreen.FullScreenType.Shop, 0);

            return;
        }

        if (levelData.unlocked)
        {
            PlaySound();

            GameManager.LogLevelStart(targetLevel);
            GameManager.LoadLevel(targetLevel);
        }
    }

    public void ButtonUnlockPressed()
    {
        if (GameManager.isPaused) return;

        PlaySound();

        int keyCountToEnter = LevelData.getKeyCountToEnter(targetLevel);

        // The order matters. Missing keys show a popup first, then a missing gem opens the shop,
        // and only with both does the level unlock. Refresh, with its default false, then plays
        // the gate's opening effect.
        if (!GameManager.gameData.EnoughKeysAvailable(keyCountToEnter))
        {
            MenuSystem.Instance.popupSpawner.PushInfoPopup(GameManager.getLocalizedText("_PopupMoreKeys"));
        }
        else if (LevelData.needsDiamond(targetLevel) && !GameManager.gameData.levelGemPurchased)
        {
            GameManager.setPaused(true);

            MenuSystem.Instance.fullScreenSpawner.PushScreen(MyUIFullscreen.FullScreenType.Shop, 0);
        }
        else
        {
            GameManager.getLevelData(targetLevel).Unlock();
            Refresh();
        }


    }
}
