/*
 * Hint store panel that animates its buy, share and back buttons, maps four internal pack ids to
 * store SKUs, and starts OpenIAB in Start. Each buy button requests its pack by internal id.
 * OpenIAB results are handled only while the panel is enabled. A successful purchase is matched to
 * a hint count and logged as a Facebook purchase. The purchase is then consumed, and the hints are
 * passed to GameController.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using OnePF;
using Facebook.Unity;

// ================================================================
//     Class StorePanel
//     Vitural function of store panel
// ================================================================
public class StorePanel : BasePanel
{
	// Const of products
    private const string _storePack1 = "10_hint_pack";
    private const string _storePack2 = "45_hint_pack";
    private const string _storePack3 = "125_hint_pack";
    private const string _storePack4 = "300_hint_pack";

    // Text
    public Text TitleText;

    // Store items
    public Button Buy1Button;
    public Button Buy2Button;
    public Button Buy3Button;
    public Button Buy4Button;

    // Share
    public Button FbShareButton;
    public Button TwShareButton;
    public Button LikePageButton;
    public Button InviteButton;

    // Back button
    public Button BackButton;

	/* Reset panel with animation*/
    public override void ResetAnimation(Action callback)
    {
        // Hides all eight item buttons by scaling them to (0,0,1) and moves the back button to x
        // -150. Only that last tween reports completion.
        LeanTween.scale(Buy1Button.GetComponent<RectTransform>(), new Vector3(0, 0, 1), 0.1f);
        LeanTween.scale(Buy2Button.GetComponent<RectTransform>(), new Vector3(0, 0, 1), 0.1f);
        LeanTween.scale(Buy3Button.GetComponent<RectTransform>(), new Vector3(0, 0, 1), 0.1f);
        LeanTween.scale(Buy4Button.GetComponent<RectTransform>(), new Vector3(0, 0, 1), 0.1f);
        LeanTween.scale(FbShareButton.GetComponent<RectTransform>(), new Vector3(0, 0, 1), 0.1f);
        LeanTween.scale(TwShareButton.GetComponent<RectTransform>(), new Vector3(0, 0, 1), 0.1f);
        LeanTween.scale(LikePageButton.GetComponent<RectTransform>(), new Vector3(0, 0, 1), 0.1f);
        LeanTween.scale(InviteButton.GetComponent<RectTransform>(), new Vector3(0, 0, 1), 0.1f);
        LeanTween.moveX(BackButton.GetComponent<RectTransform>(), -150, 0.1f).setOnComplete(callback);
    }

	/* Play panel animation */
    public override void PlayAnimation()
    {
        // Buy buttons and share buttons use the same 0, 0.05, 0.1 and 0.15 s stagger, so matching
        // buttons pop in together. The back button slides to x 50 at 0.2 s.
        LeanTween.scale(Buy1Button.GetComponent<RectTransform>(), new Vector3(1, 1, 1), 0.5f).setFrom(new Vector3(1.1f, 1.1f, 1)).setEase(LeanTweenType.easeOutBack);
        LeanTween.scale(Buy2Button.GetComponent<RectTransform>(), new Vector3(1, 1, 1), 0.5f).setFrom(new Vector3(1.1f, 1.1f, 1)).setDelay(0.05f).setEase(LeanTweenType.easeOutBack);
        LeanTween.scale(Buy3Button.GetComponent<RectTransform>(), new Vector3(1, 1, 1), 0.5f).setFrom(new Vector3(1.1f, 1.1f, 1)).setDelay(0.1f).setEase(LeanTweenType.easeOutBack);
        LeanTween.scale(Buy4Button.GetComponent<RectTransform>(), new Vector3(1, 1, 1), 0.5f).setFrom(new Vector3(1.1f, 1.1f, 1)).setDelay(0.15f).setEase(LeanTweenType.easeOutBack);

        LeanTween.scale(FbShareButton.GetComponent<RectTransform>(), new Vector3(1, 1, 1), 0.5f).setFrom(new Vector3(1.1f, 1.1f, 1)).setEase(LeanTweenType.easeOutBack);
        LeanTween.scale(TwShareButton.GetComponent<RectTransform>(), new Vector3(1, 1, 1), 0.5f).setFrom(new Vector3(1.1f, 1.1f, 1)).setDelay(0.05f).setEase(LeanTweenType.easeOutBack);
        LeanTween.scale(LikePageButton.GetComponent<RectTransform>(), new Vector3(1, 1, 1), 0.5f).setFrom(new Vector3(1.1f, 1.1f, 1)).setDelay(0.1f).setEase(LeanTweenType.easeOutBack);
        LeanTween.scale(InviteButton.GetComponent<RectTransform>(), new Vector3(1, 1, 1), 0.5f).setFrom(new Vector3(1.1f, 1.1f, 1)).setDelay(0.15f).setEase(LeanTweenType.easeOutBack);
        LeanTween.moveX(BackButton.GetComponent<RectTransform>(), 50, 0.5f).setDelay(0.2f).setEase(LeanTweenType.easeOutBack);
    }

    // Initiating
    void Start()
    {
        base.Start();

        // Store service
        OpenIAB.mapSku(_storePack1, OpenIAB_Android.STORE_GOOGLE, "com.velnolia.hint10");
        OpenIAB.mapSku(_storePack2, OpenIAB_Android.STORE_GOOGLE, "com.velnolia.hint45");
        OpenIAB.mapSku(_storePack3, OpenIAB_Android.STORE_GOOGLE, "com.velnolia.hint125");
        OpenIAB.mapSku(_storePack4, OpenIAB_Android.STORE_GOOGLE, "com.velnolia.hint300");
        // The same four pack ids map to the same SKU strings on the iOS store as on Google Play.
        OpenIAB.mapSku(_storePack1, OpenIAB_iOS.STORE, "com.velnolia.hint10");
        OpenIAB.mapSku(_storePack2, OpenIAB_iOS.STORE, "com.velnolia.hint45");
        OpenIAB.mapSku(_storePack3, OpenIAB_iOS.STORE, "com.velnolia.hint125");
        OpenIAB.mapSku(_storePack4, OpenIAB_iOS.STORE, "com.velnolia.hint300");

        // Store options
        Options options = new Options();
        // Inventory is not queried at init and purchase verification is skipped. Google Play is
        // preferred over iOS, and the store is chosen by installer first, then best fit.
        options.checkInventory = false;
        options.prefferedStoreNames = new string[] { OpenIAB_Android.STORE_GOOGLE, OpenIAB_iOS.STORE };
        options.storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT;
        options.verifyMode = OptionsVerifyMode.VERIFY_SKIP;
        options.storeKeys.Add(OpenIAB_Android.STORE_GOOGLE, "YOUR_GOOGLE_PLAY_PUBLIC_KEY");
        
        // Init store service
        OpenIAB.init(options);

        // Add button listener
        Buy1Button.onClick.AddListener(() =>
        {
            // The button sends the internal pack id; OpenIAB turns it into the platform SKU
            // through the mappings above.
            OpenIAB.purchaseProduct(_storePack1);
        });

        Buy2Button.onClick.AddListener(() =>
        {
            OpenIAB.purchaseProduct(_storePack2);
        });

        Buy3Button.onClick.AddListener(() =>
        {
            OpenIAB.purchaseProduct(_storePack3);
        });

        Buy4Button.onClick.AddListener(() =>
        {
            OpenIAB.purchaseProduct(_storePack4);
        });
    }

    // OnEnable
    void OnEnable()
    {
        // Handlers attach on enable and detach on disable. Results that arrive while the panel is
        // inactive are not handled here, and repeated enables do not stack duplicate handlers.
        OpenIABEventManager.purchaseSucceededEvent += PurchaseSucceededEvent;
        OpenIABEventManager.purchaseFailedEvent += PurchaseFailedEvent;
    }

    // OnDisable
    void OnDisable()
    {
        OpenIABEventManager.purchaseSucceededEvent -= PurchaseSucceededEvent;
        OpenIABEventManager.purchaseFailedEvent -= PurchaseFailedEvent;
    }

    // OnPurchaseSucceedEvent
    void PurchaseSucceededEvent(Purchase purchase)
    {
        // For a SKU that matches no case, packHint stays 0; the purchase is still consumed and 0
        // is passed on.
        int packHint = 0;
        switch (purchase.Sku)
        {
            // Sku is compared with the internal pack ids. Example: "45_hint_pack" gives 45 hints
            // and logs 3.99 to Facebook.
            case _storePack1:
                packHint = 10;
                FB.LogPurchase(0.99f);
                break;
            case _storePack2:
                packHint = 45;
                FB.LogPurchase(3.99f);
                break;
            case _storePack3:
                packHint = 125;
                FB.LogPurchase(7.99f);
                break;
            case _storePack4:
                packHint = 300;
                FB.LogPurchase(13.99f);
                break;
        }
        // Consuming makes the pack purchasable again; the hints are credited right after.
        OpenIAB.consumeProduct(purchase);
        // GameController is found on the object tagged MainCamera, not through
        // GameController.Instance as in PopupPanel.
        GameObject.FindGameObjectWithTag("MainCamera").GetComponent<GameController>().UpdateHintAfterPurchase(packHint);
    }

    // OnPurchaseFailedEvent
    void PurchaseFailedEvent(int errNo, string errMsg)
    {
        // Failures are only logged; no hints are added and the panel shows nothing.
        Debug.Log(errMsg);
    }
}
