using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;

// GameObject側でGoogleIABEventを受ける
public class GoogleIABEventListenerObject : GoogleIABEventListener {

	public enum eState{
		BILLING_SUPPORTED_SUCCEEDED = 0,
		BILLING_SUPPORTED_FAILED,
		QUERY_INVENTORY_SUCCEEDED,
		QUERY_INVENTORY_FAILED,
		PURCHASE_SUCCEEDED,
		PURCHASE_FAILED,
		PURCHASE_COMPLETE_AWAIT_VERIFICATION,
		CONSUME_PURCHASE_SUCCEEDED,
		CONSUME_PURCHASE_FAILED,
		MAX,
	};
	
	private bool[]	m_State;
	private List<GooglePurchase>	m_PurchasedList;
	private List<GoogleSkuInfo>	m_SKUsList;
	
	private bool m_IsResume = false;
	private const int TIME_OUT = 15;

	//----------------------------------------------------------
	// Function:
	//  virtual void Init()
	// Summary:
	//  初期化
	// Returns:
	//  void
	//----------------------------------------------------------
	public override void Init(){
		base.Init();
		m_State = new bool[(int)eState.MAX];
		for( int i = 0; i < (int)eState.MAX; i++ ){
			m_State[i] = false;
		}
	}

	//----------------------------------------------------------
	// Function:
	//  virtual void Finish()
	// Summary:
	//  Disposeの解放
	// Returns:
	//  void
	//----------------------------------------------------------
	public override void Finish(){
		base.Finish();
	}

	//----------------------------------------------------------
	// Function:
	//  void Clear()
	// Summary:
	//  イベント状態のクリア
	// Caution:
	//  次の処理が始まる時にイベント状態をクリアしない Raiseされたイベントの後に次の処理をしてしまうから
	// Returns:
	//  void
	//----------------------------------------------------------
	public void Clear(){
		for( int i = 0; i < (int)eState.MAX; i++ ){
			m_State[i] = false;
		}
	}
	
	//----------------------------------------------------------
	// Function:
	//  bool GetEventState(eState state)
	// Summary:
	//  イベント状態の取得
	// Returns:
	//  bool
	// Args:
	//  state					[IN ]
	//----------------------------------------------------------
	public bool GetEventState( eState state ){
		return m_State[(int)state];
	}
	
	//----------------------------------------------------------
	// Function:
	//  void GetQueryInventory(ref List<GooglePurchase> purchases, ref List<GoogleSkuInfo> skus)
	// Summary:
	//  QueryInventroyで取得できたデータの取得
	// Returns:
	//  void
	// Args:
	//  purchases				[OUT]
	//  skus					[OUT]
	//----------------------------------------------------------
	public void GetQueryInventory( ref List<GooglePurchase> purchases, ref List<GoogleSkuInfo> skus ){
		purchases	= m_PurchasedList;
		skus		= m_SKUsList;
	}

	public IEnumerator EventResultWait(){
		int time_out = 0;
		m_IsResume = false;
		while(true){
			if( m_State[(int)eState.BILLING_SUPPORTED_SUCCEEDED] == true ){
				break;
			}
			if( m_State[(int)eState.BILLING_SUPPORTED_FAILED] == true ){
				break;
			}
			if( m_State[(int)eState.QUERY_INVENTORY_SUCCEEDED] == true ){
				break;
			}
			if( m_State[(int)eState.QUERY_INVENTORY_FAILED] == true ){
				break;
			}
			if( m_State[(int)eState.PURCHASE_SUCCEEDED] == true ){
				break;
			}
			if( m_State[(int)eState.PURCHASE_FAILED] == true ){
				break;
			}
			if( m_State[(int)eState.CONSUME_PURCHASE_SUCCEEDED] == true ){
				break;
			}
			if( m_State[(int)eState.CONSUME_PURCHASE_FAILED] == true ){
				break;
			}
			if( m_State[(int)eState.QUERY_INVENTORY_SUCCEEDED] == true ){
				break;
			}
			if( m_State[(int)eState.QUERY_INVENTORY_FAILED] == true ){
				break;
			}
			if( m_IsResume == true ){
				if( time_out++ > TIME_OUT ){
					break;
				}
			}
			yield return 0;
		}
	}
	
	void OnApplicationPause(bool pause) {
		m_IsResume = !pause;
	}
	
	#region Inventory and Purchase Events
	
	//----------------------------------------------------------
	// Function:
	//  void billingSupportedEvent()
	// Summary:
	//  BillingSupported Success Event
	// Returns:
	//  void
	//----------------------------------------------------------
	protected override void billingSupportedEvent() {
		base.billingSupportedEvent();
		m_State[(int)eState.BILLING_SUPPORTED_SUCCEEDED] = true;
	}
	
	//----------------------------------------------------------
	// Function:
	//  void billingNotSupportedEvent(string error)
	// Summary:
	//  BillingSupported Fail Event
	// Returns:
	//  void
	// Args:
	//  error					[IN ]
	//----------------------------------------------------------
	protected override void billingNotSupportedEvent( string error ) {
		base.billingNotSupportedEvent( error );
		m_State[(int)eState.BILLING_SUPPORTED_FAILED] = true;
	}

	//----------------------------------------------------------
	// Function:
	//  void queryInventorySucceededEvent(List<GooglePurchase> purchases,List<GoogleSkuInfo> skus)
	// Summary:
	//  QueryInventory Success Event
	// Returns:
	//  void
	// Args:
	//  purchases				[IN ]
	//  skus					[IN ]
	//----------------------------------------------------------
	protected override void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus ) {
		base.queryInventorySucceededEvent( purchases, skus );
		m_PurchasedList = purchases;
		m_SKUsList = skus;
		m_State[(int)eState.QUERY_INVENTORY_SUCCEEDED] = true;
	}
	
	//----------------------------------------------------------
	// Function:
	//  void queryInventoryFailedEvent( string error )
	// Summary:
	//  QueryInventory Fail Event
	// Returns:
	//  void
	// Args:
	//  error					[IN ]
	//----------------------------------------------------------
	protected override void queryInventoryFailedEvent( string error ) {
		base.queryInventoryFailedEvent(error);
		m_State[(int)eState.QUERY_INVENTORY_FAILED] = true;
	}
	
	//----------------------------------------------------------
	// Function:
	//  void purchaseSucceededEvent(GooglePurchase purchase)
	// Summary:
	//  Purchase Success Event
	// Returns:
	//  void
	// Args:
	//  purchase				[IN ]
	//----------------------------------------------------------
	protected override void purchaseSucceededEvent( GooglePurchase purchase ) {
		base.purchaseSucceededEvent( purchase );
		m_State[(int)eState.PURCHASE_SUCCEEDED] = true;
	}
	
	//----------------------------------------------------------
	// Function:
	//  void purchaseFailedEvent(string error, int response)
	// Summary:
	//  Purchase Fail Event
	// Returns:
	//  void
	// Args:
	//  error					[IN ]
	//  response				[IN ]
	//----------------------------------------------------------
	protected override void purchaseFailedEvent( string error, int response ) {
		base.purchaseFailedEvent( error, response );
		m_State[(int)eState.PURCHASE_FAILED] = true;
	}
	
	//----------------------------------------------------------
	// Function:
	//  void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
	// Summary:
	//  Purchase CompleteAwaitingVerification Event
	// Returns:
	//  void
	// Args:
	//  purchaseData			[IN ]
	//  signature				[IN ]
	//----------------------------------------------------------
	protected override void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature ) {
		base.purchaseCompleteAwaitingVerificationEvent( purchaseData, signature );
        m_State[(int)eState.PURCHASE_COMPLETE_AWAIT_VERIFICATION] = true;
	}
	
	//----------------------------------------------------------
	// Function:
	//  void consumePurchaseSucceededEvent(GooglePurchase purchase)
	// Summary:
	//  consumePurchase
	// Returns:
	//  void
	// Args:
	//  purchases				[IN ]
	//----------------------------------------------------------
	protected override void consumePurchaseSucceededEvent( GooglePurchase purchase ) {
		base.consumePurchaseSucceededEvent( purchase );
		
		m_State[(int)eState.CONSUME_PURCHASE_SUCCEEDED] = true;
	}
	
	//----------------------------------------------------------
	// Function:
	//  void consumePurchaseFailedEvent(string error)
	// Summary:
	//  consumePurchase Faile
	// Returns:
	//  void
	// Args:
	//  error					[IN ]
	//----------------------------------------------------------
	protected override void consumePurchaseFailedEvent( string error ) {
		base.consumePurchaseFailedEvent( error );
		
		m_State[(int)eState.CONSUME_PURCHASE_FAILED] = true;
	}
	#endregion
}
