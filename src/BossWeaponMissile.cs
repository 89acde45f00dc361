/*
 * Fires homing shots in bursts: once attackRestTime runs out it spawns a missile every
 * ATTACK_CONTINUE_TIME seconds, each given to EnemyAttackGuideShot with the player transform,
 * until attackNumHorming have flown, then reloads the wait.
 */
using UnityEngine;

/**
 * 誘導弾
 */
public class BossWeaponMissile : BossWeaponBase
{

	private const float ATTACK_CONTINUE_TIME = 0.2f;

	protected	Transform	refPlayerTransform;

	protected	float		attackContinueTime;	//一回の攻撃の持続時間
	protected	int			attackCount;		//攻撃カウント

	protected override void EachStart()
	{
		refPlayerTransform = GameManager.GetPlayerTransform();
		shotVelocity *= 0.9f;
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
			attackContinueTime -= dt;
			// attackContinueTime starts at zero, so the first missile leaves on the frame the wait
			// ends; with attackNumHorming 3 the shots go at about 0, 0.2 and 0.4 seconds.
			if( attackContinueTime <= 0f ){
			CreateMissileAttack();
				attackCount++;
				if( attackCount == attackNumHorming ){
					attackRestTime = attackSpanTime;
					attackCount = 0;
				}
				attackContinueTime = ATTACK_CONTINUE_TIME;
			}
		}

	}

	void CreateMissileAttack()
	{
		GameObject	obj = GameObject.Instantiate( attackPrefab ) as GameObject;
		obj.transform.position = refTransform.position;
		EnemyAttackGuideShot	script = (EnemyAttackGuideShot) obj.GetComponent("EnemyAttackGuideShot") as EnemyAttackGuideShot;
		script.Init( shotVelocity, refTransform.forward, refPlayerTransform );
		MySound.Play( MySound.SOUND_LIST.SE_SHOT_VULCAN_MIN, MySound.SOUND_MENU.ONCE );
	}

	/**
	 * 攻撃命令
	 */
	public override void OrderAttack()
	{
		CreateMissileAttack();
	}
}
