/*
 * Drives Google Play in-app billing through IABManager as a state machine advanced once per frame
 * by Update. Purchase, Restore and GetQuery set m_StoreSeq to INIT and record the goal in
 * m_SelectStoreSeq. INIT initialises billing if needed, QUERY fetches the inventory for m_SkuList,
 * and the query's success callback jumps to the goal state. Each asynchronous request installs
 * FuncSuccess/FuncFail on IABManager and parks in WAIT until a callback moves the state. SUCCESS
 * and FAIL set m_IsResult and return to STANDBY, which callers poll for; starting another
 * operation before then overwrites the shared state and callbacks.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class Stg2StoreMan : MonoSingleton<Stg2StoreMan> {
	public enum eStoreSequence {
		STANDBY = 0,
		INIT,
		QUERY,
		PURCHASE_CONSUME,
		PURCHASE_NON_CONSUME,
		SUCCESS,
		FAIL,
		WAIT,
		RESTORE,
		RESTORE_REFLECT,
		MAX,
	}

	/// <summary>
	/// m_Sku is the product currently being bought; m_SkuList is the id list passed to the
	/// inventory query.
	/// </summary>
	private string m_Sku;
	private string[] m_SkuList;
	/// <summary>
	/// Reset to false on each INIT, so it only reports the outcome once the machine is back in
	/// STANDBY.
	/// </summary>
	private bool m_IsResult = false;
	private eStoreSequence m_StoreSeq = eStoreSequence.STANDBY;
	/// <summary>
	/// State entered after the inventory query succeeds (QUERY itself maps to SUCCESS).
	/// </summary>
	private eStoreSequence m_SelectStoreSeq = eStoreSequence.STANDBY;
	private int m_ProductIndex;
	/// <summary>
	/// Filled by reference in the query success callback and stays null until a query succeeds;
	/// RESTORE_REFLECT consumes it from the front.
	/// </summary>
	private List<GooglePurchase> m_PurchaseList = null;
	private List<string> m_RestoreList = null;
	private List<GoogleSkuInfo> m_SkuInfoList = null;

	/// <summary>
	/// The object survives scene loads so a purchase in progress keeps running, and
	/// StoreManagerLoader is attached to the same object.
	/// </summary>
	void Awake() {
		m_RestoreList = new List<string>();
		DontDestroyOnLoad( gameObject );
		gameObject.AddComponent<StoreManagerLoader>();
	}

	void Update() {
		AndroidUpdate();
	}

	public bool IsStandBy() {
		return ( m_StoreSeq == eStoreSequence.STANDBY );
	}
	/// <summary>
	/// True in every non-STANDBY state, including the single frame spent in SUCCESS or FAIL.
	/// </summary>
	public bool IsWait() {
		return !( m_StoreSeq == eStoreSequence.STANDBY );
	}

	/// <summary>
	/// Enables the component so Update runs the machine, then starts the consumable purchase flow
	/// for sku.
	/// </summary>
	private void PrvPurchase( string sku, bool consume ) {
		Debug.Log( "Stg2StoreMan PrvPurchase: " + sku );
		this.enabled = true;

		PurchaseConsume( sku );
	}

	/// <summary>
	/// product_index indexes StoreData.ItemData, so for example 0 selects "exp_100_2"; an index
	/// outside the array throws.
	/// </summary>
	public void Purchase( int product_index ) {
		Debug.Log( "Stg2StoreMan Purchase product_index: " + product_index );
		m_ProductIndex = product_index;
		PrvPurchase( StoreData.ItemData[ product_index ].product_id, StoreData.ItemData[ product_index ].consume );
	}

	public bool IsResult() {
		return m_IsResult;
	}

	
	/// <summary>
	/// The restore queries with whatever m_SkuList currently holds, then lists every owned purchase
	/// in m_RestoreList.
	/// </summary>
	public void Restore() {
		m_StoreSeq = eStoreSequence.INIT;
		m_SelectStoreSeq = eStoreSequence.RESTORE;
		this.enabled = true;

		m_RestoreList.Clear();
	}

	/// <summary>
	/// Returns a snapshot array, so later restores do not change an array already handed out.
	/// </summary>
	public string[] GetRestoreList() {
		return m_RestoreList.ToArray();
	}
	

	/// <summary>
	/// The ref parameters receive the lists held right now, which come from an earlier successful
	/// query (or null). The query started here only completes in later frames.
	/// </summary>
	public void GetQuery( string[] sku, ref List<GoogleSkuInfo> sku_list, ref List<GooglePurchase> purchase_list ) {
		this.enabled = true;
		m_SkuList = sku;
		m_StoreSeq = eStoreSequence.INIT;
		m_SelectStoreSeq = eStoreSequence.QUERY;

		sku_list = m_SkuInfoList;
		purchase_list = m_PurchaseList;
	}

	void PurchaseConsume( string sku ) {
		m_Sku = sku;
		m_SkuList = new string[] { m_Sku };
		m_StoreSeq = eStoreSequence.INIT;
		m_SelectStoreSeq = eStoreSequence.PURCHASE_CONSUME;
	}

	void PurchaseNonConsume( string sku ) {
		m_Sku = sku;
		m_SkuList = new string[] { m_Sku };
		m_StoreSeq = eStoreSequence.INIT;
		m_SelectStoreSeq = eStoreSequence.PURCHASE_NON_CONSUME;
	}

	void AndroidUpdate() {
		switch ( m_StoreSeq )
		{
		case eStoreSequence.STANDBY:
			Debug.Log( "Stg2StoreMan eStoreSequence.STANDBY *****" );
			break;
		
		case eStoreSequence.INIT:
			// Re-enables IABManager each time an operation starts, because billing work there is
			// driven by its own component.
			IABManager.instance.enabled = true;
			m_IsResult = false;
			// If already initialised, the next frame goes straight to QUERY without any callback.
			if ( IABManager.instance.IsInitIAB() ) {
				m_StoreSeq = eStoreSequence.QUERY;
				Debug.Log( "Stg2StoreMan eStoreSequence.QUERY" );
			}
			else {
				// Success moves on to QUERY and failure to FAIL; WAIT holds until IABManager
				// invokes one of them.
				IABManager.instance.SetHiDetailLog( true );
				IABManager.instance.RequestInitIAB( StoreData.LICENSE_KEY );
				System.Action func_success = () => {
					Debug.Log( "Stg2StoreMan eStoreSequence.INIT IABManager.instance.FuncSuccess" );
					m_StoreSeq = eStoreSequence.QUERY;
				};

				System.Action func_fail = () => {
					Debug.Log( "Stg2StoreMan eStoreSequence.INIT IABManager.instance.FuncFail" );
					m_StoreSeq = eStoreSequence.FAIL;
				};

				IABManager.instance.FuncSuccess = func_success;
				IABManager.instance.FuncFail = func_fail;
				m_StoreSeq = eStoreSequence.WAIT;
            }
			break;
		
		case eStoreSequence.QUERY:
			if ( m_SkuList != null ) {
				for( int i = 0; i < m_SkuList.Length; i++ ) {
					Debug.Log( "Stg2StoreMan sku_list: " + m_SkuList[i] );
				}
			} else {
				Debug.Log( "Stg2StoreMan sku_list:null" );
			}
			
			// A false return means the request could not be started, so the machine fails at once
			// with no callback.
			if ( IABManager.instance.RequestQueryInventory( m_SkuList ) == false ) {
				m_StoreSeq = eStoreSequence.FAIL;
				Debug.Log( "Stg2StoreMan IABManager.instance.RequestQueryInventory(m_SkuList)" );
			}
			else {
				// QueryInventoryが成功した処理
				System.Action func_success = () => {
					Debug.Log( "Stg2StoreMan IABManager.instance.FuncSuccess" );
					// Fills both lists by reference before routing: a QUERY goal finishes as
					// SUCCESS, while RESTORE or a purchase goal continues in its own state.
					IABManager.instance.GetQueryInventory( ref m_PurchaseList, ref m_SkuInfoList );
					if ( m_SelectStoreSeq == eStoreSequence.QUERY ) {
						m_StoreSeq = eStoreSequence.SUCCESS;
					}
					else {
						m_StoreSeq = m_SelectStoreSeq;
					}
				};

				System.Action func_fail = () => {
					Debug.Log( "Stg2StoreMan IABManager.instance.FuncFail" );
					m_StoreSeq = eStoreSequence.FAIL;
				};

				IABManager.instance.FuncSuccess = func_success;
				IABManager.instance.FuncFail = func_fail;
				Debug.Log( "Stg2StoreMan IABManager.instance.Wait" );
				m_StoreSeq = eStoreSequence.WAIT;
			}
			break;
		
		case eStoreSequence.RESTORE:
			m_StoreSeq = eStoreSequence.RESTORE_REFLECT;
			break;
		
		// Handles one owned purchase per pass from the head of m_PurchaseList, taking its consume
		// flag from ItemData (false if the id is absent). A consumable is consumed and, on
		// success, recorded and removed before coming back here; a non-consumable is recorded and
		// removed at once. An empty list ends in SUCCESS. With one consumable then one
		// non-consumable, it takes a WAIT for the first, one frame for the second, and one more to
		// reach SUCCESS.
		case eStoreSequence.RESTORE_REFLECT:
			if ( m_PurchaseList.Count != 0 ) {
				bool consume_flag = false;
				foreach( StoreItem item in StoreData.ItemData ) {
					if ( item.product_id == m_PurchaseList[0].productId ) {
						consume_flag = item.consume;
						break;
					}
				}
				
			if ( consume_flag ) {
					IABManager.instance.RequestConsume( m_PurchaseList[ 0 ].productId );
				System.Action func_success = () => {
					m_RestoreList.Add( m_PurchaseList[ 0 ].productId );
					m_PurchaseList.RemoveAt( 0 );
					m_StoreSeq = eStoreSequence.RESTORE_REFLECT;
				};

				System.Action func_fail = () => {
					m_StoreSeq = eStoreSequence.FAIL;
				};

				IABManager.instance.FuncSuccess = func_success;
				IABManager.instance.FuncFail = func_fail;
					m_StoreSeq = eStoreSequence.WAIT;
				}
			else {
					m_RestoreList.Add( m_PurchaseList[ 0 ].productId );
					m_PurchaseList.RemoveAt( 0 );
				}
			}
			else {
				m_StoreSeq = eStoreSequence.SUCCESS;
			}
			break;
		
		case eStoreSequence.PURCHASE_NON_CONSUME:
			Debug.Log( "Stg2StoreMan eStoreSequence.PURCHASE_NON_CONSUME" );
			// An already-owned product counts as success without contacting the store.
			if ( IABManager.instance.IsPurchasedProduct( m_Sku ) ) {
				Debug.Log( "Stg2StoreMan IABManager.instance.IsPurchasedProduct(m_Sku)" );
				m_StoreSeq = eStoreSequence.SUCCESS;
            }
            else {
				IABManager.instance.RequestPurchase( m_Sku );
				Debug.Log( "Stg2StoreMan ABManager.instance.RequestPurchase(m_Sku)" );
				// Purchaseが成功した処理
				IABManager.instance.FuncSuccess = () => {
					m_StoreSeq = eStoreSequence.SUCCESS;
					Debug.Log( "Stg2StoreMan IABManager.instance.FuncSuccess = () =>" );
				};
				// Purchaseが失敗した処理
				IABManager.instance.FuncFail = () => {
					m_StoreSeq = eStoreSequence.FAIL;
					Debug.Log( "Stg2StoreMan IABManager.instance.FuncFail = () =>" );
				};

			}
			break;
		
		case eStoreSequence.PURCHASE_CONSUME:
			Debug.Log( "Stg2StoreMan eStoreSequence.PURCHASE_CONSUME" );
			// An owned but unconsumed copy is consumed first and counts as success; otherwise a
			// combined purchase-and-consume is requested.
			if ( IABManager.instance.IsPurchasedProduct( m_Sku ) ) {
				Debug.Log( "Stg2StoreMan true: IABManager.instance.IsPurchasedProduct(m_Sku)" );
				IABManager.instance.RequestConsume( m_Sku );
				System.Action func_success = () => {
					Debug.Log( "Stg2StoreMan IABManager.instance.FuncSuccess" );
					m_StoreSeq = eStoreSequence.SUCCESS;
				};

				System.Action func_fail = () => {
					Debug.Log( "Stg2StoreMan IABManager.instance.FuncFail" );
					m_StoreSeq = eStoreSequence.FAIL;
				};

				IABManager.instance.FuncSuccess = func_success;
				IABManager.instance.FuncFail = func_fail;
				Debug.Log( "Stg2StoreMan IABManager.instance.Wait" );
				m_StoreSeq = eStoreSequence.WAIT;
			}
			else {
				Debug.Log( "false: IABManager.instance.IsPurchasedProduct(m_Sku)" );

				IABManager.instance.RequestPurchaseConsume( m_Sku );
				System.Action func_success = () => {
					m_StoreSeq = eStoreSequence.SUCCESS;
				};

				System.Action func_fail = () => {
					m_StoreSeq = eStoreSequence.FAIL;
				};

				IABManager.instance.FuncSuccess = func_success;
				IABManager.instance.FuncFail = func_fail;
				m_StoreSeq = eStoreSequence.WAIT;
			}
			break;
		
		// SUCCESS and FAIL each last one frame, setting m_IsResult before returning to STANDBY.
		case eStoreSequence.SUCCESS:
			Debug.Log( "eStoreSequence.SUCCESS" );
			m_IsResult = true;
			m_StoreSeq = eStoreSequence.STANDBY;
			Debug.Log( "eStoreSequence.STANDBY" );
			break;
		
		case eStoreSequence.FAIL:
			Debug.Log( "eStoreSequence.FAIL" );
			m_IsResult = false;
			m_StoreSeq = eStoreSequence.STANDBY;
			Debug.Log( "eStoreSequence.STANDBY" );
			break;
		
		// Nothing happens here; only an IABManager callback moves the state on.
		case eStoreSequence.WAIT:
			break;
		}
	}
	public delegate void ItemReflect(int product_id);
}
