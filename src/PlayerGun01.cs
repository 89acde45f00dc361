/*
 * Replaces the base main shot with a pair of beams that fly along the player's facing, read each
 * volley from PlayerController.m_direction in degrees, starting 1 unit to either side of it;
 * mainNum and the lanes are ignored.
 */
using UnityEngine;

public class PlayerGun01 : PlayerGun
{
	protected override void CreateMain( Vector3 position )
	{
		// 攻撃開始時点で横を向いているかをチェック
		bool attackMode					= true;
		float rad						= 0.0f;

		if( mainWaitTime < 0.0f )
		{
			Vector3 pos					= position + mainOffset;
			Vector3 dir					= Vector3.forward;

			if( attackMode )
			{
				float deg				= PC_script.m_direction;
				rad						= deg;

				if( rad > 360.0f )
				{
					rad					-= 360.0f;
				}
				rad						*= Mathf.Deg2Rad;

				dir						= new Vector3( MyMath.t_Sin( rad ), 0.0f, MyMath.t_Cos( rad ) );
				dir.Normalize();
			}

			int[] posTableX				= new int[2] {  -1,     1 };
			float[] posTableRad			= new float[2] { (Mathf.PI / 2.0f), - ( Mathf.PI / 2.0f) };

			for( int i = 0; i < 2; i++ )
			{
				GameObject eyeBeam		= Instantiate( mainPrefab ) as GameObject;
				Vector3 pPos;
				if( !attackMode )
				{
					pPos				= pos;
					pPos.x				+= posTableX[i];
				}
				else
				{
					pPos				= new Vector3();

					// ( n * 2 ) π足すと前と同方向になるので、上限チェックを設ける
					float tRad			= rad + posTableRad[i];

					// The side angles are facing ±π/2, wrapped back into −π..π; facing 0° gives
					// +π/2 and −π/2.
					if( tRad > Mathf.PI )
					{
						tRad			-= Mathf.PI * 2.0f;
					}
					else if( tRad < -Mathf.PI  )
					{
						tRad			+= Mathf.PI * 2.0f;
					}

					pPos.x				= MyMath.t_Sin( tRad ) * 1.0f;
					pPos.z				= MyMath.t_Cos( tRad ) * 1.0f;
					pPos.y				= 0.0f;
					pPos				+= pos;
				}

				eyeBeam.transform.position 				= pPos;
				eyeBeam.GetComponent<Rigidbody>().velocity		= mainVelocity * dir;
			}

			mainWaitTime				= MAIN_WAIT_TIME;

			optionAttackFlag			= true;
		}
	}
}
