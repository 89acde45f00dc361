/*
 * Records which Facebook callbacks have fired as latched flags. Start subscribes one handler to
 * each FacebookManager event and allocates one bool per eState; each handler sets its flag true
 * and ignores any payload. Flags stay set until StateClear, so callers poll an Is accessor and
 * clear afterwards. Six of the sixteen states have accessors.
 */
using UnityEngine;

public class FacebookEventListener : MonoBehaviour
{
    public enum eState
    {
        LOGIN = 0,				// ログイン成功
        LOGIN_FAILED,			// ログイン失敗
        LOGGED_OUT,
        ACCESS_TOKEN_EXTENDED,
        SESSION_INVALIDATE,		// セッションのタイムアウト
        DIALOG_COMPLETED,		// ダイアログ正常完了
        DIALOG_COMPLETED_WITH_URL,
        DIALOG_DID_NOT_COMPLETE,// ダイアログ未完了
        DIALOG_FAILED,			// ダイアログ失敗
        CUSTOM_REQUEST_RECEIVED,
        CUSTOM_REQUEST_FAILED,
        COMPOSER_COMPLETED,		// カメラ完了
        READ_PERMISSION_FAILED,
        READ_PERMISSION_SUCCEEDED,
        PUBLISH_PERMISSION_FAILED,// 認証失敗
        PUBLISH_PERMISSION_SUCCEEDED,// 認証成功
        MAX,
    };

    /// <summary>
    /// One flag per eState, indexed by its int value; MAX gives the length of 16.
    /// </summary>
    private bool[] m_State;

    /// <summary>
    /// 初期化
    /// </summary>
    private void Awake()
    {
        // Kept across scene loads, so a flag set in one scene is still readable in the next.
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// 開始処理
    /// </summary>
    void Start()
    {
        // 各種イベントに処理を登録
        FacebookManager.loginSucceededEvent += facebookLogin;
        FacebookManager.loginFailedEvent += facebookLoginFailed;
        FacebookManager.loggedOutEvent += facebookDidLogoutEvent;
        FacebookManager.accessTokenExtendedEvent += facebookDidExtendTokenEvent;
        FacebookManager.sessionInvalidatedEvent += facebookSessionInvalidatedEvent;

        FacebookManager.dialogCompletedEvent += facebokDialogCompleted;
        FacebookManager.dialogCompletedWithUrlEvent += facebookDialogCompletedWithUrl;
        FacebookManager.dialogDidNotCompleteEvent += facebookDialogDidntComplete;
        FacebookManager.dialogFailedEvent += facebookDialogFailed;

        FacebookManager.customRequestReceivedEvent += facebookReceivedCustomRequest;
        FacebookManager.customRequestFailedEvent += facebookCustomRequestFailed;

        FacebookManager.facebookComposerCompletedEvent += facebookComposerCompletedEvent;

        FacebookManager.facebookReauthorizationWithReadPermissionsFailedEvent
        += facebookReauthorizationWithReadPermissionsFailedEvent;

        FacebookManager.facebookReauthorizationWithReadPermissionsSucceededEvent
        += facebookReauthorizationWithReadPermissionsSucceededEvent;

        FacebookManager.facebookReauthorizationWithPublishPermissionsFailedEvent
        += facebookReauthorizationWithPublishPermissionsFailedEvent;

        FacebookManager.facebookReauthorizationWithPublishPermissionsSucceededEvent
        += facebookReauthorizationWithPublishPermissionsSucceededEvent;

        // Flags exist only after Start; calling StateClear or an Is accessor earlier throws
        // NullReferenceException.
        m_State = new bool[(int)(eState.MAX)];
        for( int i=0; i<(int)(eState.MAX); i++ )
        {
            m_State[i] = false;
        }
    }

    #region 各種イベントの処理

    void facebookLogin()
    {
        m_State[(int)(eState.LOGIN)] = true;
    }

    void facebookLoginFailed(string error)
    {
        m_State[(int)(eState.LOGIN_FAILED)] = true;
    }

    void facebookDidLogoutEvent()
    {
        m_State[(int)(eState.LOGGED_OUT)] = true;
    }

    /// <summary>
    /// Payloads such as the new expiry or error strings are dropped; only the fact that the event
    /// fired is kept.
    /// </summary>
    void facebookDidExtendTokenEvent(System.DateTime newExpiry)
    {
        m_State[(int)(eState.ACCESS_TOKEN_EXTENDED)] = true;
    }

    void facebookSessionInvalidatedEvent()
    {
        m_State[(int)(eState.SESSION_INVALIDATE)] = true;
    }

    void facebokDialogCompleted()
    {
        m_State[(int)(eState.DIALOG_COMPLETED)] = true;
    }

    void facebookDialogCompletedWithUrl(string url)
    {
        m_State[(int)(eState.DIALOG_COMPLETED_WITH_URL)] = true;
    }

    void facebookDialogDidntComplete()
    {
        m_State[(int)(eState.DIALOG_DID_NOT_COMPLETE)] = true;
    }

    void facebookDialogFailed(string error)
    {
        m_State[(int)(eState.DIALOG_FAILED)] = true;
    }

    void facebookReceivedCustomRequest(object obj)
    {
        m_State[(int)(eState.CUSTOM_REQUEST_RECEIVED)] = true;
    }

    void facebookCustomRequestFailed(string error)
    {
        m_State[(int)(eState.CUSTOM_REQUEST_FAILED)] = true;
    }

    void facebookComposerCompletedEvent(bool didSucceed)
    {
        // Set whether or not the composer succeeded.
        m_State[(int)(eState.COMPOSER_COMPLETED)] = true;
    }

    void facebookReauthorizationWithReadPermissionsFailedEvent(string error)
    {
        m_State[(int)(eState.READ_PERMISSION_FAILED)] = true;
    }

    void facebookReauthorizationWithReadPermissionsSucceededEvent()
    {
        m_State[(int)(eState.READ_PERMISSION_SUCCEEDED)] = true;
    }

    void facebookReauthorizationWithPublishPermissionsFailedEvent(string error)
    {
        m_State[(int)(eState.PUBLISH_PERMISSION_FAILED)] = true;
    }

    void facebookReauthorizationWithPublishPermissionsSucceededEvent()
    {
        m_State[(int)(eState.PUBLISH_PERMISSION_SUCCEEDED)] = true;
    }
    #endregion
    // ----------------------------------------------
    // ステート管理
    public void StateClear()
    {
        // Handlers never reset flags, so a caller waiting for a fresh event must clear first; this
        // resets all sixteen together.
        for( int i=0; i<(int)(eState.MAX); i++ )
        {
            m_State[i] = false;
        }
    }
    public bool IsLogin()
    {
        return m_State[(int)(eState.LOGIN)];
    }
    public bool IsLoginFailed()
    {
        return m_State[(int)(eState.LOGIN_FAILED)];
    }
    public bool IsSessionInvalidate()
    {
        return m_State[(int)(eState.SESSION_INVALIDATE)];
    }
    /// <summary>
    /// Reports only the plain completion; a completion with a URL sets a separate flag that this
    /// does not read.
    /// </summary>
    public bool IsDialog()
    {
        return m_State[(int)(eState.DIALOG_COMPLETED)];
    }
    public bool IsPublishPermissionFailed()
    {
        return m_State[(int)(eState.PUBLISH_PERMISSION_FAILED)];
    }
    public bool IsPublishPermission()
    {
        return m_State[(int)(eState.PUBLISH_PERMISSION_SUCCEEDED)];
    }
}
