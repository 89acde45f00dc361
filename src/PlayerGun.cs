/*
 * Turns the player's fire input into spawned projectiles through three attack slots: main, the
 * chosen sub-weapon and charge. Awake loads the sub-weapon prefabs from Resources, builds the
 * delegate tables and then calls Init. Start reads the weapon type, level and event limits from
 * GameManager and then calls EachStart, so subclasses can override slots after the base has filled
 * them. Each Update ticks the cooldown timers and calls RequestAttack, which invokes whichever
 * slot delegates the current mode allows. ChangeWeapon toggles between main and charge mode, and
 * the charge timers decide when CreateCharge may fire.
 */
using UnityEngine;
using System.Collections;

public class PlayerGun : MonoBehaviour
{
	protected const float MAIN_WAIT_TIME		= 0.200f;	// メイン攻撃の間隔
	protected const float MAIN_ROBO_VELOCITY	= 60.0f;	// ロボ型メイン攻撃の飛翔速度
	protected const float RE_CHARGE_WAIT_TIME	= 1.0f;		// チャージ発生後からX秒はチャージしない
	protected const int CHARGE_NEED_NUM			= 5;		// チャージ攻撃に必要な数
	protected const float SUB_WAIT_TIME			= 2.0f / 3.0f;	// サブ攻撃の間隔

	public GameObject 	mainPrefab;
	public GameObject[]	mainRoboPrefab;
	public float 		mainVelocity 			= 10.0f;	// メイン攻撃が飛ぶ速度
	public int 			mainNum					= 1;
	protected Vector3 	mainOffset 				= new Vector3( 0.0f, 0.0f, 1.0f );
	/// <summary>
	/// Counts down by frame time in Update; main creators fire only once it is below zero and then
	/// reset it, so its reset value is the shot interval.
	/// </summary>
	protected float		mainWaitTime;
	protected int 		mainRoboType;						// 0 で発生させるロボットのタイプを持つ
	protected int 		mainRoboState;						// 0 で制御用
	protected bool		isNoMainAttack 			= false;	// メイン攻撃が発生しない

	// チャージ関連
	public GameObject 	chargePrefab;
	public GameObject	chargeEffectPrefab;					// チャージしているモノ
	protected GameObject chargeEffectObject;				// チャージエフェクト用
	protected Transform chargeTransform;
	public float 		chargeVelocity 			= 1.0f;		// チャージ攻撃が飛ぶ速度
	protected int		chargeAbsorbNum;					// 何発食べたかを表すメンバ
	protected float 	chargeWaitTime;						// チャージが溜まるまでの時間
	protected float 	chargeRestTime;						// チャージの残り時間
	protected float		chargeBeforeRestTime;				// チャージの残り時間の前のフレームの値(コール制御用)
	/// <summary>
	/// Pause after a charge shot before chargeRestTime may drain again; Update drains
	/// chargeRestTime only once this value is below zero.
	/// </summary>
	protected float		chargeReRestTime;					// チャージをリキャストする際の残り時間

	// サブ攻撃関連
	protected GameObject[]	subPrefabs;						// 各サブ攻撃の実体を保存
	public Vector3		subOffset;
	public float 		subVelocity 			= 10.0f;		// サブ攻撃が飛ぶ速度
	public float 		subAngle 				= 60.0f;		// サブ攻撃が飛ぶ方角(デフォルト60度で定義する)
	private  int		subWeaponLevel;	// プレイヤからも参照できる場所に持たせておくと何かと面倒がないぞ
	/// <summary>
	/// Static, so every PlayerGun instance shares one persistent sub-attack object. The laser,
	/// hammer and vulcan creators spawn only while it is null, and releasing input or InitWeapon
	/// detaches and destroys it.
	/// </summary>
	protected static GameObject subAttackObject;	// 持続的に攻撃を続けるためのゲームオブジェクトを持つ方法
	/// <summary>
	/// Counts down every frame like mainWaitTime; each sub creator sets its own reset value.
	/// </summary>
	protected float		subWaitTime;						// インターバルとかそんなの
	protected int		subState;							// 先頭から数えて何番目か

	protected enum ATTACK
	{
		MAIN,
		SUB,
		CHARGE,
		MAX
	}

	public enum SUB_WEAPON_TYPE
	{
		NONE,
		SPREAD_SHOT,
		LASER_BLASTER,
		RING_LASER,
		BOOMERANG_SHOT,
		WAVE_LASER,
		THUNDER_LASER,
		ROLLING_HAMMER,
		STAN_SHOT,
		SUB_Vulcan,
		MAX
	}

	protected delegate void Attack(Vector3 positon);
	/// <summary>
	/// Indexed by ATTACK; the SUB entry may be null, and RequestAttack checks for that before
	/// calling it.
	/// </summary>
	protected Attack[] 	createAttack;
	/// <summary>
	/// Indexed by SUB_WEAPON_TYPE; the NONE entry stays null, so no sub fire happens without a
	/// sub-weapon.
	/// </summary>
	protected Attack[]	subAttack;	// 各武器の種類に合わせて攻撃を変更するために必要

	/// <summary>
	/// In the code shown this only ever holds MAIN or CHARGE; the SUB slot is called separately,
	/// alongside main fire.
	/// </summary>
	protected int		attackType;		// 0番を通常攻撃、1番をサブ攻撃、2番をチャージ攻撃に設定
	protected int		subWeaponType;	// サブ武器の各種類タイプを持つ 
	/// <summary>
	/// Cleared before each frame's RequestAttack and set only by a main creator that actually
	/// fired, so the shot sound plays once per volley.
	/// </summary>
	protected bool		optionAttackFlag;
	protected bool		isInput;
	protected Transform	refTransform;
	protected float		deg2Rad;
	protected PlayerController PC_script;
	protected Animation	refAnimation;
	protected TrailRenderer refTrailRenderer;
	protected Transform	refBeamServerTransform;

	private void Awake()
	{
		refTransform		= transform;
		chargeTransform		= refTransform.parent;

		// Only objects named "3", "4" or "5" get the animation clips, the sword trail and a
		// body-based charge anchor; AttackBomb, SwordTrailRendererOff and OnEnable depend on these
		// references.
		if( this.gameObject.name == "3" ||
			this.gameObject.name == "4" ||
			this.gameObject.name == "5"	)
		{
			refAnimation		= GetComponent<Animation>();
			// Frame ranges are cut from the one imported clip: START 0–50, IDLE 49–50 looped,
			// ATTACK 100–129.
			refAnimation.AddClip( refAnimation.clip, ROBO_ANIM.START.ToString(),	0, 50 );
			refAnimation.AddClip( refAnimation.clip, ROBO_ANIM.IDLE.ToString(),		49, 50 );
			refAnimation.AddClip( refAnimation.clip, ROBO_ANIM.ATTACK.ToString(),	100, 129 );
			refAnimation.clip = refAnimation.GetClip( ROBO_ANIM.IDLE.ToString() );
			refAnimation.clip.wrapMode = WrapMode.Loop;

			refTrailRenderer	= (TrailRenderer)( refTransform.FindChild( "body/right_kata/right_arm/right_forearm/right_hand/w_r_sword_bomb_02" ).gameObject.GetComponent( "TrailRenderer" ) );
			refBeamServerTransform = refTransform.FindChild( "body/right_kata/right_arm/right_forearm/right_hand/w_r_sword_bomb_02" );	// あのトレイルレンダラがセットされているオブジェクト

			// Charge effects and robo shots spawn at this transform, so for these objects it
			// replaces the parent set above.
			chargeTransform		= refTransform.FindChild( "body" );
		}

		// サブ攻撃プレハブの名前を配列で保存しておいて
		// 順番に検索かけて着て保存しておきます
		string[] subPrefabName	= new string[(int)SUB_WEAPON_TYPE.MAX - 1] {
			"SpreadShot01",
			"LaserBlaster",
			"RippleLaser",
			"BoomerangShot",
			"WaveLaser",
			"ThunderLaser01",
			"RollingHammer01",
			"StanShot",
			"SubValcan01"
		};
		// Sized to include index 0 (NONE), which is left null, so prefab indices match
		// SUB_WEAPON_TYPE. The name list is shifted by one: SPREAD_SHOT (1) loads
		// subPrefabName[0].
		subPrefabs 								= new GameObject[(int)SUB_WEAPON_TYPE.MAX];
		for( int i = 1; i < (int)SUB_WEAPON_TYPE.MAX; i++ )
		{
			subPrefabs[i] = (GameObject)Resources.Load( "SpecialShot/" + subPrefabName[i - 1] );
		}

		subAttack								= new Attack[(int)SUB_WEAPON_TYPE.MAX];
		subAttack[(int)SUB_WEAPON_TYPE.NONE]	= null;
		subAttack[(int)SUB_WEAPON_TYPE.SPREAD_SHOT]			= new Attack( CreateSpreadShot );
		subAttack[(int)SUB_WEAPON_TYPE.LASER_BLASTER]		= new Attack( CreateLaserBlaster );
		subAttack[(int)SUB_WEAPON_TYPE.RING_LASER]			= new Attack( CreateRingLaser );
		subAttack[(int)SUB_WEAPON_TYPE.BOOMERANG_SHOT]		= new Attack( CreateBoomerangShot );
		subAttack[(int)SUB_WEAPON_TYPE.WAVE_LASER]			= new Attack( CreateWaveLaser );
		subAttack[(int)SUB_WEAPON_TYPE.THUNDER_LASER]		= new Attack( CreateThunderLaser );
		subAttack[(int)SUB_WEAPON_TYPE.ROLLING_HAMMER]		= new Attack( CreateRollingHammer );
		subAttack[(int)SUB_WEAPON_TYPE.STAN_SHOT]			= new Attack( CreateStanShot );
		subAttack[(int)SUB_WEAPON_TYPE.SUB_Vulcan]			= new Attack( CreateSubVulcan );

		createAttack			= new Attack[(int)ATTACK.MAX];
		createAttack[(int)ATTACK.MAIN]		= new Attack( CreateMain );
		// subWeaponType still holds its default 0 here, so this stores the NONE entry, which is
		// null; Start assigns the real sub-weapon once GameManager has been read.
		createAttack[(int)ATTACK.SUB]		= subAttack[(int)subWeaponType];
		createAttack[(int)ATTACK.CHARGE]	= new Attack( CreateCharge );
		attackType								= (int)ATTACK.MAIN;
		deg2Rad									= Mathf.PI / 180.0f;

		/* たっぷり5秒溜めるのはさすがに辞める */
		chargeWaitTime							= 0.75f;
		chargeRestTime							= chargeWaitTime;
		chargeReRestTime						= 0.0f;

		// Init runs last so that overrides can replace the delegates and charge timing set above.
		Init();
	}

	private void Start()
	{
		if( PC_script == null )
		{
			GameObject playerObject				= GameObject.Find( "Player" );
			PC_script							= (PlayerController)playerObject.GetComponent( "PlayerController" );
		}
		// The sub slot must be rebuilt after this read, because Awake filled it before the type
		// was known.
		subWeaponType							= GameManager.GetWeapon();
		subWeaponLevel 							= GameManager.GetWeaponLevel();
		createAttack[(int)ATTACK.SUB]			= subAttack[(int)subWeaponType];

		// イベントがある場合はイベントから各種情報を格納
		EventBase eb							= GameManager.GetEventClass();
		if( eb != null )
		{
			int limit							= eb.GetPlayerLimit();
			// NO_MAIN is a bit flag; while it is set, RequestAttack still fires the
			// sub-weapon but never calls the current attack slot, charge included.
			if( ( limit & (int)EventPlayerController.EVENT_LIMIT.NO_MAIN ) != 0 )
			{
				isNoMainAttack					= true;
			}
		}

		// Runs after the sub slot has been assigned, so an override can clear or replace it again.
		EachStart();
	}

	// Startの召喚でアクセス制限あった場合用
	protected virtual void EachStart()
	{

	}

	protected virtual void Init()
	{
	}

	/// <summary>
	/// プレイヤが復活演出から出てくる際に呼ばれる
	/// チャージによる攻撃持続っていうのは考えずリセットしてしまう形で正解です
	/// </summary>
	public virtual void InitWeapon( bool chargeOff )
	{
		// パラメータ初期化
		attackType								= (int)ATTACK.MAIN;
		// Timers restart at their full interval rather than at zero, so after a reset the first
		// main shot comes 0.2 s later and the first sub shot about 0.67 s later.
		mainWaitTime							= MAIN_WAIT_TIME;
		mainRoboState							= 0;
		subWaitTime								= SUB_WAIT_TIME;
		subState								= 0;

		// スタン用ゲームオブジェクトが残っていたら削除
		if( subAttackObject != null )
		{
			// Detached first, so the object stops following this transform while
			// AttackBase.MyDestroy runs.
			subAttackObject.transform.parent	= null;
			AttackBase ab						= (AttackBase)subAttackObject.GetComponent( "AttackBase" );
			ab.MyDestroy();
		}

		chargeRestTime							= chargeWaitTime;
		// With 0 here, the first charge-mode Update pushes it below zero at once, so draining
		// starts without the one-second pause.
		chargeReRestTime						= 0.0f;
		chargeAbsorbNum							= 0;
		// ChangeWeapon passes false when entering charge mode, which keeps the effect it is about
		// to reuse, and true when leaving it.
		if( chargeOff )
		{
			if( chargeEffectObject != null )
			{
				Destroy( chargeEffectObject );
			}
		}
	}

	/// <summary>
	/// パラメータのみ初期化
	/// </summary>
	public virtual void InitParamWeapon()
	{
		// パラメータ初期化
		mainWaitTime							= MAIN_WAIT_TIME;
		// Unlike InitWeapon, this leaves attackType and any sub-attack object alone but always
		// removes the charge effect.
		mainRoboState							= 0;
		subWaitTime								= SUB_WAIT_TIME;
		subState								= 0;

		chargeRestTime							= chargeWaitTime;
		chargeReRestTime						= 0.0f;
		chargeAbsorbNum							= 0;
		if( chargeEffectObject != null )
		{
			Destroy( chargeEffectObject );
		}
	}

	protected virtual void Update()
	{
		// チャージが溜まるようにデバッグ
		chargeAbsorbNum							= 5;


		float delta								= Time.deltaTime;

		// Both cooldowns tick in every mode and can go far negative while idle, so the next press
		// fires at once.
		mainWaitTime							-= delta;
		subWaitTime								-= delta;

		if( attackType == (int)ATTACK.CHARGE )
		{
			float preReChargeRestTime			= chargeReRestTime;
			chargeReRestTime					-= delta;
			// The pause is over; from now on each frame drains chargeRestTime.
			if( chargeReRestTime < 0.0f )
			{
				// preReChargeRestTime >= 0 with the new value below zero marks the one frame the
				// pause ends; the effect is recreated then if CreateCharge destroyed it. Example:
				// a charge shot sets the pause to 1.0, so about 1 s later the effect returns and
				// the 0.75 s drain begins.
				if( preReChargeRestTime >= 0.0f && chargeEffectObject == null )
				{
					chargeEffectObject			= Instantiate( chargeEffectPrefab ) as GameObject;
					chargeEffectObject.transform.position = chargeTransform.position;
					chargeEffectObject.transform.parent = this.refTransform.parent;
				}
				chargeRestTime					-= delta;
			}
		}

		// Must be cleared before RequestAttack so that a main creator firing this frame can set it
		// again.
		optionAttackFlag						= false;
		RequestAttack();
	}

	public void SetAttackFlag( bool flag )
	{
		isInput							= flag;
		// Letting go of fire ends any persistent sub attack; the Unity bool conversion is true
		// only while the object still exists.
		if( !flag && (bool)subAttackObject )
		{
			subAttackObject.transform.parent = null;
			subAttackObject.SendMessage( "MyDestroy" );
		}
	}

	public void RequestAttack()
	{
		Vector3 generatePos				= refTransform.position;

		if( isInput )
		{
			// Sub fire goes along with main fire only in main mode; in charge mode only the charge
			// slot is called.
			if( attackType == (int)ATTACK.MAIN )
			{
				if( createAttack[(int)ATTACK.SUB] != null )
				{
					createAttack[(int)ATTACK.SUB]( generatePos );
				}
			}
			if( !isNoMainAttack )
			{
				createAttack[(int)attackType]( generatePos );
			}

			if( optionAttackFlag )
			{
				MySound.Play( MySound.SOUND_LIST.SE_SHOT_VULCAN_MIN, MySound.SOUND_MENU.ONCE );
			}
		}
	}

	public virtual void ChangeWeapon()
	{
		// Toggles the mode. Entering charge shows the effect at once; leaving it resets everything
		// and hides the charge info.
		if( attackType == (int)ATTACK.MAIN )
		{
			InitWeapon( false );
			attackType					= (int)ATTACK.CHARGE;
			if( chargeEffectObject == null )
			{
				chargeEffectObject		= Instantiate( chargeEffectPrefab ) as GameObject;
				chargeEffectObject.transform.position = chargeTransform.position;
				chargeEffectObject.transform.parent = this.refTransform.parent;
			}
		}
		else
		{
			InitWeapon( true );
			attackType					= (int)ATTACK.MAIN;
			ngui_interface.infomation_disp( ngui_interface.DISP_MODE.INFO_CHARGE, false );
		}
	}

	protected virtual void CreateMain( Vector3 position )
	{
		if( mainWaitTime < 0.0f )
		{
			Vector3 pos					= position + mainOffset;
			Vector3 dir;
			dir.x						= 0.0f;
			dir.y						= 0.0f;

			float deg2Rad				= Mathf.PI / 180.0f;
			float baseDeg				= 90.0f;
			bool[] enableShot			= new bool[3];
			// mainNum picks which of three lanes fire: 1 fires the centre, 2 fires both sides
			// without the centre, and 3 fires all. Any other value fires nothing, yet the timer
			// still resets and optionAttackFlag is still set.
			if( mainNum == 1 )
			{
				enableShot[1]			= true;
			}
			else if( mainNum == 2 )
			{
				enableShot[0]			= true;
				enableShot[2]			= true;
			}
			else if( mainNum == 3 )
			{
				enableShot[0]			= true;
				enableShot[1]			= true;
				enableShot[2]			= true;
			}

			for( int i = -1; i <= 1; i++ )
			{
				if( !enableShot[i+1] )
				{
					continue;
				}

				float offset			= 11.0f;

				// Lanes are 11° apart around 90°: i = -1, 0 and 1 give 79°, 90° and 101°.
				float shotDeg			= baseDeg + (float)i * offset;
				float shotRad			= deg2Rad * shotDeg;
				dir.x					= MyMath.t_Cos( shotRad );
				dir.z 					= MyMath.t_Sin( shotRad );

				GameObject eyeBeam		= Instantiate( mainPrefab ) as GameObject;
				eyeBeam.transform.position	= pos;
				eyeBeam.GetComponent<Rigidbody>().velocity	= mainVelocity * dir;
			}

			mainWaitTime				= MAIN_WAIT_TIME;

			optionAttackFlag			= true;
		}
	}

	protected void CreateVulcan( Vector3 position )
	{
		// 昔のバルカン
		// 現在は使っていないので中身は削られています
	}

	public virtual void CreateCharge( Vector3 position )
	{
		// Fires only once the charge has fully drained (below zero), straight along
		// Vector3.forward.
		if( chargeRestTime < 0.0f )
		{
			Vector3 pos					= position;
			Vector3 dir					= Vector3.forward;
			GameObject chargeShot		= Instantiate( chargePrefab ) as GameObject;
			chargeShot.transform.position = pos;
			chargeShot.GetComponent<Rigidbody>().velocity = chargeVelocity * dir;

			chargeRestTime				= chargeWaitTime;
			// This pause holds off the next fill, so with the base values consecutive charge shots
			// come at least 1.0 + 0.75 = 1.75 s apart.
			chargeReRestTime			= RE_CHARGE_WAIT_TIME;

			// パラメータ初期化
			chargeAbsorbNum				= 0;
			Destroy( chargeEffectObject );

			// BOSSの攻撃停止の通知
			StopEnemyAttack();

			// サウンドなんとか
			MySound.Play( MySound.SOUND_LIST.SE_SHOT_VULCAN_MAX, MySound.SOUND_MENU.ONCE );
		}
	}

	public bool IsAttack()
	{
		return isInput;
	}

	public void CreateOptionVulcan( Vector3 position )
	{
		// Fires a single 90° beam, and only in a frame where a main creator has already fired.
		if( !optionAttackFlag )
		{
			return;
		}
		Vector3 pos						= position + mainOffset;
		Vector3 dir;
		dir.x							= 0.0f;
		dir.y							= 0.0f;

		float deg2Rad					= Mathf.PI / 180.0f;
		float baseDeg					= 90.0f;

		float shotDeg					= baseDeg;
		float shotRad					= deg2Rad * shotDeg;
		dir.x							= MyMath.t_Cos( shotRad );
		dir.z 							= MyMath.t_Sin( shotRad );
		GameObject eyeBeam				= Instantiate( mainPrefab ) as GameObject;
		eyeBeam.transform.position 		= pos;
		eyeBeam.GetComponent<Rigidbody>().velocity		= mainVelocity * dir;
	}

	/// <summary>
	/// チャージ攻撃が通常攻撃を吸収するのに必要なメソッド
	/// チャージ中の攻撃も考慮してあるので気をつけて使うように
	/// </summary>
	public virtual bool AbsorbAttack()
	{
		// Counts an absorbed shot only while the charge is full. In main mode chargeRestTime stays
		// at chargeWaitTime, so this returns false there.
		if( chargeRestTime <= 0 )
		{
			chargeAbsorbNum++;
			return true;
		}
		return false;
	}

	public virtual bool IsChargeAttacking()
	{
		// Base guns report no charge attack in progress; subclasses can override this.
		return false;
	}

	protected virtual void StopEnemyAttack()
	{
		GameManager.StopEnemyAttack();
	}

	protected virtual void CreateSpreadShot( Vector3 position )
	{
		// Two shots at 75° and 105°, after which there is a 3 s wait.
		if( subWaitTime < 0.0f )
		{
			float baseDeg							= 90.0f;
			float offset							= 15.0f;
			Vector3 dir								= Vector3.zero;
			for( int i = 0; i < 2; i++ )
			{
				float shotDeg						= ( i == 0 ) ? baseDeg - offset : baseDeg + offset;
				float shotRad						= deg2Rad * shotDeg;
				dir.x								= MyMath.t_Cos( shotRad );
				dir.z 								= MyMath.t_Sin( shotRad );

				GameObject spreadShot				= Instantiate( subPrefabs[(int)subWeaponType] ) as GameObject;
				spreadShot.transform.position 		= position;

				SpreadShot01 sScript				= (SpreadShot01)spreadShot.GetComponent( "SpreadShot01" );
				sScript.SetData( ref dir );
			}
			MySound.Play( MySound.SOUND_LIST.SE_SHOT_VULCAN_MIN, MySound.SOUND_MENU.ONCE );

			subWaitTime							= 3.0f;
		}
	}

	protected virtual void CreateLaserBlaster( Vector3 position )
	{
		// Gated only by the shared object being absent; the timer set below is not checked here.
		if( subAttackObject == null )
		{
			subAttackObject						= Instantiate( subPrefabs[(int)subWeaponType] ) as GameObject;
			subAttackObject.transform.position	= position;
			subAttackObject.transform.parent	= refTransform;
			subWaitTime							= 3.0f;
		}
	}

	protected virtual void CreateRingLaser( Vector3 position )
	{
		if( subWaitTime < 0.0f )
		{
			// Two-shot burst: the first shot comes 0.2 s before the second, then subState returns
			// to 0 and a 2 s wait follows.
			if( subState == 0 )
			{
				GameObject ringLaser1				= Instantiate( subPrefabs[(int)subWeaponType] ) as GameObject;
				ringLaser1.transform.position		= position;
				subState++;
				subWaitTime							= MAIN_WAIT_TIME;
				MySound.Play( MySound.SOUND_LIST.SE_SHOT_VULCAN_MIN, MySound.SOUND_MENU.ONCE );
			}
			else if( subState == 1 )
			{
				GameObject ringLaser2				= Instantiate( subPrefabs[(int)subWeaponType] ) as GameObject;
				ringLaser2.transform.position		= position;
				subState							= 0;
				subWaitTime							= 2.0f;
				MySound.Play( MySound.SOUND_LIST.SE_SHOT_VULCAN_MIN, MySound.SOUND_MENU.ONCE );
			}
		}
	}

	protected virtual void CreateBoomerangShot( Vector3 position )
	{
		if( subWaitTime < 0.0f )
		{
			float dist					= 1.0f;
			float[] JetDeg				= new float[3];
			int weaponNum				= 0;
			float velocity				= MAIN_ROBO_VELOCITY;

			subWeaponLevel = GameManager.GetWeaponLevel();
			// The level picks the count, angles and distance. For a level outside 0–5, weaponNum
			// stays 0, so nothing spawns, but the 1 s wait and the sound still happen.
			switch( subWeaponLevel )
			{
				case 0:
					dist			= 2.0f;
					weaponNum		= 1;
					JetDeg			= new float[1] { 75.0f };
					break;
				case 1:
					dist			= 2.0f;
					weaponNum		= 2;
					JetDeg			= new float[2] { 60.0f, 120.0f };
					break;
				case 2:
					dist			= 2.0f;
					weaponNum		= 3;
					JetDeg			= new float[3] { 60.0f, 90.0f, 120.0f };
					break;
				case 3:
					dist			= 2.0f;
					weaponNum		= 4;
					JetDeg			= new float[4] { 45.0f, 75.0f, 105.0f, 135.0f };
					break;
				case 4:
					dist			= 3.0f;
					weaponNum		= 4;
					JetDeg			= new float[4] { 45.0f, 75.0f, 105.0f, 135.0f };
					break;
				case 5:
					dist			= 3.0f;
					weaponNum		= 4;
					JetDeg			= new float[4] { 45.0f, 75.0f, 105.0f, 135.0f };
					break;
				default:
					JetDeg			= new float[1] { 75.0f };
					break;
			}

			for( int i = 0; i < weaponNum; i++ )
			{
				float deg							= JetDeg[i];
				Vector3 jetVector					= new Vector3( MyMath.t_Cos( deg * deg2Rad ), 0.0f, MyMath.t_Sin( deg * deg2Rad ) );
				GameObject boomerangshot			= Instantiate( subPrefabs[(int)subWeaponType] ) as GameObject;
				boomerangshot.transform.position	= position;
				// The speed is 60 × 0.75 = 45 along each jet direction; parenting makes the shots
				// move with the gun.
				boomerangshot.GetComponent<Rigidbody>().velocity = velocity * jetVector * 0.75f;
				boomerangshot.transform.parent		= refTransform;

				BoomerangShot bScript				= (BoomerangShot)boomerangshot.GetComponent( "BoomerangShot" );
				bScript.Set( dist, deg );
			}

			subWaitTime								= 1.0f;
			MySound.Play( MySound.SOUND_LIST.SE_SHOT_VULCAN_MIN, MySound.SOUND_MENU.ONCE );
		}
	}

	protected virtual void CreateWaveLaser( Vector3 position )
	{
		if( subWaitTime < 0.0f )
		{
			int maxCount						= 1;

			subWeaponLevel = GameManager.GetWeaponLevel();
			// Odd levels fire two lasers and even levels fire one; levels outside 0–5 keep the
			// default of 1.
			switch( subWeaponLevel )
			{
				case 0:
					maxCount					= 1;
					break;
				case 1:
					maxCount					= 2;
					break;
				case 2:
					maxCount					= 1;
					break;
				case 3:
					maxCount					= 2;
					break;
				case 4:
					maxCount					= 1;
					break;
				case 5:
					maxCount					= 2;
					break;
			}
			for( int i = 0; i < maxCount; i++ )
			{
				GameObject waveLaser				= Instantiate( subPrefabs[(int)subWeaponType] ) as GameObject;
				waveLaser.transform.position		= position;
				WaveLaser wl						= (WaveLaser)waveLaser.GetComponent( "WaveLaser" );
				// (i << 1) * 90 adds 0 for i = 0 and 180 for i = 1, so the lasers get 90 and 270.
				wl.SetData( 90 + ( ( i << 1 ) * 90.0f ), 10.0f );
			}

			subWaitTime							= 2.0f;
			MySound.Play( MySound.SOUND_LIST.SE_SHOT_VULCAN_MIN, MySound.SOUND_MENU.ONCE );
		}
	}

	protected virtual void CreateThunderLaser( Vector3 position )
	{
		// 新たな雷実装
		// ゲームオブジェクトを生成して持たせておいて
		// 一定間隔( 攻撃が無くなったら )ゲームオブジェクトを取得
		// 新規キーインプット( =存在しないから )ゲームオブジェクトを生成
		// キーインプットした際の弾数を覚えておいて(引数で渡すか?)
		// 三発攻撃なら 1 発 -> 始点だけ攻撃途切れ -> 先っぽ 3 発攻撃
		// 六発攻撃ならば 一発備考と同じ、中盤三発は先ほどと同じ、ラスト三発
		// オリジナル(初期型)雷みたいに先っぽ攻撃が前方向じゃなく、先っぽからの角度で出現なのは完備です
		if( subWaitTime < 0.0f )
		{
			int bulletNum						= 1;
			subWeaponLevel = GameManager.GetWeaponLevel();
			// bulletNum is level + 1 for levels 0–5 and 1 otherwise.
			switch( subWeaponLevel )
			{
				case 0:
					bulletNum					= 1;
					break;
				case 1:
					bulletNum					= 2;
					break;
				case 2:
					bulletNum					= 3;
					break;
				case 3:
					bulletNum					= 4;
					break;
				case 4:
					bulletNum					= 5;
					break;
				case 5:
					bulletNum					= 6;
					break;
			}
			// Stored in the shared subAttackObject, so releasing fire or InitWeapon destroys it.
			subAttackObject						= Instantiate( subPrefabs[(int)subWeaponType] ) as GameObject;
			subAttackObject.transform.position	= position;
			subAttackObject.transform.parent	= refTransform;
			ThunderLaser01 tl01					= (ThunderLaser01)subAttackObject.GetComponent( "ThunderLaser01" );
			tl01.Init( bulletNum, 1.5f );

			subWaitTime							= 3.0f;
			MySound.Play( MySound.SOUND_LIST.SE_SHOT_LASER_MIN, MySound.SOUND_MENU.ONCE );
		}
	}

	protected virtual void CreateStanShot( Vector3 position )
	{
		// 地面から発生させなければいけないんだ
		// とすると、キー入力ごとに隕石を降らせる必要が出てくる
		// どこで処理させようがCPU負荷は同じとして、実装時間はどうなんかね
		// キー入力して生成
		if( subWaitTime < 0.0f )
		{
			// Read here so the coroutine's wave count and layout use the level current at this
			// press.
			subWeaponLevel = GameManager.GetWeaponLevel();

			// コルーチン処理
			StartCoroutine( "CoroutineStanShot" );

			subWaitTime							= 3.0f;
			MySound.Play( MySound.SOUND_LIST.SE_SHOT_VULCAN_MIN, MySound.SOUND_MENU.ONCE );
		}
	}

	/// <summary>
	/// StanShotのコルーチン処理
	/// </summary>
	private IEnumerator CoroutineStanShot()
	{
		// 合計何回生成するか
		int count							= subWeaponLevel / 2 + 1;
		// 奇数が1、偶数が2発の生成
		int num								= subWeaponLevel % 2 + 1;
		// 生成間隔
		float wait							= 0.4f;

		for( int i = 0; i < count; i++ )
		{
			if( num == 1 )
			{
				// The position is read at each wave, so later waves follow the player, 1.5 ahead
				// on z.
				Vector3 pPos				= refTransform.position;
				pPos.z						+= 1.5f;
				GameObject sub				= Instantiate( subPrefabs[(int)subWeaponType] ) as GameObject;
				sub.transform.position		= pPos;
			}
			else if ( num == 2 )
			{
				for( int j = 0; j < 2; j++ )
				{
					Vector3 pPos			= refTransform.position;
					pPos.z					+= 1.5f;
					// For j = 0 and 1 the x offsets are +1.5 and -1.5.
					pPos.x					+= 1.5f - (3.0f * (float)j);
					GameObject sub			= Instantiate( subPrefabs[(int)subWeaponType] ) as GameObject;
					sub.transform.position	= pPos;
				}
			}
			yield return new WaitForSeconds( wait );
		}
	}

	protected virtual void CreateRollingHammer( Vector3 position )
	{
		// ぐるぐるハンマーにするならその処理を…
		if( subWaitTime < 0.0f && subAttackObject == null )
		{
			subAttackObject						= Instantiate( subPrefabs[(int)subWeaponType] ) as GameObject;
			subAttackObject.transform.position	= position;
			subAttackObject.transform.parent	= refTransform;
			// The wait becomes zero, so only the object's presence stops a respawn, and a new
			// hammer appears on the next frame after the old one is gone.
			subWaitTime							= 0.0f;
		}
	}

	protected virtual void CreateSubVulcan( Vector3 position )
	{
		if( subWaitTime < 0.0f && subAttackObject == null )
		{
			subAttackObject						= Instantiate( subPrefabs[(int)subWeaponType] ) as GameObject;
			subAttackObject.transform.position	= position;
			subAttackObject.transform.parent	= refTransform;
			subWaitTime							= 3.0f;
		}
	}

	protected virtual void CreateBeamMine( Vector3 position )
	{
		if( subWaitTime < 0.0f )
		{
			GameObject beamMine					= Instantiate( subPrefabs[(int)subWeaponType] ) as GameObject;
			beamMine.transform.position			= position;
			int weaponLevel						= GameManager.GetWeaponLevel();
			// Higher levels shorten the wait: 1.0 s at level 0, 0.75 s at level 1, and 0.5 s at
			// any other level.
			switch( weaponLevel )
			{
				case 0:
					subWaitTime				= 1.0f;
					break;
				case 1:
					subWaitTime				= 0.75f;
					break;
				default:
					subWaitTime				= 0.5f;
					break;
			}
			MySound.Play( MySound.SOUND_LIST.SE_SHOT_VULCAN_MIN, MySound.SOUND_MENU.ONCE );
		}
	}

	protected virtual void CreateMainRobo( Vector3 position )
	{
		if( mainWaitTime < 0.0f )
		{
			int 	shotNum						= 0;
			float[]	shotOffset					= new float[3];
			float[]	shotDeg						= new float[3];
			// nType % 3 picks both the prefab and the pattern; mainRoboState steps through 0, 1,
			// 2, so the three patterns rotate.
			int		nType						= (int)mainRoboState + (int)mainRoboType;
			float 	baseDeg2Rad					= Mathf.PI / 180.0f;
			Vector3	dir							= Vector3.zero;
			float	velocity					= MAIN_ROBO_VELOCITY;

			// ロボボイスで攻撃開始
			if( (int)mainRoboType == nType % 3 )
			{
				MySound.Play( MySound.SOUND_LIST.SE_SHOT_VULCAN_MIN, MySound.SOUND_MENU.CREATE_ONCE );
			}

			// Pattern 0 fires two robos side by side at x ±1, pattern 1 fires one in the centre,
			// and pattern 2 fires three at 79°, 101° and 90°.
			if( nType % 3 == 0 )
			{
				shotNum							= 2;
				shotOffset[0]					= -1.0f;
				shotOffset[1]					= 1.0f;
				shotDeg[0]						= 90.0f;
				shotDeg[1]						= 90.0f;
			}
			else if( nType % 3 == 1 )
			{
				shotNum							= 1;
				shotOffset[0]					= 0.0f;
				shotDeg[0]						= 90.0f;
			}
			else if( nType % 3 == 2 )
			{
				shotNum 						= 3;
				shotOffset[0]					= 0.0f;
				shotOffset[1]					= 0.0f;
				shotOffset[2]					= 0.0f;
				shotDeg[0]						= 90.0f - 11.0f;	// 各オフセットの幅は決め打ち
				shotDeg[1]						= 90.0f + 11.0f;
				shotDeg[2]						= 90.0f;
			}

			// 全キャラクタのインターバルを同じにすると攻撃重複が発生するので
			// 代わりである程度の固定値にしておきます
			mainWaitTime						= 0.2f / 3.0f;

			for( int i = 0; i < shotNum; i++ )
			{
				float shotDeg2Rad				= shotDeg[i] * baseDeg2Rad;
				dir.x 							= MyMath.t_Cos( shotDeg2Rad );
				dir.z							= MyMath.t_Sin( shotDeg2Rad );
				GameObject chara				= Instantiate( mainRoboPrefab[ (int)nType % 3 ] ) as GameObject;

				// Spawns from chargeTransform plus 1.5 on z, not from the position argument;
				// mainRoboPrefab needs at least three entries.
				Vector3 pos						= chargeTransform.position;
				pos.x							+= shotOffset[i];
				pos.z							+= 1.5f;
				chara.transform.position		= pos;
				chara.GetComponent<Rigidbody>().velocity	= velocity * dir;
			}

			mainRoboState						= (int)(mainRoboState + 1) % 3;	// インクリメントした際に [2] に入っているロボが誰か確定する
		}
	}

	public int GetChargePercent()
	{
		// 2 is ATTACK.CHARGE; outside charge mode the caller gets -1.
		if( attackType != 2 )
		{
			return -1;
		}

		// Example: with wait 0.75 and rest 0.375, the fill is 0.375 / 0.75 × 100 = 50. A rest
		// below zero gives more than 100 and is clamped.
		int percent								= (int)( (float)( chargeWaitTime - chargeRestTime ) / chargeWaitTime * 100.0f );
		if( percent < 0 )
		{
			percent								= 0;
		}
		else if( percent > 100 )
		{
			percent								= 100;
		}
		return percent;
	}

	protected enum ROBO_ANIM
	{
		START,
		IDLE,
		ATTACK
	}
	void OnEnable()
	{
		// Restarts the idle loop when the object is re-enabled, for the animated objects only.
		if( refAnimation != null )
		{
			refAnimation.Play( ROBO_ANIM.IDLE.ToString() );
		}
	}

	public virtual bool AttackBomb()
	{
		// Needs the animation and trail from Awake; it refuses while the ATTACK clip is playing.
		if( refAnimation.IsPlaying( ROBO_ANIM.ATTACK.ToString() ) )
		{
			return false;
		}

		// ボムの攻撃判定出すよ
		GameObject obj						= Instantiate( Resources.Load( "SpecialShot/Bomb" ) ) as GameObject;

		// 剣アニメと残像開始
		refTrailRenderer.enabled			= true;
		refAnimation.Play( ROBO_ANIM.ATTACK.ToString() );
		StartCoroutine( "SwordTrailRendererOff" );
		return true;
	}

	// 剣のトレイルレンダラを使ったのでアニメーション尺終了したらオフにしてます
	// でないと次来たときに残像が残ってしまう…
	protected IEnumerator SwordTrailRendererOff()
	{
		string animName						= ROBO_ANIM.ATTACK.ToString();
		while( true )
		{
			// Polled every 0.1 s; the trail turns off once the ATTACK clip stops, so it does not
			// linger into the next attack.
			if( !refAnimation.IsPlaying( animName ) )
			{
				refTrailRenderer.enabled	= false;
				break;
			}
			yield return new WaitForSeconds( 0.1f );
		}
	}

	public void DrawGUI()
	{
		// Shows the charge info only in charge mode.
		if( attackType != (int)PlayerGun.ATTACK.CHARGE )
		{
			ngui_interface.infomation_disp( ngui_interface.DISP_MODE.INFO_CHARGE, false );
		}
		else
		{
			ngui_interface.infomation_disp( ngui_interface.DISP_MODE.INFO_CHARGE, true );
		}
	}
}
