// Stand-in for the Prime31 Google billing plug-in (GoogleIAB and the events of GoogleIABManager). Setup
// succeeds, the inventory holds no purchase and every purchase fails as not paid. Events arrive on the next
// frame, as the plug-in's callbacks do. Approver is null in every start and setting: only a test may set it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public class GooglePurchase
	{
		public string productId { get; set; }
		public string orderId { get; set; }
		public string purchaseToken { get; set; }
		public override string ToString() { return "GooglePurchase " + productId; }
	}

	public class GoogleSkuInfo
	{
		public string productId { get; set; }
		public string title { get; set; }
		public string price { get; set; }
	}

	public static class GoogleIABManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string, int> purchaseFailedEvent;
		public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		internal static void BillingSupported() { Host.Post(() => { if (billingSupportedEvent != null) billingSupportedEvent(); }); }
		internal static void BillingNotSupported(string e) { Host.Post(() => { if (billingNotSupportedEvent != null) billingNotSupportedEvent(e); }); }
		internal static void QuerySucceeded(List<GooglePurchase> p, List<GoogleSkuInfo> s) { Host.Post(() => { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(p, s); }); }
		internal static void PurchaseSucceeded(GooglePurchase p) { Host.Post(() => { if (purchaseSucceededEvent != null) purchaseSucceededEvent(p); }); }
		internal static void PurchaseFailed(string e, int r) { Host.Post(() => { if (purchaseFailedEvent != null) purchaseFailedEvent(e, r); }); }
		internal static void ConsumeSucceeded(GooglePurchase p) { Host.Post(() => { if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(p); }); }
		internal static void ConsumeFailed(string e) { Host.Post(() => { if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(e); }); }
	}

	public static class GoogleIAB
	{
		/// <summary>Billing response code 1: the user did not pay.</summary>
		public const int ResponseUserCanceled = 1;
		/// <summary>Decides whether a purchase is paid; null (unpaid) unless a test sets it.</summary>
		public static Func<string, bool> Approver;
		static readonly List<GooglePurchase> owned = new List<GooglePurchase>();
		static bool bound;
		static int orders;

		/// <summary>
		/// The public key is ignored and billing is always reported supported; the plug-in binds to
		/// the Google Play billing service and checks purchases against that key.
		/// </summary>
		public static void init(string publicKey)
		{
			bound = true;
			GoogleIABManager.BillingSupported();
		}

		public static void unbindService() { bound = false; }
		/// <summary>
		/// enableLogging and setAutoVerifySignatures do nothing here, whereas in the plug-in they
		/// turn on its logging and its check of purchase signatures.
		/// </summary>
		public static void enableLogging(bool shouldEnable) { }
		public static void setAutoVerifySignatures(bool shouldVerify) { }

		public static void queryInventory(string[] skus)
		{
			if (!bound) { GoogleIABManager.BillingNotSupported("billing service not bound"); return; }
			List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();
			foreach (string sku in skus) infos.Add(new GoogleSkuInfo { productId = sku, title = sku });
			GoogleIABManager.QuerySucceeded(new List<GooglePurchase>(owned), infos);
		}

		public static void purchaseProduct(string sku)
		{
			// No payment screen is shown, and the purchase fails with response 1 unless Approver
			// returns true; the plug-in opens Google Play's purchase flow instead.
			if (!bound || Approver == null || !Approver(sku))
			{
				GoogleIABManager.PurchaseFailed("not paid: " + sku, ResponseUserCanceled);
				return;
			}
			GooglePurchase p = new GooglePurchase { productId = sku, orderId = "order." + (++orders), purchaseToken = Guid.NewGuid().ToString() };
			owned.Add(p);
			GoogleIABManager.PurchaseSucceeded(p);
		}

		public static void consumeProduct(string sku)
		{
			GooglePurchase p = owned.Find(x => x.productId == sku);
			if (p == null) { GoogleIABManager.ConsumeFailed("not owned: " + sku); return; }
			owned.Remove(p);
			GoogleIABManager.ConsumeSucceeded(p);
		}
	}
}
