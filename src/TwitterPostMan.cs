/*
 * Twitter requests for Stg2TwitterMan over the Twitter plug-in: each Request waits for the plug-in's
 * answer (init, login or post event) and Update then calls FuncSuccess or FuncFail once. The first
 * read of instance makes the object and keeps it across scene loads.
 */
using UnityEngine;

public class TwitterPostMan : MonoBehaviour
{
	private static TwitterPostMan sInstance;

	/// <summary>
	/// The first read creates a new object; it does not look for one already placed in a scene.
	/// </summary>
	public static TwitterPostMan instance
	{
		get
		{
			if( sInstance == null )
			{
				GameObject obj = new GameObject( "TwitterPostMan" );
				DontDestroyOnLoad( obj );
				sInstance = obj.AddComponent<TwitterPostMan>();
			}
			return sInstance;
		}
	}

	private enum eRequest
	{
		NONE,
		INIT,
		LOGIN,
		POST,
	}

	public System.Action FuncSuccess { private get; set; }
	public System.Action FuncFail { private get; set; }

	/// <summary>
	/// The kind of request now pending; Finish ignores events that belong to any other kind.
	/// </summary>
	private eRequest m_Request = eRequest.NONE;
	private bool m_Inited;
	/// <summary>
	/// Set by Finish and read by Update, which fires the callback on the next frame.
	/// </summary>
	private bool m_Done;
	private bool m_Result;

	/// <summary>
	/// The plug-in events are static, so OnDestroy removes exactly these handlers again.
	/// </summary>
	void Awake()
	{
		TwitterAndroidManager.twitterInitializedEvent += twitterInitializedEvent;
		TwitterAndroidManager.loginDidSucceedEvent += loginDidSucceedEvent;
		TwitterAndroidManager.loginDidFailEvent += loginDidFailEvent;
		TwitterAndroidManager.requestSucceededEvent += requestSucceededEvent;
		TwitterAndroidManager.requestFailedEvent += requestFailedEvent;
	}

	void OnDestroy()
	{
		TwitterAndroidManager.twitterInitializedEvent -= twitterInitializedEvent;
		TwitterAndroidManager.loginDidSucceedEvent -= loginDidSucceedEvent;
		TwitterAndroidManager.loginDidFailEvent -= loginDidFailEvent;
		TwitterAndroidManager.requestSucceededEvent -= requestSucceededEvent;
		TwitterAndroidManager.requestFailedEvent -= requestFailedEvent;
	}

	public bool IsInit()
	{
		return m_Inited;
	}

	public bool IsLoggedIn()
	{
		return TwitterAndroid.isLoggedIn();
	}

	/// <summary>
	/// Only twitterInitializedEvent finishes an init, so an init that fails leaves the request
	/// pending.
	/// </summary>
	public void RequestInitTwitter( string consumerKey, string consumerSecret )
	{
		Begin( eRequest.INIT );
		TwitterAndroid.init( consumerKey, consumerSecret );
	}

	public void RequestLogin()
	{
		Begin( eRequest.LOGIN );
		TwitterAndroid.showLoginDialog();
	}

	public void RequestPostMessage( string message )
	{
		Begin( eRequest.POST );
		TwitterAndroid.postUpdate( message );
	}

	/// <summary>
	/// Replaces any pending request, whose later answer Finish then drops.
	/// </summary>
	private void Begin( eRequest request )
	{
		m_Request = request;
		m_Done = false;
		m_Result = false;
	}

	/// <summary>
	/// For example, a loginDidSucceedEvent that arrives while a POST is pending changes nothing.
	/// </summary>
	private void Finish( eRequest request, bool result )
	{
		if( m_Request != request )
		{
			return;
		}
		m_Done = true;
		m_Result = result;
	}

	void twitterInitializedEvent()
	{
		m_Inited = true;
		Finish( eRequest.INIT, true );
	}

	void loginDidSucceedEvent( string username )
	{
		Finish( eRequest.LOGIN, true );
	}

	void loginDidFailEvent( string error )
	{
		Finish( eRequest.LOGIN, false );
	}

	void requestSucceededEvent( object response )
	{
		Finish( eRequest.POST, true );
	}

	void requestFailedEvent( string error )
	{
		Finish( eRequest.POST, false );
	}

	void Update()
	{
		if( m_Request == eRequest.NONE || !m_Done )
		{
			return;
		}
		// The request is cleared before the callback runs, so the callback can start a new request
		// without it being wiped here.
		m_Request = eRequest.NONE;
		System.Action func = m_Result ? FuncSuccess : FuncFail;
		if( func != null )
		{
			func();
		}
	}
}
