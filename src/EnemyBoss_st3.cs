/*
 * Drives the stage 3 boss through an approach, an activation step and a repeating attack loop.
 * EachBossInit finds the weapons by their BOSS_ATTACKER names and picks a level-based volley
 * interval. It also builds a dummy clip whose animation events call OrderAttack_00 and
 * OrderAttack_01. UpdateMain then steps through its states: 0 moves back to route[1].z, 1 waits
 * for the animation to stop and arms the parts, and 2 and 3 take turns firing homing and vulcan
 * volleys on a timer.
 */
using UnityEngine;

public class EnemyBoss_st3 : EnemyBoss 
{

	/// <summary>
	/// Each name must match a scene object exactly, because EachBossInit finds each weapon with
	/// GameObject.Find on the member's ToString. MAX sizes the arrays.
	/// </summary>
	private enum BOSS_ATTACKER
	{
		w_s_shot01_charge = 0,
		left_arm3_ring,
		right_arm3_ring,
		w_l_vulcan_01_player,
		w_l_horming_01,
		w_l_horming_02,
		w_l_horming_03,
		w_r_vulcan_01_player,
		w_r_horming_01,
		w_r_horming_02,
		w_r_horming_03,
		MAX,
	};

	private enum CHILD_PART
	{
		back = 0,
		front,
		left_arm1,
		right_arm1,

		left_wing,
		right_wing,

		MAX,
	};

	private int count;

	public GameObject[] attackObject;
	private BossWeaponBase[] weaponScript;

	protected GameObject[] attackerObject;
	protected BossWeaponBase[] attackerScript;

	private AnimationEvent attackEvent;

	protected float animTimer;
	protected Animation refAnimation;
	protected string dummyAnimName;


	/// <summary>
	/// Countdown to the next volley in states 2 and 3; ver2WaitTime is the value it is reset to.
	/// </summary>
	protected float ver2Time;
	protected float ver2WaitTime;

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
		
		int level = GameManager.GetGameLevel();
		// Levels 0 to 4 shorten the interval by 0.1 s per level. Any other level leaves
		// ver2WaitTime at its default of 0, so the volley timer expires every frame.
		switch( level )
		{
		case 0:
			ver2WaitTime = 2.2f;
			break;
		case 1:
			ver2WaitTime = 2.1f;
			break;
		case 2:
			ver2WaitTime = 2.0f;
			break;
		case 3:
			ver2WaitTime = 1.9f;
			break;
		case 4:
			ver2WaitTime = 1.8f;
			break;
		}

		ver2Time = ver2WaitTime;
		
		dummyAnimName = "Dummy Take 001";
		refAnimation = GetComponent<Animation>();
		refAnimation.AddClip( refAnimation.clip, dummyAnimName, 0, 100 );

		float[] orderFrame = {
			20.0f,
			25.0f,
			30.0f,
			35.0f,
			40.0f,
			45.0f
		};

		// Event times turn frames into seconds at 30 frames per second. With de = 2 (level 2 or
		// lower), only frames 20, 30 and 40 get a ring event (0.67, 1.0 and 1.33 s); higher levels
		// use all six frames.
		int de = 2;
		if( GameManager.GetGameLevel() > 2 )
		{
			de = 1;
		}
		for( int i = 0; i < 6; i += de )
		{
			AnimationEvent evt = new AnimationEvent();
			evt.functionName = "OrderAttack_00";
			evt.time = (float)orderFrame[i] / 30.0f;
			GetComponent<Animation>()[dummyAnimName].clip.AddEvent( evt );
		}

		AnimationEvent evt2 = new AnimationEvent();
		evt2.functionName = "OrderAttack_01";
		// The charge-shot event sits at frame 50, about 1.67 s into the clip.
		evt2.time = (float)50.0f / 30.0f;
		GetComponent<Animation>()[dummyAnimName].clip.AddEvent( evt2 );

		backScript = (BossWeaponBase)GameObject.Find("boss_st3(Clone)/core/back/WeaponValcanPlayer").GetComponent("BossWeaponBase");		
	}

	protected override void EachBossStart()
	{
		activeAttakerTimer *= 0.5f;
	}

	protected override void UpdateMain()
	{
		// Once animTimer has run out and nothing plays, it is rearmed to 2 s. The end of this
		// method then calls Stop every frame while animTimer is still 0 or more.
		if( animTimer < 0.0f && refAnimation.isPlaying == false )
		{
			animTimer = 2.0f;
		}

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
			// Runs once, after the entry animation ends. It makes the child parts valid and able
			// to attack, and sets each homing launcher to one shot per order.
			if( refAnimation.isPlaying == false )
			{
				int num = refChildPartScript.Length;
				for( int i = 0; i < num; i++ )
				{
					refChildPartScript[i].enabled = true;
					refChildPartObject[i].SendMessage("SetInvalidFlag", false);
					refChildPartObject[i].SendMessage("SetAttackFlag", true);
				}
				
				if( backScript != null )
				{
					backScript.SetAttackTimeRatio( backAttackRatio );
					backScript.SetSlipAnlge( 18 );
				}

				int[] enableNum = {
					(int)BOSS_ATTACKER.w_l_horming_01,
					(int)BOSS_ATTACKER.w_l_horming_02,
					(int)BOSS_ATTACKER.w_l_horming_03,
					(int)BOSS_ATTACKER.w_r_horming_01,
					(int)BOSS_ATTACKER.w_r_horming_02,
					(int)BOSS_ATTACKER.w_r_horming_03,
				};
				for( int i = 0; i < enableNum.Length; i++ )
				{
					if( attackerObject[(int)enableNum[i]] != null )
					{
						attackerScript[enableNum[i]].SetShotNum( 1 );
					}
				}

				state++;
			}
		}
		
		else
		{
			if( isSetAnimSpeed )
			{
				refAnimation.clip = refAnimation.GetClip( dummyAnimName );
				GetComponent<Animation>()[GetComponent<Animation>().clip.name].speed = animSpeed;
				isSetAnimSpeed = false;
			}

			ver2Time -= Time.deltaTime;
			

			// Each expiry fires one volley and flips state between 2 (homing) and 3 (vulcan). At
			// level 0, with 2.2 s between volleys, each kind fires every 4.4 s. Jammed launchers
			// are skipped.
			if( ver2Time <= 0 )
			{
				if( state == 2 )
				{
					int[] order = {
						(int)BOSS_ATTACKER.w_l_horming_01,
						(int)BOSS_ATTACKER.w_l_horming_02,
						(int)BOSS_ATTACKER.w_l_horming_03,
						(int)BOSS_ATTACKER.w_r_horming_01,
						(int)BOSS_ATTACKER.w_r_horming_02,
						(int)BOSS_ATTACKER.w_r_horming_03,
					};
					int num = order.Length;
					for( int i = 0; i < num; i++ )
					{
						if( attackerObject[order[i]] != null &&
							attackerScript[order[i]].IsJammer() == false )
						{
							attackerScript[order[i]].OrderAttack();
						}
					}

					state++;
				}
				else if( state == 3 )
				{
					int[] order = {
						(int)BOSS_ATTACKER.w_l_vulcan_01_player,
						(int)BOSS_ATTACKER.w_r_vulcan_01_player,
					};
					int num = order.Length;
					for( int i = 0; i < num; i++ )
					{
						if( attackerObject[order[i]] != null &&
							attackerScript[order[i]].IsJammer() == false )
						{
							attackerScript[order[i]].OrderAttack();
						}
					}

					state = 2;
				}

				ver2Time = ver2WaitTime;
			}

			// A nonzero bossType restarts the dummy clip whenever its state is disabled, so its
			// events keep firing.
			if( bossType != 0 )
			{
				if( refAnimation[dummyAnimName].enabled == false )
				{
					refAnimation.Play( dummyAnimName );
				}
			}

			MoveUpdate();
			
			// isInvalid stays set while any refChildPartObject entry is non-null, and the body
			// then neither attacks nor rotates.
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

		animTimer -= Time.deltaTime;
		if( animTimer >= 0.0f )
		{
			refAnimation.Stop();
		}
	}

	/// <summary>
	/// Receives the ring events. It does nothing while the component is disabled or before state
	/// reaches 2.
	/// </summary>
	void OrderAttack_00()
	{
		if( enabled == false )
		{
			return;
		}

		if( state < 2 )
		{
			return;
		}

		int[] orders = {
			(int)BOSS_ATTACKER.left_arm3_ring,
			(int)BOSS_ATTACKER.right_arm3_ring,
		};

		for( int i = 0; i < 2; i++ )
		{
			if( attackerObject[orders[i]] != null )
			{
				attackerScript[orders[i]].OrderAttack();
			}
		}
	}
	/// <summary>
	/// Receives the frame-50 event and fires the charge shot, behind the same guards as
	/// OrderAttack_00.
	/// </summary>
	void OrderAttack_01()
	{
		if( enabled == false )
		{
			return;
		}

		if( state < 2 )
		{
			return;
		}

		if( attackerObject[(int)BOSS_ATTACKER.w_s_shot01_charge] != null )
		{
			attackerScript[(int)BOSS_ATTACKER.w_s_shot01_charge].OrderAttack();
		}
	}
};
