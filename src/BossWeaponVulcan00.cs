/*
 * Fires a fan of attackNumWay shots aimed at the player in the XZ plane each time the countdown
 * ends or OrderAttack is called, all from the boss position at shotVelocity.
 */
using UnityEngine;

/**
 * プレイヤー方向に扇状に拡散する弾
 */
public class BossWeaponVulcan00 : BossWeaponBase
{

	protected	Transform	refPlayerTransform;

	protected	float		deg2Rad;

	protected override void EachAwakeInit()
	{
		refPlayerTransform = GameManager.GetPlayerTransform();

		deg2Rad = Mathf.PI/180f;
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

			CreateVulcanAttack();
			
			attackRestTime = attackSpanTime;

		}

	}

	//拡散弾生成
	private void CreateVulcanAttack()
	{
		// Angle from boss to player on the ground plane, from +X toward +Z, matching the cos-to-x
		// and sin-to-z step below.
		float		deg = Mathf.Atan2( refPlayerTransform.position.z - refTransform.position.z, refPlayerTransform.position.x - refTransform.position.x );
		float		degree = deg*Mathf.Rad2Deg;
		Vector3		pos = Vector3.zero;
		float		slip = slipAngle;
		float		mDeg = degree;

		int		way = attackNumWay;

		// Boss form 1 always doubles the gap; other forms double it only for five or more shots.
		if( sBossForm == 1 ){
			slip *= 2f;
		} else {
			if( way >= 5 ){
				slip *= 2f;
			}
		}

		if( way%2 == 0 ){
			// Moves the start back by whole steps less half a step: four shots 18° apart start at -27 and land at
			// -27, -9, 9, 27 around the player.
			mDeg -= (way/2)*slip - slip*0.5f;
		} else {
			// Odd counts put the middle shot on the player: five shots with slip 9 doubled to 18
			// start at -36 and land at -36, -18, 0, 18, 36.
			mDeg -= (way/2)*slip;
		}

		for( int i = 0 ; i < way ; i++ ){

			GameObject		obj = GameObject.Instantiate( attackPrefab ) as GameObject;
			obj.transform.position = refTransform.position;
			
			float	radian = (mDeg + slip*i)*deg2Rad;
			pos.x = MyMath.t_Cos( radian );
			pos.z = MyMath.t_Sin( radian );
			obj.GetComponent<Rigidbody>().velocity = shotVelocity * pos;
		}

		MySound.Play( MySound.SOUND_LIST.SE_SHOT_VULCAN_MIN, MySound.SOUND_MENU.ONCE );
	}
	/**
	 * 攻撃命令
	 */
	public override void OrderAttack()
	{
		CreateVulcanAttack();
	}
}
