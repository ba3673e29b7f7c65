/*
 * At Start this dresses the child PlayerCustomizer: as hero it uses the current player's
 * customization, and otherwise it shows the stored customization of the other gender, which is the
 * girl one when the player is a boy.
 */
using UnityEngine;

public class IntroPlayerSet : MonoBehaviour
{
    PlayerCustomizer customizer;

    public bool isHero = true;

    void Start()
    {
        customizer = GetComponentInChildren<PlayerCustomizer>();

        if (isHero)
        {
            customizer.SetCustomization(GameManager.gameData.getCurrentPlayerCustomization());
        }
        else
        {
            if(GameManager.gameData.getCurrentPlayerCustomization().gender == SpitNRun.Gender.Boy)
                customizer.SetCustomization(GameManager.gameData.girlCustomization);
            else
                customizer.SetCustomization(GameManager.gameData.boyCustomization);
        }
    }
}
