/*
 * The low layer under FacebookPostMan, over the Facebook plug-in: each request coroutine starts one
 * plug-in call and waits for its answer; GetResultWait reports when the last request has finished
 * and whether it succeeded, and GetGraphResult gives what it returned.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FacebookPost : MonoBehaviour
{
	private const string FB_APP_ID = "YOUR_FACEBOOK_APP_ID";

	/// <summary>
	/// Set by Init and never cleared, so it tells whether the plug-in has been given the app id.
	/// </summary>
	private bool m_Inited;
	/// <summary>
	/// True from Begin until an event handler or GraphDone calls End; the Wait coroutine and
	/// GetResultWait both read it.
	/// </summary>
	private bool m_Wait;
	private bool m_Result;
	/// <summary>
	/// Filled only by GraphDone, so it stays null after login, logout, reauthorize and dialog
	/// requests.
	/// </summary>
	private object m_GraphResult;

	/// <summary>
	/// The plug-in events are static, and any of these handlers ends whatever request is pending,
	/// because End does not check which one it is, so requests must run one at a time.
	/// </summary>
	void Awake()
	{
		FacebookManager.loginSucceededEvent += loginSucceededEvent;
		FacebookManager.loginFailedEvent += loginFailedEvent;
		FacebookManager.loggedOutEvent += loggedOutEvent;
		FacebookManager.facebookReauthorizationWithPublishPermissionsSucceededEvent += reauthorizationSucceededEvent;
		FacebookManager.facebookReauthorizationWithPublishPermissionsFailedEvent += reauthorizationFailedEvent;
		FacebookManager.dialogCompletedWithUrlEvent += dialogCompletedWithUrlEvent;
		FacebookManager.dialogFailedEvent += dialogFailedEvent;
	}

	/// <summary>
	/// Without this the static events keep calling this object's handlers after it is gone.
	/// </summary>
	public void Finish()
	{
		FacebookManager.loginSucceededEvent -= loginSucceededEvent;
		FacebookManager.loginFailedEvent -= loginFailedEvent;
		FacebookManager.loggedOutEvent -= loggedOutEvent;
		FacebookManager.facebookReauthorizationWithPublishPermissionsSucceededEvent -= reauthorizationSucceededEvent;
		FacebookManager.facebookReauthorizationWithPublishPermissionsFailedEvent -= reauthorizationFailedEvent;
		FacebookManager.dialogCompletedWithUrlEvent -= dialogCompletedWithUrlEvent;
		FacebookManager.dialogFailedEvent -= dialogFailedEvent;
	}

	public bool IsInited()
	{
		return m_Inited;
	}

	public bool isSessionValid()
	{
		return FacebookAndroid.isSessionValid();
	}

	/// <summary>
	/// Clears the wait and reports success, so GetResultWait returns true with a true result right
	/// after Init.
	/// </summary>
	public void Init()
	{
		FacebookAndroid.init( FB_APP_ID );
		m_Inited = true;
		m_Result = true;
		m_Wait = false;
	}

	/// <summary>
	/// Returns false while a request is pending; otherwise it writes the last outcome into result
	/// and returns true. Before any request, that outcome is false.
	/// </summary>
	public bool GetResultWait( ref bool result )
	{
		if( m_Wait )
		{
			return false;
		}
		result = m_Result;
		return true;
	}

	public object GetGraphResult()
	{
		return m_GraphResult;
	}

	public List<object> getSessionPermissions()
	{
		return FacebookAndroid.getSessionPermissions();
	}

	// 結果待ち
	private IEnumerator Wait()
	{
		// Checks once a frame, with no time limit, so a request whose event never arrives keeps
		// its coroutine waiting.
		while( m_Wait )
		{
			yield return null;
		}
	}

	/// <summary>
	/// Clears the outcome and the graph result first, so nothing from the previous request can be
	/// read as this one's answer.
	/// </summary>
	private void Begin()
	{
		m_Wait = true;
		m_Result = false;
		m_GraphResult = null;
	}

	private void End( bool result )
	{
		m_Result = result;
		m_Wait = false;
	}

	private void GraphDone( string error, object result )
	{
		// The result is kept even when an error comes back; the request counts as a success only
		// when error is null.
		m_GraphResult = result;
		End( error == null );
	}

	/// <summary>
	/// This finishes through loginSucceededEvent or loginFailedEvent, not through GraphDone.
	/// </summary>
	public IEnumerator Login()
	{
		Begin();
		FacebookAndroid.login();
		yield return StartCoroutine( Wait() );
	}

	public IEnumerator LoginWithReadPermissions( string[] permission )
	{
		Begin();
		FacebookAndroid.loginWithReadPermissions( permission );
		yield return StartCoroutine( Wait() );
	}

	public IEnumerator ReAuthorizeWithPublishPermissions( string[] permission, Prime31.FacebookSessionDefaultAudience audience )
	{
		Begin();
		FacebookAndroid.reauthorizeWithPublishPermissions( permission, audience );
		yield return StartCoroutine( Wait() );
	}

	/// <summary>
	/// Ends through loggedOutEvent, which always reports success.
	/// </summary>
	public IEnumerator logout()
	{
		Begin();
		FacebookAndroid.logout();
		yield return StartCoroutine( Wait() );
	}

	public IEnumerator GetMyData()
	{
		Begin();
		Facebook.instance.getMe( ( error, me ) => GraphDone( error, me ) );
		yield return StartCoroutine( Wait() );
	}

	public IEnumerator GetFriends()
	{
		Begin();
		Facebook.instance.getFriends( ( error, friends ) => GraphDone( error, friends ) );
		yield return StartCoroutine( Wait() );
	}

	public IEnumerator GetInviteFriends()
	{
		Begin();
		Facebook.instance.graphRequest( "me/invitable_friends", "GET", new Dictionary<string, object>(), GraphDone );
		yield return StartCoroutine( Wait() );
	}

	public IEnumerator GetSessionPermissionsOnServer()
	{
		Begin();
		Facebook.instance.graphRequest( "me/permissions", "GET", new Dictionary<string, object>(), GraphDone );
		yield return StartCoroutine( Wait() );
	}

	public IEnumerator postMessage( string message )
	{
		Begin();
		Facebook.instance.postMessage( message, GraphDone );
		yield return StartCoroutine( Wait() );
	}

	/// <summary>
	/// Ends through dialogCompletedWithUrlEvent or dialogFailedEvent, so the result reflects the
	/// dialog and no graph result is kept.
	/// </summary>
	public IEnumerator postDialog( string message )
	{
		Begin();
		Dictionary<string, string> options = new Dictionary<string, string>();
		options["description"] = message;
		FacebookAndroid.showDialog( "feed", options );
		yield return StartCoroutine( Wait() );
	}

	/// <summary>
	/// The string values are copied into an object dictionary, which is the parameter type
	/// graphRequest takes.
	/// </summary>
	public IEnumerator SendData( Dictionary<string, string> parameters )
	{
		Begin();
		Dictionary<string, object> param = new Dictionary<string, object>();
		foreach( KeyValuePair<string, string> kv in parameters )
		{
			param[kv.Key] = kv.Value;
		}
		Facebook.instance.graphRequest( "me/apprequests", "POST", param, GraphDone );
		yield return StartCoroutine( Wait() );
	}

	/// <summary>
	/// Begin is not called here; the wrapped overload calls it, and this coroutine finishes when
	/// that one does.
	/// </summary>
	public IEnumerator SendData( string json )
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters["data"] = json;
		yield return StartCoroutine( SendData( parameters ) );
	}

	public IEnumerator GetData()
	{
		Begin();
		Facebook.instance.graphRequest( "me/apprequests", "GET", new Dictionary<string, object>(), GraphDone );
		yield return StartCoroutine( Wait() );
	}

	public IEnumerator DeleteData( string requestId )
	{
		Begin();
		// The request id itself is the graph path that is deleted.
		Facebook.instance.graphRequest( requestId, "DELETE", new Dictionary<string, object>(), GraphDone );
		yield return StartCoroutine( Wait() );
	}

	void loginSucceededEvent()
	{
		End( true );
	}

	void loginFailedEvent( string error )
	{
		End( false );
	}

	void loggedOutEvent()
	{
		End( true );
	}

	void reauthorizationSucceededEvent()
	{
		End( true );
	}

	void reauthorizationFailedEvent( string error )
	{
		End( false );
	}

	void dialogCompletedWithUrlEvent( string url )
	{
		End( true );
	}

	void dialogFailedEvent( string error )
	{
		End( false );
	}
}
