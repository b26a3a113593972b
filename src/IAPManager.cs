/*
 * Handles the no-ads in-app purchase. Awake subscribes handlers to the billing events and
 * initialises billing for the Google Play store only; purchase and restorePurchases send store
 * requests. The event handlers turn the results into the ShowAds preference, the buy button state
 * and user messages. Both success paths end in buyNoAdsAction, which stores ShowAds as 0, tells
 * the ad controller and disables the button.
 */
using UnityEngine;
using UnityEngine.UI;
using OnePF;
using Analytics;

public class IAPManager : MonoBehaviour {

	public static IAPManager Instance;

	public Button buyNoAdsButton;

	private void Awake()
	{
		// Subscribe to billing events
		OpenIABEventManager.queryInventorySucceededEvent += OnQueryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent += OnQueryInventoryFailedEvent;
		OpenIABEventManager.purchaseSucceededEvent += OnPurchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent += OnPurchaseFailedEvent;
		OpenIABEventManager.restoreSucceededEvent += OnRestoreSucceededEvent;
		OpenIABEventManager.restoreFailedEvent += OnRestoreFailedEvent;
		OpenIABEventManager.billingSupportedEvent += OnInitComplete;

		Options options = new Options();
		options.checkInventory = false;
		options.prefferedStoreNames = new string[] { OpenIAB_Android.STORE_GOOGLE };
		options.availableStoreNames = new string[] { OpenIAB_Android.STORE_GOOGLE };
		// Purchases are verified only for stores that have a key in storeKeys.
		options.verifyMode = OptionsVerifyMode.VERIFY_ONLY_KNOWN;
		options.storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT;
		options.storeKeys.Add(OpenIAB_Android.STORE_GOOGLE, "YOUR_GOOGLE_PLAY_PUBLIC_KEY");
		OpenIAB.init(options);
	}

	private void OnInitComplete()
	{
	}

	private void OnQueryInventorySucceededEvent(Inventory o)
	{
		Debug.Log (" *** query successful ***");
		// If the SKU is owned, no-ads is applied and confirmed; otherwise the button is re-enabled
		// and ShowAds is set back to 1.
		if (o.HasPurchase ("totaltikitaka_noads")) {
			buyNoAdsAction ();
			MNAndroidMessage.Create ("Success", TranslatorScript.Instance.RestorePurchaseMessage);
		} else {
			MNAndroidMessage.Create ("Error", "No purchase found!");
			buyNoAdsButton.interactable = true;
			PlayerPrefs.SetInt ("ShowAds", 1);
		}
	}

	private void OnQueryInventoryFailedEvent(string o)
	{
		MNAndroidMessage.Create ("Error", "Restore failed!");
	}

	private void OnPurchaseSucceededEvent(Purchase purchase)
	{
		// Purchases of other SKUs are ignored here.
		if (purchase.Sku == "totaltikitaka_noads") {
            MonoSingleton<Flurry>.Instance.LogEvent("NoAdsBought");
            buyNoAdsAction ();
		}
	}

	private void OnPurchaseFailedEvent(int o1, string o2)
	{
		Debug.Log (" *** Purchase failed ***");
	}

	private void OnRestoreSucceededEvent()
	{
		// A successful restore queries the inventory, and the query handler applies the result.
		OpenIAB.queryInventory (new [] { "totaltikitaka_noads" });
	}

	private void OnRestoreFailedEvent(string o2)
	{
		MNAndroidMessage.Create ("Error", "Restore failed!");
	}

	// Use this for initialization
	void Start () {
		Instance = this;
		// ShowAds 0 means no-ads is already owned, so the buy button starts disabled.
		if (PlayerPrefs.GetInt ("ShowAds") == 0) {
			buyNoAdsButton.interactable = false;
		}
	}

	public void restorePurchases(){
		OpenIAB.queryInventory (new[]{ "totaltikitaka_noads" });
	}

	public void purchase(string id){
		OpenIAB.purchaseProduct(id,"");
	}

	public void buyNoAdsAction(){
		PlayerPrefs.SetInt ("ShowAds", 0);
		AdControllerScript.Instance.checkNoAds ();
		buyNoAdsButton.interactable = false;
	}

	void OnDestroy()
	{
		Instance = null;
		// Each static billing event loses its handler, so none calls into the destroyed instance.
		OpenIABEventManager.queryInventorySucceededEvent -= OnQueryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent -= OnQueryInventoryFailedEvent;
		OpenIABEventManager.purchaseSucceededEvent -= OnPurchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent -= OnPurchaseFailedEvent;
		OpenIABEventManager.restoreSucceededEvent -= OnRestoreSucceededEvent;
		OpenIABEventManager.restoreFailedEvent -= OnRestoreFailedEvent;
		OpenIABEventManager.billingSupportedEvent -= OnInitComplete;
	}
}
