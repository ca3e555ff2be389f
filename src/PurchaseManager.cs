using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Drives the store purchase flow: fetch products, buy, verify the receipt on the server, then
/// consume. Store callbacks are static events, so registration is tied to Start and OnDestroy.
/// </summary>
public class PurchaseManager : MonoBehaviourEx {

    //################################################
    // params.
    //################################################

    // define.
    private const string PAYMENT_PERIFY_PROC = "gate_28"; //支払いベリファイ


    // inner params.
    private InAppPurchase   m_InAppPurchase;
    private string          m_PurchasedProductID;
    /// <summary>
    /// Holds the store payload passed to consume; it is set by a payment success or a leftover
    /// unconsumed purchase, and read only after server verification succeeds.
    /// </summary>
    private string          m_SendConsumeData;


    //################################################
    // define.
    //################################################

    //################################################
    // functions.
    //################################################

	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake() {

		// init.
		m_InAppPurchase = GetComponent<InAppPurchase>();
		// Store setup must run in Awake so it is ready before Start registers the callbacks.
		m_InAppPurchase.purchaseInit();

		m_PurchasedProductID = string.Empty;

	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start() {

		// regist
		registCallback();

	}


	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	private void OnDestroy() {

		// unregist
		unRegistCallback();

	}


	//------------
	// public.
	//------------
	/// <summary>
	/// Checks the can make payment.
	/// </summary>
	/// <returns><c>true</c>, if can make payment was checked, <c>false</c> otherwise.</returns>
	public bool checkCanMakePayment() {

		// This is the only gate on whether the store is queried; when it is false the list is
		// filled with placeholder entries.
		return m_InAppPurchase.isSubscriptionsSupported();

	}

	/// <summary>
	/// Gets the product list.
	/// </summary>
	public void getProductList() {

		GameCtrl ctrl = GameCtrl.Instance;

		// 商品一覧の取得
		string[] ids = new string[ctrl.m_PaymentItemList.Count];	// リストから商品情報を取得

		for( int i=0, num=ids.Length; i<num; i++ ) {

			// Product ids keep the order of the server item list, so goods indices line up with
			// m_PaymentItemList.
			ids[i] = ctrl.m_PaymentItemList[i]["product_id"].ToString();
		}

		if( checkCanMakePayment() ) {

			m_InAppPurchase.getProductList(ids);

		} else {

			// Placeholders are built one per id so a caller indexing by item position still finds
			// an entry.
			if( m_InAppPurchase.m_GoodsDataList == null ) {

				m_InAppPurchase.m_GoodsDataList = new List<InAppPurchase.GoodsData>();

			} else {

				m_InAppPurchase.m_GoodsDataList.Clear();
			}
			
			for(int i = 0, num = ids.Length;i < num;i++) {
				
				InAppPurchase.GoodsData data = new InAppPurchase.GoodsData();
				// Placeholder entries have an empty product_id, so starting a payment on one sends
				// an empty id to the store.
				data.product_id = string.Empty;
				data.description = GameCtrl.Instance.getString(128); //内容詳細
				data.price = string.Format("-----");
				data.title = GameCtrl.Instance.getString(126); //商品名
				data.type = string.Format("{0}", GameCtrl.NOT_SUPPORTED_PURCHASE_ITEM);
				m_InAppPurchase.m_GoodsDataList.Add(data);

			}
			// No store reply will come on this path, so the connect panel is closed here and the
			// dialog shown directly.
			GameCtrl.Instance.showConnectPanel(false);
			GameCtrl.Instance.showDialog(22, GameCtrl.DIALOG_PHASE.NONE);

		}

	}

	/// <summary>
	/// Gets the goods list data.
	/// </summary>
	/// <returns>The goods list data.</returns>
	public List<InAppPurchase.GoodsData> getGoodsListData() {

		// Returns the store-owned list itself, not a copy; it is null until a product list is
		// requested.
		return m_InAppPurchase.m_GoodsDataList;
		
	}


	//------------
	// private.
	//------------

	/// <summary>
	/// Regists the callback.
	/// </summary>
	private void registCallback() {

		// callback 登録
		InAppPurchase.queryInventorySuccess += new Action( queryInventorySuccess );
		// The static events outlive this instance, so every handler added here has a matching
		// removal in unRegistCallback.
		InAppPurchase.queryInventoryFailed += new Action( queryInventoryFailed );
		InAppPurchase.paymentSuccess += new Action<string, string> (paymentSuccessCallback);
		InAppPurchase.paymentFailed += new Action<string, string, int> (paymentFailedCallback);
		InAppPurchase.paymentCompleteAwaitVerify += new Action<string> (paymentAwaitVerifyCallback);
		InAppPurchase.consumeSuccess += new Action( consumeSuccessCallback );
		InAppPurchase.consumeFailed += new Action( consumeFailedCallback );

	}

	/// <summary>
	/// Uns the regist callback.
	/// </summary>
	private void unRegistCallback() {
		
		// callback 削除
		InAppPurchase.queryInventorySuccess -= new Action( queryInventorySuccess );
		InAppPurchase.queryInventoryFailed -= new Action( queryInventoryFailed );
		InAppPurchase.paymentSuccess -= new Action<string, string>(paymentSuccessCallback);
		InAppPurchase.paymentFailed -= new Action<string, string, int>(paymentFailedCallback);
		InAppPurchase.paymentCompleteAwaitVerify -= new Action<string> (paymentAwaitVerifyCallback);
		InAppPurchase.consumeSuccess -= new Action( consumeSuccessCallback );
		InAppPurchase.consumeFailed -= new Action( consumeFailedCallback );
		
	}

	/// <summary>
	/// Chechs the payment support callback.
	/// </summary>
	/// <param name="is_supported">Is supported.</param>
	private void chechPaymentSupportCallback(bool is_supported) {

		// サポート機能チェック結果送信
		GameCtrl.Instance.SendMessage("onFinishPaymentSupportCheck", is_supported);
		
	}


	/// <summary>
	/// Queries the inventory success.
	/// </summary>
	private void queryInventorySuccess() {
		
		Debug.Log( "query inventory Success !!" );
		
		// Consumを走らせる
		int num = 0;
		
		// A pending unconsumed purchase found during the inventory query is verified and consumed
		// before the goods list is reported.
		if( m_InAppPurchase.m_nonConsumedData != null ) {
			
			num = m_InAppPurchase.m_nonConsumedData.Count;
			
		}
		
		if( 0 < num ) {

			// ベリファイ情報の取得
			string verifyData 	= m_InAppPurchase.m_nonConsumedVerifyData[0];
			// Only the first pending purchase is handled; both lists are then cleared, so any
			// further pending entries are dropped in this pass.
			m_SendConsumeData 	= m_InAppPurchase.m_nonConsumedData[0];

			// 両IDリストの削除
			m_InAppPurchase.m_nonConsumedData.Clear ();
			m_InAppPurchase.m_nonConsumedVerifyData.Clear();

			// ベリファイ
			paymentAwaitVerifyCallback(verifyData);
		}

		//サーバから取得したproduct_idを元にストアから取得したアイテム情報を返す
		GameCtrl.Instance.SendMessage("onGetGoodsListSuccess");
		
	}


	/// <summary>
	/// Queries the inventory failed.
	/// </summary>
	private void queryInventoryFailed() {
		
		Debug.Log( "query inventory failed !!" );

		GameCtrl.Instance.SendMessage("onGetGoodsListFailed");
	}	


	/// <summary>
	/// Starts the payment.
	/// </summary>
	/// <param name="selected_product_idx">Selected product index.</param>
	public void startPayment(int selected_product_idx) {

		// Index into the goods list from getGoodsListData; an out-of-range index throws.
		string product_id = m_InAppPurchase.m_GoodsDataList[selected_product_idx].product_id;

		Logger.log( "*** Buy Product: " + product_id );

		m_InAppPurchase.purchaseProduct( product_id );
	}


	/// <summary>
	/// Payments the success callback.
	/// </summary>
	/// <param name="product_id">Product identifier.</param>
	private void paymentSuccessCallback(string product_id, string sendConsumeData) {

		// 購入したアイテムのID
		m_PurchasedProductID = product_id;
		
		// Payment success only records the consume data; the consume itself waits for
		// paymentAwaitVerifyCallback and server verification.
		m_SendConsumeData = sendConsumeData;
	}


	/// <summary>
	/// Payments the failed callback.
	/// </summary>
	/// <param name="product_id">Product identifier.</param>
	/// <param name="order_id">Order identifier.</param>
	/// <param name="state">State.</param>
	private void paymentFailedCallback(string product_id, string order_id, int state) {

		Debug.Log( "payment FAILED: " + product_id + " / " + order_id + " / " + state );

		// state = 0 決済失敗
		// state = 1 キャンセル

		if( state == 1 ) {

			// キャンセル
			GameCtrl.Instance.SendMessage("onPaymentCanceled");

		} else {

			// Any state other than 1 is treated as a failed payment, not only 0.
			GameCtrl.Instance.SendMessage("onPaymentFailed");
		}

	}


	/// <summary>
	/// Payments the verify callback.
	/// </summary>
	/// <param name="verify_data">Verify data.</param>
	private void paymentAwaitVerifyCallback(string verify_data) {

		// API URL生成
		string url = "https://dragondefense.example/php/" + PAYMENT_PERIFY_PROC + ".php";

		// API リクエスト用のJSON
		RequestJson request = new RequestJson ();
		request.AddField ("mstype", GameCtrl.GetMsType());
		request.AddField ("app_ver", 1.08f.ToString(CultureInfo.InvariantCulture));
		// The server verifies the receipt; consumption only starts from VerifySuccess.
		request.AddField ("verify_data", verify_data);

		// RequestCommon生成
		RequestCommon nobj = RequestCommon.create (url, request);
		
		// Handlers are removed in both result callbacks so a reused request object does not fire
		// them twice.
		nobj.callbackSuccess += VerifySuccess;
		nobj.callbackFailed += VerifyFailed;
		
		// リクエスト開始
		NetworkCtrl.Instance.registRequest (nobj);
		
	}
	public void VerifySuccess(RequestCommon nobj, WWW www, Dictionary<string, object> json) {

		GameCtrl ctrl = GameCtrl.Instance;

		Logger.log("*** VerifySuccess: " + nobj.head.state.ToString());
		Logger.log("********* " + m_SendConsumeData);
		
		// イベント解除
		nobj.callbackSuccess -= VerifySuccess;
		nobj.callbackFailed -= VerifyFailed;

		// Every successful API response issues a new session id that replaces the stored one.
		ctrl.m_SessionID = json["session_id"].ToString ();
		Logger.log ("** new session_id received", Logger.TYPE.WARN);		

		// プレゼントの数
		int num_presents = int.Parse( json["num_presents"].ToString() );
		
		Logger.log("** num_presents: " + num_presents);
		
		// DBにある数と起動時に記憶しておいたローカルの値と異なれば更新する
		ctrl.checkNewPresents (num_presents);

		// 日付情報
		string date = json["date"].ToString();

		Logger.log("** date: " + date);

		// 日付変更チェック
		ctrl.checkDateChanged (date);

		// GameParam
		Dictionary<string, object> game_param = (Dictionary<string, object>)json ["game_param"];

		// game_param is optional; a missing key would throw on the indexer before this null check.
		if (game_param != null) {

			ctrl.LoadParam (game_param);
		}

		// Consume runs last, only after the response has been fully applied.
		startConsume();
		
	}
	
	public void VerifyFailed(RequestCommon nobj, WWW www, Dictionary<string, object> json) {
		
		// イベント削除
		nobj.callbackSuccess -= VerifySuccess;
		nobj.callbackFailed -= VerifyFailed;
		
		GameCtrl game_instance = GameCtrl.Instance;

		//--------
		// エラー表示
		//--------
		game_instance.showConnectPanel(false);

		Logger.log("*** VerifyFailed: " + nobj.head.state.ToString());

		// Error codes 100 and 102 are treated as session errors; any other nonzero code shows a
		// retry dialog first, then a return-to-title dialog after more than one failed connection.
		if (nobj.head.err_code == 100 || nobj.head.err_code == 102) {
			game_instance.SendMessage("onSessionFailed");
		} else if (nobj.head.err_code != 0) {

			if (NetworkCtrl.Instance.m_ConnectFailedCount <= 1) {
				game_instance.showDialog (3, GameCtrl.DIALOG_PHASE.CONNECT_ERROR_AGAIN);
			} else {
				game_instance.showDialog (5, GameCtrl.DIALOG_PHASE.CONNECT_ERROR_TITLE);
			}
		}
	}	


	/// <summary>
	/// Starts the consume.
	/// </summary>
	public void startConsume() {

		m_InAppPurchase.consume(m_SendConsumeData);

	}

	/// <summary>
	/// Consumes the success callback.
	/// </summary>
	private void consumeSuccessCallback() {
		
		GameCtrl ctrl = GameCtrl.Instance;

		// メッセージ送信
		ctrl.SendMessage("onConsumeSuccess");
		
	}


	/// <summary>
	/// Consumes the failed callback.
	/// </summary>
	private void consumeFailedCallback() {
		
		// メッセージ送信
		GameCtrl.Instance.SendMessage("onConsumeFailed");
	}

}
