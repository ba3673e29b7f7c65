/*
 * Hides all three store buttons, then shows only the one matching the build target: iOS, Amazon
 * Android or Google Play Android. On any other target no button is shown. The visible button plays
 * a sound and opens the platform achievements UI.
 */
using UnityEngine;
using UnityEngine.UI;
using CalbeVio.Target;

public class MyUISocialButton : MyUIElement
{
    public Button apple;
    public Button amazon;
    public Button google;

    public void InitButton()
    {
        apple.gameObject.SetActive(false);
        amazon.gameObject.SetActive(false);
        google.gameObject.SetActive(false);

        if (BuildTarget.IsIOS())
        {
            apple.gameObject.SetActive(true);
            apple.onClick.AddListener(OpenExternal);
        }
        else if (BuildTarget.IsAndroidAmazon())
        {
            amazon.gameObject.SetActive(true);
            amazon.onClick.AddListener(OpenExternal);
        }
        else if (BuildTarget.IsAndroidGooglePlay())
        {
            google.gameObject.SetActive(true);
            google.onClick.AddListener(OpenExternal);
        }
    }

    void PlaySound()
    {
        GameManager.PlaySound("MenuStoneButton");
    }

    /// <summary>
    /// Uses the stone-button sound, not the spit-button sound the other buttons play.
    /// </summary>
    void OpenExternal()
    {
        PlaySound();
        GameManager.socialShowAchievementsUI();
    }
}
