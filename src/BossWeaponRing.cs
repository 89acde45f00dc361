/*
 * Fires ring shots from a prefab loaded out of Resources, along the boss's forward at three
 * quarters of shotVelocity, on the shared countdown or on OrderAttack.
 */
using UnityEngine;

/**
 * 弾同士が引き合う弾
 */
public class BossWeaponRing : BossWeaponBase
{
	
	protected	Transform	refPlayerTransform;

	protected	float		deg2Rad;

	protected	GameObject	ringPrefab;			//リングプレハブ

	protected override void EachAwakeInit()
	{
		deg2Rad = Mathf.PI/180f;

		shotVelocity *= 0.75f;

		ringPrefab = Resources.Load( "Prefab/Attack/EnemyAttackRing" ) as GameObject;
	}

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

			CreateRingAttack();
			
			attackRestTime = attackSpanTime;

		}

	}

	//リング攻撃
	void CreateRingAttack()
	{
		// Loads again if the load in EachAwakeInit returned nothing, since Instantiate needs a
		// prefab.
		if( ringPrefab == null ){
			ringPrefab = Resources.Load( "Prefab/Attack/EnemyAttackRing" ) as GameObject;
		}

		GameObject		obj = GameObject.Instantiate( ringPrefab ) as GameObject;
		obj.transform.position = refTransform.position;
		obj.transform.forward = refTransform.forward;
		// Unlike the charge shot it is not parented to the boss, so it flies free once launched.
		obj.GetComponent<Rigidbody>().velocity = shotVelocity * refTransform.forward;
		MySound.Play( MySound.SOUND_LIST.SE_SHOT_VULCAN_MIN, MySound.SOUND_MENU.ONCE );
	}

	/**
	 * 攻撃命令
	 */
	public override void OrderAttack()
	{
		CreateRingAttack();
	}

}
