/*
 * Runs a stage boss as a numbered state machine in UpdateMain. The boss enters along -z, then
 * unlocks its parts a pair at a time (front guns, arms, wings), advancing only when both parts of
 * the current pair are destroyed. Next it sweeps sideways firing rings until every part is gone,
 * and finally spins and attacks with its body. EachBossInit must run first: it finds parts and
 * attack points by name, builds the animation sub-clips and loads the prefabs. Animation events on
 * those clips call the OrderAttack methods, which spawn shotguns, charges, lasers and rings from
 * the attack points.
 */
using UnityEngine;

public class EnemyBoss_st8 : EnemyBoss
{
	/// <summary>
	/// Only the names matter here. ToString of each member is the name under which EachBossInit
	/// registers a sub-clip and later plays it.
	/// </summary>
	private enum BOSS_ANIM
	{
		DUMMY_MOTION_1,
		DUMMY_MOTION_2,
		DUMMY_MOTION_3,


		DUMMY_VERSION_2,
		DUMMY_VERSION_3,
	}

	/// <summary>
	/// Each name must match a scene object exactly, because EachBossInit passes ToString to
	/// GameObject.Find. Declaration order gives the array index (front_left is 2), and MAX, which
	/// is 10, sizes both part arrays.
	/// </summary>
	private enum BOSS_PART
	{
		back,
		front,
		front_left,
		front_right,

		left_arm1,
		right_arm1,

		left_wing1,
		right_wing1,

		left,
		right,

		MAX
	}

	/// <summary>
	/// Names of the attack-point objects looked up with GameObject.Find, indexed in declaration
	/// order; MAX is 13, the length of attackPositionTransform.
	/// </summary>
	private enum BOSS_ATTACKER
	{
		w_la_laser_01,
		w_lb_laser_01,
		w_ra_laser_01,
		w_rb_laser_01,

		w_l_laser_01,
		w_r_laser_01,

		w_l_vulcan_01,
		w_l_vulcan_02,
		w_l_vulcan_03,
		w_r_vulcan_01,
		w_r_vulcan_02,
		w_r_vulcan_03,

		w_s_ring,
		MAX
	}

	private Animation refAnimation;
	private string nowAnimeName;

	protected GameObject laserObject;
	protected float laserScale = 0;
	/// <summary>
	/// Seconds per laser window, computed in EachBossInit from a frame count at 30 frames per
	/// second divided by animSpeed.
	/// </summary>
	protected float[] laserTime;
	protected float[] laserTimer;

	/// <summary>
	/// Attack points indexed by BOSS_ATTACKER. An entry compares equal to null once its object is
	/// destroyed, which is why every attack order checks it first.
	/// </summary>
	protected Transform[] attackPositionTransform;

    /// <summary>
    /// Sideways sweep direction in state 9 and later: 0 moves toward -x until the left limit, 1
    /// moves toward +x until the right limit.
    /// </summary>
    protected int sayuuState;

    protected GameObject chargePrefab;

    protected GameObject shotgunPrefab;

	protected string dummyAnimName;

	protected float waitTimeVer02;
	/// <summary>
	/// Alternates between 0 and 1 on each ring volley, so consecutive volleys are rotated 30
	/// degrees apart.
	/// </summary>
	protected int ringState;

	protected float bodyRotSpeed;

	/// <summary>
	/// Weapon scripts on the six vulcan points, filled in when the wings unlock in state 5.
	/// </summary>
	protected BossWeaponBase[] attackerScriptVer3;

	protected int stateVer3;
	protected float timeVer3;
	protected Vector3 moveVer3;
	protected Vector3 nowMoveVer3;
	protected Vector3 firstPositionVer3;

	protected Transform refPlayerTransform;

	/// <summary>
	/// Countdown for the one-second pause in state 8.
	/// </summary>
	protected float timeVer4;

	protected override void EachBossInit ()
	{
		// 各ステージのタクスチャーを変更する
		int stageNumber = GameManager.GetStageNumber ();
		Texture refTexture;
		// Stages 9, 10 and 11 each load their own texture; every other stage number falls to the
		// default one.
		switch (stageNumber) {
		case 9:
			refTexture = ( Texture )Resources.Load ("True/Other/boss_st8_ex09");
			break;
		case 10:
			refTexture = ( Texture )Resources.Load ("True/Other/boss_st8_ex10");
			break;
		case 11:
			refTexture = ( Texture )Resources.Load ("True/Other/boss_st8_ex11");
			break;
		default:
			refTexture = ( Texture )Resources.Load ("True/Other/boss_st8_png");
			break;
		}

		// テクスチャーをセットする
		Material refMaterial = ( Material )Resources.Load (  "True/Other/boss_st8" );
		// Resources.Load hands back the material asset itself, so this texture change applies to
		// every renderer that shares that material.
		refMaterial.mainTexture = refTexture;

		// 子供オブジェクトのパーツ数。
		int partNum = ( int )BOSS_PART.MAX;

		// パーツオブジェクトを初期化。パーツは親のオブジェクトから見つけ出します。
		refChildPartObject = new GameObject[ partNum ];
		refChildPartScript = new MonoBehaviour[ partNum ];

		// パーツ数分回します。
		for ( int i = 0; i < partNum; i++ ) {
			//他のAWAKEを呼ばれないために自分達でパーツを取得する。
			refChildPartObject [i] = GameObject.Find ( ( ( BOSS_PART )i ).ToString () );
			// GameObject.Find returns null for a missing name, so an absent or renamed part throws
			// here. Each part's script is switched off so the part stays idle until its phase
			// unlocks it.
			refChildPartScript [i] = ( MonoBehaviour )refChildPartObject [i].GetComponent ( "MonoBehaviour" );
			// まずは一旦スクリプトを切っておく。
			refChildPartScript [i].enabled = false;
		}

		// パーツの攻撃位置を入れる。
		int attackPositonNum = ( int )BOSS_ATTACKER.MAX;
		attackPositionTransform = new Transform[ attackPositonNum ];
		for ( int i = 0; i < attackPositonNum; i++ ) {
			// As with the parts, a missing attack point makes the transform access throw.
			attackPositionTransform [i] = GameObject.Find ( ( ( BOSS_ATTACKER )i ).ToString () ).transform;
		}

		dummyAnimName = "Dummy Take 001";
		refAnimation = GetComponent< Animation > ();
		dummyAnimName = "MOTION_1";
		refAnimation.clip = refAnimation.GetClip ( dummyAnimName );
		// AddClip copies frames 0 to 99 of MOTION_1 into a new clip named DUMMY_MOTION_1. The
		// calls below do the same for VERSION_2 (0 to 89), MOTION_2 (0 to 114), VERSION_3 (0 to
		// 14) and MOTION_3 (0 to 59).
		refAnimation.AddClip ( refAnimation.clip, BOSS_ANIM.DUMMY_MOTION_1.ToString (), 0, 99 );

		dummyAnimName = "VERSION_2";
		refAnimation.clip = refAnimation.GetClip ( dummyAnimName );
		refAnimation.AddClip ( refAnimation.clip, BOSS_ANIM.DUMMY_VERSION_2.ToString (), 0, 89 );

		dummyAnimName = "MOTION_2";
		refAnimation.clip = refAnimation.GetClip ( dummyAnimName );
		refAnimation.AddClip ( refAnimation.clip, BOSS_ANIM.DUMMY_MOTION_2.ToString (), 0, 114 );

		dummyAnimName = "VERSION_3";
		refAnimation.clip = refAnimation.GetClip ( dummyAnimName );
		refAnimation.AddClip ( refAnimation.clip, BOSS_ANIM.DUMMY_VERSION_3.ToString (), 0, 14 );

		dummyAnimName = "MOTION_3";
		refAnimation.clip = refAnimation.GetClip ( dummyAnimName );
		refAnimation.AddClip ( refAnimation.clip, BOSS_ANIM.DUMMY_MOTION_3.ToString (), 0, 59 );

		////////////
		// 速さ調整
		////////////
		int level = GameManager.GetGameLevel ();
		// Only levels L3 and L4 speed animations up, by 1.25 and 1.5 times. animSpeed later
		// shortens the laser times and sets the playback speed of MOTION_2 and MOTION_3.
		switch ( level ) {
		case ( int )GameConstants.Level.L3:
			animSpeed *= 1.25f;
			break;
		case ( int )GameConstants.Level.L4:
			animSpeed *= 1.5f;
			break;
		}

		// ところてんアニメーションのフレーム

		// アニメーションイベント。
		AnimationEvent eventVer01ShotGun = new AnimationEvent ();
		eventVer01ShotGun.functionName = "OrderAttackVer01ShotGun";
		eventVer01ShotGun.time = 0;
		// Event times are in clip seconds. The shotgun fires as the clip starts and the charge 1.5
		// clip-seconds later; the named method is called on this object each time playback passes
		// that point.
		GetComponent< Animation > ()[BOSS_ANIM.DUMMY_MOTION_1.ToString ()].clip.AddEvent ( eventVer01ShotGun );

		AnimationEvent eventVer01Charge = new AnimationEvent ();
		eventVer01Charge.functionName = "OrderAttackVer01Charge";
		eventVer01Charge.time = 1.5f;
		GetComponent< Animation > ()[BOSS_ANIM.DUMMY_MOTION_1.ToString ()].clip.AddEvent ( eventVer01Charge );

		//================================================================================================================//

		// ところてんアニメーションのフレーム

		// アニメーションイベント。
		AnimationEvent eventVer02Laser = new AnimationEvent ();
		eventVer02Laser.functionName = "OrderAttackVer02Laser";
		eventVer02Laser.time = 0;
		GetComponent< Animation > ()[BOSS_ANIM.DUMMY_MOTION_2.ToString ()].clip.AddEvent ( eventVer02Laser );

		AnimationEvent eventVer02Ring = new AnimationEvent ();
		eventVer02Ring.functionName = "OrderAttackVer02Ring";
		// The ring volley fires at the same clip time that OrderAttackVer02Laser uses as the laser
		// lifetime, so the lasers end as the rings start.
		eventVer02Ring.time = 1.3333334f;

		GetComponent< Animation > ()[BOSS_ANIM.DUMMY_MOTION_2.ToString ()].clip.AddEvent ( eventVer02Ring );

		//================================================================================================================//

		// ところてんアニメーションのフレーム

		// アニメーションイベント。
		AnimationEvent eventVer03Laser = new AnimationEvent ();
		eventVer03Laser.functionName = "OrderAttackVer03Charge";
		eventVer03Laser.time = 0;
		// The charge event sits at time 0 and only acts in state 6, so it fires once per MOTION_3
		// pass during the wing phase.
		GetComponent< Animation > ()[BOSS_ANIM.DUMMY_MOTION_3.ToString ()].clip.AddEvent ( eventVer03Laser );

		////////////////////////
		// 最初のアニメーションの再生
		////////////////////////
		refAnimation.clip = refAnimation.GetClip ( BOSS_ANIM.DUMMY_MOTION_1.ToString () );
		nowAnimeName = BOSS_ANIM.DUMMY_MOTION_1.ToString ();
		// The entry also plays DUMMY_MOTION_1. Its events are held back by the state < 2 checks in
		// the order methods until the front pair unlocks.
		refAnimation.Play ( nowAnimeName );

		//////////////////////
		// オブジェクトの読み込み
		//////////////////////

		// レーザーオブジェクト。
		laserObject = ( GameObject )Resources.Load ( "Prefab/Attack/EnemyAttackLaser_boss8" );

		// ちょうどになる時間の数値
		float[] times 		= new float[3]{ 180, 115, 180 };
		// 計算された時間を入れる。
		laserTime	= new float[3];
		laserTimer	= new float[3];
		for ( int i = 0; i < 3; i++ ) {
			// Converts frames at 30 per second, scaled by playback speed. With animSpeed 1.5, 180
			// frames gives 180 / 30 / 1.5 = 4 seconds, and 115 frames about 2.56 seconds.
			laserTime [i] = times [i] / 30.0f / animSpeed; 
		}
		// Scale handed to every laser through SetData in CreateLaser.
		laserScale = 0.09f;

		// リングオブジェクト。
		ringPrefab	= ( GameObject )Resources.Load ( "Prefab/Attack/EnemyAttackRing" );

		// パワーチャージ
		chargePrefab	= ( GameObject )Resources.Load ( "Prefab/Attack/EnemyAttackCharge" );

		// ショットガン。
		shotgunPrefab	= ( GameObject )Resources.Load ( "Prefab/Attack/EnemyAttackShotGun" );

		bodyRotSpeed = moveVelocity * 0.5f;

		refPlayerTransform = GameManager.GetPlayerTransform ();
	}

	/// <summary>
	/// Each branch handles one state and returns, so exactly one state runs per frame. States above
	/// 9 fall through to the final body phase at the end.
	/// </summary>
	protected override void UpdateMain ()
	{
		if ( state == 0 ) {
			controller.Move ( Vector3.back * moveVelocity * Time.deltaTime );
			// Moves toward -z with the controller until reaching the z of route[1], then plays
			// MOTION_1 and waits in state 1.
			if ( refTransform.position.z <= route [1].z ) {
				nowAnimeName = BOSS_ANIM.DUMMY_MOTION_1.ToString ();
				GetComponent< Animation > ().Play ( nowAnimeName );
				state++;
			}
			return;
		}

		// アニメーションの終了待ち
		// 体の各パーツを動かせるようにする。
		if ( state == 1 ) {
			// A stopped clip leaves its state disabled, so this waits out the entry animation
			// before unlocking the front pair.
			if ( GetComponent< Animation > ()[nowAnimeName].enabled == false ) {
				// 生きているものは使用する事ができる。
				int[] canUseParts = new int[]{
					( int )BOSS_PART.front_left,
					( int )BOSS_PART.front_right
				};
				int canUseNum = canUseParts.Length;
				for ( int i = 0; i < canUseNum; i++ ) {
					refChildPartScript [canUseParts [i]].enabled = true;
					// For a part driven by EnemyBossChildLifeController, enabling the script is
					// not enough: SetInvalidFlag(false) is what lets it take damage and wakes its
					// attack objects.
					refChildPartObject [canUseParts [i]].SendMessage ( "SetInvalidFlag", false );
					refChildPartObject [canUseParts [i]].SendMessage ( "SetAttackFlag", true );
				}
				state++;
			}
			return;
		}

		////////////////////////////
		// ところてんの動作終了を待つ。
		////////////////////////////
		if ( state == 2 ) {
			MoveUpdate ();
			// 生きているものは使用する事ができる。
			int[] canUseParts = new int[]{
				( int )BOSS_PART.front_left,
				( int )BOSS_PART.front_right
			};
			// Keeps DUMMY_MOTION_1 playing, so its shotgun and charge events continue while either
			// front part survives.
			refAnimation.Play ( nowAnimeName );

			////////////////
			// プレイヤーの方を向く
			////////////////
			CalculateToPlayer ( attackParameter );
			Quaternion nowAngle = Quaternion.Euler ( 0, -playerAngle + 270, 0 );
			// A fixed Slerp factor of 0.025 closes 2.5% of the remaining angle each frame, so the
			// turning speed depends on frame rate.
			refTransform.rotation = Quaternion.Slerp ( refTransform.rotation, nowAngle, 0.025f );

			int canUseNum = canUseParts.Length;
			for ( int i = 0; i < canUseNum; i++ ){
				// 破壊されていない部分が残っている。
				if ( refChildPartObject [canUseParts [i]] != null ) return;
			}

			nowAnimeName = BOSS_ANIM.DUMMY_VERSION_2.ToString ();
			refAnimation.Play ( nowAnimeName );

			state++;
			return;
		}

		////////////////////////////
		// ところてんの動作終了を待つ。ver2
		////////////////////////////
		if ( state == 3 ) {
			MoveUpdate ();
			CalculateToPlayer ( attackParameter );
			Quaternion nowAngle = Quaternion.Euler ( 0, -playerAngle + 270, 0 );
			refTransform.rotation = Quaternion.Slerp ( refTransform.rotation, nowAngle, 0.025f );
			// アニメーションが終了したら本体は生き返せる。
			if ( refAnimation [nowAnimeName].enabled == false ) {
				// 生きているものは使用する事ができる。
				int[] canUseParts = new int[]{
					( int )BOSS_PART.left_arm1,
					( int )BOSS_PART.right_arm1
				};
				int canUseNum = canUseParts.Length;
				for ( int i = 0; i < canUseNum; i++ ){
					refChildPartScript [canUseParts [i]].enabled = true;
					refChildPartObject [canUseParts [i]].SendMessage ( "SetInvalidFlag", false );
					// 攻撃フラグを立てる。
					refChildPartObject [canUseParts [i]].SendMessage ( "SetAttackFlag", true );
				}
				// From here MOTION_2 plays at animSpeed, matching the laser lifetime computed in
				// OrderAttackVer02Laser.
				GetComponent< Animation > ()[BOSS_ANIM.DUMMY_MOTION_2.ToString ()].speed = animSpeed;
				state++;
			}
			return;
		}

		////////////////////////////
		// ところてんの動作終了を待つ。ver2
		////////////////////////////
		if ( state == 4 ) {
			int[] canUseParts = new int[]{
				( int )BOSS_PART.left_arm1,
				( int )BOSS_PART.right_arm1
			};

			if ( refAnimation.isPlaying == false ) {
				// waitTimeVer02 starts at 0, so MOTION_2 begins on the first idle frame. After
				// that, each pass is followed by a one-second pause before it replays.
				waitTimeVer02 -= Time.deltaTime;
				if ( waitTimeVer02 < 0 ) {

					nowAnimeName = BOSS_ANIM.DUMMY_MOTION_2.ToString ();
					GetComponent< Animation > ().Play ( nowAnimeName );
					waitTimeVer02 = 1.0f;
				}
			}

			////////////////
			// プレイヤーの方を向く
			////////////////
			CalculateToPlayer ( attackParameter );
			Quaternion nowAngle = Quaternion.Euler ( 0, -playerAngle + 270, 0 );
			refTransform.rotation = Quaternion.Slerp ( refTransform.rotation, nowAngle, 0.025f );

			MoveUpdate ();

			int canUseNum = canUseParts.Length;
			for ( int i = 0; i < canUseNum; i++ ) {
				// 破壊されていない部分が残っている。
				if ( refChildPartObject [canUseParts [i]] != null ) return;
			}

			nowAnimeName = BOSS_ANIM.DUMMY_VERSION_3.ToString ();
			// 本格的リバース開始。
			refAnimation.Play ( nowAnimeName, PlayMode.StopAll );

			state++;
			return;
		}

		////////////////////////////
		// リバースを開始する。
		////////////////////////////
		if ( state == 5 ) {
			MoveUpdate ();
			CalculateToPlayer ( attackParameter );
			Quaternion nowAngle = Quaternion.Euler ( 0, -playerAngle + 270, 0 );
			refTransform.rotation = Quaternion.Slerp ( refTransform.rotation, nowAngle, 0.025f );

			// When VERSION_3 ends, the wings unlock and the six vulcan points are configured.
			if ( refAnimation [nowAnimeName].enabled == false ) {
				// 生きているものは使用する事ができる。
				int[] canUseParts = new int[]{
					( int )BOSS_PART.left_wing1,
					( int )BOSS_PART.right_wing1
				};
				int canUseNum = canUseParts.Length;
				for ( int i = 0; i < canUseNum; i++ ){
					refChildPartScript [canUseParts [i]].enabled = true;
					refChildPartObject [canUseParts [i]].SendMessage ( "SetInvalidFlag", false );
					refChildPartObject [canUseParts [i]].SendMessage ( "SetAttackFlag", true );
				}

				int[] setParts = new int[]{
					( int )BOSS_ATTACKER.w_l_vulcan_01,
					( int )BOSS_ATTACKER.w_l_vulcan_02,
					( int )BOSS_ATTACKER.w_l_vulcan_03,
					( int )BOSS_ATTACKER.w_r_vulcan_01,
					( int )BOSS_ATTACKER.w_r_vulcan_02,
					( int )BOSS_ATTACKER.w_r_vulcan_03
				};
				// Each vulcan weapon gets SetShotNum(3) and SetSlipAnlge(15).
				canUseNum = setParts.Length;
				attackerScriptVer3 = new BossWeaponBase[canUseNum];
				for ( int i = 0; i < canUseNum; i++ ) {
					// Attack points whose objects are gone are skipped, which leaves that slot of
					// attackerScriptVer3 null.
					if ( attackPositionTransform [setParts [i]] != null ) {
						BossWeaponBase tempScript = ( BossWeaponBase )attackPositionTransform [setParts [i]].gameObject.GetComponent ( "BossWeaponBase" );
						tempScript.SetShotNum ( 3 );
						tempScript.SetSlipAnlge ( 15 );
						attackerScriptVer3 [i] = tempScript;
					}
				}
				GetComponent< Animation > ()[BOSS_ANIM.DUMMY_MOTION_3.ToString ()].speed = animSpeed;
				state++;
			}
			return;
		}


		///////////////////
		// 旋風開始。\\\\\\\
		///////////////////
		if ( state == 6 ) {
			int[] loopParts = new int[]{
				( int )BOSS_PART.left_wing1,
				( int )BOSS_PART.right_wing1
			};

			// Replays MOTION_3 whenever nothing is playing, so its charge event keeps firing
			// throughout this state.
			if ( refAnimation.isPlaying == false ) {
				nowAnimeName = BOSS_ANIM.DUMMY_MOTION_3.ToString ();
				GetComponent< Animation > ().Play ( nowAnimeName );
			}

			////////////////
			// プレイヤーの方を向く
			////////////////
			CalculateToPlayer ( attackParameter );
			Quaternion nowAngle = Quaternion.Euler ( 0, -playerAngle + 270, 0 );
			refTransform.rotation = Quaternion.Slerp ( refTransform.rotation, nowAngle, 0.025f );

			MoveUpdate ();

			// 左右の羽が削れきったら戻る。
			if ( ( refChildPartObject [loopParts [0]] == null ) && ( refChildPartObject [loopParts [1]] == null ) ) {
				state = 7;
			}

			return;
		}

		////////////////////////////
		// 本体の回転終了待ち \\\\\\\\
		////////////////////////////
		if ( state == 7 ) {

			// oldAngle is sampled before MoveUpdate changes moveAngle, so the test below sees one
			// frame's step. It ends the state when the value passes 180 going down (181 to 179),
			// or wraps from at least 180 to at most 180 (359 to 1).
			float oldAngle = moveAngle % 360;

			Quaternion nowAngle = Quaternion.Euler ( 0, 360, 0 );
			// Yaw 360 equals 0, so the body eases back to its unrotated facing, closing 5% of the
			// remaining angle per frame.
			refTransform.rotation = Quaternion.Slerp ( refTransform.rotation, nowAngle, 0.05f );


			MoveUpdate ();

			Debug.Log ( "moveAngle: " + moveAngle % 360 );
			// 180度に来たら終了。
			if ( ( moveAngle % 360 <= 180 ) && ( 180 <= oldAngle ) ) {
				moveAngle = 0;
			} else
				return;

			timeVer4 = 1.0f;

			// Resets moveAngle and snaps to route[1], so the remaining phases start from the entry
			// position.
			refTransform.position = route [1];
			state++;

			return;
		}

		////////////////////////
		// ちょっと止まる。
		////////////////////////
		if ( state == 8 ) {
			// After one second, every part still present is unlocked. States 2, 4 and 6 each
			// required their pair destroyed, so these are the back, front, left and right parts.
			timeVer4 -= Time.deltaTime;
			if ( timeVer4 > 0 ) return;

			// 生きているものは使用する事ができる。
			for ( int i = 0; i < refChildPartObject.Length; i++ ) {
				if ( refChildPartObject [i] != null ) {
					refChildPartScript [i].enabled = true;
					refChildPartObject [i].SendMessage ( "SetInvalidFlag", false );
					refChildPartObject [i].SendMessage ( "SetAttackFlag", true );
				}
			}

			state++;
			return;
		}

		// attackState 0 waits out attackTime. State 1 then fires five rings, spaced 0.3 s at L0,
		// 0.2 s at L1 and 0.1 s at other levels, and returns to 0 with attackTime set to 1.5 times
		// waitAttackTime. At L1, for example, the last four rings follow the first over 0.8 s.
		if ( state == 9 ) {
			if ( attackState == 0 ) {
				attackTime -= Time.deltaTime;
				if ( attackTime <= 0 ) {
					attackState++;
					attackCount = 5;
				}
			} else if ( attackState == 1 ) {	// リング。
				attackContinueTime -= Time.deltaTime;
				if ( attackContinueTime <= 0 ) {
					CreateRing ();
					attackCount--;

					int level = GameManager.GetGameLevel ();

					switch ( level ) {
					case ( int )GameConstants.Level.L0:
						attackContinueTime = 0.3f;
						break;
					case ( int )GameConstants.Level.L1:
						attackContinueTime = 0.2f; 
						break;
					default:
						attackContinueTime = 0.1f; 
						break;
					}

					if ( attackCount <= 0 ) {
						attackState = 0;
						attackTime = waitAttackTime * 1.5f;
					}
				}
			}

			if ( sayuuState == 0 ) {
				// The sweep turns at 80% of the world-space screen edges, moving at nowVelocity,
				// which SetParameter initialises.
				float leftEnd = MyMath.GetScreenLeftOfWorld () * 0.8f;
				controller.Move ( -Vector2.right * nowVelocity * Time.deltaTime );
				if ( refTransform.position.x <= leftEnd )
					sayuuState = 1;
			} else if ( sayuuState == 1 ) {
				float rightEnd = MyMath.GetScreenRightOfWorld () * 0.8f;
				controller.Move ( Vector2.right * nowVelocity * Time.deltaTime );
				if ( refTransform.position.x >= rightEnd )
					sayuuState = 0;
			}

			// The sweep and ring bursts continue until every part is destroyed.
			for ( int i = 0; i < refChildPartObject.Length; i++ ) {
				// 破壊されていない部分が残っているなら特になにもなし。
				if ( refChildPartObject [i] != null ) return;
			}

			state++;
			return;
		}


		// アニメーションがふきとばないように。
		if ( refAnimation.isPlaying == false ) {
			nowAnimeName = BOSS_ANIM.DUMMY_MOTION_3.ToString ();
			GetComponent< Animation > ().Play ( nowAnimeName );
		}

		if ( sayuuState == 0 ) {
			float leftEnd = MyMath.GetScreenLeftOfWorld () * 0.75f;
			controller.Move ( -Vector2.right * nowVelocity * Time.deltaTime );
			if ( refTransform.position.x <= leftEnd )
				sayuuState = 1;
		} else if ( sayuuState == 1 ) {
			float rightEnd = MyMath.GetScreenRightOfWorld () * 0.75f;
			controller.Move ( Vector2.right * nowVelocity * Time.deltaTime );
			if ( refTransform.position.x >= rightEnd )
				sayuuState = 0;
		}

		// While isInvalid is set, the body only rechecks the parts, clearing the flag once none
		// remain. After that it attacks whenever IsEnemyAttack allows and spins in place.
		if ( isInvalid ) {
			isInvalid = false;
			for ( int i = 0; i < refChildPartObject.Length; i++ ) {
				// 破壊されていない部分が残っている。
				if ( refChildPartObject [i] != null ) {
					isInvalid = true;
					break;
				}
			}
		} else {
			// 攻撃クールダウンタイム。
			if ( IsEnemyAttack () ) {
				Attack ();
			}

			// その場でプレイヤーとは反対方向に回転させる。
			refTransform.RotateAround ( Vector3.up, rotSpeed * Time.deltaTime * deg2Rad );
		}
	}

	/// <summary>
	/// Creates the laser.
	/// </summary>
	protected void CreateLaser ( Transform trans, float time )
	{
		if ( enabled == false ) return;

		GameObject tempLaser = ( GameObject )Instantiate ( laserObject );
		tempLaser.transform.position = trans.position;
		tempLaser.transform.forward = trans.forward;
		// Parenting to the attack point makes the laser follow it as the body turns; SetData
		// receives the lifetime and laserScale.
		tempLaser.transform.parent = trans;
		EnemyAttackLaser tempLaserScript = ( EnemyAttackLaser )tempLaser.GetComponent ( "EnemyAttackLaser" );
		tempLaserScript.SetData ( time, laserScale );
	}

	/// <summary>
	/// Creates the ring.
	/// </summary>
	protected virtual void CreateRing ()
	{
		if ( enabled == false ) return;

		// Fires straight toward -z from the body's centre at shotVelocity; state 9 uses this
		// overload for its ring bursts.
		Vector3 velocity = Vector3.back;

		GameObject tempRing = ( GameObject )Instantiate ( ringPrefab );
		tempRing.transform.position = refTransform.position;
		tempRing.GetComponent< Rigidbody > ().velocity = shotVelocity * velocity;
	}

	/// <summary>
	/// Creates the shot gun.
	/// </summary>
	protected void CreateShotGun ( Transform trans, float angle )
	{
		if ( enabled == false ) return;

		GameObject tempShotGun = ( GameObject )Instantiate ( shotgunPrefab );
		Vector3 pos = trans.position;
		// Height is flattened to 0, so the shot starts on the play plane whatever the attack
		// point's height.
		pos.y = 0;
		tempShotGun.transform.position = pos;

		EnemyAttackShotGun tempShotGunScript = ( EnemyAttackShotGun )tempShotGun.GetComponent ( "EnemyAttackShotGun" );
		tempShotGunScript.Init ( attackNumShotGun, shotVelocity, angle );

		MySound.Play ( MySound.SOUND_LIST.SE_SHOT_VULCAN_MIN, MySound.SOUND_MENU.ONCE );
	}

	/// <summary>
	/// Creates the charge shot.
	/// </summary>
	protected void CreateChargeShot ( Transform trans )
	{
		if ( enabled == false ) return;

		GameObject charge = ( GameObject )Instantiate ( chargePrefab );
		Vector3 pos = trans.position;
		pos.y = 0;
		charge.transform.position = pos;
		charge.transform.forward = trans.forward;
		// The velocity follows the attack point's facing, and the charge is then parented to the
		// body.
		charge.GetComponent< Rigidbody > ().velocity = trans.forward * shotVelocity;

		charge.transform.parent = refTransform;

		MySound.Play ( MySound.SOUND_LIST.SE_SHOT_VULCAN_MIN, MySound.SOUND_MENU.ONCE );
	}

	/// <summary>
	/// Orders the attack.
	/// </summary>
	protected void OrderAttackVer01ShotGun ()
	{
		if ( enabled == false )
			return;
		// The state < 2 check blocks the events that fire while MOTION_1 plays during the entry.
		if ( state < 2 )
			return;

		CalculateToPlayer ( attackParameter );

		// ショットガン。
		int[] shotGunPositions = new int[]{
			( int )BOSS_ATTACKER.w_rb_laser_01,
			( int )BOSS_ATTACKER.w_lb_laser_01
		};

		// Shotguns come from the w_rb and w_lb laser points, aimed with the playerAngle just
		// computed by CalculateToPlayer.
		for ( int i = 0; i < 2; i++ ) {
			if ( attackPositionTransform [shotGunPositions [i]] != null )
				CreateShotGun ( attackPositionTransform [shotGunPositions [i]], playerAngle );
		}
	}

	/// <summary>
	/// Orders the attack.
	/// </summary>
	protected void OrderAttackVer01Charge ()
	{
		if ( enabled == false )
			return;
		if ( state < 2 )
			return;

		// チャージ
		int[] chargePositions = new int[]{
			( int )BOSS_ATTACKER.w_la_laser_01,
			( int )BOSS_ATTACKER.w_ra_laser_01,
		};

		for ( int i = 0; i < 2; i++ ) {
			if ( attackPositionTransform [chargePositions [i]] != null )
				CreateChargeShot ( attackPositionTransform [chargePositions [i]] );
		}
	}

	/// <summary>
	/// レーザーを生成できる命令。
	/// </summary>
	protected void OrderAttackVer02Laser ()
	{
		if ( enabled == false )
			return;

		// 例外処理。
		if ( state < 2 )
			return;

		int[] laserPositions = new int[]{
			( int )BOSS_ATTACKER.w_r_laser_01,
			( int )BOSS_ATTACKER.w_l_laser_01
		};

		// Lasers last 1.3333334 clip seconds, the ring event's time in MOTION_2, converted to real
		// time. With animSpeed 1.5 they last about 0.89 s.
		float removeTime = 1.3333334f / animSpeed;

		for ( int i = 0; i < 2; i++ ) {
			if ( attackPositionTransform [laserPositions [i]] != null )
				CreateLaser ( attackPositionTransform [laserPositions [i]], removeTime );
		}

	}

	/// <summary>
	/// リング
	/// </summary>
	protected void OrderAttackVer02Ring ()
	{
		if ( enabled == false )
			return;
		// エラー処理。
		if ( state < 2 )
			return;

		int[] ringPositions = new int[]{
			( int )BOSS_ATTACKER.w_r_laser_01,
			( int )BOSS_ATTACKER.w_l_laser_01
		};

		for ( int i = 0; i < 2; i++ ) {
			// 座標がおかしい場合。
			if ( attackPositionTransform [ringPositions [i]] == null )
				continue;

			for ( int j = 0; j < 6; j++ ) {
				// Fires six rings per point at 60-degree steps, offset 30 degrees on alternate
				// volleys. ringState 0 gives 0, 60 … 300, and ringState 1 gives 30, 90 … 330.
				CreateRing ( attackPositionTransform [ringPositions [i]], j * 60.0f + ringState * 30 );
			}
		}
		ringState++;
		ringState %= 2;
	}

	/// <summary>
	/// Creates the ring.
	/// </summary>
	protected void CreateRing ( Transform trans, float angle )
	{
		if ( enabled == false ) return;

		// 例外処理。
		if ( state < 2 )
			return;

		GameObject tempRing = ( GameObject )Instantiate ( ringPrefab );
		tempRing.transform.position = trans.position;
		float radian = angle * deg2Rad;
		Vector3 velocity = Vector3.zero;
		// Angle 0 heads toward +x and 90 toward +z, since x takes the cosine and z the sine.
		velocity.x = MyMath.t_Cos ( radian );
		velocity.z = MyMath.t_Sin ( radian );
		tempRing.GetComponent< Rigidbody > ().velocity = shotVelocity * velocity;
	}

	/// <summary>
	/// チャージを溜める命令を出す
	/// </summary>
	protected void OrderAttackVer03Charge ()
	{
		if ( enabled == false )
			return;
		// Acts only in state 6, the wing phase, even though MOTION_3 keeps playing in the final
		// phase.
		if ( state != 6 )
			return;
		GameObject charge = ( GameObject )Instantiate ( chargePrefab );
		Vector3 pos = refTransform.position;
		pos.y = 0;
		// Spawns the charge 4 units toward -z from the body on the play plane and sends it along
		// -z at shotVelocity.
		pos.z -= 4;

		charge.transform.position = pos;
		charge.transform.parent = refTransform;
		charge.transform.forward = Vector3.back;
		charge.GetComponent< Rigidbody > ().velocity = Vector3.back * shotVelocity;

		MySound.Play ( MySound.SOUND_LIST.SE_SHOT_VULCAN_MIN, MySound.SOUND_MENU.ONCE );
	}

	protected override void SetParameter ()
	{
		base.SetParameter ();
		// Cuts the move speed to 75% (8 becomes 6, for example), and the sweep speed nowVelocity
		// starts from that value.
		moveVelocity *= 0.75f;
		nowVelocity = moveVelocity;
	}
}
