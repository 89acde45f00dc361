/*
 * Builds the share text for SNS posts from fixed Japanese fragments and the current GameManager
 * state. CreateMessage first reads level, score, stage number and loop count. It turns the level
 * into an English mode name followed by the モードで particle, picks a template by prio 0–5, and
 * always ends it with POST_URL. The caller's mes fills the free slot only for prios 0, 1 and 4;
 * the other templates ignore it.
 */
using UnityEngine;

public static class PostMessage
{
	/// <summary>
	/// Passed by Stg2TwitterMan to TwitterPostMan.RequestInitTwitter when the Twitter session is
	/// initialised.
	/// </summary>
	public const string CONSUMER_KEY = "YOUR_TWITTER_CONSUMER_KEY";
	public const string CONSUMER_SECRET = "YOUR_TWITTER_CONSUMER_SECRET";

	#region 新しいステージが出現 0

	/// <summary>
	/// The _1_1 and _1_2 fragments wrap the caller's mes, and _2 follows directly with no
	/// separator.
	/// </summary>
	public const string POST_PRIORITY_1_MESSAGE_1_1 			= "新しいステージ";
	public const string POST_PRIORITY_1_MESSAGE_1_2 			= "が出現!";
	public const string POST_PRIORITY_1_MESSAGE_2   			= "次のステージが楽しみだっ!!";
	#endregion

	#region 新型サブウエポンを獲得 1

	public const string POST_PRIORITY_2_MESSAGE_1_1				= "新型サブウエポン";
	public const string POST_PRIORITY_2_MESSAGE_1_2 			= "を獲得!";
	public const string POST_PRIORITY_2_MESSAGE_2   			= "この武器は最強!?";
	#endregion

	#region ハイスコア 2 ここから共通

	/// <summary>
	/// These templates have no leading fragment because the mode string (e.g. "Hardモードで") starts
	/// the message.
	/// </summary>
	public const string POST_PRIORITY_3_MESSAGE_1_2 			= "ハイスコア";
	public const string POST_PRIORITY_3_MESSAGE_1_3 			= "点!!";
	public const string POST_PRIORITY_3_MESSAGE_2   			= "やったぜっ!ますます燃えるぜっ!";
	#endregion

	#region ステージ数 3 ここから共通

	public const string POST_PRIORITY_4_MESSAGE_1_2 			= "ステージまでクリア!";
	public const string POST_PRIORITY_4_MESSAGE_2   			= "次のステージではどんなボスが待ち構えているか…?";
	#endregion

	#region サブウエポンのレベル強化 4

	public const string POST_PRIORITY_5_MESSAGE_1_1 			= "サブウェポン";
	public const string POST_PRIORITY_5_MESSAGE_1_2				= "のレベル強化!";
	public const string POST_PRIORITY_5_MESSAGE_2   			= "次のステージが楽しみだっ!!";
	#endregion

	#region ゲームクリア 5

	public const string POST_PRIORITY_6_MESSAGE_1				= "燃える漢の合体!変形!!シューティングゲーム!!!";
	public const string POST_PRIORITY_6_MESSAGE_2_2 			= "ステージ到達!";		// ステージ番号を挿入
	public const string POST_PRIORITY_6_MESSAGE_2_3 			= "点を獲得!!";
	public const string POST_PRIORITY_6_MESSAGE_2_4 			= "周目";				// 周回数
	#endregion

	#region ここから共通

	/// <summary>
	/// Appended to the English mode name in CreateMessage.
	/// </summary>
	public const string POST_COMMON_MODE_DE						= "モードで";
	public const string POST_MESSAGE_HEAD 						= "【G.G】 ";
	/// <summary>
	/// Concatenated onto the end of every generated message without a separating space.
	/// </summary>
	public const string POST_URL								= "#GALAXYGLADIATOR https://app.example/info <DL URL> https://app.example/download";
	#endregion

	/// <summary>
	/// App postで使用するURL. 入り方は適宜.
	/// </summary>
	public static string GetAppPostUrl()
	{
		// Returns the same trailer that CreateMessage appends.
		return POST_URL;
	}

	public static string CreateMessage(int prio, string mes)
	{
		// postするメッセージを格納
		string post_msg = string.Empty;

		#region 共通に使用する変数
		// The int from GetGameLevel is cast to the enum; a value matching no named member falls to
		// the default and reads as "Normal".
		GameManager.GAME_LEVEL game_level = (GameManager.GAME_LEVEL)GameManager.GetGameLevel();	// レベル情報
		int score = GameManager.GetScore();				// プレイヤースコア
		int stage_number = GameManager.GetStageNumber();// ステージ番号
		int loop_count = GameManager.GetLoopCount();	// 周回数

		string mode = "Normal";
		switch( game_level )
		{
		case GameManager.GAME_LEVEL.VERY_EASY:
			mode = "VeryEasy";
			break;
		
		case GameManager.GAME_LEVEL.EASY:
			mode = "Easy";
			break;
		
		case GameManager.GAME_LEVEL.NORMAL:
			mode = "Normal";
			break;

		case GameManager.GAME_LEVEL.HARD:
			mode = "Hard";
			break;
		
		case GameManager.GAME_LEVEL.VERY_HARD:
			mode = "VeryHard";
			break;
		
		default:
			mode = "Normal";
			break;
		}

		// For example HARD becomes "Hardモードで".
		mode += POST_COMMON_MODE_DE;		// 言語によって以下略を変更.
		#endregion

		#region 優先度ごとのメッセージ作成
		// 優先順位(昇順)
		// 新しいステージが出現(0) > 新型サブウェポン獲得(1) > ◯◯モードでハイスコア◯◯点(2) > ◯◯モードで◯ステージまでクリア(3) > サブウェポンのレベル強化(4) > 周回クリア(5)
		switch( prio )
		{
		// With mes "X" this gives "新しいステージXが出現!次のステージが楽しみだっ!!" followed by POST_URL.
		case 0: // 新しいステージ出現
			// 「新しいステージ " + {mes} + "が出現! " + 次のステージが楽しみだっ!!
			post_msg = POST_PRIORITY_1_MESSAGE_1_1
						+ mes + POST_PRIORITY_1_MESSAGE_1_2
						+ POST_PRIORITY_1_MESSAGE_2
						+ POST_URL;
			break;

		case 1: // 新型サブウェポン獲得
			// 「新型サブウエポン " + {mes} + "を獲得! " + この武器は最強!?
			post_msg = POST_PRIORITY_2_MESSAGE_1_1
						+ mes + POST_PRIORITY_2_MESSAGE_1_2
						+ POST_PRIORITY_2_MESSAGE_2
						+ POST_URL;
			break;

		// For HARD and score 12345: "Hardモードでハイスコア12345点!!やったぜっ!ますます燃えるぜっ!" plus POST_URL.
		case 2: // ◯◯モードでハイスコア◯◯点
			// "◯◯モードでハイスコア◯◯点! やったぜっ!ますます燃えるぜっ!"
			post_msg = mode	+ POST_PRIORITY_3_MESSAGE_1_2
						+ score.ToString() + POST_PRIORITY_3_MESSAGE_1_3
						+ POST_PRIORITY_3_MESSAGE_2
						+ POST_URL;
			break;

		// For HARD and stage 3: "Hardモードで3ステージまでクリア!次のステージでは…" plus POST_URL.
		case 3: // ◯◯モードで◯ステージまでクリア
			// "◯◯モードで"(mode) + stage_number + "ステージまでクリア! " + "次のステージではどんなボスが待ち構えているか…?"
			post_msg = mode		+ stage_number.ToString()
						+ POST_PRIORITY_4_MESSAGE_1_2
						+ POST_PRIORITY_4_MESSAGE_2
						+ POST_URL;
			break;

		case 4: // サブウェポンのレベル強化(成長)
			// "サブウェポン" + {mes} + "のレベル強化! " + "次のステージが楽しみだっ!!"
			post_msg = POST_PRIORITY_5_MESSAGE_1_1
						+ mes + POST_PRIORITY_5_MESSAGE_1_2
						+ POST_PRIORITY_5_MESSAGE_2
						+ POST_URL;
			break;

		// The parts go in loop, stage, score order; for loop 2, stage 5, score 900 on HARD the
		// text after the title reads "Hardモードで2周目5ステージ到達!900点を獲得!!".
		case 5: // ゲームクリア(スコアと周回数を挿入)
			// "燃える漢の合体!変形!!シューティングゲーム!!!" + "◯◯モードで" + loop_count + "周目" + stage_number + "ステージ到達!" + score + "点を獲得!!"
			post_msg =					POST_PRIORITY_6_MESSAGE_1
						+ mode											// "◯◯モードで"
						+ loop_count.ToString()	+ POST_PRIORITY_6_MESSAGE_2_4	// 周回数 + 周目
						+ stage_number.ToString() + POST_PRIORITY_6_MESSAGE_2_2	// ステージ番号 + ステージ到達!
						+ score.ToString() + POST_PRIORITY_6_MESSAGE_2_3
						+ POST_URL;
			break;
		
		default:
			// Any other prio leaves post_msg as string.Empty, which is returned.
			Debug.Log("Not Priority!!!");
			break;
		}
		#endregion
		return post_msg;
	}
}
