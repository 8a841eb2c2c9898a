/*
 * Drives Android in-app billing. Start initialises billing with m_androidPublicKey, checks that it
 * is available, and subscribes to purchase and restore events, guarded to the singleton's object
 * as in MB_SocialNetwork. MakePaiement buys by index into m_iandroidItemsID, and Restore replays
 * past purchases. Both set a busy ("out of order") state that opens the loading dialog. Each
 * billing event clears that state, closes the dialog and usually shows a localised alert from text
 * ids. A successful purchase grants the item with MB_PersistentData.ItemPurchased.
 * m_OutOfOrderRestoreEnable suppresses the per-item alerts while a restore replays purchases, so
 * only the final restore alert appears.
 */
using UnityEngine;

public class MB_StoreKit : MonoBehaviour
{
	private float		m_timer;
	
	public string[]		m_iPhoneItemsID;
	/// <summary>
	/// Indexes here match the item index passed to ItemPurchased and the entries of m_giftizPrice.
	/// </summary>
	public string[]		m_iandroidItemsID;
	private bool 		m_canMakePayments;
	private bool 		m_productsReceived;
	private bool		m_productBuying;
	
	public string		m_androidPublicKey = string.Empty;
	
	GameObject			 m_storeKit;
	
	public float[]		m_giftizPrice;
	public float		m_messageTimeMax = 3.0f;
	
	private string		m_message = string.Empty;
	
	/// <summary>
	/// Set only from outside. IsOutOfOrderEnable reports busy while either this or
	/// m_OutOfOrderEnabled is true.
	/// </summary>
	bool				m_OutOfOrderWindow;
	bool				m_OutOfOrderEnabled;
	float				m_OutOfOrderTimer;
	public float		m_OutOfOrderTimerMax = 5.0f;
	bool				m_OutOfOrderRestoreEnable;
	
	/// <summary>
	/// True from Restore until the restore finishes or fails. Purchase events in that window grant
	/// items without the GiftizBinding report, and MakePaiement clears it.
	/// </summary>
	bool				m_restoreWish;
	
	// Use this for initialization
	public void Start ()
	{
		m_storeKit = Utility_Misc.FindChildByName(transform, "StoreKit");
		
		if ( (MB_PersistentData.m_instance == null) || 
			(MB_PersistentData.m_instance == gameObject.GetComponent<MB_PersistentData>()) ){
			m_storeKit.AddComponent<IABAndroidManager>();
			
			IABAndroidManager.billingSupportedEvent += BillingSupportedEvent;
			IABAndroidManager.purchaseFailedEvent += PurchaseFailedEvent;
			IABAndroidManager.purchaseCancelledEvent += PurchaseCancelled;
			IABAndroidManager.purchaseSucceededEvent += PurchaseSucceededEvent;
	
			IABAndroidManager.transactionRestoreFailedEvent += TransactionRestoreFailedEvent;
			IABAndroidManager.transactionsRestoredEvent += TransactionsRestoredEvent;
			
			IABAndroid.init (m_androidPublicKey);
			IABAndroid.startCheckBillingAvailableRequest ();
		}
	}
	
	public void OnDestroy()
	{
		if (MB_PersistentData.m_instance == gameObject.GetComponent<MB_PersistentData>())
		{
			IABAndroidManager.billingSupportedEvent -= BillingSupportedEvent;
			IABAndroidManager.purchaseFailedEvent -= PurchaseFailedEvent;
			IABAndroidManager.purchaseCancelledEvent -= PurchaseCancelled;
			IABAndroidManager.purchaseSucceededEvent -= PurchaseSucceededEvent;
		
			IABAndroidManager.transactionRestoreFailedEvent -= TransactionRestoreFailedEvent;
			IABAndroidManager.transactionsRestoredEvent -= TransactionsRestoredEvent;
			
		}
	}
	
	public void SetMessage(string str)
	{
		m_message = str;
		m_timer = 0.0f;
	}
	
	public bool IsBuying()
	{
		return m_productBuying;
	}
	
	public void Restore()
	{
		m_restoreWish = true;
		
		m_OutOfOrderRestoreEnable = true;
		OutOfOrderEnable(true);
		
		IABAndroid.restoreTransactions();
	}
	
	// Billings Handlers
	public void BillingSupportedEvent(bool isSupported)
	{
		SetMessage("BillingSupported : " + isSupported);
		
		// Both the payment and product-received flags follow this one value, so CanBuy depends
		// only on billing support and whether a purchase is in flight.
		m_canMakePayments = isSupported;
		m_productsReceived = isSupported;
		m_productBuying = false;
	}

	public void PurchaseFailedEvent(string error)
	{
		SetMessage("An error occurred during the purchase.");
		m_productBuying = false;
		
		// During a restore the busy state and dialog stay until the restore event closes them.
		if (!m_OutOfOrderRestoreEnable) {
			OutOfOrderEnable(false);
			MB_PersistentData.m_instance.GetEtCaetera().AlertText(MB_PersistentData.m_instance.GetText(110),
	                                                          		MB_PersistentData.m_instance.GetText(111),
	                                                          		MB_PersistentData.m_instance.GetText(112), string.Empty, false);
		}
	}
	
	public void PurchaseCancelled(string error)
	{
		SetMessage("Purchase cancelled.");
		m_productBuying = false;
		OutOfOrderEnable(false);
	}
	
	public void PurchaseSucceededEvent(string id) // inApp purchase succeeded !
	{
		string[] tmpArray = m_iandroidItemsID;
		
		SetMessage("Purchase successful. Thank you!");
		
		// Linear search by product id. An unknown id grants nothing, but the success message and
		// alert still follow.
		for(int i=0; i<tmpArray.Length; i++) {
			if (id == tmpArray [i]) {
				MB_PersistentData.m_instance.ItemPurchased (i);
				// m_giftizPrice must have an entry at every index where an id can match.
				if (!m_restoreWish) {  // GiftizPost !
					GiftizBinding.inAppPurchase (m_giftizPrice[i]);
				}
				break;
			}
		}
		
		m_productBuying = false;

		if (!m_OutOfOrderRestoreEnable) {
			OutOfOrderEnable(false);
			MB_PersistentData.m_instance.GetEtCaetera().AlertText(MB_PersistentData.m_instance.GetText(110),
	                                                          		MB_PersistentData.m_instance.GetText(113),
	                                                          		MB_PersistentData.m_instance.GetText(112), string.Empty, false);
		}
	}
	
	public void TransactionRestoreFailedEvent (string error)
	{
		SetMessage("RestoreTransactionsFailed.");
		m_restoreWish = false;
		
		m_OutOfOrderRestoreEnable = false;
		OutOfOrderEnable(false);
		MB_PersistentData.m_instance.GetEtCaetera().AlertText( MB_PersistentData.m_instance.GetText(114),
                                                          		MB_PersistentData.m_instance.GetText(115),
                                                          		MB_PersistentData.m_instance.GetText(112), string.Empty, false);
	}
	
	public void TransactionsRestoredEvent ()
	{
		// Item(s) restored successfully, can happen when logging in to another device or another iTunes account
		SetMessage("RestoreTransactionsFinished.");
		
		m_restoreWish = false;
		
		m_OutOfOrderRestoreEnable = false;
		OutOfOrderEnable(false);
		MB_PersistentData.m_instance.GetEtCaetera().AlertText( MB_PersistentData.m_instance.GetText(114),
                                                          		MB_PersistentData.m_instance.GetText(116),
                                                          		MB_PersistentData.m_instance.GetText(112), string.Empty, false);
	}
	
	/// <summary>
	/// Only one purchase at a time. m_productBuying blocks further calls until a purchase event
	/// clears it.
	/// </summary>
	public void MakePaiement( int item)
	{
		if (CanBuy())
		{
			m_restoreWish = false;
			m_productBuying = true;
			IABAndroid.purchaseProduct (m_iandroidItemsID[item]);
		
			OutOfOrderEnable(true);
		}
	}
	
	public bool CanBuy()
	{
		return m_canMakePayments && m_productsReceived && !m_productBuying;
	}
	
	// Update is called once per frame
	public void Update ()
	{
		// Display the message !
		if (m_message.Length > 0) {
			m_timer += Time.deltaTime;
			if (m_timer>=m_messageTimeMax) {
				SetMessage(string.Empty);
			}
		}
	}
	
	public bool IsOutOfOrderEnable()
	{
		return m_OutOfOrderEnabled || m_OutOfOrderWindow;
	}
	
	public bool GetOutOfOrderWindow()
	{
		return m_OutOfOrderWindow;
	}
	
	public void SetOutOfOrderWindow(bool val)
	{
		m_OutOfOrderWindow = val;
	}

	public void OutOfOrderEnable(bool val)
	{
		// Both branches reset the timer. Turning it off closes the loading dialog, and turning it
		// on opens it.
		if (!val) {
			m_OutOfOrderEnabled = false;
			m_OutOfOrderTimer = 0.0f;
			MB_PersistentData.m_instance.GetEtCaetera().LoadingDialogExit();
		} else {
			m_OutOfOrderEnabled = true;
			m_OutOfOrderTimer = 0.0f;
			MB_PersistentData.m_instance.GetEtCaetera().LoadingDialogInit();
		}
	}
	
	public void OnGUIDisplay ()
	{
	}
}
