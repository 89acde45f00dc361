/*
 * Builds a Japanese milestone post and sends it to Facebook through a state machine that advances
 * once per frame. The post is built from a priority code, an optional name, and the game's current
 * difficulty, score, stage and loop count. ProcessStart must run first: it composes the text,
 * resets the static flags and arms the sequence at INIT. The caller then calls ProcessUpdate each
 * frame until it returns true, and reads IsError to tell failure from success. Login and session
 * events come through the FacebookEventListener found at Start, whose state is cleared at the
 * start of each run. The public static stop flag lets other code end a run that is waiting for
 * login or a session.
 */
using UnityEngine;

//--------------------------------------------
//	FacebookPostingクラス
//--------------------------------------------
public class FacebookPosting : MonoBehaviour
{
	//*********************
	//	定数定義
	//*********************
	public	const string	FB_APP_ID					= "YOUR_FACEBOOK_APP_ID";


	// 投稿文言定義＆設定
	public	const string	POST_PRIORITY_1_MESSAGE_1_1			= "新しいステージ";
	public	const string	POST_PRIORITY_1_MESSAGE_1_2			= "が出現!\n";
	public	const string	POST_PRIORITY_1_MESSAGE_2			= "次のステージが楽しみだっ!!\n";

	public	const string	POST_PRIORITY_2_MESSAGE_1_1			= "新型サブウエポン";
	public	const string	POST_PRIORITY_2_MESSAGE_1_2			= "を獲得!\n";
	public	const string	POST_PRIORITY_2_MESSAGE_2			= "この武器は最強!?\n";

	public	const string	POST_PRIORITY_3_MESSAGE_1_2			= "ハイスコア";
	public	const string	POST_PRIORITY_3_MESSAGE_1_3			= "点!!\n";
	public	const string	POST_PRIORITY_3_MESSAGE_2			= "やったぜっ!ますます燃えるぜっ!\n";

	public	const string	POST_PRIORITY_4_MESSAGE_1_2			= "ステージまでクリア!\n";
	public	const string	POST_PRIORITY_4_MESSAGE_2			= "次のステージではどんなボスが待ち構えているか…?\n";

	public	const string	POST_PRIORITY_5_MESSAGE_1_1			= "サブウェポン";
	public	const string	POST_PRIORITY_5_MESSAGE_1_2			= "のレベル強化!\n";
	public	const string	POST_PRIORITY_5_MESSAGE_2			= "次のステージが楽しみだっ!!\n";

	public	const string	POST_PRIORITY_6_MESSAGE_1			= "燃える漢の合体!変形!!シューティングゲーム!!!\n";
	public	const string	POST_PRIORITY_6_MESSAGE_2_2			= "ステージ到達!";
	public	const string	POST_PRIORITY_6_MESSAGE_2_3			= "点を獲得!!\n";
	public	const string	POST_PRIORITY_6_MESSAGE_2_4			= "周目";

	public	const string	POST_COMMON_MODE_DE					= "モードで";
	public	const string	POST_URL							= "#GALAXYGLADIATOR https://game.example/top <DL URL> https://game.example/download";

	//*********************
	//	メンバ変数
	//*********************
	private enum eProcessSeq
	{
		INIT,
		INIT_WAIT,
		LOGIN,
		LOGIN_TIME_WAIT,
		IS_LOGIN_WAIT,
		IS_SESSION_VALID_WAIT,
		POST_MESSAGE,
		END
	}
	
	// Listener
	private	FacebookEventListener	m_FacebookEventListener;		//	Facebook用
	
	// メインプロセス
	private	bool					m_End;
	/// <summary>
	/// Set when login fails, the session is reported invalid, or stop is requested. While it stays
	/// set, every ProcessUpdate call returns true, until ProcessStart clears it.
	/// </summary>
	private	bool					m_Error;
	
	// 投稿用情報
	private	string					m_PostMessage;
	
	// シーケンス
	private	eProcessSeq				m_Seq;

	// 投稿定義＆設定
	public	static	bool			m_FacebookPostingFlag;
	/// <summary>
	/// Public and static so other code can request a stop; it is read only in the two wait states,
	/// where it turns the run into an error.
	/// </summary>
	public	static	bool			m_FacebookStopFlag;
	public	static	int				m_FacebookStopCnt;
	
	//--------------------------------------------
	//	初期化
	//--------------------------------------------
	void Start()
	{
		// Lisnter実体取得
		GameObject	eventObject;
		// GameObject.Find matches by name, so the scene must hold an object named FacebookManager
		// carrying FacebookEventListener; otherwise Find returns null and the GetComponent call
		// throws.
		eventObject					= GameObject.Find("FacebookManager");
		m_FacebookEventListener		= eventObject.GetComponent<FacebookEventListener>();		// Facebook用
		
		
		// メインプロセス
		m_End						= true;
		m_Error						= false;
		
		// シーケンス
		m_Seq						= eProcessSeq.END;
		
		// 投稿定義＆設定
		m_FacebookPostingFlag		= false;
		m_FacebookStopFlag			= false;
		m_FacebookStopCnt			= 0;
		
	}
	
	//--------------------------------------------
	//	投稿完了
	//--------------------------------------------
	private void completionHandler (string error, object result)
	{
		// Called by Facebook.instance.postMessage when the post finishes; by then ProcessUpdate
		// has already reached END, so either branch only logs and neither changes m_End or
		// m_Error.
		if (error != null)
		{
			// Error
			// Show results
			Debug.LogError(error);
		}
		else
		{
			// success!
			// Show the results in the console
			ResultLogger.logObject(result);
		}
	}
	
	//--------------------------------------------
	//	プロセス開始
	//--------------------------------------------
	public void ProcessStart(int prio, string mes)
	{
		// 共通情報
		GameManager.GAME_LEVEL game_lev	= (GameManager.GAME_LEVEL)GameManager.GetGameLevel();
		int						score		= GameManager.GetScore();
		int						stage		= GameManager.GetStageNumber();
		int						count		= GameManager.GetLoopCount();
		
		// 例外
		string 					level_txt;
		// Maps the difficulty to the English word placed at the front of score and clear posts;
		// any value outside the five named levels falls back to Normal.
		switch (game_lev)
		{
			case GameManager.GAME_LEVEL.VERY_EASY:
				level_txt	= "VeryEasy";
				break;
			case GameManager.GAME_LEVEL.EASY:
				level_txt	= "Easy";
				break;
			case GameManager.GAME_LEVEL.NORMAL:
				level_txt	= "Normal";
				break;
			case GameManager.GAME_LEVEL.HARD:
				level_txt	= "Hard";
				break;
			case GameManager.GAME_LEVEL.VERY_HARD:
				level_txt	= "VeryHard";
				break;
			default:
				level_txt	= "Normal";
				break;
		}
		
		// 優先度毎の投稿文
		switch (prio)
		{
			// Priorities 0, 1 and 4 wrap the caller's mes between a fixed lead and tail, while 2,
			// 3 and 5 ignore mes and use level, score, stage and loop count instead.
			case 0:		// 新ステージ出現
				m_PostMessage	= POST_PRIORITY_1_MESSAGE_1_1
								+ mes
								+ POST_PRIORITY_1_MESSAGE_1_2
								+ POST_PRIORITY_1_MESSAGE_2
								+ POST_URL;
				break;
				
			case 1:		// サブ武器GET
				m_PostMessage	= POST_PRIORITY_2_MESSAGE_1_1
								+ mes
								+ POST_PRIORITY_2_MESSAGE_1_2
								+ POST_PRIORITY_2_MESSAGE_2
								+ POST_URL;
				break;
				
			case 2:		// GameOverハイスコア
				// For NORMAL and score 12345 this yields Normalモードでハイスコア12345点!!, a newline, the
				// cheer line, then the hashtag and links; string concatenation turns the int into
				// decimal text.
				m_PostMessage	= level_txt
								+ POST_COMMON_MODE_DE
								+ POST_PRIORITY_3_MESSAGE_1_2
								+ score
								+ POST_PRIORITY_3_MESSAGE_1_3
								+ POST_PRIORITY_3_MESSAGE_2
								+ POST_URL;
				break;
				
			case 3:		// GameClear
				m_PostMessage	= level_txt
								+ POST_COMMON_MODE_DE
								+ stage
								+ POST_PRIORITY_4_MESSAGE_1_2
								+ POST_PRIORITY_4_MESSAGE_2
								+ POST_URL;
				break;
				
			case 4:		// サブ武器Level強化
				m_PostMessage	= POST_PRIORITY_5_MESSAGE_1_1
								+ mes
								+ POST_PRIORITY_5_MESSAGE_1_2
								+ POST_PRIORITY_5_MESSAGE_2
								+ POST_URL;
				break;
				
			case 5:		// GameClear(周回)
				// For NORMAL, loop count 2, stage 6 and score 500000, the second line reads
				// Normalモードで2周目6ステージ到達!500000点を獲得!! after the fixed title line.
				m_PostMessage	= POST_PRIORITY_6_MESSAGE_1
								+ level_txt
								+ POST_COMMON_MODE_DE
								+ count
								+ POST_PRIORITY_6_MESSAGE_2_4
								+ stage
								+ POST_PRIORITY_6_MESSAGE_2_2
								+ score
								+ POST_PRIORITY_6_MESSAGE_2_3
								+ POST_URL;
				break;
				
			default:
				// エラー
				Debug.Log("Not Priority!!!");
				break;
		}
		
		// Clearing the stop flag here means a stop requested before this call has no effect on the
		// new run.
		m_FacebookPostingFlag	= true;
		m_FacebookStopFlag		= false;
		m_FacebookStopCnt		= 0;
		
		m_End	= false;
		m_Error	= false;
		// Setting INIT is what starts the next ProcessUpdate; ProcessUpdate alone never leaves
		// END.
		m_Seq = eProcessSeq.INIT;
	}
	
	//--------------------------------------------
	//	プロセス更新
	//--------------------------------------------
	public bool ProcessUpdate()
	{
		// Advances at most one state per call, so a successful run takes several frames: INIT,
		// INIT_WAIT and LOGIN, then one or more frames in each wait state, then POST_MESSAGE, then
		// END, which returns true.
		switch (m_Seq)
		{
		// Listener flags are cleared before init, so login or session events left over from an
		// earlier run are not read as this run's result.
		case eProcessSeq.INIT:
			{
				// State初期化
				m_FacebookEventListener.StateClear();
				
				// 初期化
				FacebookAndroid.init(FB_APP_ID);
				
				m_Seq = eProcessSeq.INIT_WAIT;
			}
			break;
			
		case eProcessSeq.INIT_WAIT:
			{
				// Moves on the next frame without checking any init event.
				m_Seq = eProcessSeq.LOGIN;
			}
			break;
			
		case eProcessSeq.LOGIN:
			{
				// Asks for the publish permission needed to post, together with email and
				// birthday; the dialog's result arrives later through the listener.
				string[] permissions = new string[] {"publish_stream", "email", "user_birthday"};
				FacebookAndroid.loginWithRequestedPermissions(permissions);
				m_Seq = eProcessSeq.IS_LOGIN_WAIT;
			}
			break;

		// Stays here until the listener reports login or login failure, or the stop flag is set;
		// with none of these it waits frame after frame.
		case eProcessSeq.IS_LOGIN_WAIT:
			{
				// ログイン成功の通知が来たら待たずに次へ
				if (m_FacebookEventListener.IsLogin())
				{
					m_Seq = eProcessSeq.IS_SESSION_VALID_WAIT;
				}
				else
				{
					// ログイン失敗
					if (m_FacebookEventListener.IsLoginFailed())
					{
						m_Error = true;
					}
					// STOPが押された
					if (m_FacebookStopFlag)
					{
						m_Error = true;
					}
				}
			}
			break;
			
		// Polls FacebookAndroid for the session directly each frame; either the listener's
		// invalidate flag or the stop flag ends the run with an error.
		case eProcessSeq.IS_SESSION_VALID_WAIT:
			{
				// 認証成功
				if (FacebookAndroid.isSessionValid())
				{
					m_Seq = eProcessSeq.POST_MESSAGE;
				}
				else
				{
					// 認証失敗
					if (m_FacebookEventListener.IsSessionInvalidate())
					{
						m_Error = true;
					}
					// STOPが押された
					if (m_FacebookStopFlag)
					{
						m_Error = true;
					}
				}
			}
			break;
			
		case eProcessSeq.POST_MESSAGE:
			{
				// The post is fired and the sequence moves to END in the same frame, so completion
				// is reported on the next call without waiting for completionHandler.
				Facebook.instance.postMessage(m_PostMessage, completionHandler);
				m_Seq = eProcessSeq.END;
			}
			break;
			
		case eProcessSeq.END:
			m_End = true;
			break;
			
		default:
			// 不明ステート
			Debug.Log("***** Posting ProcessUpdate() Sequence Error!!! *****");
			break;
		}
		
		// エラーが発生した場合はすぐに終了する
		if (m_Error)
		{
			// Because m_Error is checked after the switch, a failure found in a wait state is
			// returned as finished in that same call.
			m_End = true;
		}
		
		return	m_End;
	}
	
	//--------------------------------------------
	//	エラー発生取得
	//--------------------------------------------
	public	bool	IsError()
	{
		// Meaningful after ProcessUpdate has returned true; it reflects only login, session or
		// stop failures.
		return	m_Error;
	}
	
}
