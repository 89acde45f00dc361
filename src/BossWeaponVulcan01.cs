/*
 * Fires a fan of attackNumWay shots centred on the boss's own heading rather than the player, on
 * the shared countdown or on OrderAttack, spaced by the same form and count rules as the
 * player-aimed fan.
 */
using UnityEngine;

/**
 * 扇状に弾を拡散する
 */
public class BossWeaponVulcan01 : BossWeaponBase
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
		int			way = attackNumWay;
		// Yaw in degrees; cos goes to z and sin to x below, so 0 points along +Z and angles grow
		// toward +X as Unity's yaw does.
		float		rot = refTransform.eulerAngles.y;
		float		slip = slipAngle;

		if( sBossForm == 1 ){
			slip *= 2f;
		} else {
			if( way >= 5 ){
				slip *= 2f;
			}
		}

		Vector3		pos = Vector3.zero;
		if( way%2 == 0 ){
			// Two shots with slip 9 start at -4.5 and land at -4.5 and 4.5 around the heading.
			rot -= (way/2)*slip - slip*0.5f;
		} else {
			rot -= (way/2)*slip;
		}

		for( int i = 0 ; i < way ; i++ ){

			GameObject		obj = GameObject.Instantiate( attackPrefab ) as GameObject;
			obj.transform.position = refTransform.position;
			
			float	radian = (rot + slip*i)*deg2Rad;
			pos.z = MyMath.t_Cos( radian );
			pos.x = MyMath.t_Sin( radian );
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
