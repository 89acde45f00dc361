/*
 * Drives Facebook requests through a per-frame state machine on top of the FacebookPost singleton.
 * Each Request method records the request kind, sets the sequence to WAIT and starts the matching
 * FacebookPost coroutine or a local one. While WAIT, Update polls FacebookPost.GetResultWait.
 * REFLECTION then copies a successful result into FacebookDataMan, FacebookSaveData or the
 * request-data list. RESULT fires the success or fail callback once and returns to STANDBY. Only
 * one request is tracked at a time, so starting another overwrites the one in flight.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FacebookPostMan : MonoSingleton<FacebookPostMan> {
	/// <summary>
	/// Called from Update in the RESULT step. Init clears them; otherwise they persist across
	/// requests until replaced.
	/// </summary>
	public System.Action FuncSuccess{set{ m_FuncSuccess = value; } }
	public System.Action FuncFail{set{ m_FuncFail = value; } }

	/// <summary>
	/// STANDBY idles, WAIT polls, REFLECTION applies results for one frame, and RESULT fires
	/// callbacks for one frame.
	/// </summary>
	private eSequence m_Sequence;
	private eRequest m_Request;
	private bool m_Result;
	/// <summary>
	/// Kept so the DELETE_DATA reflection can save exactly the requests that were deleted.
	/// </summary>
	private FacebookRequestData[] m_RequestData;
	private System.Action m_FuncSuccess;
	private System.Action m_FuncFail;

	private enum eRequest{
		INIT = 0,
		LOGIN,
		LOGOUT,
		RE_AUTHORIZATION,
		POST_MESSAGE,
		POST_DIALOG,
		GET_FRIENDS,
		GET_INVITE_FRIENDS,
		GET_PROFILE_IMAGE,
		GET_MY_DATA,
		GET_PERMISSION_ON_SERVER,
		SEND_DATA,
		GET_DATA,
		DELETE_DATA,
		CHECK_REQUEST,
	};
	private enum eSequence{
		STANDBY = 0,
		WAIT,
		REFLECTION,
		RESULT,
	};
	
	// Use this for initialization
	public override void Init () {
		m_Sequence = eSequence.STANDBY;
		m_FuncSuccess = null;
		m_FuncFail = null;
	}

	public bool IsInit(){
		return MonoSingleton<FacebookPost>.instance.IsInited();
	}
	public bool IsSessionValid(){
		if( IsInit() == false ){
			return false;
		}
		return MonoSingleton<FacebookPost>.instance.isSessionValid();
	}

	public void RequestInitFacebook(){
		// Already initialised means nothing is started and no callback fires.
		if( IsInit() ){
			return;
		}
		// Update only runs while the component is enabled, so every request re-enables it.
		this.enabled = true;
		m_Request = eRequest.INIT;
		m_Sequence = eSequence.WAIT;
		// Called directly rather than as a coroutine; Update still learns the outcome by polling
		// GetResultWait.
		MonoSingleton<FacebookPost>.instance.Init();
	}
	public void RequestLogin(){
		this.enabled = true;
		m_Request = eRequest.LOGIN;
		m_Sequence = eSequence.WAIT;
		StartCoroutine( MonoSingleton<FacebookPost>.instance.Login() );
	}
	public void RequestLoginWithReadPermission( string[] permission ){
		this.enabled = true;
		m_Request = eRequest.LOGIN;
		m_Sequence = eSequence.WAIT;
		StartCoroutine( MonoSingleton<FacebookPost>.instance.LoginWithReadPermissions( permission ) );
	}
	public void RequestReAuthorization( string[] permission, Prime31.FacebookSessionDefaultAudience audience ){
		this.enabled = true;
		m_Request = eRequest.RE_AUTHORIZATION;
		m_Sequence = eSequence.WAIT;
		StartCoroutine( MonoSingleton<FacebookPost>.instance.ReAuthorizeWithPublishPermissions( permission, audience ) );
	}
	public void RequestGetFriends(){
		this.enabled = true;
		m_Request = eRequest.GET_FRIENDS;
		m_Sequence = eSequence.WAIT;
		StartCoroutine( MonoSingleton<FacebookPost>.instance.GetFriends() );
	}
	public void RequestGetInviteFriends(){
		this.enabled = true;
		m_Request = eRequest.GET_INVITE_FRIENDS;
		m_Sequence = eSequence.WAIT;
		StartCoroutine( MonoSingleton<FacebookPost>.instance.GetInviteFriends() );
	}
	public void RequestGetProfileImage( string fb_id, FacebookUserData user_data, bool invite = false ){
		this.enabled = true;
		m_Request = eRequest.GET_PROFILE_IMAGE;
		// A null target skips the download and goes straight to RESULT, so the fail callback fires
		// next frame.
		if( user_data == null ){
			m_Result = false;
			m_Sequence = eSequence.RESULT;
			return;
		}
		m_Sequence = eSequence.WAIT;
		StartCoroutine( GetProfileImage( fb_id, user_data, invite ) );
	}
	public void RequestGetProfileImage( string[] fb_id, FacebookUserData user_data, bool invite = false ){
		this.enabled = true;
		m_Request = eRequest.GET_PROFILE_IMAGE;
		for( int i = 0; i < fb_id.Length; i++ ){
		}
		m_Sequence = eSequence.WAIT;
		StartCoroutine( GetProfileImage( fb_id, user_data, invite ) );
	}
	public void RequestMyData(){
		this.enabled = true;
		m_Request = eRequest.GET_MY_DATA;
		m_Sequence = eSequence.WAIT;
		StartCoroutine( MonoSingleton<FacebookPost>.instance.GetMyData() );
	}
	public void RequestGetPermission(){
		this.enabled = true;
		m_Request = eRequest.GET_PERMISSION_ON_SERVER;
		m_Sequence = eSequence.WAIT;
		StartCoroutine( MonoSingleton<FacebookPost>.instance.GetSessionPermissionsOnServer() );
	}

	public void RequestLogout(){
		this.enabled = true;
		m_Request = eRequest.LOGOUT;
		m_Sequence = eSequence.WAIT;
		StartCoroutine( MonoSingleton<FacebookPost>.instance.logout() );
	}
	public void RequestPostMessage( string message ){
		this.enabled = true;
		m_Request = eRequest.POST_MESSAGE;
		m_Sequence = eSequence.WAIT;
		StartCoroutine( MonoSingleton<FacebookPost>.instance.postMessage(message) );
	}
	public void RequestPostDialog( string message ){
		this.enabled = true;
		m_Request = eRequest.POST_DIALOG;
		m_Sequence = eSequence.WAIT;
		Debug.Log("RequestPostDialog " + message );
		StartCoroutine( MonoSingleton<FacebookPost>.instance.postDialog( message ) );
	}
	public void RequestSendData( Dictionary<string, string> parameters ){
		this.enabled = true;
		m_Request = eRequest.SEND_DATA;
		m_Sequence = eSequence.WAIT;
		StartCoroutine( MonoSingleton<FacebookPost>.instance.SendData( parameters ) );
	}
	public void RequestSendData( string json ){
		this.enabled = true;
		m_Request = eRequest.SEND_DATA;
		m_Sequence = eSequence.WAIT;
		StartCoroutine( MonoSingleton<FacebookPost>.instance.SendData( json ) );
	}
	public void RequestGetData(){
		this.enabled = true;
		m_Request = eRequest.GET_DATA;
		m_Sequence = eSequence.WAIT;
		StartCoroutine( MonoSingleton<FacebookPost>.instance.GetData() );
	}

	public void RequestCheckData(){
		this.enabled = true;
		m_Request = eRequest.CHECK_REQUEST;
		m_Sequence = eSequence.WAIT;
		// Makes the same FacebookPost.GetData call as RequestGetData. The two differ only in
		// REFLECTION: CHECK_REQUEST stores the decoded list for lookup, while GET_DATA deletes the
		// decoded requests.
		StartCoroutine( MonoSingleton<FacebookPost>.instance.GetData() );
	}

	/// <summary>
	/// Reached from the GET_DATA reflection and from RequestData_Delete. The local DeleteData
	/// coroutine sets REFLECTION itself.
	/// </summary>
	private void RequestDeleteData( FacebookRequestData[] request_data ){
		this.enabled = true;
		m_RequestData = request_data;
		m_Request = eRequest.DELETE_DATA;
		m_Sequence = eSequence.WAIT;
		StartCoroutine( DeleteData( request_data ) );
	}
	/// <summary>
	/// Returns null rather than an empty array when the session has no permissions, and casts each
	/// element to string.
	/// </summary>
	public string[] GetSessionPermissions(){
		List<System.Object> permissions = MonoSingleton<FacebookPost>.instance.getSessionPermissions();
		string[] list = null;
		if( permissions.Count > 0 ){
			list = new string[permissions.Count];
		}
		for( int i = 0; i < permissions.Count; i++ ){
			list[i] = (string)permissions[i];
		}
		return list;
	}
	/// <summary>
	/// A null permission list counts as not granted; names must match exactly.
	/// </summary>
	public bool IsPermission( string permission ){
		string[] permissions = GetSessionPermissions();
		if( permissions == null ){
			return false;
		}
		for( int i = 0; i < permissions.Length; i++ ){
			if( permissions[i] == permission ){
				return true;
			}
		}
		return false;
	}

	// Update is called once per frame
	void Update () {
		switch( m_Sequence ){
		case eSequence.STANDBY:
			break;
		case eSequence.WAIT:
			// These two requests run local coroutines that own m_Result and move to REFLECTION
			// themselves; polling here would overwrite their result.
			if( m_Request != eRequest.GET_PROFILE_IMAGE &&
				m_Request != eRequest.DELETE_DATA ){
				// GetResultWait writes m_Result only once the call has finished, so it is reset
				// before each poll.
				m_Result = false;
				if( MonoSingleton<FacebookPost>.instance.GetResultWait( ref m_Result ) == true ){
					m_Sequence = eSequence.REFLECTION;
				}
			}
			break;
		case eSequence.REFLECTION:
			// RESULT is set before the switch so that a case which starts a new request can
			// replace it. GET_DATA does this: RequestDeleteData sets WAIT and DELETE_DATA, and the
			// callbacks fire only after the deletions finish.
			m_Sequence = eSequence.RESULT;
			if( m_Result == true ){
				switch( m_Request ){
				case eRequest.INIT:
					break;
				case eRequest.LOGIN:
					break;
				case eRequest.LOGOUT:
					break;
				case eRequest.RE_AUTHORIZATION:
					break;
				case eRequest.POST_MESSAGE:
					break;
				case eRequest.POST_DIALOG:
					break;
				case eRequest.GET_MY_DATA:
					{
						// The user's own id and name also go into the friend data, so the user
						// appears among friends.
						Prime31.FacebookMeResult user_data = (Prime31.FacebookMeResult)MonoSingleton<FacebookPost>.instance.GetGraphResult();
						FacebookDataMan.MyData.SetUserData( user_data.id, user_data.name, (Texture)null);
						FacebookDataMan.FriendData.SetUserData( user_data.id, user_data.name, (Texture)null);
					}
					break;
				case eRequest.GET_FRIENDS:
					{
						Prime31.FacebookFriendsResult user_data = (Prime31.FacebookFriendsResult)MonoSingleton<FacebookPost>.instance.GetGraphResult();
						List<Prime31.FacebookFriend> friends = user_data.data;
						foreach( Prime31.FacebookFriend data in friends ){
							FacebookDataMan.FriendData.SetUserData( data.id, data.name, (Texture)null);
						}
					}
					break;
				case eRequest.GET_INVITE_FRIENDS:
					{
						System.Object data = MonoSingleton<FacebookPost>.instance.GetGraphResult();
					}
					break;
				case eRequest.GET_PROFILE_IMAGE:
					break;
				case eRequest.GET_PERMISSION_ON_SERVER:
					break;
				case eRequest.SEND_DATA:
					break;
				case eRequest.CHECK_REQUEST:
					{
						// The old list is cleared first. A null or empty decode leaves the count
						// at 0.
						System.String json_data = MonoSingleton<FacebookPost>.instance.GetGraphResult().ToString();
						RequestData_Init();
						request_data_list = FacebookJsonCodec.DecodeJson( json_data );
						if( request_data_list == null || request_data_list.Length == 0 ){
						}else{
							request_data_num = request_data_list.Length;
						}
					}
					break;
				case eRequest.GET_DATA:
					{
						System.String json_data = MonoSingleton<FacebookPost>.instance.GetGraphResult().ToString();
						FacebookRequestData[] request_data = FacebookJsonCodec.DecodeJson( json_data );
						// With nothing to delete the sequence stays at RESULT, and the success
						// callback fires for the get alone.
						if( request_data == null || request_data.Length == 0 ){
						}else{
							RequestDeleteData( request_data );
						}
					}
					break;
				case eRequest.DELETE_DATA:
					// Saves the array the deletion was started with, stored in m_RequestData.
					FacebookSaveData.SetRequestData( m_RequestData );
					break;
				}
			}
			break;
		case eSequence.RESULT:
			// STANDBY is set before the callbacks, so a request started inside a callback keeps
			// its WAIT state.
			m_Sequence = eSequence.STANDBY;
			if( m_Result == true ){
				if( m_FuncSuccess != null ){
					m_FuncSuccess();
				}
			}else{
				if( m_FuncFail != null ){
					m_FuncFail();
				}
			}
			m_Result = false;
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// A cached texture counts as success without a download. Otherwise the image is fetched from
	/// the stored invite URL or from the Graph picture path, both with the normal-size suffix. A
	/// failed download stores a null texture, and m_Result is set true only on success. The
	/// coroutine moves the state machine to REFLECTION itself.
	/// </summary>
	IEnumerator GetProfileImage( string user_id, FacebookUserData fb_data, bool invite = false ){
		Texture tex = fb_data.GetUserProfileImage( user_id );
		if( tex == null ){
			string PROFILE_PICTURE_URL;
			if( invite == true ){
				PROFILE_PICTURE_URL = fb_data.GetUserProfileImageUrl( user_id ) + PROFILE_PICTURE_TYPE_NORMAL;
			}else{
				PROFILE_PICTURE_URL = "http://graph.facebook.com/v2.0/" + user_id + "/picture" + PROFILE_PICTURE_TYPE_NORMAL;
			}
			WWW www = new WWW( PROFILE_PICTURE_URL );
			yield return www;
			if( www.error != null ){
				fb_data.SetUserData( user_id, null, (Texture)null);
			}else{
				fb_data.SetUserData( user_id, null, www.texture );
				m_Result = true;
			}
		}else{
			m_Result = true;
		}
		m_Sequence = eSequence.REFLECTION;
		yield return 0;
	}

		/// <summary>
		/// Size query suffixes for picture URLs. The single-ID download appends the normal one and
		/// the array download the small one.
		/// </summary>
		string PROFILE_PICTURE_TYPE = "?height=32&width=32";
		string PROFILE_PICTURE_TYPE_NORMAL = "?type=normal";
		string PROFILE_PICTURE_TYPE_SMALL = "?height=64&width=64";
		IEnumerator GetProfileImage( string[] user_id, FacebookUserData fb_data, bool invite = false ){
		// Set true before the loop, so the array request reports success even when single
		// downloads fail; failed IDs are stored with a null texture. Downloads run one after
		// another, and invite URLs are used without a suffix.
		m_Result = true;
		for( int i = 0; i < user_id.Length; i++ ){
			Texture tex = fb_data.GetUserProfileImage( user_id[i] );
			if( tex == null ){
				string PROFILE_PICTURE_URL;
				if( invite == true ){
					PROFILE_PICTURE_URL = fb_data.GetUserProfileImageUrl( user_id[i] );
				}else{
					PROFILE_PICTURE_URL = "http://graph.facebook.com/v2.0/" + user_id[i] + "/picture" +PROFILE_PICTURE_TYPE_SMALL;
				}
				WWW www = new WWW( PROFILE_PICTURE_URL );
				yield return www;
				if( www.error != null ){
					fb_data.SetUserData( user_id[i], null, (Texture)null);
				}else{
					fb_data.SetUserData( user_id[i], null, www.texture );
				}
			}
		}
		m_Sequence = eSequence.REFLECTION;
		Debug.Log( "GetProfileImage: End " + m_Sequence );
		yield return 0;
	}
	/// <summary>
	/// Deletes requests one at a time and stops at the first reported failure. With an empty array
	/// the loop never runs, m_Result stays false and the fail callback fires.
	/// </summary>
	IEnumerator DeleteData( FacebookRequestData[] request_data ){
		int request_count = request_data.Length;
		m_Result = false;
		for( int i = 0; i < request_count; i++ ){
			string request_id = request_data[i].RequestId;
			yield return StartCoroutine( MonoSingleton<FacebookPost>.instance.DeleteData( request_id ) );
			// If FacebookPost still reports waiting, m_Result keeps its previous value and the
			// loop moves on to the next request.
			if( MonoSingleton<FacebookPost>.instance.GetResultWait( ref m_Result ) == true ){
				if( m_Result == false ){
					break;
				}
			}
		}
		m_Sequence = eSequence.REFLECTION;
		yield return 0;
	}

	void OnApplicationQuit() {
		if( MonoSingleton<FacebookPost>.instance != null ){
			MonoSingleton<FacebookPost>.instance.Finish();
		}
	}

	void RequestData_Init(){
		request_data_list = null;
		request_data_num = 0;
	}
	
	public void RequestData_Delete( FacebookRequestData req_data ){
		FacebookRequestData[] request_data = new FacebookRequestData[1];
		request_data[0] = req_data;
		RequestDeleteData( request_data );
	}
	public int RequestData_GetNum(){
		return request_data_num;
	}
	/// <summary>
	/// Searches only the first request_data_num entries by sender id. It returns null when nothing
	/// matches or when no CHECK_REQUEST has succeeded yet.
	/// </summary>
	public FacebookRequestData RequestData_GetData( string user_id ){
		for( int i = 0; i < request_data_num; i++ ){
			if( request_data_list[i].FromUserId == user_id ){
				return request_data_list[i];
			}
		}
		return null;
	}
	/// <summary>
	/// The index is not range-checked.
	/// </summary>
	public FacebookRequestData RequestData_GetData( int index ){
		return request_data_list[index];
	}

	/// <summary>
	/// Filled only by a successful CHECK_REQUEST reflection. request_data_num equals its length, or
	/// is 0 when the list is null or empty.
	/// </summary>
	FacebookRequestData[] request_data_list = null;
	int request_data_num = 0;
}
