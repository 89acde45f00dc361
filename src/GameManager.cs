/*
==========
	GameManager.cs
		シーン管理
==========
*/

using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds the whole game's shared state in static fields reached through static methods, so every
/// scene reads and writes one copy. That state covers difficulty, stage and loop counters, the
/// three ships' lives, timers for invincibility, enemy attacks and the boss, experience points, and
/// the records read from and written to PlayerData. TitleInit resets a run, Init prepares each play
/// scene, Update must be called every frame to advance the timers, and Result and Save carry lives
/// and records beyond the scene.
/// </summary>
public class GameManager : MonoBehaviour 
{
	//*** タップ幅の定義 ***
	public const float TAP_SPACE_RATIO = 0.12495f;
	
	//*** ゲームランクの定義 ***
	public const int GAME_RANK_MAX = 10;
	
	//*** エクスポイントの定義 ***
	public enum EXP
	{
		/// <summary>
		/// AddExperience maps ZAKO, MIDDLE and BOSS to columns 0, 1 and 2 of the experience tables
		/// through its switch. CONTINUE instead subtracts CONTINUE_EXP, and MAX yields zero.
		/// </summary>
		ZAKO = 0,
		MIDDLE,
		BOSS,
		CONTINUE,
		MAX
	}
	
	//*** ゲームレベルの定義 ***
	public enum GAME_LEVEL
	{
		/// <summary>
		/// Values 0 to 4 serve as row indices into rankTable and both experience tables, and as
		/// offsets added to the per-level PlayerData keys. SetGameLevel only accepts 0 up to MAX
		/// minus 1, so TUTORIAL (-1) and MAX are never stored.
		/// </summary>
		VERY_EASY = 0,
		EASY,
		NORMAL,
		HARD,
		VERY_HARD,
		MAX,
		TUTORIAL = -1,
	}
	
	//*** ステージナンバーの定義 ***
	public enum STAGE_NUMBER
	{
		/// <summary>
		/// A stage's value is both the value kept in nowStageNumber and its bit position in
		/// releaseStageNumber. SetStageNumber treats STAGE_LOOP, MAX and anything outside 1 to 11
		/// as the start of the next loop.
		/// </summary>
		STAGE_LOOP = 0,
		STAGE_1,
		STAGE_2,
		STAGE_3,
		STAGE_4,
		STAGE_5,
		STAGE_6,
		STAGE_7,
		STAGE_8,
		EX_STAGE_9,
		EX_STAGE_10,
		EX_STAGE_11,
		
		MAX
	}
	
	//*** プレイヤーライフ用定義 ***
	public const int PLAYER_LIFE_INIT = 5;
	/// <summary>
	/// Number of ships, which is the length used when the life arrays are walked.
	/// </summary>
	private const int PLAYER_TYPE_MAX = 3;
	/// <summary>
	/// Seconds of invincibility after a hit. It is doubled when a ship's life lands exactly on zero
	/// and after a continue.
	/// </summary>
	private const float PLAYER_INVALID_TIME = 1.0f;
	
	//*** 敵の最大数 ***
	private const int ENEMY_MAX = 21;
	/// <summary>
	/// Seconds that StopEnemyAttack holds enemy attacks before IsEnemyAttack turns true again.
	/// </summary>
	private const float ENEMY_ATTACK_WAIT_TIME = 1.0f;
	/// <summary>
	/// Boss countdown in seconds set by SetBossTimer. Stages from STAGE_8 upward use the longer
	/// value below.
	/// </summary>
	private const float ENEMY_BOSS_APPEAR_TIME = 70.0f;
	private const float ENEMY_LASTBOSS_APPEAR_TIME = 100.0f;
	
	//*** リザルト用変数 ***
	private	const int CONTINUE_EXP = 100;	//!< コンティニューのエクスポイント
	/// <summary>
	/// Level used outside the "event" scene. GetGameLevel returns sEventGameLevel while that scene
	/// is active.
	/// </summary>
	private static int sGameLevel = (int)GAME_LEVEL.NORMAL;
	private static int sEventGameLevel = (int)GAME_LEVEL.VERY_EASY;
	private static int sGameRank = 1;	//!< ゲームのランク
	private static int gameLoopCount = 1;	//!< ゲームのループ回数
	private static int nowStageNumber = 1;	//!< 現在のステージ
	/// <summary>
	/// Rows are game levels 0 to 4, and the 22 columns hold two loops of 11 stages. GetGameRank
	/// reads column stage-1 on the first loop and stage-1+11 on the second. For example, Normal
	/// stage 3 gives column 2, which is 4, on loop 1, and column 13, which is 7, on loop 2.
	/// </summary>
	private static int[,] rankTable = new int[5,22] {
													{1,1,1,2,2,2,3,3,3,3,3,4,4,5,5,6,6,7,7,8,8,8}, // Very Easy
													{2,2,2,3,3,3,4,4,4,4,4,5,5,6,6,7,7,8,8,9,9,9}, // Easy
													{4,4,4,5,5,5,6,6,6,6,6,7,7,7,8,8,8,8,8,9,9,9}, // Normal
													{6,6,6,7,7,7,8,8,8,8,8,9,9,9,9,9,9,10,10,10,10,10}, // Hard
													{8,8,8,8,8,8,9,9,9,9,9,10,10,10,10,10,10,10,10,10,10,10} // Very Hard
													};	//!< ゲームランクテーブル
	/// <summary>
	/// Experience per kill on the first loop, with rows as game levels and columns ZAKO, MIDDLE and
	/// BOSS. For example, a Normal boss gives 13.
	/// </summary>
	private static int[,] exp_point = new int[5,3] {
													{1,1,2}, // Very Easy
													{1,2,6}, // Easy
													{2,3,13}, // Normal
													{2,4,30}, // Hard
													{3,4,53}	// Very Hard
													};	//!< エクスポイントテーブル
	/// <summary>
	/// Same layout as exp_point, used from the second loop on. A Normal boss gives 38 here.
	/// </summary>
	private static int[,] exp_point_loop = new int[5,3] {
															{2,3,8}, // Very Easy
															{2,4,20}, // Easy
															{3,4,38}, // Normal
															{4,5,60}, // Hard
															{5,7,70}	// Very Hard
															};	//!< エクスポイントテーブル
	private static GameObject fadePrefab;	//!< フェードプレハブ
	private static FadePrefab fadeScript;	//!< フェードスクリプト

	//*** シーン管理用変数 ***
	private static GameObject nowScene;	//!< 今のシーンの情報
	private static string nowSceneName;	//!< 今のシーンの名前
	private static string preSceneName;	//!< 前のシーンの名前
	
	//*** ライフ管理用の変数 ***
	private static int[] playerLife;	//!< 現在のプレイヤーライフ
	private static int[] playerLifeInit;	//!< プレイヤーの初期ライフ
	/// <summary>
	/// While set, AddPlayerLife ignores damage and IsPlayerInvalidTime reports false regardless of
	/// the timer.
	/// </summary>
	private static bool isPlayerInvalid;
	private static float playerInvalidTime;	//!< 無効時間計測用
	
	//*** パラメーター表示用変数 ***
	private static Texture[] parameterTexture;	//!< パラメーター表示用テクスチャ
	private static Rect[] parameterRect;	//!< パラメーター表示の位置
	
	//*** エネミー管理用の変数 ***
	private  static float enemyAttackWaitTime;	//!< 敵が攻撃を開始するまでの待機時間
	/// <summary>
	/// While true, Update counts enemyBossAppearTime down and DrawGUI shows that countdown.
	/// </summary>
	private static bool isBossAppear;	//!< ボスの出現フラグ
	/// <summary>
	/// Set to -1 by Init and refilled by SetBossTimer. DrawGUI shows values below zero as 0.
	/// </summary>
	private static float enemyBossAppearTime;	//!< ボスの出現時間

	//*** ゲームリザルト関連の変数 ***
	private static int sExp = 0;	//!< リザルトエクスポイント
	private static int sSelectWeapon = 0;	//!< 選択兵器
	private static int sSelectWeaponLevel = 0;	//!< 選択兵器レベル
	
	//*** プレイヤー関連の変数 ***
	private static PlayerController refPlayerController;	//!< プレイヤーのコントローラー
	private static Transform refPlayerTransform;	//!< プレイヤーステートのトランスフォームの参照
	
	//*** ボス関連の変数 ***
	private static Vector3 bossPosition;	//!< 今のボスの位置
	private static int[] exBossType = null;	//!< 出現するExBossの種類
	private static GameObject sBossObject;	//!< 現在出現しているボスのゲームオブジェクト
	
	//*** その他変数郡 ***
	private static GameObject[] enemyObject;	//!< 敵オブジェクト配列
	private static GameObject sCameraObject;	//!< 現在のカメラオブジェクト
	private static int sControllerType = 0;	//!< 現在使用しているコントローラーの状態 0:シリアル 1:バーチャルパッド 2:ジャイロ
	/// <summary>
	/// Order of the three ships, copied from the player controller in Result so the next scene
	/// starts with it.
	/// </summary>
	private static int[] shipOrder = null;	//!< 船の順番
	private static EventBase eventClass = null;	//!< イベント情報のクラスの参照
	/// <summary>
	/// Counted by AddDeathEnemyCount, reset by Init, and added to the per-level enemy record in
	/// Save.
	/// </summary>
	private static int enemyDeathCount = 0;	//!< 敵を倒した数
	
	//*** リザルト用 ***
	private static bool sGameResult;	//!< ゲームの勝敗
	/// <summary>
	/// Seconds of play, accumulated from Time.deltaTime in Update and reset in Init.
	/// </summary>
	private static double playTime = 0;	//!< プレイしている時間
	/// <summary>
	/// Starts at 1 and is added to the per-level play-count record in Save. It is set to 0 there so
	/// a later Save in the same run does not count it again.
	/// </summary>
	private static int playCount = 1;	//!< プレイしていた回数
	private static int totalExp = 0;	//!< 取得エクスポイント
	
	//*** リザルトの最高記録 ***
	private static int recordHighscore = 0;
	private static int recordTotalExp = 0;
	private static int recordPlayCount = 0;
	private static int recordStageNumber = 0;
	private static int recordLoopCount = 0;

	private static bool isDebugMuteki = false;
	private static EnemyGenerator enemyGeneratorClass = null;
	/// <summary>
	/// Bit n is set when stage n may be entered. The code shown only ever ORs bits in, so once a
	/// stage is released it stays released.
	/// </summary>
	private static int releaseStageNumber = 0;

	

	//*** スタックテストでリスタートするフラグ ***
	private static bool isRestart = false;

	//*** コロニー色テスト ***
	private static int col_material_num = 1;
	/// <summary>
	/// Materials loaded from Resources and recoloured by ChangeColonyColor. Because these are the
	/// loaded assets themselves, the colour reaches every object that uses them.
	/// </summary>
	private static Material[] colMaterial;
    private static Color colColor;
	/// <summary>
	/// Colony parts recoloured alone on stages 3 and 6, while the five section materials are set
	/// back to grey.
	/// </summary>
	private static string[] colony_obj_name = {"garasu","garasu_02","colony_mae","colony_out_naibu"};
	private static string[] colony_obj_reset_name = {"Colony01_kukaku_1","Colony01_kukaku_2","Colony01_kukaku_3","Colony01_kukaku_4","Colony01_kukaku_5"}; 
	/// <summary>
	/// All colony parts, recoloured together on every stage other than 3 and 6.
	/// </summary>
	private static string[] colony_obj_all_name = {"garasu","garasu_02","colony_mae","colony_out_naibu","Colony01_kukaku_1","Colony01_kukaku_2","Colony01_kukaku_3","Colony01_kukaku_4","Colony01_kukaku_5"}; 

	/// <summary>
	/// Resets run-wide state when returning to the title: stage 1, loop 1, no weapon, one play
	/// counted, and fresh lives and ship order. It also reloads the controller, sound and level
	/// settings and the title-screen records from PlayerData.
	/// </summary>
	public static void TitleInit()
	{
		isDebugMuteki = false;
		nowStageNumber = 1;
		gameLoopCount = 1;
		isRestart = false;
		playCount = 1;
		
		//*** プレイヤーの武器の初期化 ***
		SetWeapon(0);
		
		//*** プレイヤーのライフの初待機 ***
		playerLife = new int[3];
		// Only the first ship starts with lives; the other two entries stay 0 until changed
		// elsewhere.
		playerLife[0] = PLAYER_LIFE_INIT;
		playerLifeInit = new int[3];
		playerLifeInit[0] = PLAYER_LIFE_INIT;
		shipOrder = new int[]{0,1,2};
				
		PlayerData playerInstance = PlayerData.GetInstance();
		int config = playerInstance.Get((int)PlayerData.DATA_KEY.CONFIG_PARAM);
		// A set virtual-pad bit in the stored config selects controller type 1, and otherwise type
		// 0 is used.
		if( (config & PlayerData.CONFIG_VIRTUAL_PAD_MASK) != 0 )
		{
			SetControllerType( 1 ); // ゲームパッドの場合
		}
		else
		{
			SetControllerType( 0 ); // スマホの場合
		}
		
		// Masking the config value with CONFIG_SOUND_LEVEL extracts the volume stored in the same
		// integer as the flags.
		MySound.setVolume(config & PlayerData.CONFIG_SOUND_LEVEL);
		config = playerInstance.Get((int)PlayerData.DATA_KEY.CONFIG_LEVEL);
		SetGameLevel(config);
		
		//*** リザルト用 ***
		recordHighscore = playerInstance.Get((int)PlayerData.DATA_KEY.STATUS_0_HISCORE + sGameLevel);
		recordTotalExp = playerInstance.Get((int)PlayerData.DATA_KEY.TOTAL_EXP);
		
		// The play-count record is the sum of the five per-level counts.
		recordPlayCount = 0;
		recordPlayCount += playerInstance.Get((int)PlayerData.DATA_KEY.STATUS_0_TIMES);
		recordPlayCount += playerInstance.Get((int)PlayerData.DATA_KEY.STATUS_1_TIMES);
		recordPlayCount += playerInstance.Get((int)PlayerData.DATA_KEY.STATUS_2_TIMES);
		recordPlayCount += playerInstance.Get((int)PlayerData.DATA_KEY.STATUS_3_TIMES);
		recordPlayCount += playerInstance.Get((int)PlayerData.DATA_KEY.STATUS_4_TIMES);
		
		// Resets the score together with the rest of the run state.
		Score.Init();
	}

	//*** 初期化 ***
	public static void Init( GameObject player )
	{
		// Must run first, because the event check near the end of Init and the event branches of
		// DrawGUI and AddExperience read nowSceneName.
		nowSceneName = SceneManager.GetActiveScene().name;
		
		// A restart set by SetRestartFlag keeps the current skybox. The flag is then cleared, so
		// only the next Init is affected.
		if( !isRestart )
		{
			ChangeSkyBox(Random.Range(0,11));
		}
		isRestart = false;
		
		//*** フェードプレハブ初期設定 ***
		fadePrefab = (GameObject)Resources.Load("FadePrefab");
		// A new fade object is instantiated on every Init, and fadeScript points at the newest
		// one. AddPlayerLife flashes it red on damage.
		GameObject fadeObject = GameObject.Instantiate( fadePrefab );
		fadeScript = (FadePrefab)fadeObject.GetComponent("FadePrefab");
		fadeScript.SetDestroy(false);	// 破棄しない
		
		WaveLaser.Init();
		
			// Runs a full collection, waits for finalizers, and collects again so that objects
			// freed by finalizers are reclaimed as well.
			System.GC.Collect();
			System.GC.WaitForPendingFinalizers();
			System.GC.Collect();
		
		//*** リザルト用変数の初期化 ***
		playTime = 0;
		enemyDeathCount = 0;
		totalExp = 0;
		isPlayerInvalid = false;
		
		//*** プレイヤーの座標の参照情報 ***
		refPlayerTransform = player.transform;
		
		//*** プレイヤーの参照情報 ***
		refPlayerController = (PlayerController)player.GetComponent("PlayerController");
		
		//*** プレイヤー関連の変数の初期化 ***
		playerInvalidTime = 0;
		// Covers entering play without TitleInit having run, giving the same starting lives and
		// ship order.
		if( playerLife == null )
		{
			playerLife = new int[3];
			playerLife[0] = PLAYER_LIFE_INIT;
			playerLifeInit = new int[3];
			playerLifeInit[0] = PLAYER_LIFE_INIT;
			shipOrder = new int[]{0,1,2};
		}
		
		// Each ship starts the scene with the lives saved in playerLifeInit, which Result fills
		// from the previous scene's remaining lives.
		for( int i = 0; i < PLAYER_TYPE_MAX; ++i )
		{
			playerLife[i] = playerLifeInit[i];
		}
		
		//*** 敵関連の変数の初期化 ***
		enemyAttackWaitTime = 0;
		// A negative value means no boss countdown has started yet.
		enemyBossAppearTime = -1;
		isBossAppear = false;
		enemyObject = new GameObject[ENEMY_MAX];
		
		// Three different EX boss types are drawn at stage 1, or when none exist yet, and are kept
		// for the rest of the run. GetExBossType maps stages 9 to 11 onto indices 0 to 2.
		if( nowStageNumber == 1 || exBossType == null )
		{
			exBossType = new int[3];
			int start = 0, end = 8;
			for( int i = 0; i < 3; ++i )
			{
				// The integer overload of Random.Range excludes its upper bound, so each draw is 0
				// to 7.
				int rand = Random.Range( start, end );
				
				bool flag = true;
				for( int j = 0; j < i; ++j )
				{
					if( exBossType[j] == rand )
					{
						flag = false;
						break;
					}
				}
				
				if ( flag )
				{
					exBossType[i] = rand;
				}
				else
				{
					// A duplicate draw repeats the same index, which ends once three distinct
					// values are found out of eight possible.
					--i;
				}
			}
		}
		EnemyParameter.LoadEnemyShot();
		
		//*** コロニー色テスト ***
		ChangeColonyColor();
		
		// Stages 1 to 8 are always released. The EX stages below depend on the saved total
		// experience reaching 2500, 5000 and 10000.
		releaseStageNumber |= 1 << ((int)STAGE_NUMBER.STAGE_1 & 31);
		releaseStageNumber |= 1 << ((int)STAGE_NUMBER.STAGE_2 & 31);
		releaseStageNumber |= 1 << ((int)STAGE_NUMBER.STAGE_3 & 31);
		releaseStageNumber |= 1 << ((int)STAGE_NUMBER.STAGE_4 & 31);
		releaseStageNumber |= 1 << ((int)STAGE_NUMBER.STAGE_5 & 31);
		releaseStageNumber |= 1 << ((int)STAGE_NUMBER.STAGE_6 & 31);
		releaseStageNumber |= 1 << ((int)STAGE_NUMBER.STAGE_7 & 31);
		releaseStageNumber |= 1 << ((int)STAGE_NUMBER.STAGE_8 & 31);
		PlayerData playerData = PlayerData.GetInstance();
			int sScore = playerData.Get((int)PlayerData.DATA_KEY.TOTAL_EXP);
			if( sScore >= 2500 )
			{
				releaseStageNumber |= 1 << ((int)STAGE_NUMBER.EX_STAGE_9 & 31);
			}
			
			if( sScore >= 5000 )
			{
				releaseStageNumber |= 1 << ((int)STAGE_NUMBER.EX_STAGE_10 & 31);
			}
			
			if( sScore >= 10000 )
			{
				releaseStageNumber |= 1 << ((int)STAGE_NUMBER.EX_STAGE_11 & 31);
			}
		
		// Loads the spendable experience carried between scenes. AddExperience changes it and Save
		// writes it back.
		sExp = PlayerData.GetInstance().Get((int)PlayerData.DATA_KEY.EXP);
		
		//*** リザルト用 ***
		recordHighscore = playerData.Get((int)PlayerData.DATA_KEY.STATUS_0_HISCORE + sGameLevel);
		recordTotalExp = playerData.Get((int)PlayerData.DATA_KEY.TOTAL_EXP);
		// Per-level records are read at the key for level 0 plus the current sGameLevel.
		recordStageNumber = playerData.Get((int)PlayerData.DATA_KEY.STATUS_0_STAGE + sGameLevel);
		recordLoopCount = playerData.Get((int)PlayerData.DATA_KEY.STATUS_0_LOOP + sGameLevel);
		
		// Must come after refPlayerController is set above, because it receives that controller.
		AttackBase.InitAttackBase( GetPlayerController() );
		
		enemyDeathCount = 0;
		
		// Only the "event" scene keeps the event set by SetEvent, and every other scene drops it.
		if( nowSceneName != "event" )
		{
			eventClass = null;
		}
		
		//*** gui情報を初期化状態にしておく ***
		ngui_interface.init();
		
		//*** BOMのゲージを見えないようにしておく ***
		ngui_interface.infomation_disp(ngui_interface.DISP_MODE.INFO_BOM, false);
		
		//*** 待機中に経過時間を見えないようにしておく ***
		ngui_interface.infomation_disp(ngui_interface.DISP_MODE.INFO_TIME, false);
		
		//*** 待機中にチャージを見えないようにしておく ***
		ngui_interface.infomation_disp(ngui_interface.DISP_MODE.INFO_CHARGE, false);
		
		//*** 残りライフをセットしておく ***
		ngui_interface.set_gauge(ngui_interface.GAUGE.BLUE,playerLife[0]);
		// The three gauges are blue, red and green for ships 0, 1 and 2.
		ngui_interface.set_gauge(ngui_interface.GAUGE.RED,playerLife[1]);
		ngui_interface.set_gauge(ngui_interface.GAUGE.GREEN,playerLife[2]);
		
		//*** 所持経験値をセット ***
		ngui_interface.update_exp(sExp);
	}
	
	//*** 更新 ***
	public static void Update()
	{
		//*** gui情報を更新する ***
		ngui_interface.update();
		
		// All timers run off the same frame delta. The attack-wait and invincibility timers keep
		// going below zero, and the checks only test for a negative or positive value.
		float dt = Time.deltaTime;
		
		enemyAttackWaitTime -= dt;
		playerInvalidTime -= dt;
		// The boss countdown runs only between SetBossAppearFlag and SetBossDeathFlag.
		if( isBossAppear )
		{
			enemyBossAppearTime -= dt;
		}
		playTime += (double)dt;
	}
	
	//*** シーンの参照用メソッド ***
	public static void SetNowScene( GameObject scene )
	{
		nowScene = scene;
	}
	
	public static void ChangeScene( string nextScene )
	{
		// Requires SetNowScene to have been called. The scene object's "StartChangeScene" handler
		// receives the next scene name.
		nowScene.SendMessage( "StartChangeScene",nextScene );
	}
	
	public static void SetPreSceneName( string name )
	{
		preSceneName = name;
	}
	
	public static string GetPreSceneName()
	{
		return preSceneName;
	}
	
	public static SceneState GetSceneState()
	{
		// Reads the state from the BaseScene component on the object given to SetNowScene.
		BaseScene scene = nowScene.GetComponent<BaseScene>();
		return scene.GetSceneState();
	}
	
	//*** プレイヤーライフ管理用のメソッド ***
	public static int GetPlayerLife( int type )
	{
		// The type argument indexes the three-ship array, so it is 0, 1 or 2.
		return playerLife[type];
	}
	
	/// <summary>
	/// A negative life amount is damage. It applies only when isPlayerInvalid is false, flashes red
	/// if the hit ship is the current main ship, and starts invincibility. A positive amount heals
	/// up to PLAYER_LIFE_INIT. For example, 4 lives plus 3 gives 5.
	/// </summary>
	public static void AddPlayerLife( int type, int life )
	{
		if( life < 0 )
		{
			if( !isPlayerInvalid )
			{
				// The main type is reduced modulo 3 to compare it with the ship index.
				if( refPlayerController.GetMainType() % 3 == type )
				{
					fadeScript.SetFadeColor(1.0f,0,0);
					fadeScript.FadeRequest(EnumFade.FADE_IN,0.1f);
				}
				
				playerLife[type] += life;
				// Landing exactly on 0 gives 2 seconds of invincibility, and any other result
				// gives 1 second.
				if( playerLife[type] == 0 )
				{
					playerInvalidTime = PLAYER_INVALID_TIME * 2;
				}
				else
				{
					playerInvalidTime = PLAYER_INVALID_TIME;
				}
			}
		}
		else
		{
			playerLife[type] += life;
			if( playerLife[type] > PLAYER_LIFE_INIT )
			{
				playerLife[type] = PLAYER_LIFE_INIT;
			}	
		}
			
		// With debug invincibility on, a ship that would drop to 0 or below keeps 1 life.
		// Otherwise the value is clamped to 0 and the gauges are refreshed at once.
		if( playerLife[type] <= 0 )
		{
			if( isDebugMuteki )
			{
				playerLife[type] = 1;
			}
			else
			{
				playerLife[type] = 0;
				ngui_interface.set_gauge(ngui_interface.GAUGE.BLUE,playerLife[0]);
				ngui_interface.set_gauge(ngui_interface.GAUGE.RED,playerLife[1]);
				ngui_interface.set_gauge(ngui_interface.GAUGE.GREEN,playerLife[2]);
			}
		}
	}

	public static bool IsPlayerInvalidTime()
	{
		// The isPlayerInvalid flag takes priority and forces false. Otherwise the result is true
		// while the countdown set by damage or Continue is still positive.
		if( isPlayerInvalid ) return false;
		return ( playerInvalidTime > 0 ) ? true : false;
	}
	
	//*** 描画メソッド ***
	public static void DrawGUI()
	{
		//*** 残りライフをセットしておく ***
		ngui_interface.set_gauge(ngui_interface.GAUGE.BLUE,playerLife[0]);
		ngui_interface.set_gauge(ngui_interface.GAUGE.RED,playerLife[1]);
		ngui_interface.set_gauge(ngui_interface.GAUGE.GREEN,playerLife[2]);
		
		//*** チャージ度を更新しておく ***
		int charge = refPlayerController.GetChargePercent();
		ngui_interface.set_gauge(ngui_interface.GAUGE.CHARGE,charge);

		//*** 倒した敵の記録をセットしておく ***
		ngui_interface.update_score(Score.GetScore());

		//*** 所持経験値をセット ***
		ngui_interface.update_exp(sExp);

		//*** ボス出現時間をセット ***
		if(isBossAppear) {
			// The countdown is truncated to whole seconds and floored at 0 before being shown.
			int appear_time = (int)enemyBossAppearTime;
			if(appear_time < 0) appear_time = 0;
			ngui_interface.infomation_disp(ngui_interface.DISP_MODE.INFO_TIME, true);
			ngui_interface.update_time(appear_time);
		}
		else if( nowSceneName == "event" )
		{
			// In the "event" scene the time display shows the event's own timer, so eventClass
			// must be set through SetEvent.
			ngui_interface.update_time((int)eventClass.GetTimer());
		}
		else {
			ngui_interface.infomation_disp(ngui_interface.DISP_MODE.INFO_TIME, false);
		}
		
		//*** プレイヤー固有の描画処理 ***
		refPlayerController.DrawGUI();
	}
	
	//*** 敵の攻撃待機用メソッド ***
	public static bool IsEnemyAttack()
	{
		// True once StopEnemyAttack's wait has run out. It is true right after Init too, since the
		// timer starts at 0 and the first Update makes it negative.
		return ( enemyAttackWaitTime < 0 ) ? true : false;
	}
	
	public static void StopEnemyAttack()
	{
		// Restarts the wait. Update then counts it down for about one second.
		enemyAttackWaitTime = ENEMY_ATTACK_WAIT_TIME;
	}
	
	public static void SetBossTimer()
	{
		enemyBossAppearTime = ENEMY_BOSS_APPEAR_TIME;
		// Stage 8 and the EX stages use the 100-second countdown, and earlier stages use 70
		// seconds.
		if( nowStageNumber >= (int)STAGE_NUMBER.STAGE_8 )
		{
			enemyBossAppearTime = ENEMY_LASTBOSS_APPEAR_TIME;
		}
	}
	
	public static float GetBossTimer()
	{
		return enemyBossAppearTime;
	}
	
	public static void SetBossAppearFlag()
	{
		// Starting the boss both raises the flag and restarts the countdown.
		isBossAppear = true;
		SetBossTimer();
	}
	
	public static void SetBossDeathFlag()
	{
		isBossAppear = false;
		// Turns the time display on. DrawGUI then hides it again on its next call unless the scene
		// is "event".
		ngui_interface.infomation_disp(ngui_interface.DISP_MODE.INFO_TIME, true);
	}
	
	public static bool IsBossAppearFlag()
	{
		return isBossAppear;
	}
	
	public static void OnStartManagerScene()
	{
		// Re-enables the behaviour found on the current scene object.
		object nowSceneMonob = nowScene.GetComponent("MonoBehaviour");
		((MonoBehaviour)nowSceneMonob).enabled = true;
	}
	
	public static Vector3 GetPlayerPosition()
	{
		return Vector3.up;
	}
	
	//*** メインで選択された兵器を設定 ***
	public static void SetWeapon( int weapon )
	{
		// Weapon 0 means none and always has level 0. Weapon n looks up equipment slot n-1, except
		// in the "event" scene where the level is 0.
		sSelectWeapon = weapon;
		
		if( sSelectWeapon != 0 ) 
		{
			if( SceneManager.GetActiveScene().name != "event" )
			{
				sSelectWeaponLevel = ngui_equipment.get_weapon_level(weapon - 1);
			}
			else
			{
				sSelectWeaponLevel = 0;
			}
		}
		else
		{
			sSelectWeaponLevel = 0;
		}
	}
	
	public static int GetWeapon()
	{
		return sSelectWeapon;
	}
	
	public static PlayerController GetPlayerController()
	{
		return refPlayerController;
	}
	
	public static int[] GetShipOrder()
	{
		return shipOrder;
	}
	
	public static void SetBossPosition( Vector3 position )
	{
		bossPosition = position;
	}
	
	public static Vector3 GetBossPosition()
	{
		return bossPosition;
	}
	
	public static UnityEngine.GameObject[] GetEnemyObjectArray()
	{
		return enemyObject;
	}
	
	public static int GetGameRank()
	{
		if( gameLoopCount <= 1 )
		{
			// First loop uses columns 0 to 10 for stages 1 to 11.
			return rankTable[ GetGameLevel(), nowStageNumber - 1 ];
		}
		else if( gameLoopCount == 2 )
		{
			// Second loop shifts by 11, so stage 1 reads column 11 and stage 11 reads column 21.
			return rankTable[ GetGameLevel(), nowStageNumber - 1 + 11 ];
		}
		// From the third loop on, the rank is fixed at the maximum of 10.
		return GAME_RANK_MAX;
	}
	
	public static void SetGameRank( int rank )
	{
		sGameRank = rank;
		
		// Caps the rank at GAME_RANK_MAX. Values below the cap are stored as given.
		if( sGameRank >= GAME_RANK_MAX )
		{
			sGameRank = GAME_RANK_MAX;
		}
	}
	
	public static void SetCameraObject( UnityEngine.GameObject cameraObject )
	{
		sCameraObject = cameraObject;
	}
	
	public static GameObject GetCameraObject()
	{
		return sCameraObject;
	}
	
	public static void SetBossObject( UnityEngine.GameObject bossObject )
	{
		sBossObject = bossObject;
	}
	
	public static UnityEngine.GameObject GetBossObject()
	{
		return sBossObject;
	}
	
	//*** 全ての自機がやられているかどうかを返す ***
	public static bool IsPlayerDeath()
	{
		// True only if no ship has positive life. A single ship with 1 life makes it false.
		bool playerDeath = true;
		for( int i = 0; i < PLAYER_TYPE_MAX; ++i )
		{
			if( playerLife[i] > 0 )
			{
				playerDeath= false;
				break;
			}
		}
		return playerDeath;
	}
	
	//!< リザルト情報のセーブ
	public static void Save()
	{
		PlayerData playerInstance = PlayerData.GetInstance();
		Debug.Log( "Save SceneManager.GetActiveScene().name=" + SceneManager.GetActiveScene().name );
		if( SceneManager.GetActiveScene().name == "play" )
		{
			// In the "play" scene, six per-level records are read, merged with this run's values,
			// and written back at the key for level 0 plus sGameLevel.
			int count = 6;
			int[] id = new int[count];
			int[] workData = new int[count];
			
			id[0] = (int)PlayerData.DATA_KEY.STATUS_0_LOOP + sGameLevel;
			id[1] = (int)PlayerData.DATA_KEY.STATUS_0_STAGE + sGameLevel;
			id[2] = (int)PlayerData.DATA_KEY.STATUS_0_HISCORE + sGameLevel;
			id[3] = (int)PlayerData.DATA_KEY.STATUS_0_HOURS + sGameLevel;
			id[4] = (int)PlayerData.DATA_KEY.STATUS_0_TIMES + sGameLevel;
			id[5] = (int)PlayerData.DATA_KEY.STATUS_0_ENEMIES + sGameLevel;
			
			for( int i = 0; i < count; ++i )
			{
				workData[i] = playerInstance.Get(id[i]);
			}
			
			// A positive result while the stage counter is at STAGE_1 sets the CONFIG_HARD flag,
			// and also CONFIG_VERY_HARD when playing Very Hard.
			if( sGameResult && nowStageNumber == (int)STAGE_NUMBER.STAGE_1 )
			{
				playerInstance.Set((int)PlayerData.DATA_KEY.CONFIG_HARD,1);
				if( sGameLevel == (int)GAME_LEVEL.VERY_HARD )
				{
					playerInstance.Set((int)PlayerData.DATA_KEY.CONFIG_VERY_HARD,1);
				}
			}

			//*** 上書き情報の記録 ***
			if( gameLoopCount > workData[0] )
			{
				// A deeper loop replaces both loop and stage. For example, a stored loop 1 stage 5
				// becomes loop 2 stage 2.
				workData[0] = gameLoopCount;
				workData[1] = nowStageNumber;
			}
			else if( ( gameLoopCount == workData[0] ) && ( nowStageNumber > workData[1] ) )
			{
				// On the same loop, only a later stage replaces the stored stage.
				workData[1] = nowStageNumber;
			}
			
			// The high score includes the life bonus from GetTotalScore, not just the raw score.
			int newScore = GetTotalScore();
			if( newScore > workData[2] )
			{
				workData[2] = newScore;
			}
			
			// Adds the whole minutes of playTime, since playTime is in seconds, and caps the
			// result one below PlayerData.MAX_TIME.
			workData[3] += (int)(playTime/60.0);
			if(workData[3] >= PlayerData.MAX_TIME)
			{
				workData[3] = PlayerData.MAX_TIME - 1;
			}
			
			// Adds this run's play count, caps it at 9999, then sets playCount to zero so another
			// Save in the same run adds nothing.
			workData[4] += playCount;
			if( workData[4] > 9999 )
			{
				workData[4] = 9999;
			}
			playCount = 0;
			
			// Adds this scene's kills and caps the record at PlayerData.MAX_DESTROY_DATA.
			workData[5] += enemyDeathCount;
			if( workData[5] > PlayerData.MAX_DESTROY_DATA )
			{
				workData[5] = PlayerData.MAX_DESTROY_DATA;
			}
			
			for( int i = 0; i < count; ++i )
			{
				playerInstance.Set(id[i],workData[i]);
			}
			
			// TOTAL_EXP grows by the experience gained since Init, and EXP is overwritten with the
			// current spendable amount.
			int setWorkData = playerInstance.Get((int)PlayerData.DATA_KEY.TOTAL_EXP) + totalExp;
			playerInstance.Set((int)PlayerData.DATA_KEY.TOTAL_EXP,setWorkData);
			
			playerInstance.Set((int)PlayerData.DATA_KEY.EXP,sExp);
		}
		
		if( SceneManager.GetActiveScene().name == "event" )
		{
			//*** イベントスタック用処理 ***
			playerInstance.Set((int)PlayerData.DATA_KEY.EVENT_0 + 00, ngui_events.get_data(0));
			// Together with the line above and the lines below, this copies the ten event values
			// from the event UI into the ten consecutive EVENT keys.
			playerInstance.Set((int)PlayerData.DATA_KEY.EVENT_0 + 01, ngui_events.get_data(1));
			playerInstance.Set((int)PlayerData.DATA_KEY.EVENT_0 + 02, ngui_events.get_data(2));
			playerInstance.Set((int)PlayerData.DATA_KEY.EVENT_0 + 03, ngui_events.get_data(3));
			playerInstance.Set((int)PlayerData.DATA_KEY.EVENT_0 + 04, ngui_events.get_data(4));
			playerInstance.Set((int)PlayerData.DATA_KEY.EVENT_0 + 05, ngui_events.get_data(5));
			playerInstance.Set((int)PlayerData.DATA_KEY.EVENT_0 + 06, ngui_events.get_data(6));
			playerInstance.Set((int)PlayerData.DATA_KEY.EVENT_0 + 07, ngui_events.get_data(7));
			playerInstance.Set((int)PlayerData.DATA_KEY.EVENT_0 + 08, ngui_events.get_data(8));
			playerInstance.Set((int)PlayerData.DATA_KEY.EVENT_0 + 09, ngui_events.get_data(9));

			//*** イベントランクを記録するプログラム***
			int count = (int)GameManager.GAME_RANK_MAX;
			int[] id = new int[count];
			int[] rank_data = new int[5];
			for( int i = 0; i < count; ++i )
			{
				id[i] =  (int)PlayerData.DATA_KEY.EVENT_0 + i;
				// For each of the five low bits (1, 2, 4, 8, 16), counts how many of the ten event
				// values have it set. Multiplying by GAME_RANK_MAX does not change whether the
				// result is zero. For example, values 3 and 1 give bit counts 2 and 1 for the
				// first two bits.
				rank_data[0] += (GameManager.GAME_RANK_MAX*(playerInstance.Get(id[i])&1)==0)?0:1;
				rank_data[1] += (GameManager.GAME_RANK_MAX*(playerInstance.Get(id[i])&2)==0)?0:1;
				rank_data[2] += (GameManager.GAME_RANK_MAX*(playerInstance.Get(id[i])&4)==0)?0:1;
				rank_data[3] += (GameManager.GAME_RANK_MAX*(playerInstance.Get(id[i])&8)==0)?0:1;
				rank_data[4] += (GameManager.GAME_RANK_MAX*(playerInstance.Get(id[i])&16)==0)?0:1;
			}
			// Stores the five counts as five consecutive STATUS_0_EVENT records.
			for( int i = 0; i < 5; ++i )
			{
				playerInstance.Set((int)PlayerData.DATA_KEY.STATUS_0_EVENT + i, rank_data[i]);
			}
			
		}
		//*** スタック情報の保存 ***
		if (preSceneName == "equip")
		{
			// Runs when coming from the "equip" scene and stores the levels of equipment slots 0
			// to 8.
			playerInstance.Set((int)PlayerData.DATA_KEY.SUB_LEVEL_0, ngui_equipment.get_weapon_level(0));
			playerInstance.Set((int)PlayerData.DATA_KEY.SUB_LEVEL_1, ngui_equipment.get_weapon_level(1));
			playerInstance.Set((int)PlayerData.DATA_KEY.SUB_LEVEL_2, ngui_equipment.get_weapon_level(2));
			playerInstance.Set((int)PlayerData.DATA_KEY.SUB_LEVEL_3, ngui_equipment.get_weapon_level(3));
			playerInstance.Set((int)PlayerData.DATA_KEY.SUB_LEVEL_4, ngui_equipment.get_weapon_level(4));
			playerInstance.Set((int)PlayerData.DATA_KEY.SUB_LEVEL_5, ngui_equipment.get_weapon_level(5));
			playerInstance.Set((int)PlayerData.DATA_KEY.SUB_LEVEL_6, ngui_equipment.get_weapon_level(6));
			playerInstance.Set((int)PlayerData.DATA_KEY.SUB_LEVEL_7, ngui_equipment.get_weapon_level(7));
			playerInstance.Set((int)PlayerData.DATA_KEY.SUB_LEVEL_8, ngui_equipment.get_weapon_level(8));
		}
		
		// Nothing reaches storage until this call, so all the Set calls above only change
		// PlayerData in memory.
		playerInstance.Save();
	}
	
	//!< リザルト情報情報のロード
	public static void Load()
	{
		PlayerData playerInstance = PlayerData.GetInstance();
		// Loads saved data into the PlayerData instance that the other methods read from.
		playerInstance.Load();
	}
	
	public static Transform GetPlayerTransform()
	{
		return refPlayerTransform;
	}
	
	//*** エクスポイント追加処理 ***
	public static void AddExperience( EXP type )
	{
		// The "event" scene grants and takes no experience.
		if( nowSceneName == "event" )
		{
			return;
		}
		int exp = 0;
		bool isAttention = true;
		
		//1周目
		if( gameLoopCount == 1 )
		{
		
			// The first loop reads exp_point. Any type not handled in this switch leaves exp at 0.
			switch( type )
			{
				case EXP.ZAKO:
					exp = exp_point[GetGameLevel(),0];
					break;
					
				case EXP.MIDDLE:
					exp = exp_point[GetGameLevel(),1];
					break;
					
				case EXP.BOSS:
					exp = exp_point[GetGameLevel(),2];
					isAttention = false;
					break;
					
				case EXP.CONTINUE:
					exp = -CONTINUE_EXP;
					isAttention = false;
					break;
			}
		}
		
		//2周目以降
		else
		{
			// From the second loop on, the larger exp_point_loop values apply.
			switch( type )
			{
				case EXP.ZAKO:
					exp = exp_point_loop[GetGameLevel(),0];
					break;
					
				case EXP.MIDDLE:
					exp = exp_point_loop[GetGameLevel(),1];
					break;
					
				case EXP.BOSS:
					exp = exp_point_loop[GetGameLevel(),2];
					isAttention = false;
					break;
					
				case EXP.CONTINUE:
					exp = -CONTINUE_EXP;
					isAttention = false;
					break;
			}
			
		}
		
		// Only ZAKO and MIDDLE gains show a popup, because boss and continue amounts clear
		// isAttention.
		if( isAttention ) ngui_interface.popup_set_exp_disp(exp);
		// A gain raises both spendable experience (capped at 9,999,999) and the run total (capped
		// at PlayerData.MAX_EXP).
		if( exp >= 0 )
		{
			int tempExp = exp;
					
			
			//*** 所持金追加分 ***
			sExp += tempExp;

			//*** トータルエクスポイント加算分 ***
			totalExp += tempExp;

			if( sExp > 9999999 )
			{
				sExp = 9999999;
			}
			if( totalExp > PlayerData.MAX_EXP )
			{
				totalExp = PlayerData.MAX_EXP;
			}
		}
		else
		{
			// A loss, only from CONTINUE here, lowers the spendable amount and floors it at 0. The
			// run total is left unchanged.
			sExp += exp;
			if( sExp < 0 )
			{
				sExp = 0;
			} 
		}
	}
	
	public static void SetControllerType( int type )
	{
		// Accepts types 0, 1 and 2. Any other value leaves the current type unchanged.
		if( 0 <= type && type <= 2 )
		{
			sControllerType = type;
		}
	}
	
	public static int GetControllerType()
	{
		return sControllerType;
	}

	public static int[] GetEventEnemyTable()
	{
		// Requires an event set through SetEvent, which only survives Init in the "event" scene.
		return eventClass.GetEventEnemyTable();
	}
	
	public static void AddDeathEnemyCount()
	{
		++enemyDeathCount;
	}
	
	public static int GetDeathEnemyCount()
	{
		return enemyDeathCount;
	}
	
	public static EventBase GetEventClass()
	{
		return eventClass;
	}
	
	public static void SetEvent( int eventNumber )
	{
		// Every event starts at stage 1. The number-to-class mapping below is not in order, and
		// numbers outside 0 to 9 fall back to Event01.
		SetStageNumber(1);
		switch( eventNumber )
		{
			case 9:
				eventClass = new Event01();
				break;
				
			case 2:
				eventClass = new Event02();
				break;
				
			case 3:
				eventClass = new Event03();
				break;
				
			case 7:
				eventClass = new Event04();
				break;
				
			case 1:
				eventClass = new Event05();
				break;
				
			case 6:
				eventClass = new Event06();
				break;
				
			case 8:
				eventClass = new Event07();
				break;
				
			case 0:
				eventClass = new Event08();
				break;
				
			case 4:
				eventClass = new Event09();
				break;
				
			case 5:
				eventClass = new Event10();
				break;
				
			default:
				eventClass = new Event01();
				break;
		}
	}
	
	public static void SetPlayerLife( int type, int life )
	{
		// Writes the value directly, with no clamping, no gauge update and no invincibility.
		playerLife[type] = life;
	}
	
	public static void ChangeUnion()
	{
		refPlayerController.ChangeUnion();
	}
	
	public static void ChangeWeapon()
	{
		refPlayerController.ChangeWeapon();
	}
	
	public static int GetStageNumber()
	{
		return nowStageNumber;
	}
	
	public static int GetLoopCount()
	{
		return gameLoopCount;
	}
	
	public static bool SetStageNumber(int stage)
	{
		// Stages 1 to 8 are always accepted.
		if( STAGE_NUMBER.STAGE_1 <= (STAGE_NUMBER)stage && (STAGE_NUMBER)stage <= STAGE_NUMBER.STAGE_8 )
		{
			nowStageNumber = stage;
		}
		else if( STAGE_NUMBER.EX_STAGE_9 <= (STAGE_NUMBER)stage && (STAGE_NUMBER)stage <= STAGE_NUMBER.EX_STAGE_11 )
		{
			// EX stages are released first when the saved total experience exceeds 2500, 5000 and
			// 10000, using strict comparisons unlike the ones in Init.
			int debugTotalExp = PlayerData.GetInstance().Get((int)PlayerData.DATA_KEY.TOTAL_EXP);
			if( debugTotalExp > 2500 ) ReleaseStageNumber((int)STAGE_NUMBER.EX_STAGE_9);
			if( debugTotalExp > 5000 ) ReleaseStageNumber((int)STAGE_NUMBER.EX_STAGE_10);
			if( debugTotalExp > 10000 ) ReleaseStageNumber((int)STAGE_NUMBER.EX_STAGE_11);

			// An EX stage whose bit is not set is refused: the method returns false and the stage
			// stays the same.
			if( ( releaseStageNumber & (1 << stage) ) != 0 )
			{
				nowStageNumber = stage;
			}
			else
			{
				return false;
			}
		}
		else
		{
			// Any value outside 1 to 11 starts the next loop at stage 1. For example, passing 12
			// after stage 11 gives loop 2, stage 1.
			++gameLoopCount;
			nowStageNumber = 1;
		}
		return true;
	}
	
	public static bool DebugSetStageNumber(int stage )
	{
		// Same as SetStageNumber, but EX stages are accepted without checking releaseStageNumber.
		if( STAGE_NUMBER.STAGE_1 <= (STAGE_NUMBER)stage && (STAGE_NUMBER)stage <= STAGE_NUMBER.STAGE_8 )
		{
			nowStageNumber = stage;
		}
		else if( STAGE_NUMBER.EX_STAGE_9 <= (STAGE_NUMBER)stage && (STAGE_NUMBER)stage <= STAGE_NUMBER.EX_STAGE_11 )
		{
			nowStageNumber = stage;
		}
		else
		{
			++gameLoopCount;
			nowStageNumber = 1;
		}
		return true;
	}
	
	public static bool ReleaseStageNumber( int release )
	{
		// Only EX stages 9 to 11 can be released here, and any other value returns false without
		// changing the mask.
		if( STAGE_NUMBER.EX_STAGE_9 <= (STAGE_NUMBER)release && (STAGE_NUMBER)release <= STAGE_NUMBER.EX_STAGE_11 )
		{
			releaseStageNumber |= 1 << (release & 31);
			return true;
		}
		return false;
	}
	
	public static int GetGameLoop()
	{
		return gameLoopCount;
	}
	
	public static int GetGameLevel()
	{
		// The active scene name decides which stored level is returned.
		return SceneManager.GetActiveScene().name == "event" ? sEventGameLevel : sGameLevel;
	}
	
	public static void SetGameLevel(int level)
	{
		// In the "eventselect" scene the value goes to the event level, and in every other scene
		// to the normal level. Out-of-range values are ignored in both.
		if( SceneManager.GetActiveScene().name == "eventselect" )
		{
			if( (int)GAME_LEVEL.VERY_EASY <= level && level < (int)GAME_LEVEL.MAX )
			{
				sEventGameLevel = level;
			}
		}
		else
		{
			if( (int)GAME_LEVEL.VERY_EASY <= level && level < (int)GAME_LEVEL.MAX )
			{
				sGameLevel = level;
			}
		}
	}

	public static bool IsContinue()
	{
		// A continue costs CONTINUE_EXP, so at least 100 experience is needed.
		return ( sExp >= CONTINUE_EXP ) ? true : false;
	}
	
	public static void Continue()
	{
		// After restoring the player, this gives 2 seconds of invincibility, subtracts 100
		// experience through AddExperience, and resets the score to zero.
		refPlayerController.Continue();
		playerInvalidTime = PLAYER_INVALID_TIME * 2;
		AddExperience( EXP.CONTINUE );
		Score.AddScore( -Score.GetScore() );
	}
	
	public static void Result(bool flag)
	{
		// Keeps the ship order and remaining lives in static fields so Init can restore them in
		// the next scene, then sends the result to the scene object.
		shipOrder = refPlayerController.GetShipOrder();
		
        for( int i = 0; i < playerLifeInit.Length; ++i )
		{
			playerLifeInit[i] = playerLife[i];
		}
		
		nowScene.SendMessage( "Result",flag );
	}
	
	public static int GetExp()
	{
		return sExp;
	}
	
	public static int GetWeaponLevel()
	{
		return sSelectWeaponLevel;
	}
	
	public static int GetScore()
	{
		return Score.GetScore();
	}

	public static int GetTotalScore()
	{
		// Total remaining life across all ships is multiplied by a per-level bonus and added to
		// the score. For example, Normal with lives 3, 2 and 0 adds 5 × 100 = 500.
		int life = 0;
		int bonus = 0;
		
		for( int i = 0; i < playerLife.Length; ++i )
		{
			life += playerLife[i];
		}
		
		// Uses sGameLevel directly, so the event level is not consulted. Any level outside 0 to 4
		// gives no bonus.
		switch(sGameLevel)
		{
		case 0:
			bonus = 30;
			break;
		case 1:
			bonus = 50;
			break;
		case 2:
			bonus = 100;
			break;
		case 3:
			bonus = 150;
			break;
		case 4:
			bonus = 200;
			break;
		}
		
		return Score.GetScore() + life * bonus;
	}
	
	public static int GetRecordHighScore()
	{
		return recordHighscore;
	}
	
	public static int GetRecordTotalExp()
	{
		return recordTotalExp;
	}
	
	public static int GetRecordPlayCount()
	{
		return recordPlayCount;
	}
	
	public static int GetRecordStageNumber()
	{
		return recordStageNumber;
	}
	
	public static int GetRecordLoopCount()
	{
		return recordLoopCount;
	}
	
	public static void SetPlayerInvalid(bool flag)
	{
		isPlayerInvalid = flag;
	}
	
	public static void DebugSetPlayerMuteki(bool flag)
	{
		isDebugMuteki = flag;
	}
	
	public static int GetEnemyTableNumber()
	{
		// This and the other generator methods below require SetEnemyGeneratorClass to have been
		// called.
		return enemyGeneratorClass.GetTableNumber();
	}
	
	public static void SetEnemyGeneratorClass( EnemyGenerator generator )
	{
		enemyGeneratorClass = generator;
	}
	
	public static int GetBossType()
	{
		return enemyGeneratorClass.GetBossType();
	}
	
	public static EnemyGenerator GetEnemyGenerator()
	{
		return enemyGeneratorClass;
	}
	
	public static void WaitEnemyGenerator()
	{
		enemyGeneratorClass.WaitGenerator();
	}

	public static int GetExBossType( int stage )
	{
		// Stages 9, 10 and 11 map to the three boss types drawn in Init.
		return exBossType[stage - 9];
	}
	
	public static void SetResultFlag(bool flag)
	{
		sGameResult = flag;
	}
	
	public static bool GetResultFlag()
	{
		return sGameResult;
	}
	
	public static void ChangeSkyBox(int change)
	{
		// The names index by SKY_BOX_SIDE. The change argument must index textureName, so it must
		// be 0 to 10.
		string[] skyboxTextureName = { "_FrontTex","_BackTex","_LeftTex","_RightTex","_UpTex","_DownTex" };
		string[] textureName = { "001","002","003","004","005","006","007","008","009","010","011" };
		
		Material skyMaterial = RenderSettings.skybox;
		Material backMaterial = (Material)Resources.Load("True/Back/Skyboxes/back");
		
		string nowTextureName = backMaterial.mainTexture.name;
		
		// Redraws until the texture differs from the one currently on the back material, so each
		// call changes the background. If the current name is not in the list, the first choice is
		// kept.
		while(true)
		{
			if( textureName[change].CompareTo(nowTextureName) == 0 )
			{
				change = Random.Range(0,11);
			}
			else
			{
				break;
			}
		}

		// The chosen texture is loaded by name from the skybox resource folder.
		Texture skyTexture = (Texture)Resources.Load("True/Back/Skyboxes/" + textureName[change]);
		if(skyMaterial != null)
		{
			// Only the skybox's down face is replaced, and only when a skybox material is set.
			skyMaterial.SetTexture(skyboxTextureName[(int)SKY_BOX_SIDE.DOWN],skyTexture);
		}
		// The back material always receives the same texture.
		backMaterial.SetTexture("_MainTex",skyTexture);
	}

	public static void SetRestartFlag()
	{
		// Read and cleared by the next Init, which then keeps the current skybox.
		isRestart = true;
	}
	
    public static void ChangeColonyColor()
	{
		bool is_tuika = true;
		// Sets the default grey before the stage-based switch below picks the colour.
		colColor.r = 0.78f; colColor.g = 0.78f; colColor.b = 0.78f;
		// The switch value is the stage minus 1, so the (1.0, 0.4, 0.2) colour applies to stages
		// 2, 5 and 8, and the (0.4, 0.4, 0.8) colour to stages 3 and 6. All other stages,
		// including EX stages, use grey.
		switch( GetStageNumber()-1 )
		{
			case 1:
			case 4:
			case 7:
				colColor.r = 1.0f; colColor.g = 0.4f; colColor.b = 0.2f;
				is_tuika = true;
				break;
				
			case 2:
			case 5:
				colColor.r = 0.4f; colColor.g = 0.4f; colColor.b = 0.8f;
				is_tuika = false;
				break;
				
			case 0:
			default:
				colColor.r = 0.78f; colColor.g = 0.78f; colColor.b = 0.78f;
				is_tuika = true;
				break;
		}

		//*** 全部分を塗りつぶすかどうかによって処理を分ける ***
		if( is_tuika )
		{
			// Every colony part takes the chosen colour. Materials that fail to load are skipped.
			col_material_num = colony_obj_all_name.Length;
			colMaterial = new Material[col_material_num];
			for( int i=0 ; i<col_material_num ; ++i )
			{
				colMaterial[i] = (Material)Resources.Load("True/Colony3/Materials/" + colony_obj_all_name[i]);
				if(colMaterial[i] != null)
				{
					colMaterial[i].SetColor("_Color",colColor);
				}
			}
		}
		else
		{
			//*** コロニーの最初部分の塗りつぶし ***
			col_material_num = colony_obj_name.Length;
			// Only the four parts in colony_obj_name take the stage colour here.
			colMaterial = new Material[col_material_num];
			for( int i=0 ; i<col_material_num ; ++i )
			{
				colMaterial[i] = (Material)Resources.Load("True/Colony3/Materials/" + colony_obj_name[i]);
				if(colMaterial[i] != null)
				{
					colMaterial[i].SetColor("_Color",colColor);
				}
			}
			
			//*** 残り部分をデフォルト色にリセット ***
			colColor.r = 0.78f; colColor.g = 0.78f; colColor.b = 0.78f;
			// The five section materials go back to grey, so a colour left by an earlier stage
			// does not remain. Afterwards colMaterial holds only these five materials.
			col_material_num = colony_obj_reset_name.Length;
			colMaterial = new Material[col_material_num];
			for( int i=0 ; i<col_material_num ; ++i )
			{
				colMaterial[i] = (Material)Resources.Load("True/Colony3/Materials/" + colony_obj_reset_name[i]);
				if(colMaterial[i] != null)
				{
					colMaterial[i].SetColor("_Color",colColor);
				}
			}
		}
	}
}
