/*
 * Runs the stage 5 boss, whose lasers, circle shots, turning direction and part flags are timed by
 * animation events on a 200-frame dummy clip. EachBossInit finds the eight laser mount points,
 * loads the laser and circle-shot prefabs and sets a level-scaled body turning speed. UpdateMain
 * approaches, registers the events once the entry animation ends, and then follows the route while
 * laserState runs a cycle that plays the clip. Order_00 to Order_03 receive those events and are
 * ignored before state 2.
 */
using UnityEngine;

public class EnemyBoss_st5 : EnemyBoss {

	/// <summary>
	/// Mount point names. Indices 0–3 (the _01 points) fire the first laser volley and the circle
	/// shots; indices 4–7 (the _02 points) fire the second volley.
	/// </summary>
	private enum BOSS_ATTACKER
	{
		w_bl_laser_01,
		w_br_laser_01,
		w_fl_laser_01,
		w_fr_laser_01,

		w_bl_laser_02,
		w_br_laser_02,
		w_fl_laser_02,
		w_fr_laser_02,
		MAX,
	};

	private enum BOSS_ANIM
	{
		MOTION_1 = 0,
		MAX,
	};

	private enum BOSS_PART
	{
		bl_arm1 = 0,
		br_arm1,
		fl_arm1,
		fr_arm1,
		MAX,
	};

	protected Animation refAnimation;
	
	protected GameObject[] attackPositionObject;
	protected Transform[] attackPositionTransform;

	protected float bodyRotSpeed;

	protected GameObject laserObject;
	protected float laserTime;
	protected float laserTimer;
	protected float laserWaitTime;
	protected float laserWaitTimer;
	protected float laserScale;
	protected int laserState;
	protected bool laserFlag;
	protected string dummyAnimName;
	protected GameObject circleShotPrefab;
	protected int circleShotState;
	/// <summary>
	/// Turning direction multiplier, 1 or -1. Order_02 sets it to -1, and the end of the laser
	/// cycle sets it back to 1.
	/// </summary>
	protected int rotState;

	protected override void EachBossInit()
	{
		circleShotPrefab = EnemyParameter.GetEnemyShot(EnemyParameter.SHOT_TYPE.CIRCLE);

		int partsNum = (int)BOSS_ATTACKER.MAX;
		attackPositionObject = new GameObject[partsNum];
		attackPositionTransform = new Transform[partsNum];
		for( int i = 0; i < partsNum; i++ )
		{
			attackPositionObject[i] = GameObject.Find( ((BOSS_ATTACKER)i).ToString() );
			attackPositionTransform[i] = attackPositionObject[i].transform;
		}
		
		refAnimation = GetComponent<Animation>();		
		dummyAnimName = "Dummy Take 001";
		refAnimation.AddClip( refAnimation.clip, dummyAnimName, 0, 200 );
		laserObject = (GameObject)Resources.Load("Prefab/Attack/EnemyAttackLaser");
		// At animSpeed 1, each laser lasts 3 s and the wait before a cycle is 1.5 s.
		laserTime = laserTimer = 3.0f / animSpeed;
		laserWaitTime = laserWaitTimer = laserTime / 2.0f;
		laserScale = 0.09f;

		int level = GameManager.GetGameLevel();
		float[] times = {
			0.65f,
			0.75f,
			0.85f,
			0.95f,
			1.05f,
		};
		
		// The level indexes a five-entry table, so it must be 0 to 4. At level 0 the body turns at
		// 65% of rotSpeed while any part remains.
		bodyRotSpeed = rotSpeed * times[level];

		rotState = 1;
	}

	protected override void UpdateMain()
	{
		if( state == 0 )
		{
			controller.Move(Vector3.back * moveVelocity * Time.deltaTime);
			if( refTransform.position.z <= route[1].z )
			{
				state++;
			}
		}
		else if( state == 1 )
		{
			if( refAnimation.isPlaying == false )
			{
				int num = refChildPartScript.Length;
				for( int i = 0; i < num; i++ )
				{
					refChildPartScript[i].enabled = true;
					refChildPartObject[i].SendMessage("SetAttackFlag", true);
					
					targetId = 1;
					targetPosition = route[1];
					moveVector = (targetPosition - refTransform.position).normalized;

				}

				// Event times are frames at 30 fps: Order_00 at frame 30 (1 s), Order_02 at frame
				// 140 (about 4.67 s), Order_01 at frame 170 (about 5.67 s).
				AnimationEvent evt = new AnimationEvent();
				evt.functionName = "Order_00";
				evt.time = 30.0f / 30.0f;
				refAnimation[dummyAnimName].clip.AddEvent( evt );

				evt = new AnimationEvent();
				evt.functionName = "Order_01";
				evt.time = (float)170.0f / 30.0f;
				refAnimation[dummyAnimName].clip.AddEvent( evt );

				evt = new AnimationEvent();
				evt.functionName = "Order_02";
				evt.time = (float)140.0f / 30.0f;
				refAnimation[dummyAnimName].clip.AddEvent( evt );

				evt = new AnimationEvent();
				evt.functionName = "Order_03";



				float[] orderFrame = {
					70.0f,
					100.0f,
					130.0f,
				};

				// Spacing in frames between circle shots, by level. At level 0 a step of 7 gives
				// shots at frames 70, 77, … 126, nine in all; at level 4 a step of 2 gives thirty.
				float[] orderSpace = {
					7.0f,
					6.0f,
					5.0f,
					3.0f,
					2.0f
				};
				float range = orderSpace[GameManager.GetGameLevel()];

				float startFrame = orderFrame[0];
				float endFrame = orderFrame[2];
				// One Order_03 event is added per step in the range [70, 130), with the same event
				// object given a new time before each AddEvent.
				for( float j = startFrame; j < endFrame; j += range )
				{
					evt.time = j / 30.0f;
					refAnimation[dummyAnimName].clip.AddEvent( evt );
				}

				if( isSetAnimSpeed )
				{
					refAnimation.clip = refAnimation.GetClip( dummyAnimName );
					GetComponent<Animation>()[GetComponent<Animation>().clip.name].speed = animSpeed;
					isSetAnimSpeed = false;
				}

				state++;
			}
		}
		else if( state == 2 )
		{
			// Calls Order_01 once directly, so the parts get their invalid flag and speed is reset
			// before the boss moves on.
			Order_01();
			state++;
		}
		else if( state == 3 )
		{
			// Moves toward route[1] until z reaches it, then aims at route[2] and hands movement
			// over to MoveUpdate.
			controller.Move(moveVector * nowVelocity * Time.deltaTime);

			if( refTransform.position.z >= route[1].z )
			{
				state++;
				targetId = 2;
				targetPosition = route[2];
				moveVector = (targetPosition - refTransform.position).normalized;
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
				
				// While any part remains, the body turns at bodyRotSpeed. Once none remain, it
				// attacks and turns at rotSpeed. In both cases rotState sets the direction.
				refTransform.RotateAround(Vector3.up, bodyRotSpeed * Time.deltaTime * deg2Rad * rotState);
			}
			else
			{
				if( IsEnemyAttack() )
				{
					Attack();
				}

				refTransform.RotateAround(Vector3.up, rotSpeed * Time.deltaTime * deg2Rad * rotState);
			}
		}
		
		if( state >= 2 )
		{
			// laserState values: 0 waits; 1 and 3 spawn a volley; 2 and 4 hold it; 5 waits for the
			// clip to finish. -1 matches no branch, so the cycle idles until Order_00 or Order_02
			// moves it on.
			if( laserState == 0 )
			{
				laserWaitTimer -= Time.deltaTime;
				if( laserWaitTimer < 0.0f )
				{
					int endId = 3;
					bool isExistPosObj = false;

					for( int i = 0; i <= endId; i++ )
					{
						if( attackPositionObject[i] != null )
						{
							isExistPosObj = true;
						}
					}

					// Playing the clip starts the event sequence. If no _01 mount is left, the
					// clip is not played and laserState stays at -1.
					if( isExistPosObj )
					{
						refAnimation.Play( dummyAnimName );
						laserState = -1;
					}
					else
					{
						laserState = -1;
					}
				}
			}
			else if( laserState == 1 )
			{
				int endId = 3;
				bool isCreate = false;
				
				for( int i = 0; i <= endId; i++ )
				{
					if( attackPositionObject[i] != null )
					{
						CreateLaser( attackPositionTransform[i], laserTime );
						isCreate = true;
					}
				}

				// Setting the clip speed to 0 freezes the animation, and with it the later events,
				// for as long as the beam lasts.
				if( isCreate )
				{
					laserState++;
					laserFlag = true;
					laserTimer = laserTime;
					
					refAnimation[dummyAnimName].speed = 0.0f;
					MySound.Play( MySound.SOUND_LIST.SE_SHOT_LASER_MIN, MySound.SOUND_MENU.ONCE );
				}
				else
				{
					laserState = -1;
					laserFlag = false;
				}
			}
			else if( laserState == 2 )
			{
				laserTimer -= Time.deltaTime;
				if( laserFlag )
				{
					// The slowdown is applied once per frame, so its strength depends on frame
					// rate.
					nowVelocity *= 0.98f;
				}
				if( laserTimer < 0.0f )
				{
					// Resuming the clip lets the Order_03, Order_02 and Order_01 events fire. The
					// wait timer is reset, but laserState -1 does not count it down.
					refAnimation[dummyAnimName].speed = animSpeed;

					laserState = -1;
					laserWaitTimer = laserWaitTime;
				}
			}
			else if( laserState == 3 )
			{
				int startId = 4;
				int endId = 7;
				bool isCreate = false;
				
				for( int i = startId; i <= endId; i++ )
				{
					if( attackPositionObject[i] != null )
					{
						CreateLaser( attackPositionTransform[i], laserTime );
						isCreate = true;
					}
				}
				
				if( isCreate )
				{
					laserState++;
					laserFlag = true;
					laserTimer = laserTime;
					
					refAnimation[dummyAnimName].speed = 0.0f;
					MySound.Play( MySound.SOUND_LIST.SE_SHOT_LASER_MIN, MySound.SOUND_MENU.ONCE );
				}
				else
				{
					laserState = -1;
					laserFlag = false;
				}
			}
			else if( laserState == 4 )
			{
				laserTimer -= Time.deltaTime;
				if( laserFlag )
				{
					nowVelocity *= 0.98f;
				}

				if( laserTimer < 0.0f )
				{
					refAnimation[dummyAnimName].speed = animSpeed;

					laserState++;
				}
			}
			else if( laserState == 5 )
			{
				// After the second volley, waits for the clip to end, restores the turning
				// direction and starts the wait before the next cycle.
				if( refAnimation.isPlaying == false )
				{
					rotState = 1;

					laserState = 0;
					laserWaitTimer = laserWaitTime;
				}
			}
		}
	}
	
	/// <summary>
	/// Spawns a beam parented to a mount point so it moves with the mount. Skipped while this
	/// component is disabled.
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

	/// <summary>
	/// Event at frame 30: clears the invalid flag on each part that still exists and arms the first
	/// laser volley.
	/// </summary>
	protected void Order_00()
	{
		if( this.enabled == false )
		{
			return;
		}

		if( state < 2 )
		{
			return;
		}
		
		int num = childPrefab.Length;
		for( int i = 0; i < num; i++ )
		{
			if( childPrefab[i] != null && refChildPartObject[i] != null )
			{
				refChildPartObject[i].SendMessage("SetInvalidFlag", false);
			}
		}
		
		laserState = 1;
	}

	/// <summary>
	/// Event at frame 170, also called once from state 2. It sets the invalid flag on the remaining
	/// parts and restores full speed after the laser slowdown.
	/// </summary>
	protected void Order_01()
	{
		if( this.enabled == false )
		{
			return;
		}

		if( state < 2 )
		{
			return;
		}
		
		int num = childPrefab.Length;
		for( int i = 0; i < num; i++ )
		{
			if( childPrefab[i] != null && refChildPartObject[i] != null )
			{
				refChildPartObject[i].SendMessage("SetInvalidFlag", true);
			}
		}
		
		nowVelocity = moveVelocity;
	}

	/// <summary>
	/// Event at frame 140: reverses the turning direction and arms the second volley from the _02
	/// mounts.
	/// </summary>
	protected void Order_02()
	{
		if( this.enabled == false )
		{
			return;
		}

		if( state < 2 )
		{
			return;
		}

		rotState = -1;
		laserState = 3;
	}

	protected void Order_03()
	{
		if( this.enabled == false )
		{
			return;
		}
		
		if( state < 2 )
		{
			return;
		}
		
		bool isCreate = false;

		CalculateToPlayer( attackParameter );

		int[] attackNums = {
			(int)BOSS_ATTACKER.w_bl_laser_01,
			(int)BOSS_ATTACKER.w_br_laser_01,
			(int)BOSS_ATTACKER.w_fl_laser_01,
			(int)BOSS_ATTACKER.w_fr_laser_01,
		};
		// circleShotState moves through the four _01 mounts, one per call. It advances even when
		// that mount is gone, so a missing mount just loses its turn.
		int linerId = attackNums[circleShotState];
		
		if( attackPositionObject[linerId] != null )
		{
			GameObject obj = GameObject.Instantiate( circleShotPrefab ) as GameObject;
			obj.transform.position = attackPositionTransform[linerId].position;
			// The aim angle is measured in the XZ plane from the mount to the player. The shot
			// travels along it at 0.75 times shotVelocity, with no vertical part.
			playerRadian = Mathf.Atan2( refPlayerTransform.position.z - attackPositionTransform[linerId].position.z, 
			                           refPlayerTransform.position.x - attackPositionTransform[linerId].position.x );
						
			Vector3 velocity = new Vector3( MyMath.t_Cos( playerRadian ), 0.0f, MyMath.t_Sin( playerRadian ) ) * shotVelocity*0.75f;
			obj.transform.forward = velocity;
			obj.transform.GetComponent<Rigidbody>().velocity = velocity;
			
			isCreate = true;
		}
		
		
		circleShotState++;
		circleShotState %= 4;
		
		if( isCreate )
		{
			MySound.Play( MySound.SOUND_LIST.SE_SHOT_VULCAN_MIN, MySound.SOUND_MENU.ONCE );
		}

	}
};
