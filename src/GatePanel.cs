/*
 * Holds references to a gate panel's texts, buttons and canvas group for other scripts to set.
 */
using UnityEngine;
using UnityEngine.UI;



public class GatePanel : MonoBehaviour
{
    public Text infoText;
    public Text nameText;

    public Button unlockButton;
    public Button enterButton;

    public CanvasGroup canvas;

    public Button additionalButton;
}
