/*
 * The store manager on Prefab/Manager/IABAndroidManager_Prefab. Each Request starts one
 * AndroidStore coroutine; Update polls AndroidStore.GetResultWait and, when the request has
 * finished, calls FuncSuccess or FuncFail once. IsPurchasedProduct reads the purchases of the
 * last inventory query.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class IABManager : MonoBehaviour
{
	/// <summary>
	/// Set by the newest Awake, and the object survives scene loads, so every scene reaches the
	/// same manager.
	/// </summary>
	public static IABManager instance { get; private set; }

	/// <summary>
	/// Both callbacks are read only in Update and stay set across requests, so set them before each
	/// Request. Either one may be null.
	/// </summary>
	public System.Action FuncSuccess { private get; set; }
	public System.Action FuncFail { private get; set; }

	private bool m_Inited;
	private bool m_Wait;
	/// <summary>
	/// Marks the pending request as the init, so Update decides m_Inited from it instead of reading
	/// the inventory.
	/// </summary>
	private bool m_InitRequest;
	/// <summary>
	/// Both lists start empty, so IsPurchasedProduct and GetQueryInventory work before any query
	/// has run.
	/// </summary>
	private List<GooglePurchase> m_PurchaseList = new List<GooglePurchase>();
	private List<GoogleSkuInfo> m_SkuList = new List<GoogleSkuInfo>();

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad( gameObject );
	}

	public bool IsInitIAB()
	{
		return m_Inited;
	}

	public void SetHiDetailLog( bool flag )
	{
		MonoSingleton<AndroidStore>.instance.EnableLogging( flag );
	}

	public void RequestInitIAB( string licenseKey )
	{
		m_InitRequest = true;
		Request( MonoSingleton<AndroidStore>.instance.Init( licenseKey ) );
	}

	/// <summary>
	/// When it returns false no request starts, and neither callback is called.
	/// </summary>
	public bool RequestQueryInventory( string[] skus )
	{
		if( !m_Inited || skus == null )
		{
			return false;
		}
		Request( MonoSingleton<AndroidStore>.instance.QueryInventory( skus ) );
		return true;
	}

	/// <summary>
	/// The caller gets these same list objects, not copies.
	/// </summary>
	public void GetQueryInventory( ref List<GooglePurchase> purchases, ref List<GoogleSkuInfo> skus )
	{
		purchases = m_PurchaseList;
		skus = m_SkuList;
	}

	public bool IsPurchasedProduct( string sku )
	{
		return MonoSingleton<AndroidStore>.instance.IsPurchasedProduct( sku, m_PurchaseList );
	}

	public void RequestConsume( string sku )
	{
		Request( MonoSingleton<AndroidStore>.instance.ConsumeProduct( sku ) );
	}

	public void RequestPurchase( string sku )
	{
		Request( MonoSingleton<AndroidStore>.instance.PurchaseProduct( sku ) );
	}

	public void RequestPurchaseConsume( string sku )
	{
		Request( MonoSingleton<AndroidStore>.instance.PurchaseConsumableProduct( sku ) );
	}

	/// <summary>
	/// A single m_Wait flag tracks the request, so start another only after the callbacks for this
	/// one have run.
	/// </summary>
	private void Request( System.Collections.IEnumerator routine )
	{
		m_Wait = true;
		MonoSingleton<AndroidStore>.instance.StartCoroutine( routine );
	}

	void Update()
	{
		if( !m_Wait )
		{
			return;
		}
		AndroidStore store = MonoSingleton<AndroidStore>.instance;
		bool result = false;
		if( !store.GetResultWait( ref result ) )
		{
			return;
		}
		m_Wait = false;
		// Init succeeds only if the request did and the store is supported; a true result on an
		// unsupported store sets m_Inited false and calls FuncFail.
		if( m_InitRequest )
		{
			m_InitRequest = false;
			m_Inited = result && store.IsSupported();
			result = m_Inited;
		}
		else if( result )
		{
			// After any other successful request, the store's lists replace ours; a null list
			// keeps the previous one.
			List<GooglePurchase> purchases = null;
			List<GoogleSkuInfo> skus = null;
			store.GetQueryInventory( ref purchases, ref skus );
			if( purchases != null ) m_PurchaseList = purchases;
			if( skus != null ) m_SkuList = skus;
		}
		System.Action func = result ? FuncSuccess : FuncFail;
		if( func != null )
		{
			func();
		}
	}
}
