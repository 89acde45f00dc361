/*
 * Gun that sets mainRoboType 1 and whose charge attack is a single shot attached to the gun,
 * lasting CHARGE_ATTACK_WAIT_TIME seconds. chargeState is 0 when idle and 1 while that shot is
 * active. In state 1, Update skips RequestAttack, counts the wait down, and on expiry destroys the
 * shot and restarts the recharge timers. Update replaces the base loop without calling it and sets
 * chargeAbsorbNum to 5 every frame, so CreateCharge is effectively gated by state and
 * chargeRestTime. InitWeapon, InitParamWeapon, ChangeWeapon and AttackBomb clear any live shot,
 * and the first three also return the state to 0.
 */
using UnityEngine;

/*
	第二メカのガン
*/
public class PlayerRoboGun02:PlayerGun{
	//----------------------------------------------------------------
	//定数定義
	//----------------------------------------------------------------
	//チャージ攻撃の待機時間
	private const float CHARGE_ATTACK_WAIT_TIME=5.0f;
	
	//----------------------------------------------------------------
	//メンバ変数宣言
	//----------------------------------------------------------------
	private GameObject refRoboShotObject;	//チャージショットのリファレンス
	/// <summary>
	/// 0 idle, 1 charge shot active; this class sets no other value.
	/// </summary>
	private int chargeState;	//チャージの状態
	/// <summary>
	/// Seconds left for the active shot; set to CHARGE_ATTACK_WAIT_TIME when a shot starts.
	/// </summary>
	private float chargeAttackWaitTime;	//チャージ状態の待機時間
	
	//----------------------------------------------------------------
	//子で実装を必須とするメソッド
	//----------------------------------------------------------------
	
	//初期化の二段階目
	protected override void EachStart(){
		//副攻撃
		createAttack[1]=null;
	}
	
	/*
		初期化
	*/
	protected override void Init(){
		//主攻撃
		createAttack[0]=CreateMainRobo;
		
		//副攻撃
		createAttack[1]=null;
		
		//インスペクタで操作できないパラメータ
		mainRoboType=1;
		chargeWaitTime=1.0f;
		chargeRestTime=chargeWaitTime;
	}
	
	/*
		毎フレーム呼ばれる
	*/
	protected override void Update(){
		//1フレーム
		float frameTime=Time.deltaTime;
		
		// Forced to 5 each frame, so the >=5 check in CreateCharge passes again on the frame after
		// it zeroes the count.
		chargeAbsorbNum=5;
		
		//攻撃待機時間
		mainWaitTime-=frameTime;
		subWaitTime-=frameTime;
		
		//チャージ関係
		//チャージ開始
		if(attackType==2){
			//再びチャージ再開までの待機時間
			float backupReReatTime=chargeReRestTime;
			// Timing after a shot ends, with both timers reset to 1.0 and attackType 2 held: about
			// one second passes before the effect spawns and chargeRestTime starts falling, then
			// about one more before CreateCharge accepts a new shot.
			chargeReRestTime-=frameTime;
			
			//再チャージ
			if(chargeReRestTime<0){
				//チャージ初開
				if(backupReReatTime>=0 && chargeEffectObject==null){
					//チャージエフェクト発生
					chargeEffectObject=(GameObject)Instantiate(chargeEffectPrefab);
					// The effect spawns only on the frame chargeReRestTime crosses below zero, and
					// only if none exists.
					chargeEffectObject.transform.position=chargeTransform.position;
					chargeEffectObject.transform.parent=refTransform.parent;
				}
				
				//チャージが始まっている
				chargeRestTime-=frameTime;
			}
		}

		//攻撃フラグクリア
		optionAttackFlag=false;
		
		//攻撃処理
		if(chargeState==0){
			// Normal attacks run only while no charge shot is active.
			RequestAttack();
		}
		else{
			//チャージ中の待機時間
			chargeAttackWaitTime-=frameTime;
			
			//待機終了
			if(chargeAttackWaitTime<=0){
				//チャージ中だったら
				if(refRoboShotObject!=null){
					// The wait has run out, so the shot is removed before the state goes back to
					// idle.
					Destroy(refRoboShotObject);
				}
				
				//チャージ状態の初期化
				chargeState=0;
				// Restarts both recharge timers, which gives the two-second gap traced above.
				chargeRestTime=chargeWaitTime;
				chargeReRestTime=1.0f;
			}
		}
	}
	
	//----------------------------------------------------------------
	//再定義したメソッド
	//----------------------------------------------------------------
	
	/*
		武器の初期化
		chargeOff	true:創る時もチャージしない
	*/
	public override void InitWeapon(bool chargeOff){
		//初期化
		base.InitWeapon(chargeOff);
		
		if(refRoboShotObject!=null){
			Destroy(refRoboShotObject);
		}

		//チャージの初期化
		chargeAttackWaitTime=CHARGE_ATTACK_WAIT_TIME;
		
		//チャージ状態
		chargeState=0;
	}
	
	/*
		武器の変更
	*/
	public override void ChangeWeapon(){
		if(refRoboShotObject!=null){
			Destroy(refRoboShotObject);
		}
		// Local charge state is cleared before the base change runs.
		chargeAbsorbNum=0;
		chargeAttackWaitTime=0.0f;
		chargeState=0;
		
		base.ChangeWeapon();
	}
	
	/*
		チャージを生成する
	*/
	public override void CreateCharge(Vector3 position){
		//クールタイム中かエネルギー足りないなら関係なし
		if(chargeState!=0
			|| chargeRestTime>=0 || chargeAbsorbNum<5){
			// Refuses while a shot is active, while chargeRestTime is zero or above, or with fewer
			// than five absorbed.
			return;
		}
		
		refRoboShotObject=(GameObject)Instantiate(chargePrefab);
		refRoboShotObject.transform.position=chargeTransform.position;
		// Parented to chargeTransform so the shot follows the gun until Update or a reset destroys
		// it.
		refRoboShotObject.transform.parent=chargeTransform;
		
		//チャージエフェクト削除
		if(chargeEffectObject!=null){
			Destroy(chargeEffectObject);
		}
		
		//エネルギー再度充填開始まで0へ
		chargeAbsorbNum=0;
		
		// The guard above ensures the state was 0, so this always moves it to 1.
		chargeState++;
		chargeAttackWaitTime=CHARGE_ATTACK_WAIT_TIME;
		
		//敵の攻撃を停止する
		StopEnemyAttack();
		
		//SE
		MySound.Play(MySound.SOUND_LIST.SE_SHOT_LASER_MAX,MySound.SOUND_MENU.ONCE);
	}
	
	/*
		攻撃を吸収する
		return true:吸収成功
	*/
	public override bool AbsorbAttack(){
		//チャージ開始してたら吸収終了
		if(chargeState==1){
			// No absorbing while the shot is active; otherwise the base decides.
			return false;
		}
		
		return base.AbsorbAttack();
	}
	
	/*
		チャージ中かどうか調べる
	*/
	public override bool IsChargeAttacking(){
		// True only for state 1.
		return chargeState==1 ? true : false;
	}
	
	/*
		武器依存の設定初期化
	*/
	public override void InitParamWeapon(){
		base.InitParamWeapon();
		
		//チャージの初期化
		chargeAttackWaitTime=CHARGE_ATTACK_WAIT_TIME;
		
		//チャージ状態
		chargeState=0;
		
		//チャージショット削除
		if(refRoboShotObject!=null){
			Destroy(refRoboShotObject);
		}
	}
	
	/*
		爆弾攻撃
		return true:攻撃成功
	*/
	public override bool AttackBomb(){
		//もし攻撃中していたら
		if(refAnimation.IsPlaying(ROBO_ANIM.ATTACK.ToString())){
			// A bomb is refused, returning false, while the ATTACK animation plays.
			return false;
		}
		
		//チャージ初期化
		if(refRoboShotObject!=null){
			// Runs only when a shot exists; InitParamWeapon sets the state to 0 and destroys the
			// shot there.
			InitParamWeapon();
			Destroy(refRoboShotObject);
		}
		
		Instantiate(Resources.Load("SpecialShot/Bomb"));
		refTrailRenderer.enabled=true;
		refAnimation.Play(ROBO_ANIM.ATTACK.ToString());
		// Starts the SwordTrailRendererOff coroutine by name after enabling the trail and playing
		// ATTACK.
		StartCoroutine("SwordTrailRendererOff");
		return true;
	}
}
