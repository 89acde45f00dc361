/*
 * Stage-six boss. UpdateMain runs one `state` counter: enter along -z, wait for the landing
 * animation, arm parts and weapons, then loop a trimmed clip while patrolling. From state 3 on, a
 * separate attackerState cycle fires the player-aimed guns, then the forward guns, then every
 * missile gun, and repeats. Order_00 and Order_01 are called by events on the looping clip and
 * toggle the child parts' invalid flag. UpdateMain depends on the arrays and clip that
 * EachBossInit builds.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyBoss_st6 : EnemyBoss {
	// 子オブジェクトの定義
	private enum BOSS_PART{
		back,
		front,
		left_wing1,
		right_wing1,
		MAX
	};

	// 攻撃に使用するオブジェクト定義
	private enum BOSS_ATTACKER{
		/// <summary>
		/// Each member name is looked up as a scene object in EachBossInit, and its position is its
		/// index into attackerObject and attackerScript. UpdateMain hard-codes those indices, for
		/// example 5 and 11 for the two player-aimed guns, so renaming or reordering members
		/// changes both the lookup and which guns fire.
		/// </summary>
		w_b_vulcan_01_player,
		w_s_vulcan_01_foward,
		w_s_vulcan_02_foward,
		w_s_vulcan_03_foward,
		w_l_vulcan_01_foward,
		w_l_vulcan_02_player,
		w_l_vulcan_03_missile,
		w_l_vulcan_04_missile,
		w_l_vulcan_05_missile,
		w_l_vulcan_06_missile,
		w_r_vulcan_01_foward,
		w_r_vulcan_02_player,
		w_r_vulcan_03_missile,
		w_r_vulcan_04_missile,
		w_r_vulcan_05_missile,
		w_r_vulcan_06_missile,
		MAX
	};


	// 攻撃に使用する変数
	protected GameObject[] attackerObject;
	/// <summary>
	/// Kept parallel to attackerObject, so the same index refers to the same gun in both arrays.
	/// </summary>
	protected BossWeaponBase[] attackerScript;

	protected Animation refAnimation;			// アニメーション
	/// <summary>
	/// After the dummy clip stops, the boss waits animWaitTime seconds on animWaitTimer before
	/// replaying it.
	/// </summary>
	protected float animWaitTime;
	protected float animWaitTimer;
	protected string dummyAnimName;

	/// <summary>
	/// attackerState cycles 0 to 1 to 2 and back to 0. attackerSubState counts shots within a step,
	/// and attackerTimer counts down to the next volley.
	/// </summary>
	protected int attackerState;
	protected int attackerSubState;
	protected float attackerTimer;
	protected float attackerTimeLevel;
	protected int attackerContinue;
	protected float attackerContinueTime;

	/*=============================================/
	/	初期化
	/=============================================*/
	// 各ボス専用初期化
	protected override void EachBossInit(){
		refAnimation = GetComponent<Animation>();
		dummyAnimName = "Dummy Take 001";
		// Copies frames 0 to 135 of the default clip under a new name. That clip is the one
		// replayed in a loop and the one that carries the Order events.
		refAnimation.AddClip(refAnimation.clip,dummyAnimName,0,135);
		// 変数を設定
		animWaitTime = 1.0f;
		animWaitTimer = animWaitTime;

		// 攻撃オブジェクトの取得
		int attackerNum = (int)BOSS_ATTACKER.MAX;
		attackerObject = new GameObject[attackerNum];
		attackerScript = new BossWeaponBase[attackerNum];
		for( int i = 0; i < attackerNum; i++ ){
			BOSS_ATTACKER objectID = (BOSS_ATTACKER)i; 
			string objectName = objectID.ToString();
			attackerObject[i] = GameObject.Find( objectName );
			// Every enum name must resolve to an object with a BossWeaponBase, because the result
			// is used at once. Guns stay disabled until state 1 turns them on.
			attackerScript[i] = (BossWeaponBase)attackerObject[i].GetComponent("BossWeaponBase");
			attackerScript[i].enabled = false;
		}
		// 攻撃処理のカウンタ設定
		attackerContinue = 8 + GameManager.GetGameLevel();
		attackerContinueTime = 0.5f - ( GameManager.GetGameLevel() + 1) * 0.04f;

		// 後方砲台取得
		backScript = (BossWeaponBase)GameObject.Find( "boss_st6(Clone)/core/back/w_s_vulcan_04/w_b_vulcan_01_player" ).GetComponent("BossWeaponBase");

		// This offset is added to every post-volley delay. At level 4 the 1.75 s pause becomes
		// 1.55 s. Levels outside 0 to 4 leave the field unchanged.
		switch( GameManager.GetGameLevel() ){
			case 0:
				attackerTimeLevel = 0.2f;
				break;
			case 1:
				attackerTimeLevel = 0.1f;
				break;
			case 2:
				attackerTimeLevel = 0.0f;
				break;
			case 3:
				attackerTimeLevel = -0.1f;
				break;
			case 4:
				attackerTimeLevel = -0.2f;
				break;
		}
	}

	// メイン更新処理
	protected override void UpdateMain(){

		if( state == 0 ){
			// 登場フェーズ
			controller.Move( Vector3.back * moveVelocity * Time.deltaTime);
			// Reaching route[1].z hands over to state 1, which waits for the landing animation to
			// finish.
			if( refTransform.position.z <= route[1].z ){
				state++;
			}
		}else if( state == 1 ){
			// 着地後準備フェーズ
			// アニメーションが終了したら次に移行
			if( !refAnimation.isPlaying ){
				// Every child part is enabled, made vulnerable and allowed to attack.
				int partNum = refChildPartScript.Length;
				for( int i = 0; i < partNum; i++ ){
					refChildPartScript[i].enabled = true;
					refChildPartObject[i].SendMessage("SetInvalidFlag",false);
					refChildPartObject[i].SendMessage("SetAttackFlag",true);

				}


				// The events are attached once, because state 1 is left on this same frame.
				// Order_00 fires at 1 s of the dummy clip and Order_01 at 4 s.
				AnimationEvent ae01 = new AnimationEvent();
				ae01.functionName = "Order_00";
				ae01.time = 1;
				refAnimation[dummyAnimName].clip.AddEvent(ae01);			//攻撃可能しない

				AnimationEvent ae02 = new AnimationEvent();
				ae02.functionName = "Order_01";
				ae02.time = 4;
				refAnimation[dummyAnimName].clip.AddEvent(ae02);			//攻撃可能する


				// 攻撃オブジェクト攻撃開始
				int attackerNum = attackerObject.Length;
				for( int i = 0; i < attackerNum; i++ ){
					attackerScript[i].enabled = true;
				}
				// アニメ速度設定
				if( isSetAnimSpeed ){
					// Makes the dummy clip the default and applies animSpeed to it. Clearing the
					// flag keeps this to a single time.
					refAnimation.clip = refAnimation.GetClip( dummyAnimName );
					GetComponent<Animation>()[GetComponent<Animation>().clip.name].speed = animSpeed;
					isSetAnimSpeed = false;
				}

				// 次の処理に移行
				state++;
			}
		}else if( state == 2 ){
			// 着地直後フェーズ
			int attackerNum = attackerObject.Length;
			// Index 0, the back gun, is skipped. Every other gun is set to one shot, and then the
			// two player-aimed guns are raised to three.
			for( int i = 0; i < attackerNum; i++ ){
				if(( i != 0) && (attackerScript[i] != null) ){
					attackerScript[i].SetShotNum( 1 );
				}
			}
			attackerScript[(int)BOSS_ATTACKER.w_l_vulcan_01_foward].SetShotNum( 1 );
			attackerScript[(int)BOSS_ATTACKER.w_r_vulcan_01_foward].SetShotNum( 1 );
			attackerScript[(int)BOSS_ATTACKER.w_l_vulcan_02_player].SetShotNum( 3 );
			attackerScript[(int)BOSS_ATTACKER.w_r_vulcan_02_player].SetShotNum( 3 );



			if( backScript != null ){
				backScript.SetAttackTimeRatio( backAttackRatio );
				backScript.SetSlipAnlge( 18.0f );
			}

			// state is still 2 here, so Order_01's state guard lets this direct call through and
			// flags the parts at once.
			Order_01();


			state++;
			
		}else{
			// アニメーションを再生し続ける
			if( !refAnimation.isPlaying ){
				// The dummy clip is restarted one animWaitTime after it stops, which keeps it
				// looping.
				animWaitTimer -= Time.deltaTime;
				if( animWaitTimer < 0 ){
					refAnimation.Play( dummyAnimName );
					animWaitTimer = animWaitTime;
				}
			}

			if( state == 3 ){
				// 待機フェーズ（→4）
				controller.Move( -Vector3.back * moveVelocity * Time.deltaTime);
				if( refTransform.position.z >= route[1].z ){
					state++;
				}
			}else if( state == 4 ){
				// フィールド左に移動（→5）
				float left = MyMath.GetScreenLeftOfWorld() * 0.5f;

				// States 4 and 5 bounce between half the screen's left and right world edges at
				// 0.8 times moveVelocity.
				controller.Move( -Vector2.right * moveVelocity * Time.deltaTime *0.8f );
				if( refTransform.position.x <= left ){
					state = 5;
				}
			}else if( state == 5 ){
				// フィールド右に移動（→4）
				float right = MyMath.GetScreenRightOfWorld() * 0.5f;

				controller.Move( Vector2.right * moveVelocity * Time.deltaTime *0.8f );
				if( refTransform.position.x >= right ){
					state = 4;
				}
			}

			// The attack timer runs every frame, independent of the movement state.
			attackerTimer -= Time.deltaTime;
			if( attackerState == 0){
				// 攻撃フェーズ
				if( attackerTimer < 0 ){
					// 攻撃制御を開始
					int[] attackerIndex = new int[]{ 5,11};
					int attackerIndexNum = 2;

					attackerTimer = 0.65f;

					if( attackerSubState == 0){
						// 発射１
						attackerSubState++;
						for( int i = 0; i < attackerIndexNum; i++ ){
							// Guns whose object has been destroyed compare equal to null and are
							// skipped.
							if( attackerObject[attackerIndex[i]] != null ){
								attackerScript[ attackerIndex[i] ].OrderAttack();
							}
						}
					}else if( attackerSubState == 1 ){
						// 発射２
						attackerSubState++;
						for( int i = 0; i < attackerIndexNum; i++ ){
							if( attackerObject[attackerIndex[i]] != null ){
								attackerScript[ attackerIndex[i] ].OrderAttack();
							}
						}
					}else if( attackerSubState == 2 ){
						// 発射３
						attackerSubState = 0;
						attackerTimer = 1.75f;
						attackerState++;

						for( int i = 0; i < attackerIndexNum; i++ ){
							if( attackerObject[attackerIndex[i]] != null ){
								attackerScript[ attackerIndex[i] ].OrderAttack();
							}
						}
					}
					attackerTimer += attackerTimeLevel;

				}

				// プレイヤ方向に向く
				Quaternion toRot = Quaternion.Euler( 0.0f, 360.0f, 0.0f);
				// Euler(0, 360, 0) is the identity rotation, so the boss eases back to its default
				// heading by 5% each frame.
				refTransform.rotation = Quaternion.Slerp( refTransform.rotation, toRot, 0.05f );

			}else if( attackerState == 1 ){
				// 攻撃フェーズ
				if( attackerTimer < 0 ){
					// 攻撃制御を開始
					int[] attackerIndex = new int[]{ 4,10};
					int attackerIndexNum = 2;

					attackerTimer = attackerContinueTime;
					attackerSubState++;
					for( int i = 0; i < attackerIndexNum; i++ ){
						if( attackerObject[attackerIndex[i]] != null ){
							attackerScript[ attackerIndex[i] ].OrderAttack();
						}
					}
					if( attackerSubState == attackerContinue ){
						attackerSubState = 0;
						attackerTimer = 1.5f;
						attackerState++;
						attackerTimer += attackerTimeLevel;
					}
				}
				// プレイヤ方向に向く
				float LookAtSpeed = 0.01f;			// 向きたい方向に移行するスピード

				CalculateToPlayer( attackParameter );

				// playerAngle is read after CalculateToPlayer and offset by 270 degrees. The 1%
				// slerp makes the turn lag well behind the player.
				Quaternion toRot = Quaternion.Euler( 0.0f, -playerAngle + 270.0f, 0.0f);
				refTransform.rotation = Quaternion.Slerp( refTransform.rotation, toRot, LookAtSpeed );
			}else if( attackerState == 2 ){
				if( attackerTimer < 0 ){
					// 攻撃制御を開始
					int[] attackerIndex = new int[]{ 6,7,8,9,12,13,14,15};
					// All eight entries are used, so every missile gun fires in this volley.
					int attackerIndexNum = 8;

					// One volley from all missile guns, then attackerState returns to 0 after 1.5
					// s plus the level offset.
					attackerTimer = 1.5f;
					attackerState = 0;
					for( int i = 0; i < attackerIndexNum; i++ ){
						if( attackerObject[attackerIndex[i]] != null ){
							attackerScript[ attackerIndex[i] ].OrderAttack();
						}
					}
					attackerTimer += attackerTimeLevel;
				}
			}

			// isInvalid stays true while any child part object survives. It becomes false only
			// once all of them are null, and from then on the boss attacks and spins.
			if( isInvalid ){
				isInvalid = false;

				for( int i = 0; i < refChildPartObject.Length; i++ ){
					if( refChildPartObject[i] != null ){
						isInvalid = true;
						break;
					}
				}
			}else{


				// パーツを全て破壊したら、攻撃と自己回転を行う
				if( IsEnemyAttack() ){
					Attack();
				}
				// The two-argument RotateAround takes radians, hence the deg2Rad factor.
				refTransform.RotateAround( Vector3.up, rotSpeed * Time.deltaTime*deg2Rad );
			}
		}
	}



	/*=============================================
	//	☆アニメーション制御コールバック
	=============================================*/
	/*==============================================
	/	子オブジェクトにコマンドを送る
	/	＊＊＊アニメーションから呼ぶ＊＊＊
	/=============================================*/
	protected void Order_00(){
		// Calls are ignored while the script is disabled or before landing completes. childPrefab
		// and refChildPartObject are walked in parallel, and destroyed parts are skipped.
		if( !enabled ){
			return;
		}
		if( state < 2 ){
			return;
		}
		int index = childPrefab.Length;
		for( int i = 0; i < index; i++ ){
			if( childPrefab[i] != null && refChildPartObject[i] != null ){
				refChildPartObject[i].SendMessage("SetInvalidFlag",false);
			}
		}
	}

	/*==============================================
	/	子オブジェクトにコマンドを送る
	/	＊＊＊アニメーションから呼ぶ＊＊＊
	/=============================================*/
	protected void Order_01(){
		// Mirror of Order_00 that sets the invalid flag. It is called by the 4 s clip event and
		// once directly from state 2.
		if( !enabled ){
			return;
		}
		if( state < 2 ){
			return;
		}
		int index = childPrefab.Length;
		for( int i = 0; i < index; i++ ){
			if( childPrefab[i] != null && refChildPartObject[i] != null ){
				refChildPartObject[i].SendMessage("SetInvalidFlag",true);
			}
		}
	}
}
