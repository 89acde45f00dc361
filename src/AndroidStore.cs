/*
 * Wraps Prime31 Google in-app billing calls as coroutines that a caller can also poll. Init must
 * run first: it adds the event listener component, starts billing and records whether billing is
 * supported. Purchase, consume and query do nothing while billing is unsupported. Otherwise each
 * operation clears the listener's event flags, makes the plugin call and yields on the listener's
 * EventResultWait until some success or failure flag is raised. It then copies the matching
 * success flag into m_Result, which GetResultWait hands out once m_EventWait is false again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class AndroidStore:MonoSingleton<AndroidStore>{

	/// <summary>
	/// Listener component added in Init. It holds one flag per billing event and the lists from the
	/// last successful inventory query. It stays null until Init runs.
	/// </summary>
	private GoogleIABEventListenerObject	m_EventObject;
	/// <summary>
	/// Set only at the end of Init. While false, each operation leaves m_Result false and never
	/// raises m_EventWait, so polling reports failure at once.
	/// </summary>
	private bool					m_Supported;
	
	/// <summary>
	/// True from the start of an operation until its wait ends; GetResultWait returns false during
	/// that window.
	/// </summary>
	private bool					m_EventWait;
	private bool					m_Result;
	
	public bool IsSupported(){return m_Supported;}

	public IEnumerator Init( string public_key ){
		m_EventObject = gameObject.AddComponent<GoogleIABEventListenerObject>();
		m_EventObject.Init();

		Prime31.GoogleIAB.init(public_key);

		m_Result = false;
		m_EventWait = true;
		// Nothing needs clearing first because the listener's Init has just reset every flag.
		// EventResultWait has no time limit unless the app is paused and resumed during the wait;
		// after that it gives up after about sixteen frames, leaving m_Supported false.
		yield return StartCoroutine( m_EventObject.EventResultWait() );
		m_Supported = m_EventObject.GetEventState( GoogleIABEventListenerObject.eState.BILLING_SUPPORTED_SUCCEEDED );
		m_Result = true;
		m_EventWait = false;
	}
	/// <summary>
	/// The null check allows Finish before Init; the service is unbound in either case.
	/// </summary>
	public void Finish(){
		if( m_EventObject != null ){
			m_EventObject.Finish();
		}
		Prime31.GoogleIAB.unbindService();
	}
	public void SetAutoVerifySignatures( bool auto_verify ){
		Prime31.GoogleIAB.setAutoVerifySignatures( auto_verify );
	}
	public void EnableLogging( bool debug ){
		Prime31.GoogleIAB.enableLogging( debug );
	}
	
	/// <summary>
	/// Returns true and writes result only when no operation is in flight. Before any operation
	/// this is true with m_Result false.
	/// </summary>
	public bool GetResultWait( ref bool result ){
		if( m_EventWait == false ){
			result = m_Result;
			return true;
		}
		return false;
	}
	
	//----------------------------------------------------------
	// Function:
	//  IEnumerator PurchaseProduct(string sku)
	// Summary:
	//  アイテムの購入を要求
	// Returns:
	//  IEnumerator
	// Args:
	//  sku						[IN ]
	//----------------------------------------------------------
	public IEnumerator PurchaseProduct( string sku ){
		m_Result = false;
		if( m_Supported == true ){
			m_EventWait = true;
			// Stale flags from an earlier call, such as a previous PURCHASE_SUCCEEDED, would
			// otherwise end the wait at once and be read as this call's outcome.
			m_EventObject.Clear();
			Prime31.GoogleIAB.purchaseProduct( sku );
			yield return StartCoroutine( m_EventObject.EventResultWait() );
			// The wait also ends on failure flags or a timeout, so only the success flag decides
			// m_Result.
			if( m_EventObject.GetEventState( GoogleIABEventListenerObject.eState.PURCHASE_SUCCEEDED ) == true ){
				m_Result = true;
			}
			m_EventWait = false;
		}
	}
	
	//----------------------------------------------------------
	// Function:
	//  IEnumerator ConsumeProduct(string sku)
	// Summary:
	//  アイテムの消費
	// Caution
	//  商品の消費は確実に成功するまで必ず行うこと（リクエスト失敗してもアイテムが消費されている可能性があるので何度でも繰り返してみる
	// Returns:
	//  IEnumerator
	// Args:
	//  sku						[IN ]
	//----------------------------------------------------------
	public IEnumerator ConsumeProduct( string sku ){
		m_Result = false;
		if( m_Supported == true ){
			m_EventWait = true;
			m_EventObject.Clear();
			Prime31.GoogleIAB.consumeProduct( sku );
			yield return StartCoroutine( m_EventObject.EventResultWait() );
			if( m_EventObject.GetEventState( GoogleIABEventListenerObject.eState.CONSUME_PURCHASE_SUCCEEDED ) == true ){
				m_Result = true;
			}
			m_EventWait = false;
		}
	}
	
	//----------------------------------------------------------
	// Function:
	//  IEnumerator PurchaseConsumableProduct(string sku)
	// Summary:
	//  アイテムの購入＋消費を同時に
	// Returns:
	//  IEnumerator
	// Args:
	//  sku						[IN ]
	//----------------------------------------------------------
	public IEnumerator PurchaseConsumableProduct( string sku ){
		// Reports true only when both the purchase and the following consume succeed; a failed
		// purchase skips the consume.
		m_Result = false;
		if( m_Supported == true ){
			m_EventWait = true;
			m_EventObject.Clear();
			Prime31.GoogleIAB.purchaseProduct( sku );
			yield return StartCoroutine( m_EventObject.EventResultWait() );
			if( m_EventObject.GetEventState( GoogleIABEventListenerObject.eState.PURCHASE_SUCCEEDED ) == true ){
				// 消費アイテムの場合は購入成功したらそのまま消費する
				m_EventObject.Clear();
				// The Clear just above drops PURCHASE_SUCCEEDED, which would otherwise end the
				// consume wait immediately.
				Prime31.GoogleIAB.consumeProduct( sku );
				yield return StartCoroutine( m_EventObject.EventResultWait() );
				if( m_EventObject.GetEventState( GoogleIABEventListenerObject.eState.CONSUME_PURCHASE_SUCCEEDED ) == true ){
					m_Result = true;
				}
			}
			m_EventWait = false;
		}
	}
	
	//----------------------------------------------------------
	// Function:
	//  IEnumerator QueryInventory(string[] skus)
	// Summary:
	//  アイテム情報問い合わせ
	// Caution:
	//	呼び出し失敗するかも
	// Returns:
	//  IEnumerator
	// Args:
	//  skus						[IN ]
	//----------------------------------------------------------
	public IEnumerator QueryInventory( string[] skus ){
		m_Result = false;
		if( m_Supported == true ){
			m_EventWait = true;
			m_EventObject.Clear();
			Prime31.GoogleIAB.queryInventory( skus );
			yield return StartCoroutine( m_EventObject.EventResultWait() );
			if( m_EventObject.GetEventState( GoogleIABEventListenerObject.eState.QUERY_INVENTORY_SUCCEEDED ) == true ){
				m_Result = true;
			}
			m_EventWait = false;
		}
	}
	
	//----------------------------------------------------------
	// Function:
	//  void GetQueryInventory(ref List<GooglePurchase> purchases_list, ref List<GoogleSkuInfo> skus_list)
	// Summary:
	//  InAppの表示用情報取得
	// Returns:
	//  void
	// Args:
	//  purchases_list			[OUT]
	//  skus_list				[OUT]
	//----------------------------------------------------------
	public void GetQueryInventory( ref List<Prime31.GooglePurchase> purchases_list, ref List<Prime31.GoogleSkuInfo> skus_list ){
		// Requires Init. Hands back the listener's own list references, which are null until a
		// query has succeeded.
		m_EventObject.GetQueryInventory( ref purchases_list, ref skus_list );
	}
	
	//----------------------------------------------------------
	// Function:
	//  bool IsPurchasedProduct(string sku, List<GooglePurchase> purchases_list)
	// Summary:
	//  InAppの購入済確認
	// Returns:
	//  bool
	// Args:
	//  sku						[IN ]
	//  purchases_list			[IN ]
	//----------------------------------------------------------
	public bool IsPurchasedProduct( string sku, List<Prime31.GooglePurchase> purchases_list ){
		// Linear match on productId; an empty list gives false.
		foreach( Prime31.GooglePurchase item in purchases_list ){
			if( item.productId == sku ){
				return true;
			}
		}
		return false;
	}
}
