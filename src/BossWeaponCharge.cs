/*
 * Fires a single shot along the boss's forward each time attackRestTime drops below zero, or at
 * once when OrderAttack is called.
 */
using UnityEngine;

/**
 * 前方発射集光弾
 */
public class BossWeaponCharge : BossWeaponBase
{

	protected override void UpdateMain()
	{
		float dt = Time.deltaTime;
		
		if( GameManager.IsEnemyAttack() ){
			attackRestTime -= dt;
		} else {
			attackRestTime -= dt*CHARGE_INFLUENCE;
		}

		//攻撃処理
		if( attackRestTime < 0f ){

			CreateChargeAttack();
			
			// Reloading rather than adding the span drops the overshoot below zero, so each gap
			// lasts at least a full span.
			attackRestTime = attackSpanTime;

		}

	}

	/**
	 * チャージ攻撃生成
	 */
	void CreateChargeAttack()
	{
		GameObject		obj = GameObject.Instantiate( attackPrefab ) as GameObject;
		obj.transform.position = refTransform.position;
		obj.transform.forward = refTransform.forward;
		obj.GetComponent<Rigidbody>().velocity = shotVelocity * refTransform.forward;
		obj.transform.parent = refTransform;
		MySound.Play( MySound.SOUND_LIST.SE_SHOT_VULCAN_MIN, MySound.SOUND_MENU.ONCE );
	}
	
	/**
	 * 攻撃命令
	 */
	public override void OrderAttack()
	{
		CreateChargeAttack();
	}

}
