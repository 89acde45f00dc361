/*
 * Gun that sets mainRoboType 2 and whose charge attack spawns CHARGE_SHOT_NUM shots, each given a
 * random enemy's Transform or null. CreateCharge moves chargeState from 0 to 1 once the energy and
 * recharge checks pass. State 1 becomes 2 when a later CreateCharge fires all shots, or when
 * chargeAttackWaitTime runs out. The next Update turns 2 back into 0 and resets absorbed energy
 * and both recharge timers. Update runs the base loop before its own timers, and AbsorbAttack
 * refuses while the state is 1.
 */
using UnityEngine;

/*
	第三メカのガン
*/
public class PlayerRoboGun03:PlayerGun{
	//定数定義
	//チャージ攻撃の待機時間
	private const float CHARGE_ATTACK_WAIT_TIME=5.0f;
	
	//チャージショット開始の待機時間
	private const float CHARGE_SHOT_WAIT_TIME=0.01f;
	
	//チャージショットの数
	private const int CHARGE_SHOT_NUM=5;
	
	//----------------------------------------------------------------
	//メンバ変数宣言
	//----------------------------------------------------------------
	
	private int chargeState;	//チャージの状態
	/// <summary>
	/// Seconds state 1 may last before Update moves it to 2 without firing.
	/// </summary>
	private float chargeAttackWaitTime;	//チャージ状態の待機時間
	/// <summary>
	/// Zero on arming; Update pushes it below zero, so the next CreateCharge call fires.
	/// </summary>
	private float chargeShotWaitTime;	//チャージショットの待機時間
	private int chargeShotNum;	//チャージショットの数
	
	//子で実装を必須とするメソッド
	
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
		mainRoboType=2;
		chargeWaitTime=1.0f;
		chargeRestTime=chargeWaitTime;
	}
	
	/*
		毎フレーム呼ばれる
	*/
	protected override void Update(){
		base.Update();
		
		//一フレーム
		float frameTime=Time.deltaTime;
		
		//チャージ
		chargeAttackWaitTime-=frameTime;
		chargeShotWaitTime-=frameTime;
		//チャージ攻撃
		if(chargeState==1){
			//チャージ攻撃終了
			if(chargeAttackWaitTime<0){
				// Timeout path: five seconds in state 1 without a firing call still ends the
				// charge.
				chargeState++;
			}
		}
		else if(chargeState==2){	//攻撃後処理
			// Cleanup one Update after firing or timeout; it also destroys the charge effect if
			// present.
			chargeState=0;
			chargeAbsorbNum=0;
			chargeRestTime=chargeWaitTime;
			chargeReRestTime=1.0f;
			//チャージエフェクト
			if(chargeEffectObject!=null){
				Destroy(chargeEffectObject);
			}
		}
	}
	
	//再定義したメソッド
	
	/*
		チャージを生成する
	*/
	public override void CreateCharge(Vector3 position){
		//チャージしていない状態
		if(chargeState==0){
			//エネルギー足りていて再チャージ時間を超えていたら
			if(chargeRestTime<0 && chargeAbsorbNum>=5){
				// This call only arms the charge; the shots fire on a later call.
				chargeState++;
				
				//エフェクト削除
				if(chargeEffectObject!=null){
					Destroy(chargeEffectObject);
				}
				
				//初期化
				chargeAttackWaitTime=CHARGE_ATTACK_WAIT_TIME;
				chargeShotNum=0;
				chargeShotWaitTime=0;
				
				//敵の攻撃を停止する
				StopEnemyAttack();
			}
		}
		else if(chargeState==1){	//チャージショット中
			if(chargeShotWaitTime>0){
				return;
			}
			chargeShotWaitTime=CHARGE_SHOT_WAIT_TIME;
			
			//敵捜索
			GameObject[] objectList=GameObject.FindGameObjectsWithTag("Enemy");
			GameObject nearObject=null;
			int length=objectList.Length;
			
			//敵にチャージ
			bool soundFlag=false;
			// Fires every remaining shot in this one call, taking chargeShotNum from 0 to 5 before
			// the state becomes 2.
			while(chargeShotNum<CHARGE_SHOT_NUM){
				//敵をもらう
				int checkIndex=Random.Range(0,objectList.Length);
				for(int i=0;i<length;i++){
					// The scan starts at a random index and wraps, taking the first non-null
					// enemy. With no enemies it is skipped and shots get a null target. nearObject
					// is not cleared between shots, so a found enemy carries over.
					int index=(i+checkIndex)%length;
					if(objectList[index]!=null){
						nearObject=objectList[index];
						break;
					}
				}
				
				//生成
				GameObject obj=(GameObject)Instantiate(chargePrefab);
				obj.transform.position=chargeTransform.position;
				ChargeRoboShot03 shotComponent=(ChargeRoboShot03)obj.GetComponent("ChargeRoboShot03");
				// Integer overload, giving a whole angle from 0 to 359.
				float randomAngle=Random.Range(0,360);
				//敵があるか
				if(nearObject!=null){
					shotComponent.Init(chargeVelocity,randomAngle,nearObject.transform);
				}
				else{
					shotComponent.Init(chargeVelocity,randomAngle,null);
				}
				soundFlag=true;
				
				chargeShotNum++;
			}

			//雷SE
			if(soundFlag==true){
				// The sound plays once per burst, only if a shot was spawned.
				MySound.Play(MySound.SOUND_LIST.SE_SHOT_VULCAN_MAX,MySound.SOUND_MENU.ONCE);
			}
			
			//チャージショット完了
			chargeState=2;
		}
	}
	
	/*
		武器の初期化
		chargeOff	true:創る時もチャージしない
	*/
	public override void InitWeapon(bool chargeOff){
		//初期化
		base.InitWeapon(chargeOff);
		
		chargeAttackWaitTime=0.0f;
		
		//チャージ状態
		chargeState=0;
	}
	
	/*
		武器の変更
	*/
	public override void ChangeWeapon(){
		base.ChangeWeapon();
	
		chargeAttackWaitTime=0.0f;
		chargeState=0;
		
		// Zeroed after the base change, so a new charge needs chargeAbsorbNum back at 5 or more.
		chargeAbsorbNum=0;
	}
	
	/*
		攻撃を吸収する
		return true:吸収成功
	*/
	public override bool AbsorbAttack(){
		//チャージ開始してたら吸収終了
		if(chargeState==1){
			// No absorbing while armed; otherwise the base decides.
			return false;
		}
		
		return base.AbsorbAttack();
	}
}
