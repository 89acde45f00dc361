/*
 * Moves a player's formation of up to three ships, or one combined robo, from either local touch
 * input or the other peer's input, and handles weapon switching, formation rotation, combining and
 * ship loss. Awake caches every child object, wraps children 0 to 2 in Ship objects and fills a
 * trail buffer with the start position; EachAwake then makes ship[0] the main and the others its
 * options. Each PLAY Update runs the death check for the current state, fills inputX and inputY
 * locally (sending them through PeerSend) or copies them from PeerSend, then ParallelMove moves
 * the root and OptionScriptMove records it and places followers along the trail. The order of
 * ship[] carries the roles: index 0 is main and 1 to optionNum are followers, so mainObject, state
 * and optionNum must stay in step with it.
 */
using UnityEngine;

public class MpPlayerController : MonoBehaviour {
	// 子供(自機)情報
	public GameObject[] childObject;
	protected PlayerGun[] childGunScripts;
	public float[] charaMoveVelectiy;
	// 子機情報
	protected class Ship // ゲームループ中で、部分部分で使われる/Monobehaviorを継承しない
	{
		// 引数渡しのオブジェクトは、内部にて変数に格納する
		// 返す場合は、宣言の形でオブジェクトを変数に格納しておき、これを返す
		// setterに渡された変数は、switchState内に必ず格納する
		// 動的に内部で変数を作成すると、メモリリークになった
		protected int childType;
		/// <summary>
		/// Component handles fetched by Init; until Init runs each of them is null, so each Ship
		/// must get Init before its other members are called.
		/// </summary>
		protected GameObject refGameObject;
		protected PlayerGun refGunScript;
		protected PlayerOption refOptionScript;
		protected PlayerLifeController refLifeScript;
		protected Transform refTransform;
		
		public Ship()
		{
		}
		// 自機以外用
		public void Init(int type, GameObject ob)
		{
			// Init may run again on an existing Ship: EarnOption calls it to bring a lost option
			// back, and the SetActiveRecursively call below is what shows the child again.
			childType = type;
			refGameObject = ob;
			// io
			refGunScript = (PlayerGun)refGameObject.GetComponent (typeof(PlayerGun));
			refOptionScript = (PlayerOption)refGameObject.GetComponent (typeof(PlayerOption));
			refLifeScript = (PlayerLifeController)refGameObject.GetComponent (typeof(PlayerLifeController));
			refTransform = refGameObject.transform;
			// 子供情報コントロールオブジェクトのON
			refGameObject.SetActiveRecursively (true);
		}
		/// <summary>
		/// Makes this child the leader: gun and life controller on, follower behaviour off,
		/// collider on, weapon initialised with true. The returned gun is what callers pass to
		/// SetOptionShip on the other Ships.
		/// </summary>
		public PlayerGun SetMainShip()
		{
			refGunScript.enabled = true;                   // 武器ON
			refOptionScript.enabled = false;               // 子機機能OFF
			refLifeScript.enabled = true;
			refGameObject.collider.enabled = true;         // 当たり判定ON
			// 武器初期化
			refGunScript.InitWeapon (true);
			return refGunScript;
		}
		/// <summary>
		/// Makes this child a follower of the given main gun: its life controller is reset first,
		/// then gun, life and collider are switched off and the option behaviour is given the main
		/// gun.
		/// </summary>
		public void SetOptionShip(PlayerGun gun)
		{
			refLifeScript.PlayerLifeControllerInit ();
			refGunScript.enabled = false;                  // 武器OFF
			refLifeScript.enabled = false;
			refOptionScript.enabled = true;                // 子機機能ON
			refOptionScript.SetScript (gun);
			refGameObject.collider.enabled = false;        // 当たり判定OFF
			// 武器初期化
			refGunScript.InitWeapon (false);
		}
		public void SetPosition(ref Vector3 position)
		{
			refTransform.position = position;
		}
		/// <summary>
		/// Sets an absolute rotation about the Z axis in degrees, so repeated calls do not add up;
		/// ParallelMove passes the same eased angle to every active ship.
		/// </summary>
		public void SetRotation(float angleZ)
		{
			refTransform.rotation = Quaternion.AngleAxis( angleZ, Vector3.forward );
		}
		public void ChangeWeapon()
		{
			refGunScript.ChangeWeapon ();
		}
		public int GetChildType()
		{
			return childType;
		}
		public PlayerGun GetGunScript()
		{
			return refGunScript;
		}
		public void SetAttackFlag(bool flag)
		{
			refGunScript.SetAttackFlag (flag);
		}
		public bool AbsorbAttack()
		{
			return refGunScript.AbsorbAttack ();
		}
		public void InitWeapon()
		{
			refGunScript.InitWeapon (false);
		}
		/// <summary>
		/// Reads the object's own active flag; ShipDeath and EarnOption use it to tell hidden, lost
		/// ships from live ones.
		/// </summary>
		public bool GetActive()
		{
			return refGameObject.active;
		}
	}
	protected Ship[] ship;
	/// <summary>
	/// Indices into childObject: ships 0 to 2 and robos 3 to 5, each robo at its ship index plus
	/// ROBO_01 (ship 1 combines into robo 4). MAX is 6, so Awake needs six entries in childObject,
	/// and charaMoveVelectiy needs as many because mainObject indexes it in both states.
	/// </summary>
	public enum CHILD{
		MYSHIP_01 = 0,
		MYSHIP_02,
		MYSHIP_03,
		ROBO_01,
		ROBO_02,
		ROBO_03,
		MAX,
	}
	public enum STATE{
		SHIP = 0,
		ROBO,
		MAX,
	}
	public enum CONTROLLER{
		NORMAL = 0,
		VERTUAL_00,
		VERTUAL_01,
	}
	protected int mainObject; // 主人公が映す子機番号
	/// <summary>
	/// Trail spacing between consecutive ships, in buffer entries; the buffer holds 2 *
	/// optionScriptFrame + 1 positions, 11 with the default 5, room for followers 5 and 10 entries
	/// back.
	/// </summary>
	public int optionScriptFrame = 5; // オプションは何フレーム遅らせるか
	/// <summary>
	/// Ring buffer of recent root positions, written at nextRoute; the index advances only on
	/// frames with movement input, so the spacing counts moving frames, not time.
	/// </summary>
	protected Vector3[] movedRoute; // プレイヤー軌道配列
	protected int nextRoute; // プレイヤー軌道の次書き込み先
	/// <summary>
	/// Normally 0 to 2; ShipDeath recounts it every SHIP frame from the lives held by
	/// MpGameManager.
	/// </summary>
	protected int optionNum;           // オプションの数

	public GameObject fadePrefab;
	
	protected GameObject chargeObject;
	protected float moveVelocityLimit;
	protected float moveRatio;

	public enum BUTTON_MENU{
		PAUSE = 0,
		UNION,
		FORMATION,
		MAX,
	}
	
	protected float invalidTime;
	protected bool  isInvalid = false;
	protected bool  isAttack = false;
	protected bool  isCharge = false;
	protected int state;        // 合体状態かどうか
	protected Vector3 move;
	protected CharacterController controller;  // キャラクターコントローラ参照
	protected Transform refTransform;
	protected float angleZ;
	protected int inputState = 0;
	protected int inputTapCount;
	protected float inputX;
	protected float inputY;
	protected Vector2 inputTouchPoint;
	protected Texture[] inputTexture;
	protected const float MOVE_VELOCITY_LIMIT = 30.0f;                          // 移動速度制限(V800, 30010, NEXUS7はこれ固定)
	protected const float MOVE_RATIO = 3.0f;
	protected const float MOVE_VIRTUAL_00_VELOCITY_LIMIT = 20.0f;                          // 移動速度制限(仮想00)
	protected const float MOVE_VIRTUAL_00_RATIO = 0.3f;
	protected const float MOVE_VIRTUAL_01_VELOCITY_LIMIT = 15.0f;                          // 移動速度制限(仮想01)
	protected const float MOVE_VIRTUAL_01_RATIO = 0.3f;
	protected const float INVALID_TIME = 1.0f;
	protected int inputControllerType;                                      // コントローラー種類
	protected MyButton[] inputButton;                                       // ボタン
	protected const int SHIP_NUM_MAX = 3;
	protected const int OPTION_NUM_MAX = 2;

	private GlobalScriptMan m_GlobalScriptMan;
	private PeerSend m_PeerSend;

	private void Awake()
	{
		// コントローラーの設定
		inputTexture = new Texture[2];
		inputTexture[0] = TextureManager.LoadTexture("ThumbStickPad");

		// Speed cap and input scale depend on the controller type; a type other than these three
		// leaves both at 0, so ParallelMove moves nothing.
		inputControllerType = MpGameManager.GetControllerType();
		if( inputControllerType == (int)CONTROLLER.NORMAL )
		{
			moveVelocityLimit = MOVE_VELOCITY_LIMIT;
			moveRatio = MOVE_RATIO;
		} else if( inputControllerType == (int)CONTROLLER.VERTUAL_00 )
		{
			moveVelocityLimit = MOVE_VIRTUAL_00_VELOCITY_LIMIT;
			moveRatio = MOVE_VIRTUAL_00_RATIO;
		}else if( inputControllerType == (int)CONTROLLER.VERTUAL_01 )
		{
			moveVelocityLimit = MOVE_VIRTUAL_01_VELOCITY_LIMIT;
			moveRatio = MOVE_VIRTUAL_01_RATIO;
		}
		
		refTransform = transform;
		// Gun scripts are cached for all six children, robos included, so GetChargePercent works
		// whatever mainObject is; every child starts hidden and Ship.Init below shows only 0 to 2
		// again.
		childGunScripts = new PlayerGun[(int)(CHILD.MAX)];
		
		// 子供(全員)情報の取得
		for( int i=0; i<(int)(CHILD.MAX); i++ )
		{
			// 子供情報初期化
			childGunScripts[i] = (PlayerGun)childObject[i].GetComponent(typeof(PlayerGun));
			childObject[i].SetActiveRecursively( false );
		}

		// 初期化
		ship = new Ship[SHIP_NUM_MAX];
		// 各船宣言
		for( int i=0; i<SHIP_NUM_MAX; i++ )
		{
			ship[i] = new Ship();
		}
		
		// プレイヤー軌道配列初期化
		int arraySize = optionScriptFrame * 2 + 1;
		movedRoute = new Vector3[arraySize];
		Vector3 pos = refTransform.position;
		for( int i=0; i<arraySize; i++ )
		{
			movedRoute[i] = pos;
		}
		
		// 自機情報初期化
		mainObject = 0;
		// ship[0] becomes main now; ships 1 and 2 are only bound and shown here, and their
		// follower role and optionNum = 2 come from the overridable EachAwake.
		ship[0].Init (mainObject, childObject[mainObject]);
		// ロボ情報を参照するため、ここで取得処理を書く
		// 初期メインオブジェ
		ship[0].SetMainShip();
		// 子機及び機能オブジェクトのコントロールを開始する
		// 子機情報初期化
		ship[1].Init (1, childObject[1]);
		ship[2].Init (2, childObject[2]);
		optionNum = 0;
		
		// ボタンテクスチャー
		Texture[] texture = new Texture[(int)(BUTTON_MENU.MAX)];
		texture[(int)(BUTTON_MENU.PAUSE)] = TextureManager.LoadTexture("infomation/pause_button");
		texture[(int)(BUTTON_MENU.UNION)] = TextureManager.LoadTexture("infomation/button_f");
		texture[(int)(BUTTON_MENU.FORMATION)] = TextureManager.LoadTexture("infomation/button_c");

		// ボタン用のパラメーター計算2

        float sw = Screen.width;
        float sh = Screen.height;
		float bw = texture[(int)(BUTTON_MENU.PAUSE)].width;
		float bh = texture[(int)(BUTTON_MENU.PAUSE)].height;
		const float space = 1.0f * 32;
        float bx = space;
		float by = sh - (bh + space / 2.0f);
		Rect[] rect = new Rect[(int)(BUTTON_MENU.MAX)];
		rect[(int)(BUTTON_MENU.PAUSE)] = new Rect( sw - ( bw + space ) * 1, by , (float)(bw), (float)(bh));
		rect[(int)(BUTTON_MENU.UNION)] = new Rect( bx + ( bw + space ) * 0, by , (float)(bw), (float)(bh));
        rect[(int)(BUTTON_MENU.FORMATION)] = new Rect(bx + (bw + space) * 1, by, (float)(bw), (float)(bh));

		// ボタンの設置
		inputButton = new MyButton[(int)(BUTTON_MENU.MAX)];
		for( int i=0; i<(int)(BUTTON_MENU.MAX); i++ )
		{
			inputButton[i] = new MyButton();
			inputButton[i].SetButton( rect[i], texture[i], texture[i] );
		}

		
		EachAwake();
	}
	protected virtual void EachAwake()
	{
		state = (int)(STATE.SHIP);
		for( int i=1; i<SHIP_NUM_MAX; i++ )
		{
			ship[i].SetOptionShip( ship[0].GetGunScript() );
		}
		optionNum = 2;
	}
	
	private void Start()
	{			
		// GlobalScriptを探す
		GameObject globalScriptObj = GameObject.Find("GlobalScript");
		m_GlobalScriptMan = globalScriptObj.GetComponent<GlobalScriptMan>();

		// PeerSend renames its own object to "PeerSend" in its Awake, which is what lets this Find
		// succeed; a missing object makes GetComponent throw NullReferenceException here.
		GameObject peerSendObj = GameObject.Find("PeerSend");
		m_PeerSend = peerSendObj.GetComponent<PeerSend>();
	}

	private void Update () {
		if( MpGameManager.GetSceneState() == SceneState.PLAY )
		{
			// Death checks run first, so a loss this frame is already reflected in ship[] and
			// mainObject when movement runs.
			if( state == (int)(STATE.ROBO) )
			{
				// ロボの耐久力管理 同時破壊対応
				RoboDeath();
			}
			
			if( state == (int)(STATE.SHIP) )
			{
				// 機体の耐久力管理 同時破壊対応
				ShipDeath();
			}
			// Cleared each frame; the local branch sets them only while a drag is in progress, and
			// the remote branch copies PeerSend's last received vector, which persists between
			// packets sent every 0.1 s, so the other formation keeps its last heading until the
			// next packet.
			inputX = inputY = 0;

			// player1かつserverか、player2かつclientなら
			if ( (base.name == "Player_1" && m_GlobalScriptMan.GetMpUserData().GetSeesionMode() == MpUserData.eSeesionMode.SERVER) ||
			     (base.name == "Player_2" && m_GlobalScriptMan.GetMpUserData().GetSeesionMode() == MpUserData.eSeesionMode.CLIENT) )
			{
				// Only the formation owned by this device reads touches: Player_1 on the server,
				// Player_2 on the client. Its input is packed as (x, 0, y) because PeerSend
				// transmits the x and z components.
				isAttack = false;
				InputUpdate();

				// peerに送る
				Vector3 playerPos = new Vector3(inputX,0,inputY) ;
				m_PeerSend.SetPlayerPos(playerPos);
			}
			else
			{
				Vector3 pos = m_PeerSend.GetOtherPlayerPos();
				inputX = pos.x;
				inputY = pos.z;
			}
			ParallelMove();
			OptionScriptMove();
			
			// Sends the attack flag to the main child on every PLAY frame, whatever isAttack
			// holds.
			SendAttackMessage();
		}
	}
	
	protected virtual void SendAttackMessage()
	{
		// メインオブジェクトに"攻撃"と送らせる
		childObject[mainObject].SendMessage("SetAttackFlag", true);
	}
	
	// オプション移動
	protected void OptionScriptMove()
	{
		// プレイヤー移動ベクトル配列の埋め込み
		movedRoute[nextRoute] = refTransform.position;
		
		// プレイヤー配列の算出
		int activeOptionNum = 1 + optionNum;
		
		// 配列の位置移動
		if( state == (int)(STATE.SHIP))
		{
			// Ship i goes i * optionScriptFrame entries behind the newest position, wrapping once;
			// one addition is enough because at most 10 is subtracted from a buffer of 11.
			// Example: nextRoute 3 gives slots 3, 9 and 4 for ships 0, 1 and 2.
			for( int i=0; i<activeOptionNum; i++ )
			{
				int refRoute;
				refRoute = nextRoute - i * optionScriptFrame;
				if( refRoute < 0 )
				{
					refRoute += movedRoute.Length;
				}
				ship[i].SetPosition( ref movedRoute[refRoute] );
			}
		}
		
		// 軌道が表す添え字の移動
		if( (inputX != 0 || inputY != 0) &&
		    Time.timeScale != 0)
		{
			// The index advances only with input and while timeScale is not 0, so a stationary
			// leader keeps overwriting one slot and the followers stop with it instead of closing
			// in.
			nextRoute++;
			if( nextRoute >= movedRoute.Length )
			{
				nextRoute = 0;
			}
		}
	}
	
	private void OnGUI()
	{
	}

	// 平行移動
	private void ParallelMove()
	{
		// パッド上からの入力ベクトルを移動ベクトルへ
		move = new Vector3(inputX, 0, inputY);
		// VERTUAL_01 moves at a constant 15 whatever the drag length, and zero input stays zero
		// after Normalize. Other types scale input by moveRatio and the main child's speed, then
		// cap at moveVelocityLimit. Example NORMAL: input (4, 2), ratio 3, speed 2 gives (24, 0,
		// 12), length about 26.8, under 30, so it is kept.
		if( inputControllerType == (int)(CONTROLLER.VERTUAL_01) )
		{
			move.Normalize();
			move *= moveVelocityLimit;
		} else 
		{
			move =  move * moveRatio * charaMoveVelectiy[mainObject];
			if( move.magnitude > moveVelocityLimit )
			{
				move.Normalize();
				move *= moveVelocityLimit;
			}
		}
		
		// 絶対座標に位置ベクトルを加算して平行移動
		Vector3 tr = refTransform.position;
		// Speed is per second, scaled by deltaTime; Hit.HitScreenOutAdjust then clamps the
		// position in place and it is written again.
		tr += move * Time.deltaTime;
		refTransform.position = tr;
		// 画面外判定
		Hit.HitScreenOutAdjust( ref tr );
		refTransform.position = tr;
		
		// 縦方向移動で角度を変化させる
		float angle;
		// The bank angle aims at -move.x * 3 degrees (fixed MOVE_RATIO, not moveRatio) and closes
		// a tenth of the gap each frame, snapping to 0 inside ±0.1. Example: move.x = 10 aims at
		// -30, so from 0 the next angle is -3.
		angle = -move.x * MOVE_RATIO;
		angleZ += (angle - angleZ) / 10;
		if( -0.1f < angleZ && angleZ < 0.1f ) angleZ = 0.0f;

		// 子機の位置移動
		int activeOptionNum = 1 + optionNum;
		
		// かえす
		if( state == (int)(STATE.SHIP ))
		{
			for( int i=0; i<activeOptionNum; i++ )
			{
				ship[i].SetRotation( angleZ);
			}
		}
	}

	// 入力系計算
	protected virtual void InputUpdate()
	{
		// スマートフォン
		switch( inputState )
		{
		// -1 is set by ChangeFormation and ChangeUnion and makes the tap machine skip one frame. 0
		// waits for a touch start and anchors inputTouchPoint there; 1 waits for the tap to end
		// and reads its count; 2 acts on the count and returns to 0.
		case -1:
			inputState++;
			break;
		case 0:
			if( MyInput.GetTouchBegan( 0 ) )
			{
				inputTapCount = 0;
				inputState++;
				inputTouchPoint = MyInput.GetTouchPos( 0 );
			}
			break;
		case 1:
			if( !MyInput.IsTap( 0 ) )
			{
				// 押した場合"1"入る
				inputTapCount = MyInput.GetTap( 0 );
				inputState++;
			}
			break;
		case 2:
			inputState = 0;
			// A count of 1 switches weapons (ChangeWeapon also resets inputState to 0), and counts
			// 1 to 3 play the power-up sound, so a single tap plays both sounds.
			switch( inputTapCount )
			{
			case 1:
				// 武器変更
				ChangeWeapon();
				break;
			}
			if( 1 <= inputTapCount && inputTapCount <= 3 )
			{
				MySound.Play( MySound.SOUND_LIST.SE_POWER_UP, MySound.SOUND_MENU.ONCE);
			}
			break;
		}

		// タッチ入力がダウンしているなら
		if( MyInput.GetTouch( 1 ))
		{
			// タッチデータの取得　※タッチをしているとき限定で取得
			Touch t = MyInput.GetTouchData(0).touch;
			// During a drag, input is the offset from inputTouchPoint. NORMAL moves the anchor to
			// the current touch each frame, giving per-frame finger movement; the virtual types
			// keep the touch-start anchor, so it works as a stick offset. Example: anchor (100,
			// 200), touch (130, 180) gives inputX 30, inputY -20.
			if( t.phase != TouchPhase.Began && t.phase != TouchPhase.Ended )
			{
				// タッチ位置の取得
				Vector2 touchPos = MyInput.GetTouchPos(0);
				
				// タッチの差分を取る
				inputX = (touchPos.x - inputTouchPoint.x);
				inputY = (touchPos.y - inputTouchPoint.y);
				if( inputControllerType == (int)(CONTROLLER.NORMAL) )
				{
					// タッチ位置更新
					inputTouchPoint = touchPos;
				}
				
				// 動いていたら攻撃
				isAttack = true;
			}
		}
	}
	
	// 武器を変更する
	public void ChangeWeapon()
	{
		// Toggles isCharge together with the main child's weapon; ChangeUnion calls this to leave
		// charge mode before combining or splitting.
		isCharge = !isCharge;
		childObject[mainObject].SendMessage( "ChangeWeapon");//このあとmain_masterが値を引き継ぐ
		MySound.Play( MySound.SOUND_LIST.SE_CHANGE, MySound.SOUND_MENU.ONCE);
		inputState = 0;
	}

	
	// 隊形を変更する
	protected virtual void ChangeFormation()
	{
		// このタイミングは、入力が終わった
		inputState = -1;
		
		// 合体中なら何もしない
		if( state == (int)(STATE.ROBO ))
		{
			return;
		}
		// 子機が0体なら何もしない
		if( optionNum == 0 )
		{
			return;
		}
		
		// 船情報を前にずらす
		// 後ろから足し算をして、足し算の右に左の情報を入れていく
		for( int i=0; i<optionNum; i++ )
		{
			// 退避
			Ship st = ship[i];
			// 右に左の情報を格納
			ship[i]= ship[i+1];
			// 左に退避したものを格納
			ship[i+1] = st;
		}
		// 先頭の子機情報をメインに変える
		PlayerGun gun = ship[0].SetMainShip();
		// 他の船の銃情報を差し替え
		for( int i=0; i<optionNum; i++ )
		{
			// The adjacent swaps above rotate the active ships left by one: with two options [A,
			// B, C] becomes [B, A, C] then [B, C, A], so B leads; with one option only A and B
			// trade places. Every follower is then rebound to the new main's gun.
			ship[i+1].SetOptionShip( gun );
		}
		// 子機の位置調整を行う？
		OptionScriptMove ();
		
		// mainObject must follow the new head, because movement speed, attack messages and charge
		// queries all index by it.
		mainObject = ship[0].GetChildType();
		isCharge = false;
		state = (int)(STATE.SHIP);
		
		// SEと変形エフェクト設置
		MySound.Play( MySound.SOUND_LIST.SE_CHANGE, MySound.SOUND_MENU.ONCE);
		RequestChangeEffect();
	}
	
	// 合体
	public virtual void ChangeUnion()
	{
		// このタイミングは、入力が終わった
		inputState = -1;

		// Combining needs both options (optionNum 2); splitting has no such check. The robo index
		// is the main ship's type plus 3, so main ship 2 becomes robo 5, and all three ship
		// objects stay hidden while it is out.
		if( state == (int)(STATE.SHIP ) )
		{
			// 子機がいないと合体できない
			if( optionNum != OPTION_NUM_MAX )
			{
				return;
			}		

			// 溜め撃ち中は通常撃ちに戻す
			if( isCharge )
			{
				ChangeWeapon();
			}

			// 真ん中に固定して、ロボオブジェクトをONにする
			ship[0].InitWeapon();
			int child = ship[0].GetChildType();
			mainObject = child + (int)(CHILD.ROBO_01);
			childObject[mainObject].SetActiveRecursively(true);
			childObject[mainObject].SendMessage("PlayerLifeControllerInit");
			// 他のオブジェクトをOFFにする
			childObject[0].SetActiveRecursively(false);
			childObject[1].SetActiveRecursively(false);
			childObject[2].SetActiveRecursively(false);
			state = (int)(STATE.ROBO);
			
			// SEと変形エフェクト設置
			RequestChangeEffect();
		}else
		{
			// 溜め撃ち中は通常撃ちに戻す
			if( isCharge )
			{
				ChangeWeapon();
			}

			// ロボを解除
			// 全ての子供をオブジェクトをONにする
			childObject[(int)(CHILD.MYSHIP_01)].SetActiveRecursively(true);
			childObject[(int)(CHILD.MYSHIP_02)].SetActiveRecursively(true);
			childObject[(int)(CHILD.MYSHIP_03)].SetActiveRecursively(true);
			// ロボをOFFにする
			childObject[mainObject].SetActiveRecursively(false);
			// mainObjectからロボフラグを解除する
			mainObject -= (int)(CHILD.ROBO_01);
			childObject[mainObject].SendMessage("PlayerLifeControllerInit");
			state = (int)(STATE.SHIP );
			// 子機の位置調整を行う
			OptionScriptMove ();
			
			// SEと変形エフェクト設置
			RequestChangeEffect();
		}
	}
	
	
	// 吸収弾に当たったことをフラグに伝える
	public bool AbsorbAttack()
	{
		// Looks up the gun on the current main child instead of ship[0], so it also reaches the
		// robo's gun while combined.
		PlayerGun gun = (PlayerGun)childObject[mainObject].GetComponent( typeof(PlayerGun) );
		return gun.AbsorbAttack();
	}
	
	// 合体状態を呼ぶ
	public int GetState()
	{
		return state;
	}
	public bool IsCharge( string typeName )
	{
		// int.Parse throws FormatException on a non-numeric typeName; otherwise the result is true
		// only while charging and the parsed index equals mainObject.
		if( isCharge == true && 
		   mainObject == int.Parse(typeName) )
		{
			return true;
		}
		return false;
	}
	public void EarnItem( Item.ITEM_TYPE item )
	{
		// The sound plays before the item is checked, so an unsupported item still plays it before
		// the error is logged.
		MySound.Play( MySound.SOUND_LIST.SE_POWER_UP, MySound.SOUND_MENU.ONCE );
		switch( item )
		{
		case Item.ITEM_TYPE.OPTION00:
			EarnOption( (int)( CHILD.MYSHIP_01 ) );
			break;
		case Item.ITEM_TYPE.OPTION01:
			EarnOption( (int)( CHILD.MYSHIP_02 ) );
			break;
		case Item.ITEM_TYPE.OPTION02:
			EarnOption( (int)( CHILD.MYSHIP_03 ) );
			break;
		default:
			Debug.LogError ("Item番号: " + (int)item + "使えません");
			break;
		}
	}
	
	// オプション獲得
	protected void EarnOption( int option )
	{
		// Ignored while combined, and acts only when that child object is hidden.
		if( state == (int)(STATE.ROBO) )
		{
			return;
		}
	
		if( childObject[option].active == false )
		{
			// 子機情報検索　メインと2つの子機で構成されている
			// 取得したオプションを建造
			for( int i=1; i<SHIP_NUM_MAX; i++ )
			{
				if( ship[i].GetChildType() == option )
				{
					// 有効化
					ship[i].Init( option, childObject[option] );
					// 子機情報初期化
					ship[i].SetOptionShip( ship[0].GetGunScript() );
					// Live options must fill slot 1 before slot 2, because OptionScriptMove and
					// ParallelMove handle only ship[0] to ship[optionNum]; a revived ship found in
					// slot 2 while slot 1 is hidden moves to slot 1.
					if( i == 2 && ship[1].GetActive() == false )
					{
						// 2個目に入る場合かつ2番をつかってない場合は入れ替え
						Ship st = ship[1];
						ship[1] = ship[2];
						ship[2] = st;
					}
				}
			}
			optionNum++;
			// A revived option at 0 life or less gets 5 added through MpGameManager.
			if( MpGameManager.GetPlayerLife( option ) <= 0 ){
				MpGameManager.AddPlayerLife( option, 5 );
			}
			// 子機の位置調整を行う
			OptionScriptMove ();
		}
	}
	
	public PlayerGun GetGunScript()
	{
		return ship[0].GetGunScript ();
	}
	
	// 自機の死亡を管理する　死にオプション対応
	protected void ShipDeath()
	{
		int shipNum = 3;
		
		// オプションの数
		optionNum = -1;
		// optionNum starts at -1 and each ship with nonzero life adds one, so three live ships
		// give 2 and a lone main gives 0; with all three at 0 it stays -1 and the placement loops
		// cover no ship. A ship at 0 is hidden, and a dead main also has its weapon reset.
		for( int i=0; i<shipNum; i++ )
		{
			// オプションの容量が0なら
			if( MpGameManager.GetPlayerLife( ship[i].GetChildType()) == 0 )
			{
				// メイン機であったら
				if( i == 0 )
				{
					// 武器状態を初期化する
					ship[0].InitWeapon();
				}
				// 姿を消す
				childObject[ship[i].GetChildType()].SetActiveRecursively( false );
			} else
			{
				// オプションをカウントする
				optionNum++;
			}
		}
		
		// 入れ替えをおこなうメイン判定つき
		for( int i=0; i<shipNum-1; i++ )
		{
			// Four passes of adjacent swaps push hidden ships toward the end so live ones sit
			// together from slot 0. When a swap brings a live ship into slot 0, it becomes main,
			// slots 1 and 2 get its gun, and nextRoute and the root go back optionScriptFrame
			// trail entries. Example: nextRoute 2 becomes 2 - 5 + 11 = 8.
			for( int j=0; j<shipNum-1; j++ )
			{
				if( ship[j].GetActive() == false )
				{
					// 船情報格納の交換
					Ship st = ship[j];
					ship[j] = ship[j+1];
					ship[j+1] = st;
					
					// メインを入れるときにメインの銃を変更させる
					if( j == 0 && ship[0].GetActive() == true )
					{
						// 先頭の子機情報をメインに変える
						PlayerGun gun = ship[0].SetMainShip();
						// オプションの数は1体しかいない前提
						for( int k=0; k<shipNum-1; k++ )
						{
							ship[k+1].SetOptionShip( gun );
						}
						
						// 軌道を遡ってメインの位置を合わせる
						nextRoute -= optionScriptFrame;
						if( nextRoute < 0 )
						{
							nextRoute += movedRoute.Length;
						}
						refTransform.position = movedRoute[nextRoute];
					}
				}
			}
		}
		
		// メイン陣を格納する
		mainObject = ship[0].GetChildType();
	}
	
	public int GetMainType()
	{
		return mainObject;
	}
	
	// ロボの死亡管理する
	protected void RoboDeath()
	{
		// mainObject % 3 maps robos 3 to 5 back to the life entries of ships 0 to 2, so robo 4
		// reads entry 1. At 0 life ChangeUnion splits and lowers mainObject by 3, the next line
		// hides that ship, and ShipDeath rearranges the formation on the following frame.
		if( MpGameManager.GetPlayerLife( mainObject % 3 ) == 0 )
		{
			ChangeUnion();
			childObject[mainObject].SetActiveRecursively( false );
		}
	}
	
	// 変形変身時のエフェクトの設置
	protected void RequestChangeEffect()
	{
		GameObject obj;
		// Each call spawns its own fade object for the transform flash, white and fading in over
		// 0.1.
		obj = (GameObject)Instantiate( fadePrefab );
		FadePrefab fp = (FadePrefab)obj.GetComponent( typeof(FadePrefab) );
		fp.SetFadeColor(1,1,1);
		// テクスチャが半透明バージョンなので最初から早送りしておく
		fp.FadeRequest( EnumFade.FADE_IN, 0.1f);
	}

    public int GetChargePercent()
    {
		// Uses the guns cached in Awake, indexed by mainObject, so it reports the robo's gun while
		// combined.
		return childGunScripts[mainObject].GetChargePercent();
    }
	
	public virtual void DrawGUI()
	{
		// The stick is drawn only for the virtual controller types, and only on frames when a drag
		// set isAttack.
		if( inputControllerType == (int)(CONTROLLER.NORMAL))
		{
			return;
		}
		
		if( isAttack == true )
		{
			float w = 196;
			float h = 196;
			float x = inputTouchPoint.x - w * 0.5f;
			// GUI y runs down from the top while touch y runs up from the bottom, hence
			// Screen.height minus touch y. The 196 base is centred on the anchor; the 128 knob is
			// pushed 30 pixels along the normalised move, so move (10, 0, 0) puts it 30 pixels
			// right.
			float y = Screen.height - inputTouchPoint.y - h * 0.5f;
			
			// 動くに任せる
			Draw.DrawTexture( x, y, w, h, inputTexture[0] );
			
			w = 128;
			h = 128;
			x = inputTouchPoint.x - w * 0.5f;
			y = Screen.height - inputTouchPoint.y - h * 0.5f;
			
			// 正規化された方向のベクトル
			Vector3 v = move.normalized;
			const float force =  MOVE_VELOCITY_LIMIT ;
			x += v.x * force;
			y -= v.z * force;
			// 動かす
			Draw.DrawTexture( x, y, w, h, inputTexture[0] );
		}
	}
	
	public virtual int InputButtonUpdate( bool pause )
	{
		// While paused no button is read and NONE comes back. Buttons are checked in the order
		// pause, union, formation and only the first pressed one counts; only pause gives a result
		// other than NONE, while union and formation act here.
		if( pause == true ) return (int)(MpGameManager.SCENE_STATE.NONE);

		int pressButton = -1;
		if(ngui_interface.press_button_p())
		{
			// ポーズ
			pressButton = (int)(BUTTON_MENU.PAUSE);
		}else if(ngui_interface.press_button_f())
		{
			// 変形合体
			pressButton = (int)(BUTTON_MENU.UNION);
		}else if(ngui_interface.press_button_c())
		{
			// 武装切り替え
			pressButton = (int)(BUTTON_MENU.FORMATION);
		}

		if( pressButton != -1 )
		{
			MySound.Play( MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE );
			switch( pressButton )
			{
			case (int)(BUTTON_MENU.PAUSE):
				return (int)(MpGameManager.SCENE_STATE.PAUSE);
			case (int)(BUTTON_MENU.UNION):
				ChangeUnion();
				break;
			case (int)(BUTTON_MENU.FORMATION):
				ChangeFormation();
				break;
			}
		}
		return (int)(MpGameManager.SCENE_STATE.NONE);
	}
}
