/*
 * Fires a heavy laser parented to the boss and holds the countdown while that laser exists, so on
 * its own a new one starts only after the old one is gone and a full attackSpanTime has passed.
 */
using UnityEngine;

/**
 * 極太レーザー
 */
public class BossWeaponLaser : BossWeaponBase
{

	private	GameObject	createLaserObject;

	protected	float	laserDeathTime;		//レーザーの消滅時間

	protected override void EachAwakeInit()
	{
		// Half a span before the first automatic laser; unlike the other weapons this countdown
		// ignores IsEnemyAttack.
		attackRestTime = attackSpanTime*0.5f;
	}

	protected override void UpdateMain()
	{
		if( createLaserObject == null ){
 
			float dt = Time.deltaTime;

			attackRestTime -= dt;

			//攻撃処理
			if( attackRestTime < 0f ){

				CreateLaserAttack();
				
				attackRestTime = attackSpanTime;

			}
		}

	}

	protected		void	CreateLaserAttack()
	{
		GameObject		obj = GameObject.Instantiate( attackPrefab ) as GameObject;
		obj.transform.position = refTransform.position;
		obj.transform.forward = refTransform.forward;
		obj.transform.parent = refTransform;

		// Zero means SetLaserTime was never called, and the prefab's own timing is kept.
		if( laserDeathTime != 0f ){
			EnemyAttackLaser	script = (EnemyAttackLaser) obj.GetComponent("EnemyAttackLaser") as EnemyAttackLaser;
			script.SetData( laserDeathTime, 0.2f );
		}

		createLaserObject = obj;

		MySound.Play( MySound.SOUND_LIST.SE_SHOT_LASER_MIN, MySound.SOUND_MENU.ONCE );
	}

	public override bool IsAttack()
	{
		if( createLaserObject == null ){
			return false;
		}

		return true;
	}

	public override void SetLaserTime( float time )
	{
		laserDeathTime = time;
	}

	/**
	 * 攻撃命令
	 */
	public override void OrderAttack()
	{
		CreateLaserAttack();
	}
}
