/*
 * Wraps the GoogleIAB billing plugin for Android and re-publishes its callbacks as static events
 * for game code. OnEnable hooks the plugin's manager events, and purchaseInit starts the service.
 * purchaseProduct goes through only after billingSupportedEvent fires, because isCanMakePayments
 * starts false. getProductList queries the store, and the success handler rebuilds m_GoodsDataList
 * in the order of the game's payment item list; consume refuses to run until that list exists.
 * Failures from the plugin and from the local argument checks both go through purchaseFailedEvent.
 */
using UnityEngine;

public class InAppPurchase : MonoBehaviour
{
	#region <consts>

	public const string		PUBLIC_DEVELOPER_KEY	= "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
	/// <summary>
	/// The failure handler passes 1 or 3 as the third argument of paymentFailed, matching
	/// STATE_CANCELED and STATE_FAILED.
	/// </summary>
	public const int 		STATE_PURCHASED 							= 0; // 購入が完了された時
	public const int		STATE_CANCELED								= 1; // 購入操作がキャンセルされた時(キューに入れた時も）
	public const int		STATE_REFUNDED								= 2; // 購入費が返金された時
	public const int		STATE_FAILED															= 3; // ネットワーク不通で購入処理が完了しなかった時

	#endregion

	#region <vars>

	/// <summary>
	/// Null until the first successful inventory query; consume checks this.
	/// </summary>
	[HideInInspector] public System.Collections.Generic.List<GoodsData> m_GoodsDataList;
	/// <summary>
	/// Each successful inventory query appends the product id and raw JSON of the first owned
	/// purchase, if any, to this list and the next one at the same position.
	/// </summary>
	[HideInInspector] public System.Collections.Generic.List<string> m_nonConsumedData;
	public System.Collections.Generic.List<string> m_nonConsumedVerifyData;

	#endregion
	
	#region <events>
	
	/// <summary>
	/// These are static, so subscribers stay attached across instances; each event is raised only
	/// when it has at least one listener.
	/// </summary>
	public static event System.Action				queryInventorySuccess;
	public static event System.Action				queryInventoryFailed;
	public static event System.Action<string, string>paymentSuccess;
	public static event System.Action<string, string, int>paymentFailed;
	public static event System.Action<string>		paymentCompleteAwaitVerify;
	public static event System.Action				consumeSuccess;
	public static event System.Action				consumeFailed;
	
	#endregion

	#region <variables>

	public bool	isCanMakePayments { get; private set; }

	#endregion

	#region <unity methods>
	//-----------------------------------------------------------
	// unity functions
	//-----------------------------------------------------------

	// 初回起動時に呼ばれる.
	private void Awake() {
		
		isCanMakePayments		= false;
		m_nonConsumedData		= new System.Collections.Generic.List<string>();
		m_nonConsumedVerifyData	= new System.Collections.Generic.List<string>();
		m_GoodsDataList = null;

		Debug.Log("## InAppPurchase:Awake");
	}

	//-----------------------------------------------------------
	// 開放時
	private void OnDestroy() {
		
		// Unbinds the billing service when this object is destroyed; on quit the service is
		// unbound through both cancelPurchase and stopPurchase.
		cancelPurchase();

		Debug.Log("## InAppPurchase:OnDestroy");
	}


	//-----------------------------------------------------------
	// アプリ終了時
	private void OnApplicationQuit() {
		
		cancelPurchase();
		stopPurchase();
	}


	//-----------------------------------------------------------
	// 全てのイベント起動後
	private void OnEnable() {

		// イベント登録.
		registEventListener();
	}


	//-----------------------------------------------------------
	// 全てのイベント起動前
	private void OnDisable () {

		// イベント解除.
		unregistEventListener();
	}

	#endregion

	#region <public methods>
    /// public methods.
    /// 購入初期化
	public void purchaseInit() {
		initPurchase();

		Debug.Log("## purchaseInit");
	}
	
    /// public methods.
    /// 購入開始
	public bool purchaseProduct(string productId) {
		// Both rejections report through purchaseFailedEvent, so paymentFailed listeners receive
		// them with code 3 unless the message contains "cancel".
		if (string.IsNullOrEmpty(productId)) {
			purchaseFailedEvent("purchaseProduct: invalid productId : " + productId);
			Debug.LogError("purchaseProduct: invalid productId");
			return false;
		}

		// Stays false until the plugin raises billingSupportedEvent; until then every purchase
		// request is refused here.
		if (!isCanMakePayments) {
			purchaseFailedEvent("purchaseProduct:" + productId + ", isCanMakePayments:" + isCanMakePayments);
			return false;
		}
	
		return procPurchase(productId);
	}

    /// public methods.
    /// 購入をキャンセル
	public void cancelPurchase () {
		stopPurchaseService();
	}

    /// public methods.
    /// 購入終了
	public void stopPurchase () {
		stopPurchaseService();
	}

	public void getProductList(string[] product_list) {
		getInventory(product_list);
	}


	//-----------------------------------------------------------
	// 購入初期化
	private void initPurchase () {

		// Androidのみ.
		if (Application.platform != RuntimePlatform.Android) { return; }

		// 初期化.
		GoogleIAB.init(PUBLIC_DEVELOPER_KEY);
		
		GoogleIAB.enableLogging(true);


		Debug.Log("## initAndroid");
	}

	#endregion

	#region <private methods>
    /// private methods.
	
	//-----------------------------------------------------------
	// 購入関連のコールバック検出
	private void registEventListener() {

		// Registering in OnEnable and removing in OnDisable ties the handlers to the component's
		// active state, so a disabled instance receives no billing callbacks.
		GoogleIABManager.billingSupportedEvent					+= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent				+= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent			+= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent				+= queryInventoryFailedEvent;
		GoogleIABManager.purchaseSucceededEvent					+= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent					+= purchaseFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.consumePurchaseSucceededEvent			+= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent				+= consumePurchaseFailedEvent;


		Debug.Log("## InAppPurchase:OnEnable");
	}


	//-----------------------------------------------------------
	//
	private void unregistEventListener() {

		GoogleIABManager.billingSupportedEvent					-= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent				-= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent			-= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent				-= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent					-= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent					-= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent			-= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent				-= consumePurchaseFailedEvent;

		Debug.Log("## InAppPurchase:OnDisable");
	}


	//-----------------------------------------------------------
	// 商品一覧
	private void getInventory (string[] skus) {
		
		// 商品一覧のチェック
		GoogleIAB.queryInventory(skus);
	}


	//-----------------------------------------------------------
	// サブスクリプションがサポートされているか
	public bool isSubscriptionsSupported () {

		// Returns false without asking the plugin while billing support is unconfirmed.
		return isCanMakePayments && GoogleIAB.areSubscriptionsSupported();
	}


	//-----------------------------------------------------------
	// 課金が可能か
	private void setChechPaymentSupportCallback(bool is_supported) {

		isCanMakePayments = is_supported;
	}


	//-----------------------------------------------------------
	// 購入開始
	private bool procPurchase(string productId) {
		// 購入開始
		GoogleIAB.purchaseProduct(productId);

		// Returns true once the request is handed to the plugin; the outcome arrives later through
		// purchaseSucceededEvent or purchaseFailedEvent.
		return true;
	}


	//-----------------------------------------------------------
	// 購入処理終了
	private void stopPurchaseService () {
		// サービスの開放
		GoogleIAB.unbindService ();
	}


	//-----------------------------------------------------------
	// 消費開始
	public bool consume (string productId) {
		// The list check means consumption is refused until an inventory query has succeeded at
		// least once.
		if (string.IsNullOrEmpty(productId) || m_GoodsDataList == null) {
			purchaseFailedEvent("consumeProduct invalid productId : " + productId);
			Debug.LogError("consumeProduct invalid productId");
			return false;
		}
		
		GoogleIAB.consumeProduct(productId);
		
		Debug.Log("## consumeProduct:" + productId);
		
		return true;
	}

	#endregion

	#region <gogole_events>
	//-------------------------------------------------------------------

	// This event is fired when the billing system service was connected successfully. You must do this first!
	private void billingSupportedEvent() {

		setChechPaymentSupportCallback(true);

		Debug.Log("## *** billingSupportedEvent: Billing Supported !");

	}


	// This event is fired when some error occurred when trying to initialize the in-app billing service.
	private void billingNotSupportedEvent(string error) {

		setChechPaymentSupportCallback(false);

		Debug.Log("## *** billingSupportedEvent: Billing NOT Supported ! - " + error);
	}


	// Fired when querying the inventory succeeds
	private void queryInventorySucceededEvent(System.Collections.Generic.List<GooglePurchase> purchase_list, System.Collections.Generic.List<GoogleSkuInfo> sku_list) {

		// The existing list is emptied and reused rather than replaced, so references held
		// elsewhere see the new contents.
		if(m_GoodsDataList == null) {
			m_GoodsDataList = new System.Collections.Generic.List<GoodsData>();
		}
		else {
			m_GoodsDataList.Clear();
		}

		// Store SKUs are collected here first so that the final list can follow the game's own
		// item order.
		System.Collections.Generic.List<GoodsData> tempGoodsDataList = new System.Collections.Generic.List<GoodsData>();
		foreach (GoogleSkuInfo skuInfo in sku_list) {
			GoodsData data = new GoodsData ();
			data.title			= skuInfo.title;
			data.product_id		= skuInfo.productId;
			data.description	= skuInfo.description;
			data.price			= skuInfo.price;
			data.type			= skuInfo.type;
			tempGoodsDataList.Add(data);
		}

		// product_idにカンマで複数入っていない場合必要
		GoodsData dataWork = new GoodsData ();
		dataWork.title			= GameCtrl.Instance.getString(126);
		dataWork.product_id		= string.Empty;
		dataWork.description	= GameCtrl.Instance.getString(127);
		dataWork.price			=  string.Format("-----");
		dataWork.type			= string.Format("{0}", GameCtrl.NOT_READY_PURCHASE_ITEM);

		// Example: if the game lists ids A, B and C and the store returns only A and C, the result
		// is A's store data, then a placeholder with id B, then C's store data.
		for (int i = 0, length = GameCtrl.Instance.m_PaymentItemList.Count; i < length; i++) {
			string pid = GameCtrl.Instance.m_PaymentItemList[i][ "product_id" ].ToString();
			bool matchFlg = false;

			foreach (GoodsData data in tempGoodsDataList) {
				if (pid.Equals(data.product_id)) {
					m_GoodsDataList.Add(data);
					matchFlg = true;
					break;
				}
			}
			
			if (matchFlg == false) {
				// ストアから商品情報が取れなかったら空データで登録
				dataWork.product_id = pid;
				m_GoodsDataList.Add(dataWork);
			}
		}


		// Only the first purchase in the list is recorded, even when several are returned.
		if (0 < purchase_list.Count) {
			m_nonConsumedData.Add(purchase_list[0].productId);
			m_nonConsumedVerifyData.Add(purchase_list[0].originalJson);
		}

		if (queryInventorySuccess != null) {
			queryInventorySuccess();
		}

		Debug.Log("## *** queryInventorySucceededEvent: Query Success !");
		Prime31.Utils.logObject(purchase_list);
		Prime31.Utils.logObject(sku_list);
	}


	// if getting all inventory information fails for any reason this event is fired
	private void queryInventoryFailedEvent(string error) {
		
		if (queryInventoryFailed != null) {
			queryInventoryFailed();
		}

		Debug.Log("## *** queryInventoryFailedEvent: Query Failed ! - " + error);
	}


	// Fired when the purchase of an item succeeds
	private void purchaseSucceededEvent(GooglePurchase purchase) {
		
		if (paymentSuccess != null) {
			// The product id is passed as both arguments.
			paymentSuccess(purchase.productId, purchase.productId);
		}

		Debug.Log("## *** purchaseSucceededEvent: Purchase Success ! : " + purchase);
	}


	// when purchasing an item fails this event is fired. Errors containing "cancel" are reported as user cancellations
	private void purchaseFailedEvent(string error) {

		if (paymentFailed != null) {
			// The match is case-sensitive, so only messages containing lowercase "cancel" count as
			// cancellations.
			if(error.Contains("cancel")) {
				paymentFailed("0", error, 1);
			}
			else {
				paymentFailed("0", error, 3);
			}
		}

		Debug.Log("## *** purchaseFailedEvent: Purchase Failed ! : " + error);
	}
	
	
	// Fired when a purchase is complete and awaits verification
	private void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature) {

		// Only the purchase data is forwarded; the signature is just logged.
		if (paymentCompleteAwaitVerify != null) {
			paymentCompleteAwaitVerify(purchaseData);
		}
		
		Debug.Log("## *** purchaseCompleteAwaitingVerificationEvent: Purchase Complete ! [data]:" + purchaseData + " / [sign]: " + signature);
	}
	
	// Fired when consuming is successful
	private void consumePurchaseSucceededEvent(GooglePurchase purchase) {

		if (consumeSuccess != null) {
			consumeSuccess();
		}

		Debug.Log("## *** consumePurchaseSucceededEvent: Purchase Success ! : " + purchase);
	}


	// Fired when consuming the fails
	private void consumePurchaseFailedEvent(string error) {

		if (consumeFailed != null) {
			consumeFailed();
		}

		Debug.Log("## *** consumePurchaseFailedEvent: Purchase Failed ! : " + error);
	}

	/// <summary>
	/// One store entry as shown in the shop. Price and type are kept as strings, and for
	/// placeholders type holds GameCtrl.NOT_READY_PURCHASE_ITEM formatted as text.
	/// </summary>
	public struct GoodsData {
		public string product_id;
		public string type;
		public string title;
		public string description;
		public string price;
	}

	#endregion

}
