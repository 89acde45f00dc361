/*
 * Runs the stage 4 boss: after approaching and finishing its entry animation, it alternates laser
 * sweeps with repeated homing missile salvos. EachBossInit finds the missile launchers and the six
 * laser mount points by enum name, prepares the MOTION_1 clip, and derives the laser and missile
 * timings from animSpeed and the game level. UpdateMain uses the same approach and activation
 * states as the other bosses. Then, while state is 2, it steps two independent cycles every frame:
 * laserState for the lasers and charge shot, and hormingState for the missiles.
 */
using UnityEngine;

public class EnemyBoss_st4 : EnemyBoss 
{
	private enum BOSS_ATTACKER
	{
		w_s_shot_01_charge = 0,
		left_wing_missile_1,
		left_wing_missile_2,
		left_wing_missile_3,
		right_wing_missile_1,
		right_wing_missile_2,
		right_wing_missile_3,
		MAX,
	};

	private enum BOSS_ANIM
	{
		MOTION_1 = 0,
		MAX,
	};

	/// <summary>
	/// Laser mount points. Indices 0–2 are the left side and 3–5 the right; the laser cycle relies
	/// on this order when choosing a side.
	/// </summary>
	private enum BOSS_PART
	{
		w_l_laser_01 = 0,
		w_l_laser_02,
		w_l_laser_03,
		w_r_laser_01,
		w_r_laser_02,
		w_r_laser_03,
		MAX,
	};

	protected Animation refAnimation;

	protected GameObject[] attackerObject;
	protected BossWeaponBase[] attackerScript;

	protected GameObject[] attackPositionObject;
	protected Transform[] attackPositionTransform;
	protected GameObject laserObject;
	protected float laserTime;
	protected float laserTimer;
	protected float laserWaitTime;
	protected float laserWaitTimer;
	protected float laserScale;
	protected int laserState;
	protected int laserAnim;
	protected bool laserFlag;
	protected float ratioSlowDown;
	protected int laserSayuuState;

	protected float hormingTimer;
	protected float hormingWait;
	protected float hormingState;
	
	protected override void EachBossInit()
	{
		int partsNum = (int)BOSS_ATTACKER.MAX;
		attackerObject = new GameObject[partsNum];
		attackerScript = new BossWeaponBase[partsNum];
		for(int i = 0; i < partsNum; i++)
		{
			attackerObject[i] = GameObject.Find( ((BOSS_ATTACKER)i).ToString() );
			attackerScript[i] = (BossWeaponBase)attackerObject[i].GetComponent("BossWeaponBase");
		}

		partsNum = (int)BOSS_PART.MAX;
		attackPositionObject = new GameObject[partsNum];
		attackPositionTransform = new Transform[partsNum];
		for( int i = 0; i < partsNum; i++ )
		{
			attackPositionObject[i] = GameObject.Find( ((BOSS_PART)i).ToString() );
			attackPositionTransform[i] = attackPositionObject[i].transform;
		}
		
		refAnimation = GetComponent<Animation>();
		refAnimation.AddClip( refAnimation.clip, ((BOSS_ANIM)BOSS_ANIM.MOTION_1).ToString(), 0, 120 );
		laserObject = EnemyParameter.GetEnemyShot(EnemyParameter.SHOT_TYPE.LASER);
		// Timings scale with animSpeed: at animSpeed 1 each laser lasts 4 s and the wait between
		// sweeps is 2 s.
		laserTime = laserTimer = 4.0f / animSpeed;
		laserWaitTime = laserWaitTimer = laserTime / 2.0f;
		laserScale = 0.09f;

		refAnimation.clip = refAnimation.GetClip( ((BOSS_ANIM)BOSS_ANIM.MOTION_1).ToString() );
		GetComponent<Animation>().Play( ((BOSS_ANIM)laserAnim).ToString() );

		// Every level, including any outside the enum, gets the same slowdown factor of 0.98 per
		// frame.
		GameManager.GAME_LEVEL level = (GameManager.GAME_LEVEL)GameManager.GetGameLevel();
		switch( level )
		{
		case GameManager.GAME_LEVEL.VERY_EASY:
			ratioSlowDown = 0.98f;
			break;
		case GameManager.GAME_LEVEL.EASY:
			ratioSlowDown = 0.98f;
			break;
		case GameManager.GAME_LEVEL.NORMAL:
			ratioSlowDown = 0.98f;
			break;
		case GameManager.GAME_LEVEL.HARD:
			ratioSlowDown = 0.98f;
			break;
		case GameManager.GAME_LEVEL.VERY_HARD:
			ratioSlowDown = 0.98f;
			break;
		default:
			ratioSlowDown = 0.98f;
			break;
		}

		// The missile interval drops 0.1 s per level: 2.2 s at level 0, 1.8 s at level 4.
		hormingWait = hormingTimer = 2.2f - GameManager.GetGameLevel() * 0.1f;
	}

	protected override void UpdateMain()
	{
		if( state == 0 )
		{
			controller.Move(Vector3.back * moveVelocity * Time.deltaTime);
			if( refTransform.position.z <= route[1].z )
			{
				GetComponent<Animation>().Play( ((BOSS_ANIM)laserAnim).ToString() );
				state++;
			}
		}
		else if( state == 1 )
		{
			// A disabled clip state means the entry animation has finished; activation then runs
			// once.
			if( GetComponent<Animation>()[((BOSS_ANIM)laserAnim).ToString()].enabled == false )
			{
				int num = refChildPartScript.Length;
				for( int i = 0; i < num; i++ )
				{
					refChildPartScript[i].enabled = true;
					refChildPartObject[i].SendMessage("SetInvalidFlag", false);
					refChildPartObject[i].SendMessage("SetAttackFlag", true);
				}
				
				// Starts at 1 to skip the charge shot at index 0, giving every missile launcher
				// one shot per order. There is no null check here.
				for( int i = 1; i < (int)BOSS_ATTACKER.MAX; i++ )
				{
					attackerScript[i].SetShotNum( 1 );
				}

				state++;
			}
		}
		
		else
		{
			MoveUpdate();
			if( isInvalid )
			{
				isInvalid = false;
				for( int i = 0; i < refChildPartObject.Length; i++ )
				{
					if( refChildPartObject[i] != null )
					{
						isInvalid = true;
						break;
					}
				}
			}
			else
			{
				if( IsEnemyAttack() )
				{
					Attack();
				}

				refTransform.RotateAround(Vector3.up, rotSpeed * Time.deltaTime * deg2Rad);
			}
		}
		
		if( state == 2 )
		{
			if( laserState == 0 )
			{
				laserWaitTimer -= Time.deltaTime;
				if( laserWaitTimer < 0.0f )
				{
					bool createLaser = false;
					int startId = 0;
					int endId = 0;
					// laserSayuuState alternates between 0 (left mounts) and 1 (right mounts)
					// after every attempt, even when no mount on that side is left.
					if( laserSayuuState == 0 )
					{
						startId = (int)BOSS_PART.w_l_laser_01;
						endId = (int)BOSS_PART.w_l_laser_03;
					}
					else if( laserSayuuState == 1 )
					{
						startId = (int)BOSS_PART.w_r_laser_01;
						endId = (int)BOSS_PART.w_r_laser_03;
					}
					for( int i = startId; i <= endId; i++ )
					{
						if( attackPositionObject[i] != null )
						{
							CreateLaser( attackPositionTransform[i], laserTime );
							createLaser = true;
						}
					}

					laserSayuuState++;
					laserSayuuState %= 2;
					// If no mount was left on this side, laserTimer is set to 0, so state 1 ends
					// on the next frame without slowing the boss.
					if( createLaser )
					{
						MySound.Play( MySound.SOUND_LIST.SE_SHOT_LASER_MIN, MySound.SOUND_MENU.ONCE );
						GetComponent<Animation>().Play( ((BOSS_ANIM)laserAnim).ToString() );
						
						laserState++;
						laserTimer = laserTime;
						laserFlag = true;
					}
					else
					{
						laserState++;
						laserTimer = 0.0f;
						laserFlag = false;
					}
				}
			}
			else if( laserState == 1 )
			{
				laserTimer -= Time.deltaTime;

				if( laserFlag )
				{
					// The multiply happens once per frame, so the slowdown depends on frame rate:
					// at 60 fps, 0.98 per frame leaves about 30% of the speed after one second.
					nowVelocity *= ratioSlowDown;
				}
				
				// When the beam ends, full speed is restored and the animation is stopped.
				if( laserTimer < 0.0f )
				{
					laserState = 2;
					laserWaitTimer = laserWaitTime;
					nowVelocity = moveVelocity;
					
					GetComponent<Animation>().Stop();
				}
			}
			else if( laserState == 2 )
			{
				laserWaitTimer -= Time.deltaTime;

				// The charge shot fires halfway through the wait. laserState 0 then keeps counting
				// on the same timer without resetting it. At animSpeed 1, the shot comes 1 s after
				// the laser and the next sweep 1 s after that.
				if( laserWaitTimer < laserWaitTime * 0.5f )
				{
					if( attackerObject[(int)BOSS_ATTACKER.w_s_shot_01_charge] != null )
					{
						attackerScript[(int)BOSS_ATTACKER.w_s_shot_01_charge].OrderAttack();
					}
					
					laserState = 0;
				}
			}

			hormingTimer -= Time.deltaTime;

			int[] hormingId = {
				(int)BOSS_ATTACKER.left_wing_missile_1,
				(int)BOSS_ATTACKER.left_wing_missile_2,
				(int)BOSS_ATTACKER.left_wing_missile_3,
				(int)BOSS_ATTACKER.right_wing_missile_1,
				(int)BOSS_ATTACKER.right_wing_missile_2,
				(int)BOSS_ATTACKER.right_wing_missile_3,
			};
			// State 0 waits for at least one launcher that exists and is not jammed, and sets a
			// shot velocity ratio of 0.8 on each such launcher. If none qualify, it checks again
			// next frame.
			if( hormingState == 0.0f )
			{
				for( int i = 0; i < hormingId.Length; i++ )
				{
					if( attackerObject[hormingId[i]] != null &&
						attackerScript[hormingId[i]].IsJammer() == false )
					{
						hormingState = 1.0f;
						hormingTimer = hormingWait;
						attackerScript[hormingId[i]].SetShotVelocityRatio( 0.8f );
					}
				}
			}
			else if( hormingState == 1.0f )
			{
				// States 1, 2 and 3 each wait for the timer, then order every existing launcher to
				// fire. After the third salvo the pause is four intervals: at level 0, salvos come
				// 2.2 s apart, then 8.8 s pass before the next set.
				if( hormingTimer < 0.0f )
				{
					for( int i = 0; i < hormingId.Length; i++ )
					{
						if( attackerObject[hormingId[i]] != null )
						{
							attackerScript[hormingId[i]].OrderAttack();
						}
					}
					
					hormingTimer = hormingWait;
					hormingState++;
				}
			}
			else if( hormingState == 2.0f )
			{
				if( hormingTimer < 0.0f )
				{
					for( int i = 0; i < hormingId.Length; i++ )
					{
						if( attackerObject[hormingId[i]] != null )
						{
							attackerScript[hormingId[i]].OrderAttack();
						}
					}
					
					hormingTimer = hormingWait;
					hormingState++;
				}
			}
			else if( hormingState == 3.0f )
			{
				if( hormingTimer < 0.0f )
				{
					for( int i = 0; i < hormingId.Length; i++ )
					{
						if( attackerObject[hormingId[i]] != null )
						{
							attackerScript[hormingId[i]].OrderAttack();
						}
					}
					
					hormingTimer = hormingWait * 4.0f;
					hormingState = 1.0f;
				}
			}
		}
	}
	
	/// <summary>
	/// Spawns one beam at a mount point and parents it there, so the beam follows the mount as the
	/// body moves and turns. Does nothing while this component is disabled.
	/// </summary>
	protected void CreateLaser( Transform trans, float time )
	{
		if( enabled == false )
		{
			return;
		}

		GameObject obj;
		EnemyAttackLaser script;
		
		obj = GameObject.Instantiate( laserObject ) as GameObject;
		obj.transform.position = trans.position;
		obj.transform.forward = trans.forward;
		obj.transform.parent = trans;
		
		script = (EnemyAttackLaser)obj.GetComponent( "EnemyAttackLaser" );
		script.SetData( time, laserScale );
	}
};
