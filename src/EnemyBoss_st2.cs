/*
 * Boss with two lasers and two vulcans, taken from refBornTransform in enum order. Vulcan shot
 * counts follow the game level, and the vulcans fire from an animation event on a copied clip that
 * becomes the default clip when the active phase starts. A separate laserState cycle advances from
 * state 2 on: wait for the animation to stop, wait LASER_WAIT_TIME scaled by animSpeed, fire both
 * lasers, slow down while any weapon attacks, then restore speed and start over.
 */
using UnityEngine;

public class EnemyBoss_st2 : EnemyBoss {

    private enum BOSS_ATTACKER
    {
        // 左
        w_l_laser_01_laser = 0,
        w_l_vulcan_02_foward,

        // 右
        w_r_laser_01_laser,
        w_r_vulcan_02_foward,

        MAX
    };

    /// <summary>
    /// Both laser weapons get this through SetLaserTime, together with LASER_SPAN_RATIO through
    /// SetAttackTimeRatio.
    /// </summary>
    private const float			LASER_TIME		= 2.7f;
    private const float			LASER_SPAN_RATIO= 0.5f;
    private const float			LASER_WAIT_TIME	= 1f;	// laptopようにレートを1にしてある

    //! Member Field

    protected GameObject[]		attackerObject;
    protected BossWeaponBase[]	attackerScript;

    protected Animation	refAnimation;

    /// <summary>
    /// Allows the per-frame slowdown while weapons fire; set in EachBossInit.
    /// </summary>
    protected bool	isMoveStop = false;

    /// <summary>
    /// Per-frame multiplier on nowVelocity while any weapon attacks; 0.98 at every level.
    /// </summary>
    protected float	ratioSlowDown;
    /// <summary>
    /// 0 waiting for the animation to stop, 1 counting laserTime, 2 lasers fired and waiting for
    /// all weapons to finish.
    /// </summary>
    protected int	laserState = 0;
    protected float	laserTime = 0;
    protected string	dummyAnimName = "";

    protected override void EachBossInit ()
    {
        var attackerNum	= (int)BOSS_ATTACKER.MAX;
        attackerObject	= new GameObject[attackerNum];
        attackerScript	= new BossWeaponBase[attackerNum];
        for(int _i=0; _i<attackerNum; _i++)
        {
            // refBornTransform must list the weapons in BOSS_ATTACKER order.
            attackerObject[_i]	= (GameObject)refBornTransform[_i].gameObject;
            attackerScript[_i]	= (BossWeaponBase)attackerObject[_i].GetComponent("BossWeaponBase");
        }
        // Only the vulcans are set here; levels not listed, such as VERY_HARD, keep the weapon's
        // own shot count.
        switch( GameManager.GetGameLevel() )
        {
            case (int)GameManager.GAME_LEVEL.TUTORIAL:
            case (int)GameManager.GAME_LEVEL.VERY_EASY:	attackerScript[(int)BOSS_ATTACKER.w_l_vulcan_02_foward].SetShotNum(   1 );	attackerScript[(int)BOSS_ATTACKER.w_r_vulcan_02_foward].SetShotNum(   1 );	break;
            case (int)GameManager.GAME_LEVEL.EASY:		attackerScript[(int)BOSS_ATTACKER.w_l_vulcan_02_foward].SetShotNum(   5 );	attackerScript[(int)BOSS_ATTACKER.w_r_vulcan_02_foward].SetShotNum(   5 );	break;
            case (int)GameManager.GAME_LEVEL.NORMAL:	attackerScript[(int)BOSS_ATTACKER.w_l_vulcan_02_foward].SetShotNum(  10 );	attackerScript[(int)BOSS_ATTACKER.w_r_vulcan_02_foward].SetShotNum(  10 );	break;
            case (int)GameManager.GAME_LEVEL.HARD:		attackerScript[(int)BOSS_ATTACKER.w_l_vulcan_02_foward].SetShotNum(  20 );	attackerScript[(int)BOSS_ATTACKER.w_r_vulcan_02_foward].SetShotNum(  20 );	break;
        }

        // anim
        refAnimation	= GetComponent<Animation>();

        dummyAnimName	= "Dummy Take 001";	// 演出開始時にAnimationClipを上書きする用
        // Copies frames 0 to 120 of the default clip under a new name, so the event added below
        // lives on the copy.
        refAnimation.AddClip( refAnimation.clip, dummyAnimName, 0, 120 );

        // アニメ―ション上に予め攻撃指示を置いておく
        var animEvent	= new AnimationEvent();
        animEvent.functionName	= "OrderAttack_01";
        animEvent.time			= LASER_WAIT_TIME;	// laptopようにレートを1にしてある
        // OrderAttack_01 is then called LASER_WAIT_TIME seconds into each play of the copied clip.
        GetComponent<Animation>()[ dummyAnimName ].clip.AddEvent( animEvent );

        isMoveStop		= true;

        switch( GameManager.GetGameLevel() )
        {
            case (int)GameManager.GAME_LEVEL.VERY_EASY:	ratioSlowDown	= 0.98f;	break;
            case (int)GameManager.GAME_LEVEL.EASY:		ratioSlowDown	= 0.98f;	break;
            case (int)GameManager.GAME_LEVEL.NORMAL:	ratioSlowDown	= 0.98f;	break;
            case (int)GameManager.GAME_LEVEL.HARD:		ratioSlowDown	= 0.98f;	break;
            case (int)GameManager.GAME_LEVEL.VERY_HARD:	ratioSlowDown	= 0.98f;	break;
            default:					ratioSlowDown	= 0.98f;	break;
        }

        var attackerIds = new int[] { (int)BOSS_ATTACKER.w_l_laser_01_laser, (int)BOSS_ATTACKER.w_r_laser_01_laser };
        for(int _i=0; _i<attackerIds.Length; _i++)
        {
            attackerScript[attackerIds[_i]].SetLaserTime( LASER_TIME );
            attackerScript[attackerIds[_i]].SetAttackTimeRatio( LASER_SPAN_RATIO );
        }
    }

    protected override void UpdateMain ()
    {
        // Checked before the phase logic, so laserState can reach 1 during the entry, but the
        // laser cycle below only advances from state 2.
        if ( laserState == 0  )
            if ( !refAnimation.isPlaying )
                laserState ++;

        if(state == 0)
        {
            controller.Move( Vector3.back*moveVelocity*Time.deltaTime );
            if(refTransform.position.z <= route[1].z)
            {
                state+=1;
            }
        }
        else if(state == 1)
        {
            if(!GetComponent<Animation>().isPlaying)
            {
                int _max	= refChildPartScript.Length;
                for(int _i=0;_i<_max;_i++)
                {
                    refChildPartScript[_i].enabled	= true;
                    refChildPartObject[_i].SendMessage("SetInvalidFlag", false );	// 最初の子の無敵フラグが解除
                    refChildPartObject[_i].SendMessage("SetAttackFlag", true );
                }
                state	+= 1;
            }

        }
        else
        {
            if ( isSetAnimSpeed )
            {
                refAnimation.clip	= refAnimation.GetClip( dummyAnimName );	// 上書きしているのは、FBXを弄ると再度ツールでインポート時にスクリプトが上書きされてしまい、攻撃指令位置を修正できない！！
				GetComponent<Animation>()[ GetComponent<Animation>().clip.name ].speed = animSpeed;
				isSetAnimSpeed = false;
            }

            if ( bossType != ENEMY_BOSS.A )
            {
                if ( !refAnimation.isPlaying )
                {
				   GetComponent<Animation>().Play();
                }
            }

            MoveUpdate();



            if ( isInvalid )
            {
                isInvalid	= false;
                var _max	= refChildPartObject.Length;
                for(int _i=0; _i<_max; _i++)
                {
                    if ( refChildPartObject[_i] != null )
                    {
                        isInvalid = true;
                        break;
                    }

                }
            }
            else
            {
                if ( IsEnemyAttack() )
                {
                    Attack();
                }
                refTransform.RotateAround( Vector3.up, this.rotSpeed*Time.deltaTime*deg2Rad );
            }


        }

        if ( 2 <= state )
        {
            if ( laserState == 1 )
            {
                // Scaled by animSpeed so the wait follows animation speed; e.g. animSpeed 2 fires
                // after 0.5 s.
                laserTime	+= Time.deltaTime *animSpeed;
                if ( laserTime > LASER_WAIT_TIME )
                {
                    var attackerIds = new int[] { (int)BOSS_ATTACKER.w_l_laser_01_laser, (int)BOSS_ATTACKER.w_r_laser_01_laser };
                    for(int _i=0; _i<attackerIds.Length; _i++)
                    {
                        if ( attackerObject[attackerIds[_i]] != null )
                        {
                            attackerScript[attackerIds[_i]].OrderAttack();	// レーザー
                        }
                    }

                    laserTime	= 0;

                    laserState++;
                }
            }
            else if ( laserState == 2 )
            {
                // flg is true while any remaining weapon still reports IsAttack.
                var flg	= false;
                for(int _i=0; _i<(int)BOSS_ATTACKER.MAX; _i++)
                {
                    if ( attackerObject[_i] != null && attackerScript[_i].IsAttack() )
                    {
                        flg	= true;
                        break;
                    }
                }

                if ( flg )
                {
                    if ( isMoveStop )
                    {
                        // Compounds each frame: after 60 frames at 0.98 the speed is about 0.30 of
                        // its value.
                        nowVelocity	*= ratioSlowDown;
                    }
                }
                else
                {
                    // Restores full speed and restarts the cycle, which waits again for the
                    // animation to stop.
                    nowVelocity =moveVelocity;
                    laserState = 0;
                }
            }
		}
    }

    //! アニメーションで指示する攻撃関数
    protected void OrderAttack_01 ()
    {
        // Animation events that arrive before the active phase are ignored.
        if ( state < 2 )
            return;

        var attackerIds = new int[] { (int)BOSS_ATTACKER.w_l_vulcan_02_foward, (int)BOSS_ATTACKER.w_r_vulcan_02_foward };
        for(int _i=0; _i<attackerIds.Length; _i++)
        {
            if ( attackerObject[attackerIds[_i]] != null )
            {
                attackerScript[attackerIds[_i]].OrderAttack();
            }
        }
    }
}
