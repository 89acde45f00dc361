/*
 * Keeps one boolean per Twitter plugin event, so polling code can check frame by frame what has
 * happened since the last StateClear. Awake subscribes handlers to TwitterAndroidManager's static
 * events. Each handler only sets its flag and ignores its payload. Flags are never reset by the
 * handlers; StateClear resets them all, and TwitterPosting calls it at the start of each run.
 */
using UnityEngine;

//--------------------------------------------
//	TwitterAndroidEventListenerクラス
//--------------------------------------------
public class TwitterAndroidEventListener : MonoBehaviour
{
	//*********************
	//	定数定義
	//*********************
	private enum eState
	{
		LOGIN_DID_SUCCEED,
		LOGIN_DID_FAIL,
		REQUEST_SUCCEEDED,
		REQUEST_FAILED,
		TWITTER_INITIALIZED,
		MAX
	}
	
	//*********************
	//	メンバ変数
	//*********************
	private	bool[]			m_State;		// 各ステート

	//--------------------------------------------
	//	起動時
	//--------------------------------------------
	void Awake()
	{
		// Keeps the component's GameObject alive across scene loads, so the event subscriptions
		// and collected flags persist between scenes.
		DontDestroyOnLoad(this);
		
		// Twitterイベントリスナー登録
		TwitterAndroidManager.loginDidSucceedEvent	+= loginDidSucceedEvent;
		TwitterAndroidManager.loginDidFailEvent		+= loginDidFailEvent;
		TwitterAndroidManager.requestSucceededEvent	+= requestSucceededEvent;
		TwitterAndroidManager.requestFailedEvent	+= requestFailedEvent;
		TwitterAndroidManager.twitterInitializedEvent	+= twitterInitializedEvent;
		
		// 初期化
		m_State			= new bool[(int)eState.MAX];
		// MAX is the last enum member, so its integer value equals the number of flags and sizes
		// the array.
		for (int i = 0; i < (int)eState.MAX; i++)
		{
			m_State[i]	= false;
		}
	}
	
	
	//--------------------------------------------
	//	ハンドラ
	//--------------------------------------------
	void loginDidSucceedEvent( string username )
	{
		// The username is discarded; only the fact of success is recorded.
		m_State[(int)eState.LOGIN_DID_SUCCEED]	= true;
	}
	
	void loginDidFailEvent( string error )
	{
		m_State[(int)eState.LOGIN_DID_FAIL]		= true;
	}
	
	void requestSucceededEvent( object response )
	{
		m_State[(int)eState.REQUEST_SUCCEEDED]	= true;	
	}
	
	void requestFailedEvent( string error )
	{
		m_State[(int)eState.REQUEST_FAILED]		= true;
	}
	
	void twitterInitializedEvent()
	{
		m_State[(int)eState.TWITTER_INITIALIZED]	= true;
	}
	
	//--------------------------------------------
	//	ステート情報の初期化
	//--------------------------------------------
	public void StateClear()
	{
		for (int i = 0; i < (int)eState.MAX; i++)
		{
			m_State[i]	= false;
		}
	}

	//--------------------------------------------
	//	ステート取得
	//--------------------------------------------
	public	bool IsLoginDidSucceed()
	{
		return	m_State[(int)eState.LOGIN_DID_SUCCEED];
	}
	
	public	bool IsLoginDidFail()
	{
		return	m_State[(int)eState.LOGIN_DID_FAIL];
	}
	
	public	bool IsRequestSucceeded()
	{
		return	m_State[(int)eState.REQUEST_SUCCEEDED];
	}

	public	bool IsRequestFailed()
	{
		return	m_State[(int)eState.REQUEST_FAILED];
	}
	
	public	bool IsTwitterInitialized()
	{
		return	m_State[(int)eState.TWITTER_INITIALIZED];
	}
						
}
