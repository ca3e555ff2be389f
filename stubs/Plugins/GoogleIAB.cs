// Stand-in for the Google Play in-app billing plug-in (GoogleIAB calls, GoogleIABManager events,
// GooglePurchase/GoogleSkuInfo data, Prime31.Utils). Nobody pays here: billing is reported as
// supported, the inventory lists the asked products with a price and no purchases, and a purchase
// fails unless a test has set that product as paid with GoogleIAB.setPaidForTest. A paid purchase
// stays in the inventory until it is consumed. Like the plug-in, results arrive as events on a later
// frame (through a hidden GoogleIABManager object). The store's state is in plain statics, so a new
// engine world (Engine.Reset) starts with nothing paid or owned.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase
{
	public string productId { get; set; }
	public string orderId { get; set; }
	public string purchaseToken { get; set; }
	public string originalJson { get; set; }
	public string signature { get; set; }

	public override string ToString() { return "<GooglePurchase> " + originalJson; }
}

public class GoogleSkuInfo
{
	public string title { get; set; }
	public string price { get; set; }
	public string type { get; set; }
	public string description { get; set; }
	public string productId { get; set; }

	public override string ToString() { return "<GoogleSkuInfo> " + productId + " " + title + " " + price + " " + type; }
}

public static class GoogleIAB
{
	public const string Price = "¥100";	// every product's price in the store stand-in

	static bool sBound;
	static bool sLogging;
	static int sOrders;
	static List<string> sPaid = new List<string>();
	static Dictionary<string, GooglePurchase> sOwned = new Dictionary<string, GooglePurchase>();

	/// For tests only: the next purchase of sku is paid (once per call).
	public static void setPaidForTest(string sku)
	{
		sPaid.Add(sku);
	}

	static void Log(string msg)
	{
		if (sLogging) Debug.Log("GoogleIAB: " + msg);
	}

	public static void init(string publicKey)
	{
		sBound = true;
		Log("init");
		GoogleIABManager.Post(() => GoogleIABManager.billingSupportedEvent?.Invoke());
	}

	public static void enableLogging(bool shouldEnable)
	{
		sLogging = shouldEnable;
	}

	public static bool areSubscriptionsSupported()
	{
		return sBound;
	}

	public static void unbindService()
	{
		Log("unbindService");
		sBound = false;
	}

	public static void queryInventory(string[] skus)
	{
		Log("queryInventory " + string.Join(",", skus));
		if (!sBound)
		{
			GoogleIABManager.Post(() => GoogleIABManager.queryInventoryFailedEvent?.Invoke("billing service not bound"));
			return;
		}
		List<GooglePurchase> purchases = new List<GooglePurchase>();
		List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();
		foreach (string sku in skus)
		{
			GooglePurchase p;
			if (sOwned.TryGetValue(sku, out p)) purchases.Add(p);
			infos.Add(new GoogleSkuInfo { productId = sku, title = sku, description = sku, price = Price, type = "inapp" });
		}
		GoogleIABManager.Post(() => GoogleIABManager.queryInventorySucceededEvent?.Invoke(purchases, infos));
	}

	public static void purchaseProduct(string sku)
	{
		Log("purchaseProduct " + sku);
		string error = null;
		if (!sBound) error = "billing service not bound";
		else if (sOwned.ContainsKey(sku)) error = "item already owned: " + sku;
		else if (!sPaid.Remove(sku)) error = "purchase not paid: " + sku;
		if (error != null)
		{
			GoogleIABManager.Post(() => GoogleIABManager.purchaseFailedEvent?.Invoke(error));
			return;
		}
		sOrders++;
		GooglePurchase p = new GooglePurchase { productId = sku, orderId = "order." + sOrders, purchaseToken = Guid.NewGuid().ToString("N"), signature = string.Empty };
		Dictionary<string, object> json = new Dictionary<string, object>();
		json["orderId"] = p.orderId;
		json["productId"] = sku;
		json["purchaseTime"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		json["purchaseState"] = 0;
		json["purchaseToken"] = p.purchaseToken;
		p.originalJson = MiniJSON.Json.Serialize(json);
		sOwned[sku] = p;
		GoogleIABManager.Post(() =>
		{
			GoogleIABManager.purchaseCompleteAwaitingVerificationEvent?.Invoke(p.originalJson, p.signature);
			GoogleIABManager.purchaseSucceededEvent?.Invoke(p);
		});
	}

	public static void consumeProduct(string sku)
	{
		Log("consumeProduct " + sku);
		GooglePurchase p;
		if (!sBound || !sOwned.TryGetValue(sku, out p))
		{
			GoogleIABManager.Post(() => GoogleIABManager.consumePurchaseFailedEvent?.Invoke("item not owned: " + sku));
			return;
		}
		sOwned.Remove(sku);
		GoogleIABManager.Post(() => GoogleIABManager.consumePurchaseSucceededEvent?.Invoke(p));
	}
}

/// The plug-in's events, raised a frame after the call that caused them.
public class GoogleIABManager : MonoBehaviour
{
	public static Action billingSupportedEvent;
	public static Action<string> billingNotSupportedEvent;
	public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static Action<string> queryInventoryFailedEvent;
	public static Action<GooglePurchase> purchaseSucceededEvent;
	public static Action<string> purchaseFailedEvent;
	public static Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static Action<string> consumePurchaseFailedEvent;

	static GoogleIABManager sInstance;
	static Queue<Action> sQueue = new Queue<Action>();

	internal static void Post(Action a)
	{
		sQueue.Enqueue(a);
		if (sInstance == null)
		{
			GameObject go = new GameObject("GoogleIABManager");
			DontDestroyOnLoad(go);
			sInstance = go.AddComponent<GoogleIABManager>();
		}
	}

	void Update()
	{
		for (int n = sQueue.Count; n > 0; n--) sQueue.Dequeue()();
	}
}

namespace Prime31
{
	public static class Utils
	{
		/// Logs an object; a list is logged one item a line.
		public static void logObject(object obj)
		{
			if (obj is IEnumerable && !(obj is string))
			{
				foreach (object x in (IEnumerable)obj) Debug.Log(x);
			}
			else
			{
				Debug.Log(obj);
			}
		}
	}
}
