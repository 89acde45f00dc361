/*
 * Holds the game session in static fields: scene references, per-type player lives, enemy and boss
 * timers, experience, stage progress and the current event. Init must run first with the player
 * object, since it allocates the lives and enemy arrays and fetches the controller that DrawGUI,
 * AddPlayerLife and Continue use. Update ticks the timers each frame, and DrawGUI pushes lives,
 * charge, score, experience and the boss countdown to the NGUI layer. Stage moves go through
 * SetStageNumber, which checks extra stages against a bit mask filled by Init and
 * ReleaseStageNumber. Save and Load pass experience and high score through the PlayerData
 * singleton.
 */
using UnityEngine;

public class MpGameManager : MonoBehaviour {

	// MpPlayerController.InputButtonUpdate の戻り値
	public enum SCENE_STATE
	{
		NONE = 0,
		PAUSE = 1,
	}
	//
	//変数、定数宣言
	//
	
	//STATIC
	//
	//定数
	//
	public enum STAGE_NUMBER
	{
		STAGE_LOOP = 0,
		STAGE_1 = 1,
		STAGE_2 = 2,
		STAGE_3 = 3,
		STAGE_4 = 4,
		STAGE_5 = 5,
		STAGE_6 = 6,
		STAGE_7 = 7,
		STAGE_8 = 8,
		EX_STAGE_9 = 9,
		EX_STAGE_10 = 10,
		EX_STAGE_11 = 11,
        MAX
	}
	
	public enum GAME_LEVEL
	{
		VERY_EASY = 0,
		EASY,
		NORMAL,
		HARD,
		VERY_HARD,
        MAX
	}
	
	public const float TAP_SPACE_RATIO = 0.12495001f;
	public const int GAME_RANK_MAX = 10;
	public const int PLAYER_LIFE_INIT = 5;
	
	private const int PLAYER_TYPE_MAX = 3;
	/// <summary>
	/// Eleven slots, one per stage value from STAGE_1 to EX_STAGE_11, since MAX is 12; Init
	/// allocates enemyObject with this size.
	/// </summary>
	private const int ENEMY_MAX = (int)(STAGE_NUMBER.MAX - 1);
	private const float ENEMY_ATTACK_WAIT_TIME = 1.0f;
	private const float ENEMY_BOSS_APPEAR_TIME = 60.0f;

	private const int CONTINUE_EXP = 1000;

	//
	//変数
	//
	
	//何度も周回しているか

	private static int sGameLevel = (int)GAME_LEVEL.NORMAL;
	/// <summary>
	/// Rank from 1 up to GAME_RANK_MAX, raised by GameRankUp and SetGameRank and used to scale
	/// positive experience in AddExperience; GetGameRank does not read it.
	/// </summary>
	private static int sGameRank = 1;
	/// <summary>
	/// SetStageNumber and DebugSetStageNumber raise this whenever they get a stage outside 1 to 11.
	/// </summary>
	private static int gameLoopCount = 1;
	
	//今のステージ
	private static int nowStageNumber = (int)STAGE_NUMBER.STAGE_1;
	
	private static GameObject nowScene;
	private static string nowSceneName;
	private static string preSceneName;

	/// <summary>
	/// One life count per player type, indexed 0 to 2; it stays null until Init runs.
	/// </summary>
	private static int[] playerLife;
	private static float enemyAttackWaitTime;
	private static bool isBossAppear;
	private static float enemyBossAppearTime;
	
	private static int sExp;
	
	private	static int sSelectWeapon;
	
	private static MpPlayerController refPlayerController;
	private static Transform refPlayerTransform;
	
	// ボスの位置情報
	private static Vector3 bossPosition;
	private static GameObject	sBossObject;
	
	//
	//その他のScript
	//
	private static GameObject[]	enemyObject;
	
	private static GameObject sCameraObject;

	private static int sControllerType;

	/// <summary>
	/// Rows are indexed by sGameLevel (0 to 4) and columns by nowStageNumber minus 1 (stages 1 to
	/// 11), as GetGameRank reads it.
	/// </summary>
	private static int[,] rankTable = new int[,] {
		{ 1, 1, 2, 2, 3, 3, 4, 4, 4, 4, 4 },
		{ 3, 3, 4, 4, 5, 5, 6, 6, 6, 6, 6 },
		{ 5, 5, 6, 6, 7, 7, 8, 8, 8, 8, 8 },
		{ 5, 6, 7, 8, 8, 8, 8, 9, 9, 9, 9 },
		{ 8, 8, 9, 9, 9, 9,10,10,10,10,10 }
	};
	
	private static EventBase eventClass;

	private static int enemyDeathCount;
	
	/// <summary>
	/// Bit mask of opened stages, where bit n stands for stage n; Init sets bits 1 to 8 and
	/// ReleaseStageNumber adds 9 to 11. Bits are only ever set, never cleared.
	/// </summary>
	private static int releaseStageNumber;

	public static void TitleInit()
	{
		nowStageNumber = (int)STAGE_NUMBER.STAGE_1;
		GameManager.SetWeapon(0);
	}

	// ゲーム開始前初期化
	public static void Init(GameObject player)
	{
		// Must run before DrawGUI, GetPlayerLife, IsPlayerDeath and Continue, which index
		// playerLife and call the controller fetched here.
		nowSceneName = Application.loadedLevelName;
		
		refPlayerTransform = player.transform;

		refPlayerController = (MpPlayerController)player.GetComponent("MpPlayerController");

		// Every player type starts with PLAYER_LIFE_INIT lives, so each Init resets all three.
		playerLife = new int[PLAYER_TYPE_MAX];
		for(int i=0;i<PLAYER_TYPE_MAX;i++)
		{
			playerLife[i] = PLAYER_LIFE_INIT;
		}

		// 敵処理初期化
		enemyAttackWaitTime		= 0.0f;
		enemyBossAppearTime		= 0.0f;
		isBossAppear			= false;
		
		// 敵オブジェクト格納配列初期化
		enemyObject	= new GameObject[ENEMY_MAX];
		
		// ステージ1-8を開放状態に設定
		for(int i=(int)(STAGE_NUMBER.STAGE_1);i<=(int)(STAGE_NUMBER.STAGE_8);i++)
		{
			// OR-ing keeps extra stages opened earlier by ReleaseStageNumber; stages 1 to 8 set
			// mask bits 1 to 8.
			releaseStageNumber |= (1<<(i&0x3f));
		}
		Score.Init();
		
		// Experience is reloaded from saved data, so only what Save stored carries into a new run.
		sExp = PlayerData.GetInstance().Get((int)PlayerData.DATA_KEY.EXP);
		
		enemyDeathCount = 0;

		// In the event scene the event chosen earlier through SetEvent is kept; elsewhere it is
		// dropped, and GetEventClass returns null until SetEvent runs again.
		if (nowSceneName != "event") {
			eventClass = null;
		}
        ngui_interface.init();
	}

	//-----------------------------------------------------------------------------
	//
	// 更新
	//
	//-----------------------------------------------------------------------------
	public static void Update()
	{
        ngui_interface.update();
		float deltaTime = Time.deltaTime;

		// Keeps falling every frame; IsEnemyAttack reports true once it drops below zero, and
		// StopEnemyAttack pushes it back up to one second.
		enemyAttackWaitTime	-= deltaTime;
		if(isBossAppear)
		{
			// The boss countdown only runs after SetBossAppearFlag and may go negative; DrawGUI
			// clamps the shown value to zero.
			enemyBossAppearTime	-= deltaTime;
		}
	}
	
	//-----------------------------------------------------------------------------
	//
	// シーン管理
	//
	//-----------------------------------------------------------------------------
	public static void SetNowScene(GameObject scene)
	{
		nowScene = scene;	
	}
	public static void ChangeScene(string nextScene)
	{
		// Needs SetNowScene first; the scene object receives StartChangeScene with the target name
		// through Unity's SendMessage.
		nowScene.SendMessage("StartChangeScene",nextScene);
	}
	public static void SetPreSceneName(string name)
	{
		preSceneName = name;
	}
	public static string GetPreSceneName()
	{
		return preSceneName;
	}
	public static SceneState GetSceneState(){
		BaseScene scene = nowScene.GetComponent<BaseScene>();
		return scene.GetSceneState();
	}
	
	//-----------------------------------------------------------------------------
	//
	// プレイヤー管理
	//
	//-----------------------------------------------------------------------------
	public static int GetPlayerLife(int type)
	{
		return playerLife[type];
	}

	public static void AddPlayerLife(int type, int life)
	{
		// フェードテスト
		if (life < 0 && refPlayerController.GetMainType() == type)
		{
			// A red fade plays only when life is lost by the type the controller reports as main;
			// gains, and losses for other types, show nothing.
			GameObject	instance_fade = (GameObject)Instantiate(Resources.Load("FadePrefab"));
			FadePrefab fade = (FadePrefab)instance_fade.GetComponent("FadePrefab");
			fade.SetFadeColor(1.0f, 0.0f, 0.0f);
			fade.FadeRequest(EnumFade.FADE_IN, 0.1f);
		}
			
			
		// Only the lower bound is kept: 1 plus -3 gives 0, while gains have no upper cap here.
		playerLife[type] += life;
		if(playerLife[type] < 0 ){ playerLife[type] = 0;}
	}

	//-----------------------------------------------------------------------------
	//
	// GUI管理
	//
	//-----------------------------------------------------------------------------
	private enum PARAMETER_DRAW_TEXTURE
	{
		BLUE		= 0,
		RED			= 1,
		GREEN		= 2,
		CHARGE_GAUGE= 3,
		CHARGE_PERCENT	= 4,
		MAX			= 5
	}

	private enum PARAMETER_DRAW_RECT
	{
		// Life Character
		SHIELD_BLUE	= 0,
		BLUE_1		= 1,
		BLUE_2		= 2,
		BLUE_3		= 3,
		BLUE_4		= 4,
		BLUE_5		= 5,
		
		SHIELD_RED	= 6,
		RED_1		= 7,
		RED_2		= 8,
		RED_3		= 9,
		RED_4		= 10,
		RED_5		= 11,
		
		SHIELD_GREEN= 12,
		GREEN_1		= 13,
		GREEN_2		= 14,
		GREEN_3		= 15,
		GREEN_4		= 16,
		GREEN_5		= 17,
		
		// Charge
		CHARGE			= 18,
		CHARGE_GAUGE	= 19,
		CHARGE_PERCENT	= 20,
		
		MAX			= 21
	}

	public static void DrawGUI()
	{
        //================================================================================
        // NGUI
        //================================================================================
        ngui_interface.set_gauge(ngui_interface.GAUGE.BLUE,playerLife[0]);
        // Index 1 feeds the red gauge and index 2 the green one, matching the type order of
        // playerLife.
        ngui_interface.set_gauge(ngui_interface.GAUGE.RED,playerLife[1]);
        ngui_interface.set_gauge(ngui_interface.GAUGE.GREEN,playerLife[2]);
        int charge = refPlayerController.GetChargePercent();
        ngui_interface.set_gauge(ngui_interface.GAUGE.CHARGE, charge);
        ngui_interface.update_score(Score.GetScore());
        ngui_interface.update_exp(sExp);
		
        if(isBossAppear)
        {
            // Truncates to whole seconds, so 12.7 shows as 12, and a countdown past zero shows 0.
            int time = (int)enemyBossAppearTime;
            if (time < 0) { time = 0; }
            ngui_interface.infomation_disp(ngui_interface.DISP_MODE.INFO_TIME, true);
            ngui_interface.update_time(time);
        }
        else
        {
			// Without a boss, the timer panel still shows in the event scene and is hidden
			// elsewhere.
			if (nowSceneName != "event")
			{
            	ngui_interface.infomation_disp(ngui_interface.DISP_MODE.INFO_TIME, false);
			}
			else
			{
            	ngui_interface.infomation_disp(ngui_interface.DISP_MODE.INFO_TIME, true);
			}
        }
		refPlayerController.DrawGUI();
	}
	
	//-----------------------------------------------------------------------------
	//
	// 差分管理
	//
	//-----------------------------------------------------------------------------
	public static bool IsEnemyAttack()
	{
		return (enemyAttackWaitTime < 0)?true:false;
	}
	public static void StopEnemyAttack()
	{
		enemyAttackWaitTime = ENEMY_ATTACK_WAIT_TIME;
	}
	
	private static void SetBossTimer()
	{
		enemyBossAppearTime = ENEMY_BOSS_APPEAR_TIME;
	}
	public static float GetBossTimer()
	{
		return enemyBossAppearTime;
	}
	public static void SetBossAppearFlag()
	{
		// Each call restarts the 60-second countdown; only Init clears the flag again.
		SetBossTimer();
		isBossAppear = true;
	}
	public static bool IsBossAppearFlag()
	{
		return isBossAppear;
	}
	
	//-----------------------------------------------------------------------------
	//
	// シーン
	//
	//-----------------------------------------------------------------------------
	public static void OnStartManagerScene()
	{
		// Looks the component up by its type name string and enables it, so SetNowScene must have
		// set the scene object first.
		MonoBehaviour scene = (MonoBehaviour)nowScene.GetComponent("MonoBehaviour");
		scene.enabled = true;
	}
	
	//-----------------------------------------------------------------------------
	//
	// いろいろ
	//
	//-----------------------------------------------------------------------------
	public static Vector3 GetPlayerPosition()
	{
		return new Vector3(0.0f, 1.0f, 0.0f);
	}
	public static void SetWeapon(int weapon)
	{
		sSelectWeapon = weapon;
	}
	public static int GetWeapon()
	{
		return sSelectWeapon;
	}
	public static MpPlayerController GetPlayerController()
	{
		return refPlayerController;
	}

	public static void SetBossPosition(Vector3 position)
	{
		bossPosition = position;
	}
	public static Vector3 GetBossPosition()
	{
		return bossPosition;
	}
	
	public static GameObject[] GetEnemyObjectArray()
	{
		return enemyObject;
	}
	
	public static void GameRankUp()
	{
        PlayerData data = PlayerData.GetInstance();
        // Marks the current rank as reached in saved data by setting bit rank minus 1, then raises
        // the rank: at rank 1 bit 0 is set and the rank becomes 2, and from rank 9 on it stays at
        // 10.
        data.Set( (int)PlayerData.DATA_KEY.RANK, data.Get((int)PlayerData.DATA_KEY.RANK) | (1 << (sGameRank-1)) );
                // 今のゲームランク＋１
		sGameRank++;
		if( sGameRank >= GAME_RANK_MAX)
		{
			sGameRank =GAME_RANK_MAX;
		}
	}

	public static int GetGameRank()
	{
		// Derived from level and stage only: NORMAL (2) on stage 3 reads row 2, column 2, giving
		// 6. It expects nowStageNumber in 1 to 11.
		return (int)rankTable[ sGameLevel, nowStageNumber-1 ];
	}

	public static void SetGameRank(int rank)
	{
		// リプレイなどで、ゲームランクを指定する
		sGameRank = rank;
		// Only the upper bound is enforced, so a request above 10 plays at rank 10.
		if( sGameRank >= GAME_RANK_MAX)
		{
			sGameRank =GAME_RANK_MAX;
		}
	}

	// カメラ取得・設定
	public static void SetCameraObject(GameObject cameraObject)
	{
		sCameraObject = cameraObject;
	}

	public static GameObject GetCameraObject()
	{
		return sCameraObject;
	}

	// ボスオブジェクト取得・設定
	public static void SetBossObject(GameObject bossObject)
	{
		sBossObject = bossObject;
	}

	public static GameObject GetBossObject()
	{
		return sBossObject;
	}

	// 武器レベルの取得
	public static int GetWeaponLevel()
	{
		int returnLevel = 0;
		// Thresholds on experience: 150 gives level 0, 200 to 499 give 1, and 500 or more give 2.
		if( sExp < 200 )
		{
			returnLevel 	= 0;
		}
		else if( sExp < 500 )
		{
			returnLevel 	= 1;
		}
		else
		{
			returnLevel 	= 2;
		}
		
		return returnLevel;
	}
	
	public static bool IsPlayerDeath()
	{
		// True only when every type has 0 lives or fewer; a single type with life left makes it
		// false.
		bool returnFlag = true;

		for(int i=0;i<PLAYER_TYPE_MAX;i++)
		{
			if(playerLife[i] > 0)
			{
				returnFlag= false;
				break;
			}
		}

		return returnFlag;
	}

	// 保存
	public static void Save()
	{
		PlayerData data = PlayerData.GetInstance();
		data.Set( (int)PlayerData.DATA_KEY.HI_SCORE,	Score.GetHiScore() );
		// Experience and high score are written into the record before data.Save persists it.
		data.Set( (int)PlayerData.DATA_KEY.EXP,		sExp );
		data.Save();
	}

	// 読込
	public static void Load()
	{
		PlayerData data = PlayerData.GetInstance();
		data.Load();
	}

	// プレイヤーのTransform取得
	public static Transform GetPlayerTransform()
	{
		return refPlayerTransform;
	}

	public static void AddExperience(int exp)
	{
		// Gains grow by a tenth per rank above 1: 100 at rank 3 adds 100 + 10 * 2 = 120, with the
		// sum truncated to int. Zero and losses pass through unscaled, which lets Continue take
		// exactly CONTINUE_EXP.
		sExp += (exp > 0) ? (int)(exp+ (exp/10.0f) * ( sGameRank -1)) : exp;
	}

	public static void SetControllerType(int type)
	{
		// Values outside 0 to VERTUAL_01 are ignored, and the previous type stays.
		if( 0 <= type && type <= (int)MpPlayerController.CONTROLLER.VERTUAL_01)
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
		return eventClass.GetEventEnemyTable();
	}

	public static void AddDeathEnemyCount()
	{
		enemyDeathCount++;
	}
		

	public static int GetDeathEnemyCount()
	{
		return enemyDeathCount;
	}

	public static EventBase GetEventClass()
	{
		return eventClass;
	}

	/**
	 * @brief	イベント番号をもとに、イベントクラスをセット
	 * @param[in]	eventNumber	イベント番号
	 **/
	public static void SetEvent(int eventNumber)
	{
		// Event numbers do not map to classes in order; 9 and any unknown number both give
		// Event01, so every call leaves eventClass set.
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



	public static void SetPlayerLife(int type, int life)
	{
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

	/**
	 * @brief	次のステージ番号の取得
	 * @param[in]	int stage	次のステージ番号
	 * @retval	true	次のステージへ遷移出来る
	 * @retval	false	次のステージへ遷移出来ない
	 **/
	public static bool SetStageNumber(int stage)
	{
		// 通常ステージの場合
		if( STAGE_NUMBER.STAGE_1 <= (STAGE_NUMBER)stage &&
			(STAGE_NUMBER)stage <= STAGE_NUMBER.STAGE_8)
		{
			// Stages 1 to 8 are always allowed.
			nowStageNumber = stage;
		}
		// エクストラステージナンバの場合
		else if( STAGE_NUMBER.EX_STAGE_9 <= (STAGE_NUMBER)stage &&
				 (STAGE_NUMBER)stage <= STAGE_NUMBER.EX_STAGE_11 )
		{
			// 開放状態の時のみ遷移出来る
			if( (releaseStageNumber & (1<<stage)) != 0 )
			{
				// An extra stage is entered only if its bit is set in releaseStageNumber;
				// otherwise nowStageNumber is left as it was and false is returned.
				nowStageNumber = stage;
			}
			// 開放されていなかった場合
			else
			{
				return false;
			}
		}
		else
		{
			// イベントをループするたびに、1増える
			gameLoopCount++;
			// Any other number, such as STAGE_LOOP (0) or 12, counts a new lap and restarts at
			// stage 1; this path also returns true.
			nowStageNumber	= (int)STAGE_NUMBER.STAGE_1;
		}
		return true;
	}

	/**
	 * @brief	次のステージ番号の取得(デバッグ用)
	 * @param[in]	int stage	次のステージ番号
	 * @retval	true	次のステージへ遷移出来る
	 * @retval	false	次のステージへ遷移出来ない
	 **/
	public static bool DebugSetStageNumber(int stage)
	{
		// 通常ステージの場合
		if( STAGE_NUMBER.STAGE_1 <= (STAGE_NUMBER)stage &&
			(STAGE_NUMBER)stage <= STAGE_NUMBER.STAGE_8)
		{
			nowStageNumber = stage;
		}
		// エクストラステージナンバの場合
		else if( STAGE_NUMBER.EX_STAGE_9 <= (STAGE_NUMBER)stage &&
				 (STAGE_NUMBER)stage <= STAGE_NUMBER.EX_STAGE_11 )
		{
			// Unlike SetStageNumber, this skips the release check, so stages 9 to 11 are entered
			// even while locked and the result is always true.
			nowStageNumber = stage;
		}
		else
		{
			// イベントをループするたびに、1増える
			gameLoopCount++;
			nowStageNumber	= (int)STAGE_NUMBER.STAGE_1;
		}
		return true;
	}

	/**
	 * @brief	開放させるステージ番号の取得
	 * @param[in]	int release	開放させるステージ番号
	 * @retval	true	開放させる事が出来る
	 * @retval	false	開放させることが出来ない
	 **/
	public static bool ReleaseStageNumber(int release)
	{
		// Only stages 9 to 11 can be opened; 10 sets bit 10 (value 1024). Any other number returns
		// false and leaves the mask unchanged.
		if( STAGE_NUMBER.EX_STAGE_9 <= (STAGE_NUMBER)release &&
				 (STAGE_NUMBER)release <= (STAGE_NUMBER.EX_STAGE_11) )
		{
			// 開放に設定
			releaseStageNumber |= (1<<(release&0x3f));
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
		return sGameLevel;
	}

	public static void SetGameLevel( int level )
	{
		// Out-of-range levels are ignored, which keeps sGameLevel a valid row of rankTable.
		if( 0 <= level && level < (int)GAME_LEVEL.MAX )
		{
			sGameLevel = level;
		}
	}

	/**
	 * @brief	コンティニューできるかを判定する
 	 * @retval	true	出来る
	 * @retval	false	出来ない
	 **/
	public static bool IsContinue()
	{
		// Continue deducts CONTINUE_EXP, so this checks that the player has at least that much.
		return ( sExp >= CONTINUE_EXP ) ? true : false;
	}

	/**
	 * @brief	コンティニューの設定を行う
	 **/
	public static void Continue()
	{
		for(int i=0;i<PLAYER_TYPE_MAX;i++)
		{
			SetPlayerLife(i, PLAYER_LIFE_INIT);
			// Each type index 0 to 2 is cast to an item type and granted through the controller,
			// alongside the life reset.
			refPlayerController.EarnItem((Item.ITEM_TYPE)i);
		}
		AddExperience(-CONTINUE_EXP);
		// Adding the negated current score zeroes it for the continued run.
		Score.AddScore(-Score.GetScore());
	}
}
