/*
 * Runs Facebook operations as a state machine that advances one step per frame. Each public
 * Request method stores its parameters and calls RequestReady, which fills a queue of steps
 * (m_SnsSeqStream) and pops the first one into m_sns_sequence. Update then runs
 * SNS_FaceBook_Sequence every frame. Each step starts an asynchronous call on the shared
 * FacebookPostMan, parks in WAIT, and installs FuncSuccess/FuncFail callbacks. Those callbacks
 * either pop the next queued step or jump to FAIL. An empty queue yields SUCCESS, and SUCCESS or
 * FAIL then leads through END back to idle, so callers poll IsWait until it turns false and then
 * read IsResult.
 */
using UnityEngine;
using Network;
using Prime31;
using System.Collections.Generic;

public class Stg2FacebookMan : MonoSingleton<Stg2FacebookMan>
{
    /// <summary>
    /// Step identifiers, stored as ints in m_sns_sequence and m_SnsSeqStream. STAND_BY (0) is the
    /// idle state and has no case in SNS_FaceBook_Sequence, so nothing runs while it is set. WAIT
    /// is the parked state held while an asynchronous call is pending.
    /// </summary>
    enum eFacebookSequence
    {
        STAND_BY    = 0,
        INIT        ,
        LOGIN       ,
        LOGOUT      ,
        RE_AUTHORIZATION,
        POST        ,   //!< テキストポスト
        POST_DIALOG ,   //!< テキストポスト
        GET_FRIENDS ,
        GET_INVITE_FRIENDS,
        GET_PROFILE_IMAGE,
        GET_INVITE_PROFILE_IMAGE,
        GET_MY_DATA,

        GET_PERMISSION,
        SEND_REQUEST_DATA,  //!< リクエストデータ送信
        GET_REQUEST_DATA,   //!< リクエストデータ取得
        CHECK_REQUEST_DATA, //!< リクエストデータチェック
        SUCCESS     ,
        FAIL        ,
        END         ,
        WAIT        ,
    }

    public enum eItem
    {
        LIFE_1,         //!< ライフ
    }

    /// <summary>
    /// Current step as an int cast of eFacebookSequence. It is written both by the per-frame switch
    /// and by the callbacks installed on FacebookPostMan.
    /// </summary>
    int m_sns_sequence = 0;
    int m_sns_timeout = 0;
    /// <summary>
    /// The request kind last passed to RequestReady. RE_AUTHORIZATION reads it to pick a
    /// permission, and SUCCESS/FAIL read it to run per-request handling.
    /// </summary>
    int m_sns_select = 0;
    int m_ItemId = 0;
    /// <summary>
    /// Set to true by RequestReady and cleared only in END, so it stays true through SUCCESS or
    /// FAIL until END runs one frame later.
    /// </summary>
    bool m_IsWait = false;
    /// <summary>
    /// Only meaningful once IsWait() is false. It is reset to false at the start of each request
    /// and set to true only in SUCCESS.
    /// </summary>
    bool m_IsResult = false;
    bool m_IsGetProfileImage = false;
    /// <summary>
    /// Target user ids, read by the profile-image steps. The item and invite requests also
    /// overwrite this field.
    /// </summary>
    string[] m_UserIds = null;
    /// <summary>
    /// Text consumed by the POST or POST_DIALOG step, which runs frames later after INIT and LOGIN.
    /// </summary>
    string m_PostMessage = null;
    /// <summary>
    /// Prepared request parameters for SEND_REQUEST_DATA. When this is non-null it takes precedence
    /// over m_SendJson.
    /// </summary>
    Dictionary<string, string> m_SendData = null;
    string m_SendJson = null;
    FacebookUserData m_UserData = null;
    /// <summary>
    /// Set to true after a successful GET_INVITE_FRIENDS run and never reset in this class.
    /// </summary>
    bool m_IsGetTodayInviteIds = false;

    /// <summary>
    /// FIFO queue of steps still to run for the current request. GetNextSeq consumes it from the
    /// front.
    /// </summary>
    List<int> m_SnsSeqStream = new List<int>();

    public bool IsLogin()
    {
        // Queries the session directly and does not depend on whether a sequence has run or
        // finished.
        return MonoSingleton<FacebookPostMan>.instance.IsSessionValid();
    }

    public bool IsWait()
    {
        return m_IsWait;
    }

    public bool IsResult()
    {
        return m_IsResult;
    }

    //! ログイン
    public void RequestLogin()
    {
        // Queues INIT then LOGIN. LOGIN asks for the user_friends read permission unless a session
        // is already valid.
        RequestReady( eFacebookSequence.LOGIN );
    }

    //! ログアウト
    public void RequestLogOut()
    {
        // Queues only LOGOUT, with no INIT step, so it assumes initialisation happened earlier.
        RequestReady( eFacebookSequence.LOGOUT );
    }

    //! テキスト投稿
    public void RequestPostMessage( string message )
    {
        // Stored here so the POST step can read it once the queued INIT and LOGIN steps have
        // succeeded.
        m_PostMessage = message;

        RequestReady( eFacebookSequence.POST );
    }

    //! ダイアログ
    public void RequestPostDialog( string message )
    {
        // Same queue as RequestPostMessage, except that the last step opens the post dialog
        // instead of posting directly.
        m_PostMessage = message;

        RequestReady( eFacebookSequence.POST_DIALOG );
    }

    //! 友だち一覧の取得
    public void RequestFriendsList()
    {
        // If no own-user data is loaded yet, RequestReady puts GET_MY_DATA before GET_FRIENDS. No
        // INIT or LOGIN is queued, so a valid session is required.
        RequestReady( eFacebookSequence.GET_FRIENDS );
    }

	/// <summary>
	/// Keeps the ids and the destination object until the GET_PROFILE_IMAGE step hands them to
	/// FacebookPostMan with false as the third argument.
	/// </summary>
	public void RequestProfileImage( string[] user_id, FacebookUserData to_user_data )
    {
        m_UserIds   = user_id;
        m_UserData  = to_user_data;

        RequestReady( eFacebookSequence.GET_PROFILE_IMAGE );
    }
	/// <summary>
	/// Identical to RequestProfileImage, except that the queued step passes true as the third
	/// argument to RequestGetProfileImage.
	/// </summary>
	public void RequestInviteProfileImage( string[] user_id, FacebookUserData to_user_data )
    {
        m_UserIds   = user_id;
        m_UserData  = to_user_data;

        RequestReady( eFacebookSequence.GET_INVITE_PROFILE_IMAGE );
    }

	public void RequestMyData()
    {
        // Queues GET_MY_DATA on its own. RequestReady also adds this step automatically before a
        // friends fetch when no own data is held.
        RequestReady( eFacebookSequence.GET_MY_DATA );
    }

    public void RequestInviteFriendsList()
    {
        // RequestReady clears FacebookDataMan.InviteData before queuing the fetch, so earlier
        // invite results are discarded first.
        RequestReady( eFacebookSequence.GET_INVITE_FRIENDS );
    }

    //! 招待
    public void RequestInviteFriends( string[] fb_ids )
    {
        m_UserIds   = fb_ids;
        // The invite parameters are built immediately, and m_SendJson is nulled so that no JSON
        // left from earlier can be sent if m_SendData comes back null.
        m_SendData  = FacebookParamMan.GetInviteParam( fb_ids );
        m_SendJson  = null;

        RequestReady( eFacebookSequence.SEND_REQUEST_DATA );
    }

    //! ライフ要求
    public void RequestGetItem( string[] fb_ids, int item_id )
    {
        m_UserIds   = fb_ids;
        m_ItemId    = item_id;
        // The parameters are built at request time from the current player data. Later changes to
        // m_UserIds or m_ItemId therefore do not affect what is sent.
        m_SendData  = FacebookParamMan.GetGetItemParam( PlayerData.GetInstance().GetUser( 1 ), m_UserIds, m_ItemId );

        RequestReady( eFacebookSequence.SEND_REQUEST_DATA );
    }

    //! ライフ贈り
    public void RequestPostItem( string[] fb_ids, int item_id )
    {
        m_UserIds   = fb_ids;
        m_ItemId    = item_id;
        // Same flow as RequestGetItem, but the parameter builder is GetPostItemParam. Unlike
        // RequestInviteFriends, m_SendJson is left as it was.
        m_SendData  = FacebookParamMan.GetPostItemParam( PlayerData.GetInstance().GetUser( 1 ), m_UserIds, m_ItemId );

        RequestReady( eFacebookSequence.SEND_REQUEST_DATA );
    }

    //! リクエスト取得
    public void RequestGetRequestData()
    {
        // A single GET_REQUEST_DATA step. It needs an already valid session, or it fails at once.
        RequestReady( eFacebookSequence.GET_REQUEST_DATA );
    }

    //! リクエストチェック
    public void RequestCheckRequestData()
    {
        // A single CHECK_REQUEST_DATA step with the same session requirement as the other data
        // steps.
        RequestReady( eFacebookSequence.CHECK_REQUEST_DATA );
    }

    /// <summary>
    /// Unity calls this each frame while the component is enabled. RequestReady sets enabled to
    /// true so that queued steps actually run.
    /// </summary>
    void Update ()
    {
        SNS_FaceBook_Sequence();
    }

    /// <summary>
    /// Runs at most one step per call. A step either advances synchronously (for example, when
    /// already initialised) or sets WAIT and leaves progress to a callback.
    /// </summary>
    void SNS_FaceBook_Sequence()
    {
        switch ( (eFacebookSequence)m_sns_sequence )
        {
        case eFacebookSequence.INIT:
            {
                Debug.Log( "facebookSequence: init" );

                // When FacebookPostMan is already initialised, the step pops the next queued step
                // in the same frame and makes no call.
                if ( !MonoSingleton<FacebookPostMan>.instance.IsInit() )
                {
                    // WAIT is set before the request is issued, so the following frames do nothing
                    // until FuncSuccess or FuncFail changes the state.
                    m_sns_sequence = (int)eFacebookSequence.WAIT;

                    MonoSingleton<FacebookPostMan>.instance.RequestInitFacebook();

                    // The callbacks live on the shared FacebookPostMan instance, so each step
                    // replaces the handlers installed by the step before it.
                    MonoSingleton<FacebookPostMan>.instance.FuncSuccess = ()=>
                    {
                        Debug.Log( "facebookSequence: 初期化に成功" );
                        m_sns_sequence = GetNextSeq();
                    };

                    MonoSingleton<FacebookPostMan>.instance.FuncFail = ()=>
                    {
                        Debug.Log( "facebookSequence: 初期化に失敗" );
                        m_sns_sequence = (int)eFacebookSequence.FAIL;
                    };
                }
                else
                {
                    Debug.Log( "facebookSequence: 初期化済みのため次のフェーズへ" );
                    m_sns_sequence = GetNextSeq();
                }

                break;
            }
        case eFacebookSequence.LOGIN:
            {
                Debug.Log( "facebookSequence: login" );
                // An already valid session skips the login call, and the sequence goes straight to
                // the next queued step.
                if ( !MonoSingleton<FacebookPostMan>.instance.IsSessionValid() )
                {
                    m_sns_sequence = (int)eFacebookSequence.WAIT;

                    MonoSingleton<FacebookPostMan>.instance.RequestLoginWithReadPermission( new string[] { "user_friends" } );

                    MonoSingleton<FacebookPostMan>.instance.FuncSuccess = ()=>
                    {
                        Debug.Log( "facebookSequence: ログイン成功" );
                        m_sns_sequence = GetNextSeq();
                    };

                    MonoSingleton<FacebookPostMan>.instance.FuncFail = ()=>
                    {
                        Debug.Log( "facebookSequence: ログイン失敗" );
                        m_sns_sequence = (int)eFacebookSequence.FAIL;
                    };
                }
                else
                {
                    m_sns_sequence = GetNextSeq();
                }

                break;
            }
        // Requires a session. Without one it goes to FAIL, and with one it waits for the
        // permission query callback.
        case eFacebookSequence.GET_PERMISSION:
            {
                if ( MonoSingleton<FacebookPostMan>.instance.IsSessionValid() )
                {
                    m_sns_sequence = (int)eFacebookSequence.WAIT;

                    MonoSingleton<FacebookPostMan>.instance.RequestGetPermission();

                    MonoSingleton<FacebookPostMan>.instance.FuncSuccess = ()=>
                    {
                        m_sns_sequence = GetNextSeq();
                    };

                    MonoSingleton<FacebookPostMan>.instance.FuncFail = ()=>
                    {
                        m_sns_sequence = (int)eFacebookSequence.FAIL;
                    };
                }
                else
                {
                    m_sns_sequence = (int)eFacebookSequence.FAIL;
                }

                break;
            }
        // The required permission depends on m_sns_select. GET_FRIENDS and GET_PROFILE_IMAGE need
        // user_friends, while any other request kind has no requirement and simply advances.
        case eFacebookSequence.RE_AUTHORIZATION:
            {
                Debug.Log( "facebookSequence: re_authorization" );
                if ( MonoSingleton<FacebookPostMan>.instance.IsSessionValid() )
                {
                    string permission = null;

                    switch ( (eFacebookSequence)m_sns_select )
                    {
                        case eFacebookSequence.GET_FRIENDS:
                            permission = "user_friends";
                            break;
                        case eFacebookSequence.GET_PROFILE_IMAGE:
                            permission = "user_friends";
                            break;
                    }

                    if ( permission != null )
                    {
                        // Re-authorization is requested only when the permission is not already
                        // granted. If it is granted, the step advances without a call.
                        if ( !MonoSingleton<FacebookPostMan>.instance.IsPermission( permission ) )
                        {

                            m_sns_sequence = (int)eFacebookSequence.WAIT;

                            // Asks for user_friends with audience Everyone. This literal matches
                            // the only value the switch above can assign.
                            MonoSingleton<FacebookPostMan>.instance.RequestReAuthorization( new string[] { "user_friends" }, FacebookSessionDefaultAudience.Everyone );

                            MonoSingleton<FacebookPostMan>.instance.FuncSuccess = ()=>
                            {
                                m_sns_sequence = GetNextSeq();
                            };

                            MonoSingleton<FacebookPostMan>.instance.FuncFail = ()=>
                            {
                                m_sns_sequence = (int)eFacebookSequence.FAIL;
                            };
                        }
                        else
                        {
                            m_sns_sequence = GetNextSeq();
                        }
                    }
                    else
                    {
                        m_sns_sequence = GetNextSeq();
                    }
                }
                break;
            }
        case eFacebookSequence.LOGOUT:
            {
                Debug.Log( "facebookSequence: logout" );
                // A session that is not valid counts as already logged out, so the step advances
                // instead of failing.
                if ( MonoSingleton<FacebookPostMan>.instance.IsSessionValid() )
                {
                    m_sns_sequence = (int)eFacebookSequence.WAIT;

                    MonoSingleton<FacebookPostMan>.instance.RequestLogout();

                    MonoSingleton<FacebookPostMan>.instance.FuncSuccess = ()=>
                    {
                        m_sns_sequence = GetNextSeq();
                    };

                    MonoSingleton<FacebookPostMan>.instance.FuncFail = ()=>
                    {
                        m_sns_sequence = (int)eFacebookSequence.FAIL;
                    };
                }
                else
                {
                    m_sns_sequence = GetNextSeq();
                }

                break;
            }
        case eFacebookSequence.POST:
            {
                Debug.Log( "facebookSequence: post" );
                // Unlike LOGIN and LOGOUT, the post steps treat a missing session as failure. For
                // RequestPostMessage the queue is INIT, LOGIN, POST, so reaching this step with no
                // session means the earlier login did not leave a valid one.
                if ( MonoSingleton<FacebookPostMan>.instance.IsSessionValid() )
                {
                    m_sns_sequence = (int)eFacebookSequence.WAIT;

                    MonoSingleton<FacebookPostMan>.instance.RequestPostMessage( m_PostMessage );

                    MonoSingleton<FacebookPostMan>.instance.FuncSuccess = ()=>
                    {
                        m_sns_sequence = GetNextSeq();
                    };

                    MonoSingleton<FacebookPostMan>.instance.FuncFail = ()=>
                    {
                        m_sns_sequence = (int)eFacebookSequence.FAIL;
                    };
                }
                else
                {
                    m_sns_sequence = (int)eFacebookSequence.FAIL;
                }

                break;
            }
        case eFacebookSequence.POST_DIALOG:
            {
                Debug.Log( "facebookSequence: post_dialog" );
                if ( MonoSingleton<FacebookPostMan>.instance.IsSessionValid() )
                {
                    m_sns_sequence = (int)eFacebookSequence.WAIT;

                    // The dialog result arrives later through FuncSuccess or FuncFail, installed
                    // just below.
                    MonoSingleton<FacebookPostMan>.instance.RequestPostDialog( m_PostMessage );
                    Debug.Log("Stg2FacebookMan RequestPostDialog after display");

                    MonoSingleton<FacebookPostMan>.instance.FuncSuccess = ()=>
                    {
                        Debug.Log("Stg2FacebookMan RequestPostDialog success");
                        m_sns_sequence = GetNextSeq();
                    };

                    MonoSingleton<FacebookPostMan>.instance.FuncFail = ()=>
                    {
                        Debug.Log("Stg2FacebookMan RequestPostDialog fail");
                        m_sns_sequence = (int)eFacebookSequence.FAIL;
                    };
                }
                else
                {
                    m_sns_sequence = (int)eFacebookSequence.FAIL;
                }

                break;
            }
        case eFacebookSequence.GET_FRIENDS:
            {
                Debug.Log( "facebookSequence: get_friends" );
                // With a session, this fetches friends and waits. Without one it fails, because no
                // LOGIN step is queued for this request.
                if ( MonoSingleton<FacebookPostMan>.instance.IsSessionValid() )
                {
                    m_sns_sequence = (int)eFacebookSequence.WAIT;

                    MonoSingleton<FacebookPostMan>.instance.RequestGetFriends();

                    MonoSingleton<FacebookPostMan>.instance.FuncSuccess = ()=>
                    {
                        m_sns_sequence = GetNextSeq();
                    };

                    MonoSingleton<FacebookPostMan>.instance.FuncFail = ()=>
                    {
                        m_sns_sequence = (int)eFacebookSequence.FAIL;
                    };
                }
                else
                {
                    m_sns_sequence = (int)eFacebookSequence.FAIL;
                }

                break;
            }
        case eFacebookSequence.GET_INVITE_FRIENDS:
            {
                Debug.Log( "facebookSequence: get_invite_friends" );
                if ( MonoSingleton<FacebookPostMan>.instance.IsSessionValid() )
                {
                    m_sns_sequence = (int)eFacebookSequence.WAIT;

                    MonoSingleton<FacebookPostMan>.instance.RequestGetInviteFriends();

                    MonoSingleton<FacebookPostMan>.instance.FuncSuccess = ()=>
                    {
                        m_sns_sequence = GetNextSeq();
                    };

                    MonoSingleton<FacebookPostMan>.instance.FuncFail = ()=>
                    {
                        m_sns_sequence = (int)eFacebookSequence.FAIL;
                    };
                }
                else
                {
                    m_sns_sequence = (int)eFacebookSequence.FAIL;
                }

                break;
            }
        case eFacebookSequence.GET_PROFILE_IMAGE:
            {
                Debug.Log( "facebookSequence: get_profile_image" );
                if ( MonoSingleton<FacebookPostMan>.instance.IsSessionValid() )
                {
                    m_sns_sequence = (int)eFacebookSequence.WAIT;
                    // The flag is reset as the image fetch starts.
                    m_IsGetProfileImage = false;

                    MonoSingleton<FacebookPostMan>.instance.RequestGetProfileImage( m_UserIds, m_UserData, false );

                    MonoSingleton<FacebookPostMan>.instance.FuncSuccess = ()=>
                    {
                        m_sns_sequence = GetNextSeq();
                    };

                    MonoSingleton<FacebookPostMan>.instance.FuncFail = ()=>
                    {
                        m_sns_sequence = (int)eFacebookSequence.FAIL;
                    };
                }
                else
                {
                    m_sns_sequence = (int)eFacebookSequence.FAIL;
                }

                break;
            }
        case eFacebookSequence.GET_INVITE_PROFILE_IMAGE:
            {
                Debug.Log( "facebookSequence: get_invite_profile_image" );
                if ( MonoSingleton<FacebookPostMan>.instance.IsSessionValid() )
                {
                    m_sns_sequence = (int)eFacebookSequence.WAIT;
                    m_IsGetProfileImage = false;

                    // The true argument is the only difference from GET_PROFILE_IMAGE and marks
                    // the fetch as being for invite targets.
                    MonoSingleton<FacebookPostMan>.instance.RequestGetProfileImage( m_UserIds, m_UserData, true );

                    MonoSingleton<FacebookPostMan>.instance.FuncSuccess = ()=>
                    {
                        m_sns_sequence = GetNextSeq();
                    };

                    MonoSingleton<FacebookPostMan>.instance.FuncFail = ()=>
                    {
                        m_sns_sequence = (int)eFacebookSequence.FAIL;
                    };
                }
                else
                {
                    m_sns_sequence = (int)eFacebookSequence.FAIL;
                }

                break;
            }
        case eFacebookSequence.GET_MY_DATA:
            {
                Debug.Log( "facebookSequence: get_my_data" );
                if ( MonoSingleton<FacebookPostMan>.instance.IsSessionValid() )
                {
                    m_sns_sequence = (int)eFacebookSequence.WAIT;

                    // When this step was added automatically before GET_FRIENDS, its success
                    // callback pops GET_FRIENDS next.
                    MonoSingleton<FacebookPostMan>.instance.RequestMyData();

                    MonoSingleton<FacebookPostMan>.instance.FuncSuccess = ()=>
                    {
                        m_sns_sequence = GetNextSeq();
                    };

                    MonoSingleton<FacebookPostMan>.instance.FuncFail = ()=>
                    {
                        m_sns_sequence = (int)eFacebookSequence.FAIL;
                    };
                }
                else
                {
                    m_sns_sequence = (int)eFacebookSequence.FAIL;
                }

                break;
            }
        case eFacebookSequence.SEND_REQUEST_DATA:
            {
                Debug.Log( "facebookSequence: send_data" );
                if ( MonoSingleton<FacebookPostMan>.instance.IsSessionValid() )
                {
                    m_sns_sequence = (int)eFacebookSequence.WAIT;

                    // The dictionary form is preferred, and m_SendJson is sent only when no
                    // dictionary was prepared.
                    if ( m_SendData != null )
                    {
                        MonoSingleton<FacebookPostMan>.instance.RequestSendData( m_SendData );
                    }
                    else
                    {
                        MonoSingleton<FacebookPostMan>.instance.RequestSendData( m_SendJson );
                    }

                    MonoSingleton<FacebookPostMan>.instance.FuncSuccess = ()=>
                    {
                        m_sns_sequence = GetNextSeq();
                    };

                    MonoSingleton<FacebookPostMan>.instance.FuncFail = ()=>
                    {
                        m_sns_sequence = (int)eFacebookSequence.FAIL;
                    };
                }
                else
                {
                    m_sns_sequence = (int)eFacebookSequence.FAIL;
                }

                break;
            }
        case eFacebookSequence.GET_REQUEST_DATA:
            {
                Debug.Log( "facebookSequence: get_data" );
                if ( MonoSingleton<FacebookPostMan>.instance.IsSessionValid() )
                {
                    m_sns_sequence = (int)eFacebookSequence.WAIT;

                    // The result is stored by FacebookPostMan. This class only learns that the
                    // call succeeded or failed.
                    MonoSingleton<FacebookPostMan>.instance.RequestGetData();

                    MonoSingleton<FacebookPostMan>.instance.FuncSuccess = ()=>
                    {
                        m_sns_sequence = GetNextSeq();
                    };

                    MonoSingleton<FacebookPostMan>.instance.FuncFail = ()=>
                    {
                        m_sns_sequence = (int)eFacebookSequence.FAIL;
                    };
                }
                else
                {
                    m_sns_sequence = (int)eFacebookSequence.FAIL;
                }

                break;
            }
        case eFacebookSequence.CHECK_REQUEST_DATA:
            {
                Debug.Log( "facebookSequence: check_data" );
                if ( MonoSingleton<FacebookPostMan>.instance.IsSessionValid() )
                {
                    m_sns_sequence = (int)eFacebookSequence.WAIT;

                    // Same pattern as GET_REQUEST_DATA, calling RequestCheckData instead.
                    MonoSingleton<FacebookPostMan>.instance.RequestCheckData();

                    MonoSingleton<FacebookPostMan>.instance.FuncSuccess = ()=>
                    {
                        m_sns_sequence = GetNextSeq();
                    };

                    MonoSingleton<FacebookPostMan>.instance.FuncFail = ()=>
                    {
                        m_sns_sequence = (int)eFacebookSequence.FAIL;
                    };
                }
                else
                {
                    m_sns_sequence = (int)eFacebookSequence.FAIL;
                }

                break;
            }
        // Reached when GetNextSeq finds the queue empty. It sets the result to true and moves to
        // END on the next frame.
        case eFacebookSequence.SUCCESS:
            {
                Debug.Log( "facebookSequence: SUCCESS" );
                m_IsResult = true;
                m_sns_sequence = (int)(eFacebookSequence.END);
                switch ( (eFacebookSequence)m_sns_select )
                {
                    case eFacebookSequence.LOGIN:
                    case eFacebookSequence.POST:
                    case eFacebookSequence.GET_FRIENDS:
                        break;

                    case eFacebookSequence.GET_PROFILE_IMAGE:
                        break;

                    // The only success handling with an effect: it records that the invite-friend
                    // list has been fetched.
                    case eFacebookSequence.GET_INVITE_FRIENDS:
                        m_IsGetTodayInviteIds = true;
                        break;
                }
                break;
            }

        // Reached from any failing step or callback. Any steps still queued are left in
        // m_SnsSeqStream until RequestReady clears the queue on the next request.
        case eFacebookSequence.FAIL:
            {
                Debug.Log( "facebookSequence:fail" );
                m_IsResult = false;
                m_sns_sequence = (int)eFacebookSequence.END;
                // None of the listed request kinds does anything extra on failure here.
                switch ( (eFacebookSequence)m_sns_select )
                {
                    case eFacebookSequence.LOGIN:
                        break;

                    case eFacebookSequence.POST:
                        break;

                    case eFacebookSequence.GET_FRIENDS:
                        break;
                }
                break;
            }

        // Runs one frame after SUCCESS or FAIL. It clears the wait flag and returns to STAND_BY
        // (0), which the switch then ignores until the next request.
        case eFacebookSequence.END:
            {
                Debug.Log( "facebookSequence:END" );
                m_IsWait = false;
                m_sns_sequence = 0;
                break;
            }
        // Does nothing. A callback installed by the last step is expected to move the state on.
        case eFacebookSequence.WAIT:
            {
                break;
            }
        }
    }

    /// <summary>
    /// Resets the status, enables this component and both FacebookPost and FacebookPostMan so their
    /// Updates run, then rebuilds the step queue for seq. Nothing here checks m_IsWait, so a call
    /// while a sequence is running discards its remaining queued steps and starts over.
    /// </summary>
    private void RequestReady( eFacebookSequence seq )
    {
        m_sns_timeout = 0;
        m_sns_select = (int)seq;
        this.enabled = true;
        // Both helper components are enabled here, which lets their own per-frame processing run
        // alongside this state machine.
        MonoSingleton<FacebookPost>.instance.enabled = true;
        MonoSingleton<FacebookPostMan>.instance.enabled = true;
        // Clearing the result and setting the wait flag together means a caller that polls IsWait
        // sees a fresh request at once.
        m_IsResult = false;
        m_IsWait = true;

        m_SnsSeqStream.Clear();

        switch ( seq )
        {
            case eFacebookSequence.LOGIN:
                {
                    m_SnsSeqStream.Add( (int)eFacebookSequence.INIT );
                    m_SnsSeqStream.Add( (int)eFacebookSequence.LOGIN );
                    break;
                }
            case eFacebookSequence.LOGOUT:
                {
                    m_SnsSeqStream.Add( (int)eFacebookSequence.LOGOUT );
                    break;
                }
            case eFacebookSequence.POST:
                {
                    m_SnsSeqStream.Add( (int)eFacebookSequence.INIT );
                    m_SnsSeqStream.Add( (int)eFacebookSequence.LOGIN );
                    m_SnsSeqStream.Add( (int)eFacebookSequence.POST );
                    break;
                }
            case eFacebookSequence.POST_DIALOG:
                {
                    m_SnsSeqStream.Add( (int)eFacebookSequence.INIT );
                    m_SnsSeqStream.Add( (int)eFacebookSequence.LOGIN );
                    m_SnsSeqStream.Add( (int)eFacebookSequence.POST_DIALOG );
                    break;
                }
            case eFacebookSequence.GET_FRIENDS:
                {
                    // Example: with no own-user data loaded, the queue becomes [GET_MY_DATA,
                    // GET_FRIENDS]. With the data already present, it is just [GET_FRIENDS].
                    if (FacebookDataMan.MyData.GetUserNum() == 0)
                    {
                        m_SnsSeqStream.Add( (int)eFacebookSequence.GET_MY_DATA );
                    }

                    m_SnsSeqStream.Add( (int)eFacebookSequence.GET_FRIENDS );
                    break;
                }
            case eFacebookSequence.GET_INVITE_FRIENDS:
                {
                    // Invite data is cleared before the fetch, so a failed fetch leaves it empty
                    // rather than stale.
                    FacebookDataMan.InviteData.Clear();
                    m_SnsSeqStream.Add( (int)eFacebookSequence.GET_INVITE_FRIENDS);
                    break;
                }
            case eFacebookSequence.GET_PROFILE_IMAGE:
                {
                    m_SnsSeqStream.Add( (int)eFacebookSequence.GET_PROFILE_IMAGE );
                    break;
                }
            case eFacebookSequence.GET_INVITE_PROFILE_IMAGE:
              {
                m_SnsSeqStream.Add( (int)eFacebookSequence.GET_INVITE_PROFILE_IMAGE );
                  break;
              }

            case eFacebookSequence.GET_MY_DATA:
              {
                m_SnsSeqStream.Add( (int)eFacebookSequence.GET_MY_DATA );
                  break;
              }

            case eFacebookSequence.SEND_REQUEST_DATA:
                {
                    m_SnsSeqStream.Add( (int)eFacebookSequence.SEND_REQUEST_DATA );
                    break;
                }
            case eFacebookSequence.GET_REQUEST_DATA:
                {
                    m_SnsSeqStream.Add( (int)eFacebookSequence.GET_REQUEST_DATA );
                    break;
                }
            case eFacebookSequence.CHECK_REQUEST_DATA:
                {
                    m_SnsSeqStream.Add( (int)eFacebookSequence.CHECK_REQUEST_DATA );
                    break;
                }
        }

        // Pops the first queued step now, and the next Update executes it. A request kind that
        // queues nothing would start directly at SUCCESS.
        m_sns_sequence = GetNextSeq();

    }
	
    /// <summary>
    /// Removes and returns the front step, or returns SUCCESS when the queue is empty. Example for
    /// RequestLogin: RequestReady pops INIT, leaving [LOGIN]. INIT succeeding pops LOGIN, leaving
    /// an empty queue. LOGIN succeeding then gets SUCCESS.
    /// </summary>
    private int GetNextSeq()
    {
        if ( m_SnsSeqStream.Count == 0 )
        {
            return (int)eFacebookSequence.SUCCESS;
        }

        int nextSeq = m_SnsSeqStream[ 0 ];
        m_SnsSeqStream.RemoveAt( 0 );
        return nextSeq;
    }

    /// <summary>
    /// Stays true after any successful GET_INVITE_FRIENDS run, because nothing in this class resets
    /// it.
    /// </summary>
    public bool IsInviteFriendListToday()
    {
        return m_IsGetTodayInviteIds;
    }
}
