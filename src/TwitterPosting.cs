/*
 * Composes the same milestone posts as the Facebook path and sends them as a Twitter status update
 * through a state machine that advances once per frame. The text pieces here carry no line breaks.
 * ProcessStart builds the text and arms the sequence at INIT. The caller then calls ProcessUpdate
 * each frame until it returns true, and checks IsError. Initialisation and login failure are
 * learned from the TwitterAndroidEventListener found at Start, while login status is polled from
 * TwitterAndroid directly. There is no stop flag, so a run waiting for init or login ends only
 * when the plugin reports an outcome.
 */
using UnityEngine;

//--------------------------------------------
//	TwitterPostingクラス
//--------------------------------------------
public class TwitterPosting : MonoBehaviour
{
	//*********************
	//	定数定義
	//*********************
	public	const string	CONSUMER_KEY				= "YOUR_TWITTER_CONSUMER_KEY";
	public	const string	CONSUMER_SECRET				= "YOUR_TWITTER_CONSUMER_SECRET";

	// 投稿文言定義＆設定
	public	const string	POST_PRIORITY_1_MESSAGE_1_1	= "新しいステージ";
	public	const string	POST_PRIORITY_1_MESSAGE_1_2	= "が出現!";
	public	const string	POST_PRIORITY_1_MESSAGE_2	= "次のステージが楽しみだっ!!";

	public	const string	POST_PRIORITY_2_MESSAGE_1_1	= "新型サブウエポン";
	public	const string	POST_PRIORITY_2_MESSAGE_1_2	= "を獲得!";
	public	const string	POST_PRIORITY_2_MESSAGE_2	= "この武器は最強!?";

	public	const string	POST_PRIORITY_3_MESSAGE_1_2	= "ハイスコア";
	public	const string	POST_PRIORITY_3_MESSAGE_1_3	= "点!!";
	public	const string	POST_PRIORITY_3_MESSAGE_2	= "やったぜっ!ますます燃えるぜっ!";

	public	const string	POST_PRIORITY_4_MESSAGE_1_2	= "ステージまでクリア!";
	public	const string	POST_PRIORITY_4_MESSAGE_2	= "次のステージではどんなボスが待ち構えているか…?";

	public	const string	POST_PRIORITY_5_MESSAGE_1_1	= "サブウェポン";
	public	const string	POST_PRIORITY_5_MESSAGE_1_2	= "のレベル強化!";
	public	const string	POST_PRIORITY_5_MESSAGE_2	= "次のステージが楽しみだっ!!";

	public	const string	POST_PRIORITY_6_MESSAGE_1	= "燃える漢の合体!変形!!シューティングゲーム!!!";
	public	const string	POST_PRIORITY_6_MESSAGE_2_2	= "ステージ到達!";
	public	const string	POST_PRIORITY_6_MESSAGE_2_3	= "点を獲得!!";
	public	const string	POST_PRIORITY_6_MESSAGE_2_4	= "周目";

	public	const string	POST_COMMON_MODE_DE			= "モードで";
	public	const string	POST_URL					= "#GALAXYGLADIATOR https://game.example/top <DL URL> https://game.example/download";
	
	//*********************
	//	メンバ変数
	//*********************
	private enum eProcessSeq
	{
		INIT,
		INIT_WAIT,
		LOGIN,
		LOGIN_WAIT,
		POST_MESSAGE,
		END
	}
	
	// メインプロセス
	private	bool					m_End;
	private	bool					m_Error;
	
	private	eProcessSeq				m_Seq;
	
	// 投稿用情報
	private	string					m_PostMessage;
	
	// Listener
	private	TwitterAndroidEventListener		m_TwitterEventListener;
	
	//--------------------------------------------
	//	初期化
	//--------------------------------------------
	void Start()
	{
		// Lisnter実体取得
		GameObject	eventObject;
		// Requires a scene object named TwitterAndroidManager carrying the listener; otherwise
		// GameObject.Find returns null and the GetComponent call throws.
		eventObject				= GameObject.Find("TwitterAndroidManager");
		m_TwitterEventListener	= eventObject.GetComponent<TwitterAndroidEventListener>();
		
		// プロセス初期化
		m_End					= true;
		// Together with m_End true and the sequence at END, polling before ProcessStart returns
		// true immediately with no error.
		m_Error					= false;
		
		// シーケンス初期化
		m_Seq					= eProcessSeq.END;
	}
	
	//--------------------------------------------
	//	開始
	//--------------------------------------------
	public void ProcessStart(int prio, string mes)
	{
		m_End	= false;
		
		// 共通情報
		GameManager.GAME_LEVEL game_lev	= (GameManager.GAME_LEVEL)GameManager.GetGameLevel();
		int						score		= GameManager.GetScore();
		int						stage		= GameManager.GetStageNumber();
		int						count		= GameManager.GetLoopCount();
		
		// 例外
		string 					level_txt;
		// Unknown difficulty values fall back to Normal.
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
			// Priorities 0, 1 and 4 wrap mes, while 2, 3 and 5 use level, score, stage and loop
			// count; any other value only logs and leaves m_PostMessage unchanged.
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
				m_PostMessage	= level_txt
								+ POST_COMMON_MODE_DE
								+ POST_PRIORITY_3_MESSAGE_1_2
								+ score
								+ POST_PRIORITY_3_MESSAGE_1_3
								+ POST_PRIORITY_3_MESSAGE_2
								+ POST_URL;
				break;
				
			case 3:		// GameClear
				// For EASY and stage 4 this yields Easyモードで4ステージまでクリア!, followed directly by the
				// next line and the hashtag, since these constants carry no newline.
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
		
		m_End	= false;
		m_Error	= false;
		// Setting INIT arms the sequence; m_Error is cleared just before it so an earlier failure
		// does not end this run at once.
		m_Seq = eProcessSeq.INIT;
	}
	
	//--------------------------------------------
	//	プロセス更新
	//--------------------------------------------
	public bool ProcessUpdate()
	{
		switch (m_Seq)
		{
		case eProcessSeq.INIT:
			{
				// Clearing the listener flags before init keeps an earlier run's initialised or
				// login-failed event from being read now.
				m_TwitterEventListener.StateClear();
				TwitterAndroid.init( CONSUMER_KEY, CONSUMER_SECRET );
				m_Seq = eProcessSeq.INIT_WAIT;
			}
			break;
			
		case eProcessSeq.INIT_WAIT:
			// Waits for the plugin's initialised event and stays in this state until it arrives.
			if(m_TwitterEventListener.IsTwitterInitialized())
			{
				m_Seq = eProcessSeq.LOGIN;
			}
			break;
			
		case eProcessSeq.LOGIN:
			// An existing session skips the dialog and goes straight to posting.
			if (TwitterAndroid.isLoggedIn())
			{
				m_Seq = eProcessSeq.POST_MESSAGE;
			}
			else
			{
				TwitterAndroid.showLoginDialog();
				m_Seq = eProcessSeq.LOGIN_WAIT;
			}
			break;
			
		case eProcessSeq.LOGIN_WAIT:
			// Success is read from TwitterAndroid.isLoggedIn and failure from the listener's
			// event; with neither, the state repeats next frame.
			if (TwitterAndroid.isLoggedIn())
			{
				m_Seq = eProcessSeq.POST_MESSAGE;
			}
			else if(m_TwitterEventListener.IsLoginDidFail())
			{
				m_Error = true;
			}
			break;
			
		case eProcessSeq.POST_MESSAGE:
				// postUpdate is fired without waiting, and completion is reported on the next
				// call; this sequence does not read the post's request result.
				TwitterAndroid.postUpdate(m_PostMessage);
				m_Seq = eProcessSeq.END;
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
			// An error set in LOGIN_WAIT makes this same call return true.
			m_End = true;
		}
		
		return	m_End;
	}
	
	//--------------------------------------------
	//	エラー発生取得
	//--------------------------------------------
	public	bool	IsError()
	{
		// After ProcessUpdate has returned true, a true value here means login failed.
		return	m_Error;
	}
}
