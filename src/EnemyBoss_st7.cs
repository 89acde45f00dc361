/*
 * Stage-seven boss. It enters along -z, plays "Take 001" on landing, and arms its parts once that
 * clip ends. From state 2 it moves via MoveUpdate, loops the clip unless bossType is BACK, and
 * turns 180 degrees once the front part is gone, which starts both wing lasers. Separately,
 * LateUpdate runs a four-step cycle of three charge shots toward the player followed by a wing
 * volley. leftWingObject and rightWingObject must be assigned before EachBossInit reads their
 * scripts.
 */
using UnityEngine;

public class EnemyBoss_st7 : EnemyBoss {
	// 子オブジェクトの定義
	private enum BOSS_PART{
		back,
		front,
		left_wing1,
		right_wing1,
		MAX
	};


	/// <summary>
	/// rotateState 0 waits for the front part to be lost, 1 turns the boss, and 2 means the turn is
	/// done. rotateAngle accumulates the turn.
	/// </summary>
	protected int rotateState;
	protected float rotateAngle;

	public GameObject headObject;
	/// <summary>
	/// chargeState picks the step of the LateUpdate cycle, and chargeTime counts down to it from
	/// intervals based on chargeWaitTime.
	/// </summary>
	protected float chargeTime;
	protected float chargeWaitTime;
	protected float chargeState;

	public GameObject leftWingObject;
	public GameObject rightWingObject;
	protected BossWeaponBase leftWingScript;
	protected BossWeaponBase rightWingScript;

	/*=============================================/
	/	初期化
	/=============================================*/
	// 各ボス専用初期化
	protected override void EachBossInit(){

		// The path only matches the spawned "(Clone)" prefab with this exact hierarchy.
		backScript = (BossWeaponBase)GameObject.Find( "boss_st7(Clone)/core/back1/back2/back3/back4/back4 1/WeaponValcanPlayer" ).GetComponent("BossWeaponBase");

		// Replaces any inspector value. If no object is found, LateUpdate never fires charge
		// shots.
		headObject = GameObject.Find("w_s_fire_01");


		// At level 0 both values are 0.52 s, and at level 3 they are 0.49 s. The first shot
		// therefore waits one full interval.
		chargeTime = chargeWaitTime = 0.52f - GameManager.GetGameLevel() * 0.01f;

		leftWingScript = (BossWeaponBase)leftWingObject.GetComponent("BossWeaponBase");
		rightWingScript = (BossWeaponBase)rightWingObject.GetComponent("BossWeaponBase");
	}

	// メイン更新処理
	protected override void UpdateMain(){

		if( state == 0 ){
			// 登場フェーズ
			controller.Move( Vector3.back * moveVelocity * Time.deltaTime);
			if( refTransform.position.z <= route[1].z ){
				GetComponent<Animation>().Play( "Take 001" , PlayMode.StopAll);
				state++;
			}
		}else if( state == 1 ){
			// 着地後準備フェーズ
			// アニメーションが終了したら次に移行
			if( !GetComponent<Animation>()["Take 001"].enabled ){
				// A disabled "Take 001" state means the clip has ended. Non-BACK bosses restart
				// it, while the BACK type stays still.
				int partNum = refChildPartScript.Length;
				for( int i = 0; i < partNum; i++ ){
					refChildPartScript[i].enabled = true;
					refChildPartObject[i].SendMessage("SetInvalidFlag",false);
					refChildPartObject[i].SendMessage("SetAttackFlag",true);
					if( bossType != EnemyParameter.ST7_BOSSTYPE.BACK ){
						GetComponent<Animation>().Play( "Take 001" );
					}
				}
				if( backScript != null ){
					// Unlike stage six, the back turret here uses a fixed ratio rather than
					// backAttackRatio.
					backScript.SetAttackTimeRatio( 0.375f );
					backScript.SetSlipAnlge( 18.0f );
				}

				// 次の処理に移行
				state++;
				
			}
		}else{
			if( bossType != EnemyParameter.ST7_BOSSTYPE.BACK ){
				if( !GetComponent<Animation>()["Take 001"].enabled ){
					GetComponent<Animation>().Play( "Take 001" );
				}
			}
			
			// 待機フェーズ移行フェーズ
			MoveUpdate();		// 移動制御


			// パーツを全て破壊したら、攻撃と自己回転を行う
			if( isInvalid ){
				isInvalid = false;

				for( int i = 0; i < refChildPartObject.Length; i++ ){
					if( refChildPartObject[i] != null ){
						isInvalid = true;
						break;
					}
				}

				if( rotateState == 0 ){
					// 前方パーツの破壊確認（回転開始）

					if( refTransform.FindChild( "core/front1" ) == null ){
						rotateState++;
					}
				}else if( rotateState == 1 ){
					// 回転
					float rotSpeed = this.rotSpeed*Time.deltaTime;
					rotateAngle += rotSpeed;
					// The angle is capped at exactly 180, but the final Rotate still applies the
					// whole step, so the model can turn slightly past it. rotSpeed is negative, so the
					// turn is measured by its size.
					if( Mathf.Abs( rotateAngle ) >= 180.0f ){
						rotateAngle = 180.0f;
						rotateState++;

						// 撃ち始める
						// レーザー
						Transform laser = refTransform.FindChild( "core/left_wing1/left_wing2/left_wing3/left_wing4/left_wing5/left_wing6/w_l_laser_01/WeaponLaser");
						if( laser != null ){
							laser.gameObject.SendMessage( "SetAutoAttack" , true );
						}
						laser = refTransform.FindChild( "core/right_wing1/right_wing2/right_wing3/right_wing4/right_wing5/right_wing6/w_r_laser_01/WeaponLaser");
						if( laser != null ){
							laser.gameObject.SendMessage( "SetAutoAttack" , true );
						}
					}
					refTransform.Rotate( Vector3.up, rotSpeed );
				}
			}else{
				if( IsEnemyAttack() ){
					Attack();
				}
				refTransform.RotateAround( Vector3.up, rotSpeed * Time.deltaTime*deg2Rad );
			}
		}
	}

	/// <summary>
	/// Cycle at level 0: a shot at 0.52 s, a shot after 0.62 s, a shot after 0.62 s, the wings
	/// after 1.04 s, then the next shot after 1.04 s.
	/// </summary>
	private void LateUpdate(){
		if( state >= 2 ){
			if( headObject != null ){
				chargeTime -= Time.deltaTime;

				if( chargeTime < 0 ){
					CalculateToPlayer(attackParameter);
					if( chargeState == 0 ){
						// 攻撃命令
						CreateChargeAttack(attackParameter.targetRadian);
						chargeTime = chargeWaitTime + 0.1f;
						chargeState++;
					}else if( chargeState == 1 ){
						// 攻撃命令
						CreateChargeAttack(attackParameter.targetRadian);
						chargeTime = chargeWaitTime + 0.1f;
						chargeState++;
					}else if( chargeState == 2 ){
						CreateChargeAttack(attackParameter.targetRadian);
						chargeTime = chargeWaitTime * 2;
						chargeState++;
					}else if( chargeState == 3 ){
						// The wing objects are tested rather than the scripts, so a destroyed wing
						// simply skips its volley.
						if( leftWingObject != null ){
							leftWingScript.OrderAttack();
						}
						if( rightWingObject != null ){
							rightWingScript.OrderAttack();
						}
						chargeState = 0;
						chargeTime = chargeWaitTime * 2;
					}
				}
			}
		}
	}

	/*==============================================
	/	自機を狙ったチャージアタックを生成
	/=============================================*/
	private void CreateChargeAttack( float rad ){
		GameObject obj = (GameObject)Instantiate( EnemyParameter.GetEnemyShot( EnemyParameter.SHOT_TYPE.CHARGE ) );
		obj.transform.position = headObject.transform.position;
		obj.transform.forward = headObject.transform.forward;
		obj.transform.parent = headObject.transform;

		// Cosine goes on x and sine on z, so the shot travels in the ground plane at the angle
		// rad, scaled by shotVelocity.
		Vector3 toPlayer = new Vector3( MyMath.t_Cos( rad ),0.0f,MyMath.t_Sin( rad ) );
		obj.GetComponent<Rigidbody>().velocity = shotVelocity * toPlayer;

		MySound.Play( MySound.SOUND_LIST.SE_SHOT_VULCAN_MIN, MySound.SOUND_MENU.ONCE );
	}
}
