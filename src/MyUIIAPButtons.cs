/*
 * Shows the purchase options for one in-app purchase: a price button, a buy-with-stars button, an
 * "or" label and a restore button. Assigning iap subscribes to that purchase's state-change event
 * and redraws. Each later change to the purchase redraws again, and OnDestroy unsubscribes. Clicks
 * forward to the purchase or to GameManager.RestoreIAP.
 */
using UnityEngine;
using UnityEngine.UI;
using CalbeVio.Infrastructure;

public class MyUIIAPButtons :  MyUIElement
{
	public Image buttonImage;
	public Button button;
	public Text text;
    public Image	starButtonImage;
	public Button	starButton;
    public GameObject starButtonGameObject;
    public Text		starText;
	public Text orText;
    public GameObject restoreButtonGameObject;
    public Button restoreButton;
    public Text restoreText;

    SpitNRun.InAppPurchase __iap;

	public SpitNRun.InAppPurchase iap { get { return __iap; } set { __iap = value; 	__iap.OnInAppPurchaseStateChanged += HandleOnInAppPurchaseStateChanged;  RefreshVisual();}}

	void HandleOnInAppPurchaseStateChanged (SpitNRun.InAppPurchase iap)
	{
		// The event can be raised for other purchases; only this one triggers a redraw.
		if (iap == this.iap)
        {
            RefreshVisual();
		}
	}

	private void RefreshVisual()
	{
		text.text = iap.price;
        orText.text = GameManager.getLocalizedText("_MenuOr");

        // While the purchase is owned, in progress or uninitialized, the real-money and restore
        // buttons are hidden. The star button stays only when star purchase is allowed and the
        // item is neither owned nor in progress. For example, an uninitialized but star-buyable
        // item shows the star button alone, without the "or" label.
        if (iap.alreadyPurchased () || iap.puchaseInProgress || !iap.isInitialized)
        {
            restoreButtonGameObject.SetActive(false);
            button.gameObject.SetActive(false);
            if (iap.canBePurchasedWithStars && !iap.alreadyPurchased() && !iap.puchaseInProgress)
            {
                starButtonGameObject.SetActive(true);
                orText.gameObject.SetActive(false);
            }
            else
            {
                starButtonGameObject.SetActive(false);
            }
        }
        else if ((iap.canBePurchasedWithStars))
        {
            starButtonGameObject.SetActive(true);
            orText.gameObject.SetActive(true);
            restoreButtonGameObject.SetActive(true);
            button.gameObject.SetActive(true);
            starText.text = iap.starPrice.ToString();
            restoreText.text = GameManager.getLocalizedText("_IAPRestore");
        }
        else
		{
            // Otherwise only the price button is shown.
            starButtonGameObject.SetActive(false);
            restoreButtonGameObject.SetActive(false);
            button.gameObject.SetActive(true);
        }
	}

	/// <summary>
	/// Awake is called when the script instance is being loaded.
	/// </summary>
	public override void Awake ()
	{
		base.Awake ();
		button.onClick.AddListener (Buy);
        starButton.onClick.AddListener (BuyWithStars);
        restoreButton.onClick.AddListener(Restore);
    }
	
	void OnDestroy()
	{
        this.iap.OnInAppPurchaseStateChanged -= HandleOnInAppPurchaseStateChanged;
    }

	void Buy()
	{
		if (iap != null)
			iap.Purchase ();
	}

    void Restore()
    {
        GameManager.RestoreIAP();
    }

    void BuyWithStars()
	{
		if ((iap != null) && (iap.canBePurchasedWithStars))
			iap.PurchaseWithStars ();
	}

    protected override void _Show()
    {
        base._Show();
    }
}
