/*
 * The main attack cycles robo volleys through CreateMainRobo, and there is no sub-weapon. Absorbed
 * shots counted in chargeAbsorbNum become waiting ChargeRoboShot01 objects in CreateCharge, and
 * these launch together once five exist. InitWeapon and ChangeWeapon destroy any that have not
 * launched.
 */
using UnityEngine;

public class PlayerRoboGun01 : PlayerGun01
{
	private ChargeRoboShot01[]	refRoboShotScript;
	private GameObject[]		refRoboShotObject;
	private Transform[] 		refRoboShotTransform;
	private Vector3				chargeRandomLimitOffset;
	private int					chargeCreateNum;

	protected override void EachStart()
	{
		refRoboShotObject				= new GameObject[CHARGE_NEED_NUM];
		refRoboShotScript				= new ChargeRoboShot01[CHARGE_NEED_NUM];
		refRoboShotTransform			= new Transform[CHARGE_NEED_NUM];
		// Cleared again because base Start reassigns the sub slot after Init has run.
		createAttack[(int)ATTACK.SUB]	= null;
	}

	protected override void Init()
	{
		// Called from base Awake after the delegate tables exist, so the swapped main slot and the
		// 1 s charge take effect before Start.
		createAttack[(int)ATTACK.MAIN]	= new Attack( CreateMainRobo );
		createAttack[(int)ATTACK.SUB]	= null;

		mainRoboType					= 0;

		// チャージ初期化
		chargeWaitTime					= 1.0f; 
		chargeRestTime					= chargeWaitTime;
	}

	public override void InitWeapon( bool chargeOff )
	{
		base.InitWeapon( chargeOff );

		// チャージの変数を考慮
		for( int i = 0; i < chargeCreateNum; i++ )
		{
			Destroy( refRoboShotObject[i] );
			refRoboShotObject[i]		= null;
			refRoboShotScript[i]		= null;
			refRoboShotTransform[i]		= null;
		}
		chargeCreateNum					= 0;
	}

	public override void ChangeWeapon()
	{
		base.ChangeWeapon();
		for( int i = 0; i < chargeCreateNum; i++ )
		{
			Destroy( refRoboShotObject[i] );
			refRoboShotObject[i]		= null;
			refRoboShotScript[i]		= null;
			refRoboShotTransform[i]		= null;
		}
		chargeAbsorbNum					= 0;
		chargeCreateNum					= 0;
	}
	public override void CreateCharge ( Vector3 position )
	{
		// 発射し終わっているならば
		if( chargeRestTime < 0.0f )
		{
			if( chargeAbsorbNum > CHARGE_NEED_NUM )	// もし溜まった数が 5 を超えていたら 5 にまるめこみます
			{
				chargeAbsorbNum				= CHARGE_NEED_NUM;
			}
			// Spawns only the missing robos on each call, so repeated calls while the charge is
			// full add one per absorbed shot, without duplicates.
			while( chargeCreateNum < chargeAbsorbNum )
			{
				refRoboShotObject[chargeCreateNum]	= Instantiate( chargePrefab ) as GameObject;
				refRoboShotTransform[chargeCreateNum]	= refRoboShotObject[chargeCreateNum].transform;
				refRoboShotScript[chargeCreateNum]	= (ChargeRoboShot01)refRoboShotObject[chargeCreateNum].GetComponent( "ChargeRoboShot01" );
				chargeCreateNum++;
			}

			// 5体出た場合のみ飛翔開始していけ!!
			if( chargeAbsorbNum == CHARGE_NEED_NUM )
			{
				// 非等速円運動の要領で
				float deg2Rad				= Mathf.PI / 180.0f;
				float deg					= 90.0f;
				float offset				= 10.0f;	// 決まった移動量

				// The fan is centred on 90°: with five robos, 90 − 10·(5/2) = 70, so they launch
				// at 70, 80, 90, 100 and 110°, each placed at that direction's offset from the
				// charge anchor.
				deg							-= (float)( offset * ( chargeCreateNum / 2 ) );

				for( int i = 0; i < chargeCreateNum; i++ )
				{
					float rad				= deg * deg2Rad;
					float cos				= MyMath.t_Cos( rad );
					float sin				= MyMath.t_Sin( rad );

					Vector3 gPos			= chargeTransform.position;
					gPos.x					+= cos;
					gPos.z					+= sin;
					refRoboShotTransform[i].position = gPos;

					Vector3 dir				= new Vector3( cos, 0.0f, sin );
					refRoboShotObject[i].GetComponent<Rigidbody>().velocity = chargeVelocity * dir;
					refRoboShotTransform[i].forward = dir;

					deg						+= offset;
				}

				chargeAbsorbNum				= 0;
				chargeCreateNum				= 0;
				Destroy( chargeEffectObject );

				// 各種お楽しみパラメータリセット
				chargeRestTime				= chargeWaitTime;
				chargeReRestTime			= RE_CHARGE_WAIT_TIME;
				StopEnemyAttack();

				// サウンドなんとか
				MySound.Play( MySound.SOUND_LIST.SE_SHOT_VULCAN_MAX, MySound.SOUND_MENU.ONCE );
			}
		}
	}
}
