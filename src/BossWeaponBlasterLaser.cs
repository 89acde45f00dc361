/*
 * Fires a laser from the boss in a three-state cycle: state 0 counts down and spawns the laser,
 * state 1 keeps it for laserLimitTime and then asks it to destroy itself, and state 2 waits until
 * the laser object is gone before charging again.
 */
using UnityEngine;

/**
 * レーザーキャノン
 */
public class BossWeaponBlasterLaser : BossWeaponBase
{

	protected	GameObject	blasterLaserObject;
	protected	float		laserLimitTime;		//レーザー射撃制限時間
	protected	float		laserLimitRestTime;	//レーザー射撃制限残り時間

	protected	int			state;				//状態

	protected override void EachAwakeInit()
	{
		// Fixed two-second cycle; laserLimitTime copies it here, so later SetAttackTime calls
		// change only the charge gap.
		attackSpanTime = 2f;
		attackRestTime = attackSpanTime;

		laserLimitTime = attackSpanTime;
	}

	protected override void UpdateMain()
	{
		float dt = Time.deltaTime;

		if( state == 0 ){
			if( GameManager.IsEnemyAttack() ){
				attackRestTime -= dt;
			} else {
				attackRestTime -= dt*CHARGE_INFLUENCE;
			}
			if( attackRestTime < 0f ){
				CreateBlasterLaserAttack();
				
				attackRestTime		= attackSpanTime;
				laserLimitRestTime	= laserLimitTime;
				
				state++;
			}
		} else if( state == 1 ){
			laserLimitRestTime -= dt;
			if( laserLimitRestTime < 0f ){
				blasterLaserObject.SendMessage( "MyDestroy" );
				state++;
			}
		} else if( state == 2 ){
			// Waits for MyDestroy to take effect, so the cycle does not restart while the old
			// object still exists.
			if( blasterLaserObject == null ){
				state = 0;
			}
		}
	}

	//レーザー生成
	protected void CreateBlasterLaserAttack()
	{
		blasterLaserObject = GameObject.Instantiate( attackPrefab ) as GameObject;
		blasterLaserObject.transform.position	= refTransform.position;
		blasterLaserObject.transform.forward	= refTransform.forward;
		blasterLaserObject.transform.parent		= refTransform;
		
		MySound.Play( MySound.SOUND_LIST.SE_SHOT_LASER_MIN, MySound.SOUND_MENU.ONCE );
	}
}
