/*
 * Fits the base boss with eight vulcan attackers found by GameObject name (the enum names) and a
 * back gun found by hierarchy path. Its UpdateMain follows the base phases but starts no animation
 * at state 0. At state 2 it counts down activeAttakerTimer and then switches every remaining
 * attacker to automatic single-shot fire before moving to state 3, and EachBossStart halves that
 * delay.
 */
using UnityEngine;

public class EnemyBoss_st1 : EnemyBoss {

    /// <summary>
    /// Each name is passed to GameObject.Find, so it must match a scene object; MAX sizes the
    /// arrays.
    /// </summary>
    private enum BOSS_ATTACKER
    {
        // 左
        w_l_vulcan_01_foward = 0,
        w_l_vulcan_02_foward,
        w_l_vulcan_03_foward,
        w_l_vulcan_04_foward,

        // 右
        w_r_vulcan_01_foward,
        w_r_vulcan_02_foward,
        w_r_vulcan_03_foward,
        w_r_vulcan_04_foward,

        MAX
    };

    private enum CHILD_PART
    {
        back = 0,
        front1a,
        left_wing1a,
        right_wing1a,
        MAX
    };

    //! Member Field

    protected GameObject[]			attackerObject;
    protected BossWeaponBase[]	attackerScript;

    protected override void EachBossInit ()
    {
        var attackerNum		= (int)BOSS_ATTACKER.MAX;
        attackerObject		= new GameObject[attackerNum];
        attackerScript		= new BossWeaponBase[attackerNum];
        for(int wi=0; wi<attackerNum; wi++)
        {
            // Each object must exist and carry a BossWeaponBase, because its component is read
            // straight away.
            attackerObject[wi]	= GameObject.Find( ((BOSS_ATTACKER)wi).ToString() );
            attackerScript[wi]	= (BossWeaponBase)attackerObject[wi].GetComponent("BossWeaponBase");
        }

        // ボス攻撃の弾幕が背中から後方向へ打つため、BossWeaponBaseにどうぶつの形をした背中の砲台のスクリプトをさしている。
        backScript				= (BossWeaponBase)GameObject.Find("boss_st1(Clone)/core/back/w_s_vulcan_01/WeaponValcanPlayer").GetComponent("BossWeaponBase");
    }

    protected override void EachBossStart ()
    {
        // Halves the delay that UpdateMain counts down in state 2 before the weapons start.
        activeAttakerTimer	*= 0.5f;
    }

    protected override void UpdateMain ()
    {
        if(state == 0)
        {
            controller.Move( Vector3.back*moveVelocity*Time.deltaTime );
            // Unlike the base class, no animation is started here; state 1 only waits for any
            // playing animation to end.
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
            // Runs once on entering the active phase, putting animSpeed back on the default clip.
            if ( isSetAnimSpeed )
            {
				GetComponent<Animation>()[ GetComponent<Animation>().clip.name ].speed = animSpeed;
				isSetAnimSpeed = false;
            }


            if ( state == 2 )
            {
                activeAttakerTimer -= Time.deltaTime;
                if ( activeAttakerTimer <= 0 )
                {
                    var num	= (int)BOSS_ATTACKER.MAX;
                    for(int _i=0;_i<num;_i++)
                    {
                        // Attackers whose objects compare null, i.e. destroyed ones, are skipped.
                        if ( attackerObject[_i] != null )
                        {
                            attackerScript[_i].SetAutoAttack( true );	// 自動で攻撃開始
                            attackerScript[_i].SetShotNum( 1 );
                        }
                    }
                    state	+= 1;

                    // The back gun changes its fire interval and slip angle only at this
                    // switch-over.
                    if ( backScript != null )
                    {
                        backScript.SetAttackTimeRatio( backAttackRatio );
                        backScript.SetSlipAnlge( ATTACK_BAMPER_SLIP_ANGLE );
                    }
                }

            }

            if ( bossType != ENEMY_BOSS.A )
            {
                if ( !GetComponent<Animation>().isPlaying )
                {
                    GetComponent<Animation>().Play();
                }
            }

            MoveUpdate();



            // Same rule as the base class: invalid until every child reference compares null.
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
    }
}
