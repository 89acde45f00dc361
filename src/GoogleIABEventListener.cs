/*
 * Receives the Google billing plug-in's events: Init subscribes every handler to
 * GoogleIABManager and Finish unsubscribes them. Subclasses override the handlers and call base.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

/// <summary>
/// The events are static. Each Init must be matched by one Finish, because a second Init adds every
/// handler again and each event then runs it twice.
/// </summary>
public class GoogleIABEventListener : MonoBehaviour
{
	public virtual void Init()
	{
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}

	/// <summary>
	/// Call this before the object goes away, or the static events keep calling its handlers.
	/// </summary>
	public virtual void Finish()
	{
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}

	/// <summary>
	/// Every handler here only writes a log line; an override that calls base keeps that log.
	/// </summary>
	protected virtual void billingSupportedEvent()
	{
		Debug.Log( "billingSupportedEvent" );
	}

	protected virtual void billingNotSupportedEvent( string error )
	{
		Debug.Log( "billingNotSupportedEvent: " + error );
	}

	/// <summary>
	/// Both lists' Count is read, so the event must bring non-null lists.
	/// </summary>
	protected virtual void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		Debug.Log( "queryInventorySucceededEvent: " + purchases.Count + " purchases, " + skus.Count + " skus" );
	}

	protected virtual void queryInventoryFailedEvent( string error )
	{
		Debug.Log( "queryInventoryFailedEvent: " + error );
	}

	/// <summary>
	/// Only the purchase data is logged; the signature is passed on to overrides but not printed.
	/// </summary>
	protected virtual void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
	{
		Debug.Log( "purchaseCompleteAwaitingVerificationEvent: " + purchaseData );
	}

	protected virtual void purchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log( "purchaseSucceededEvent: " + purchase );
	}

	/// <summary>
	/// The number is logged in parentheses after the error text.
	/// </summary>
	protected virtual void purchaseFailedEvent( string error, int response )
	{
		Debug.Log( "purchaseFailedEvent: " + error + " (" + response + ")" );
	}

	protected virtual void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log( "consumePurchaseSucceededEvent: " + purchase );
	}

	protected virtual void consumePurchaseFailedEvent( string error )
	{
		Debug.Log( "consumePurchaseFailedEvent: " + error );
	}
}
