/*
 * Drives a boss enemy through a small phase machine: it flies in along -z to the first route
 * point, plays its "Take 001" animation, then enables its child parts and, once every child
 * reference is gone, rotates and fires. InitEachClass wires up the child parts, registers the boss
 * with GameManager and calls the EachBossInit hook, and EachStart calls EachBossStart, so
 * subclasses add their weapons through those hooks and usually replace UpdateMain. Update runs the
 * current updateFunc each frame and fades the hit flash, while AddDamage and DeathUpdate handle
 * hits and death. When the last boss reaches zero hit points while ItemBox still holds an item, it
 * is kept alive instead of being destroyed.
 */
using UnityEngine;
using System.Collections;

public class EnemyBoss : Enemy {

    protected const float ATTACK_SLIP_ANGLE			= 4f; // 敵弾の回避可能な角度
    /// <summary>
    /// Slip angle that the first-stage boss gives its back gun when its attackers are switched on.
    /// </summary>
    protected const float ATTACK_BAMPER_SLIP_ANGLE	= 18f;
    protected const int	CHILD_MAX					= 25; // 最大25個の子供を所持可能

    /// <summary>
    /// Spawned once, at the boss position, while a boss that is not the last one is dying; it is
    /// cleared after spawning so it does not spawn again every frame.
    /// </summary>
    public GameObject deathEffectPrefab = null;

    // child
    public GameObject[] childPrefab = null;
    /// <summary>
    /// Subclasses such as the second-stage boss index this to find their weapon objects, so its
    /// order must match their attacker enum.
    /// </summary>
    public Transform[] refBornTransform = null;

    //! Member Field
    protected float rotSpeed;
    /// <summary>
    /// Parallel arrays: entry i of the script array is the first MonoBehaviour on child object i.
    /// The boss stays invalid (immune to damage) while any entry here still compares non-null.
    /// </summary>
    protected GameObject[] refChildPartObject;
    protected MonoBehaviour[] refChildPartScript;
    /// <summary>
    /// Phase counter: 0 entering along -z, 1 waiting for the entry animation, 2 and above active (a
    /// subclass moves on to 3 after switching its weapons on); ChangeAnimSpeed waits for 2.
    /// </summary>
    protected int state;
    protected int attackState;
    /// <summary>
    /// Delay that subclasses count down before switching their weapons on; SetParameter copies the
    /// original waitAttackTime into it.
    /// </summary>
    protected float activeAttakerTimer;

    protected int bossForm;
    protected bool isLastBoss;
    protected GameObject itemGeneratorObject = null;
    /// <summary>
    /// Refreshed from ItemBox on death checks; while true, the dying last boss is neither killed
    /// nor removed.
    /// </summary>
    protected bool isItemExist = false;

    protected BossWeaponBase backScript	= null; // st1_001の砲台武器のみ改変のため

    /// <summary>
    /// Passed to backScript.SetAttackTimeRatio when the first-stage boss switches its weapons on.
    /// </summary>
    protected float backAttackRatio	= 0.5f;

    /// <summary>
    /// Set in InitEachClass; subclasses clear it after applying animSpeed once on reaching the
    /// active phase.
    /// </summary>
    protected bool isSetAnimSpeed = false;

    /// <summary>
    /// Copies childPrefab into the child arrays and disables each child script, so parts stay
    /// inactive until the entry animation ends. "Take 001" gets animSpeed, then EachBossInit runs,
    /// and afterwards the default clip's speed is reset to 1; ChangeAnimSpeed puts animSpeed back
    /// once state reaches 2.
    /// </summary>
    protected override void InitEachClass (){

        // ラストボスかどうか
        isLastBoss = GameManager.IsBossAppearFlag();

        // 最後のボスの場合、ItemGeneratorObjectの情報を取得
        if( isLastBoss )
        {
            itemGeneratorObject = GameObject.Find( "ItemGenerator" );
        }

        attackParameter.attackPrefab = attackPrefab[0];
        attackParameter.slipAngle	= ATTACK_SLIP_ANGLE;
        attackParameter.refTransform	= transform;
        attackParameter.attackNum		= attackNum;

        // each child parts
        int childNum		= childPrefab.Length;
        refChildPartObject  = new GameObject[childNum];
        refChildPartScript  = new MonoBehaviour[childNum];
        for(int _i=0;_i<childNum;_i++)
        {
            refChildPartObject[_i]	= childPrefab[_i];
            // Looked up by type name, so every child prefab must carry a MonoBehaviour; its
            // enabled flag is set on the next line.
            refChildPartScript[_i]	= (MonoBehaviour)refChildPartObject[_i].GetComponent( "MonoBehaviour" );
            refChildPartScript[_i].enabled	= false;
        }

        state	= 0;

        // Update removes a normal boss after deathTime*0.5 = 0.5 s and the last boss after
        // deathTime*2 = 2 s.
        deathTime = 1f;

        GameManager.SetBossObject( gameObject );

        GetComponent<Animation>()[ "Take 001" ].speed = animSpeed;
        StartCoroutine( "ChangeAnimSpeed" );
        isSetAnimSpeed = true;

        rotSpeed	= -20;

        EachBossInit();

        // When the default clip is "Take 001", this overrides the speed set above, so the entry
        // plays at normal speed.
        GetComponent<Animation>()[ GetComponent<Animation>().clip.name ].speed = 1;
        // Starts at the unflashed grey level that Update fades back to after each hit.
        setColor = new Color( defaultColor, defaultColor, defaultColor, 1f );
        refMaterial.SetColor( colorName, setColor );
    }

    protected virtual void EachBossInit (){

    }

    /// <summary>
    /// The subclass hook runs first; only a boss that is not the last one is then moved to z = 56,
    /// keeping its x and y.
    /// </summary>
    protected override void EachStart ()
    {
        EachBossStart();

        // アニメはZ軸を使っているので
        if( !isLastBoss )
        {
            var pos	= refTransform.position;
            pos.z	= 56;
            refTransform.position	= pos;
        }
    }

    protected virtual void EachBossStart (){
        // 処理なし
    }
    /// <summary>
    /// Called once from AddDamage on death: adds 100 score and boss experience, plays the boss
    /// explosion only for the last boss, and passes the death position to GameManager.
    /// </summary>
    protected override void DeathUpdate ()
    {
        Score.AddScore( 100 );

        GameManager.AddExperience( GameManager.EXP.BOSS );
        if ( isLastBoss )
        {
            MySound.Play( MySound.SOUND_LIST.SE_EXPLOSION_BOSS, MySound.SOUND_MENU.CREATE_ONCE );
        }
        GameManager.SetBossPosition( refTransform.position );
    }

    protected override void Update ()
    {
        // AddDamage resets time to 0 on death, so while dying this counts seconds since death.
        time	+= Time.deltaTime;

        // Below 60 hit points the last boss keeps the ItemGenerator switched off, searching for it
        // again each frame until it is found.
        if ( isLastBoss && !isInvalid && (hitPoint < 60) )
        {
            if ( itemGeneratorObject != null )
            {
                if ( itemGeneratorObject.active == true )
                {
                    itemGeneratorObject.SetActiveRecursively( false );// ボスがアイテムをだす
                }
            }
            else
            {
                itemGeneratorObject = GameObject.Find( "ItemGenerator" );
            }
        }

        if ( isDeath )
        {
            // A normal boss always returns in this branch. The last boss returns only while
            // ItemBox holds no item; with an item it falls through to updateFunc and keeps acting.
            isItemExist = ItemBox.IsExistItem();
            if ( !isLastBoss )
            {
                // Normal boss: the death effect spawns on the first death frame, and after 0.5 s
                // the enemy generator is told to wait and the boss is removed.
                if ( time > deathTime*0.5f )
                {
                    GameManager.WaitEnemyGenerator();
                    Destroy( this.gameObject );
                }
                else
                {
                    if ( deathEffectPrefab != null )
                    {
                        var generate	= (GameObject)Object.Instantiate( deathEffectPrefab );
                        Vector3 pos		= refTransform.position;
                        generate.transform.position	= pos;
                        deathEffectPrefab = null;
                    }
                }
                return;
            }
            else
            {
                // Last boss: removed once 2 s have passed with no item left; before that it keeps
                // the generator off and clears the enemy array every frame.
                if ( time > deathTime*2f && !isItemExist )
                {
                    Destroy( this.gameObject );
                    return;
                }
                else if ( !isItemExist )
                {
                    if ( itemGeneratorObject != null )
                    {
                        if ( itemGeneratorObject.active == true )
                        {
                            itemGeneratorObject.SetActiveRecursively( false );// ボスがアイテムをだす
                        }
                    }
                    else
                    {
                        itemGeneratorObject = GameObject.Find( "ItemGenerator" );
                    }

                    if ( !isItemExist )
                    {
                        // Nulls every slot of the array that GameManager returns.
                        var enemyObject	= GameManager.GetEnemyObjectArray();
                        var max			= enemyObject.Length;
                        for(int _i=0;_i<max;_i++)
                        {
                            enemyObject[_i]	= null;
                        }
                    }
                    return;
                }
            }
        }
        // updateFunc holds the current phase handler, e.g. UpdateMain, UpdateStop or
        // UpdateDirection.
        updateFunc();

        var _alpha	= 0.0f;

        // Hit flash fade: AddDamage sets the colour to targetColor, then each frame the red
        // channel drops by changeColor, clamped at defaultColor, and is copied to green and blue.
        // E.g. targetColor 1, changeColor 0.1 and defaultColor 0.5 return to grey in 5 frames.
        _alpha		= refMaterial.color.r;
        _alpha		-= changeColor;
        if( _alpha < defaultColor )	_alpha	= defaultColor;

        setColor.r	= _alpha;
        setColor.g	= _alpha;
        setColor.b	= _alpha;

        refMaterial.SetColor( colorName, setColor );
    }

    /// <summary>
    /// Fires a volley of 5 shots along the boss's current yaw every waitAttackTime seconds, a value
    /// that SetParameter cuts to a tenth.
    /// </summary>
    protected override void Attack ()
    {
        attackTime	+= Time.deltaTime;
        if ( attackTime >= waitAttackTime  )
        {
            var angle = refTransform.eulerAngles.y;
            attackParameter.targetAngle		= angle;
            attackParameter.targetRadian		= angle * deg2Rad;
            attackParameter.attackNum		= 5;
            CreateShot( attackParameter );
            attackTime	= 0;
        }
    }

    /// <summary>
    /// Nothing moves without a route.
    /// </summary>
    protected override void MoveUpdate ()
    {
        //! 定常移動
        if ( route != null )
        {
            moveFunction();
        }
    }

    /// <summary>
    /// Hits are ignored while invalid or disabled, and each hit flashes the material to
    /// targetColor. If hit points reach 0 while ItemBox still holds an item, the boss is not killed
    /// and hit points stay at or below 0, so every later hit retries the death check. Returns null
    /// in every case.
    /// </summary>
    public override GameObject AddDamage (float damage)
    {
        if(isInvalid)
        {
            return null;
        }
        if(!enabled)
        {
            return null;
        }

        if(!isDeath)
        {
            hitPoint -= damage;
            setColor.r	= targetColor;
            setColor.g	= targetColor;
            setColor.b	= targetColor;
            refMaterial.SetColor( colorName, setColor );
            if(hitPoint <= 0)
            {
                // ボスがアイテムを所有している場合はまだ倒されない
                isItemExist = ItemBox.IsExistItem();
                if ( isItemExist )
                {
                    return null;
                }
                isDeath	= true;
                time	= 0;
                DeathUpdate();
            }
        }
        return null;
    }

    /// <summary>
    /// Once targetId equals the route length, the entry animation starts once and state moves from
    /// 0 to 1; until then the boss moves linearly.
    /// </summary>
    protected override void BossMove ()
    {
        if ( targetId == route.Length )
        {
            if ( state == 0 )
            {
                GetComponent<Animation>().Play( "Take 001", PlayMode.StopAll );
                state++;
            }
            return;
        }
        LinearMove();
    }

    protected override void UpdateMain ()
    {
        if(state == 0)
        {
            // Enters toward -z until reaching route[1].z, then starts the entry animation.
            controller.Move( Vector3.back*moveVelocity*Time.deltaTime );
            if(refTransform.position.z <= route[1].z)
            {
                GetComponent<Animation>().Play( "Take 001", PlayMode.StopAll );
                state++;
            }
        }
        else if(state == 1)
        {
            if(!GetComponent<Animation>().isPlaying)
            {
                // Entry animation finished: every child script is switched on, and each child is
                // made vulnerable and allowed to attack.
                int _max	= refChildPartScript.Length;
                for(int _i=0;_i<_max;_i++)
                {
                    refChildPartScript[_i].enabled	= true;
                    refChildPartObject[_i].SendMessage("SetInvalidFlag", false );	// 最初の子の無敵フラグが解除
                    refChildPartObject[_i].SendMessage("SetAttackFlag", true );
                    // Inside the loop, so for bosses other than type A "Take 001" is restarted
                    // once per child.
                    if ( bossType != ENEMY_BOSS.A )
                    {
                        GetComponent<Animation>().Play( "Take 001" );
                    }
                }
                state	+= 1;
            }
        }
        else
        {
            // Bosses other than type A keep "Take 001" looping.
            if ( bossType != ENEMY_BOSS.A )
            {
                if ( !GetComponent<Animation>()[ "Take 001" ].enabled )
                {
                    GetComponent<Animation>().Play( "Take 001" );
                }
            }

            MoveUpdate();

            // The boss stays invalid while any child reference is non-null; destroyed Unity
            // objects compare equal to null, so it becomes vulnerable once all child parts are
            // destroyed. The check repeats each frame until it clears.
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
                // rotSpeed is in degrees per second (-20 from InitEachClass) and is converted with
                // deg2Rad before the call.
                refTransform.RotateAround( Vector3.up, this.rotSpeed*Time.deltaTime*deg2Rad );
            }


        }
    }
    /// <summary>
    /// Temporary handler: counts stopTime down, then returns to updateFuncs[0]. Meanwhile it
    /// mirrors UpdateMain without firing: state 1 waits for "Take 001" to stop, and later states
    /// keep moving and rotating, even while invalid.
    /// </summary>
    protected override void UpdateStop ()
    {
        stopTime	-= Time.deltaTime;
        if ( stopTime < 0 )
        {
            updateFunc	= updateFuncs[0];
        }
        else
        {
            if(state == 0)
            {
            }
            else if(state == 1)
            {
                if(!GetComponent<Animation>()[ "Take 001" ].enabled)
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
                    }
                }

                refTransform.RotateAround( Vector3.up, this.rotSpeed*Time.deltaTime*deg2Rad );

            }
        }
    }

    public void UpdateDirection ()
    {

    }

    /// <summary>
    /// Parks the boss on the empty UpdateDirection handler during a scripted sequence, with "Take
    /// 001" at normal speed.
    /// </summary>
    public void StartBossDirection ()
    {
        updateFunc	= UpdateDirection;
        GetComponent<Animation>()[ "Take 001" ].speed = 1f;
    }

    /// <summary>
    /// Resumes at state 1 heading for route[1], puts animSpeed back and returns control to
    /// UpdateMain, which waits for the animation to end before enabling children.
    /// </summary>
    public void EndBossDirection ()
    {
        state	= 1;
        moveVector	= ( route[1]-refTransform.position ).normalized;
        GetComponent<Animation>()[ "Take 001" ].speed = animSpeed;
        updateFunc	= UpdateMain;
    }

    /// <summary>
    /// Counts the nodes under trans, root included, in post-order; with num = -1 it returns the
    /// count minus one. E.g. a root with two leaf children: the leaves return 0 and 1, and the root
    /// returns 2.
    /// </summary>
    protected int	GetChildNum( Transform trans, int num=-1 ){
        int childCount		= trans.childCount;
        if ( childCount == 0 )
        {
            return num += 1;
        }
        else
        {
            for(int _i=0; _i<childCount; _i++)
            {
                num	= GetChildNum( trans.GetChild( _i ), num );
            }
        }
        return num += 1;
    }

    /// <summary>
    /// Fills refChildPartObject in post-order (children before their parent) with at most length
    /// objects and returns the last index reached, which can exceed length - 1 for a larger tree.
    /// refChildPartObject must already be allocated.
    /// </summary>
    protected int	GetChildObject( Transform trans, int length, int num=-1 ){

        int childCount						= trans.childCount;
        if ( childCount == 0 )
        {
            if ( (++num) < length )
            {
                refChildPartObject[num]	= trans.gameObject;
            }
            return num;
        }
        else
        {
            for(int _i=0; _i<childCount; _i++)
            {
                num	= GetChildObject( trans.GetChild( _i ), length, num );
            }

            if ( (++num) < length )
            {
                refChildPartObject[num]	= trans.gameObject;
            }
        }
        return num;
    }

    /// <summary>
    /// E.g. waitAttackTime 3 leaves activeAttakerTimer at 3 s and the Attack interval at 0.3 s.
    /// </summary>
    protected override void SetParameter ()
    {
        SetBossParameter();
        activeAttakerTimer	= waitAttackTime;
        waitAttackTime		*=0.1f;
    }

    /// <summary>
    /// Disables every MonoBehaviour in the subtree, children first. isInvalid is set only when the
    /// given transform has children, because a leaf returns early.
    /// </summary>
    public virtual void StopScript( Transform parent)
    {
        var childCount	= parent.childCount;
        if(childCount == 0)
        {
            var components	= parent.gameObject.GetComponents<MonoBehaviour>();
            foreach(MonoBehaviour component in components)
            {
                component.enabled	= false;
            }
            return;
        }
        else
        {
            for(int _i=0; _i<childCount; _i++)
            {
                StopScript( parent.GetChild( _i ) );
            }

            var components	= parent.gameObject.GetComponents<MonoBehaviour>();
            foreach(MonoBehaviour component in components)
            {
                component.enabled	= false;
            }
        }

        isInvalid	= true;
    }

    /// <summary>
    /// Phase 0 moves along z to route[1] and snaps there; after that the boss circles route[2] with
    /// radius r = route[1].z - route[2].z.
    /// </summary>
    protected override void CircleMoveLoop ()
    {
        //! 移動状態
        // 最初はパスの地点１に移動、到達後は地点２を中心に
        if ( moveState == 0 )
        {
            var pos	= refTransform.position;
            if(pos.z < route[1].z)
            {
                pos.z	+= nowVelocity*Time.deltaTime;
                if(pos.z > route[1].z)
                {
                    pos				= route[1];
                    moveState		+= 1;
                }
                refTransform.position		= pos;
            }
            else if(route[1].z < pos.z)
            {
                pos.z	-= nowVelocity*Time.deltaTime;
                if(pos.z < route[1].z)
                {
                    pos				= route[1];
                    moveState		+= 1;
                }
                refTransform.position		= pos;
            }
            else
            {
                moveState		+= 1;
            }
        }
        else
        {
            // Speeds at or below 0.01 return early, which also keeps the division for t away from
            // zero.
            if( nowVelocity <= 0.01f )
                return;

            // 円の軌跡が綺麗になるように移動速度に応じて移動角を変動させる
            var prevPos	= refTransform.position;
            var r	= route[1].z-route[2].z;
            var round	= pai*2*r;

            // t is the number of frames per lap at this speed, so v = 360/t is the angle in
            // degrees to advance this frame. E.g. r 10, nowVelocity 20, deltaTime 0.02: lap 62.8,
            // 0.4 per frame, t ≈ 157, v ≈ 2.3.
            var t			= round/(nowVelocity*Time.deltaTime);		// 移動時間

            var v			= 360 / t;
            // The 90° offset puts angle 0 at offset (0, r) from route[2], the same z as route[1],
            // so the circle starts where phase 0 ended.
            var plusAngle	= 90;
            moveAngle		+= v;
            var rad			= deg2Rad * ( moveAngle + plusAngle);
            var x			= MyMath.t_Cos( rad ) * r;
            var z			= MyMath.t_Sin( rad ) * r;
            var pos			= route[2];
            pos.x			+= x;
            pos.z			+= z;
            refTransform.position	= pos;
            moveVector		= ( pos-prevPos ).normalized;
        }
    }

    /// <summary>
    /// After reaching route[1], the velocity direction is x = cos 2θ, z = -sin θ, with θ growing
    /// 60° per second, so the boss traces a figure-eight through the CharacterController; the
    /// vector is not normalised, so speed varies along the path.
    /// </summary>
    protected override void CosLoopMove ()
    {
        //! 移動状態
        // 最初はパスの地点１に移動

        if ( moveState == 0 )
        {
            var pos	= refTransform.position;
            if(pos.z < route[1].z)
            {
                pos.z	+= nowVelocity*Time.deltaTime;
                if(pos.z > route[1].z)
                {
                    pos				= route[1];
                    moveState		+= 1;
                }
                refTransform.position		= pos;
            }
            else if(route[1].z < pos.z)
            {
                pos.z	-= nowVelocity*Time.deltaTime;
                if(pos.z < route[1].z)
                {
                    pos				= route[1];
                    moveState		+= 1;
                }
                refTransform.position		= pos;
            }
            else
            {
                moveState		+= 1;
            }
        }
        else
        {
            if( nowVelocity == 0 )
                return;

            var rad		= deg2Rad * this.moveAngle;
            var moveZ	= Mathf.Sin( rad ) * -1;
            var moveX	= Mathf.Cos( rad*2 );
            moveVector.x	= moveX;
            moveVector.z	= moveZ;
            moveAngle	+= Time.deltaTime*60;

            controller.Move( (moveVector)*nowVelocity*Time.deltaTime );
        }
    }

    /// <summary>
    /// Same entry phase and angle step as CircleMoveLoop, but x uses half the angle: relative to
    /// route[2], x = -r·sin(θ/2) and z = r·cos θ = r - 2x²/r. The boss therefore swings back and
    /// forth along a parabola whose vertex has route[1]'s z, one full swing per 720°.
    /// </summary>
    protected override void CosLoopMoveVer2 ()
    {
        //! 移動状態
        // 最初はパスの地点１に移動、到達後は地点２を中心に

        if ( moveState == 0 )
        {
            var pos	= refTransform.position;
            if(pos.z < route[1].z)
            {
                pos.z	+= nowVelocity*Time.deltaTime;
                if(pos.z > route[1].z)
                {
                    pos				= route[1];
                    moveState		+= 1;
                }
                refTransform.position		= pos;
            }
            else if(route[1].z < pos.z)
            {
                pos.z	-= nowVelocity*Time.deltaTime;
                if(pos.z < route[1].z)
                {
                    pos				= route[1];
                    moveState		+= 1;
                }
                refTransform.position		= pos;
            }
            else
            {
                moveState		+= 1;
            }
        }
        else
        {
            if( nowVelocity == 0 )
                return;

            // 円の軌跡が綺麗になるように移動速度に応じて移動角を変動させる
            var prevPos	= refTransform.position;
            var r	= route[1].z-route[2].z;
            var round	= pai*2*r;

            var t			= round/(nowVelocity*Time.deltaTime);		// 移動時間

            var v			= 360 / t;
            var plusAngle	= 90;

            moveAngle		+= v;
            var rad1		= deg2Rad * ( moveAngle/2 + plusAngle);
            var rad2		= deg2Rad * ( moveAngle + plusAngle);
            var x			= MyMath.t_Cos( rad1 ) * r;
            var z			= MyMath.t_Sin( rad2 ) * r;
            var pos			= route[2];
            pos.x			+= x;
            pos.z			+= z;
            refTransform.position	= pos;
            moveVector					= ( pos-prevPos ).normalized;
        }
    }

	/// <summary>
	/// Started by InitEachClass; it checks once per second until state reaches 2, then applies
	/// animSpeed to the default clip and ends.
	/// </summary>
	public IEnumerator ChangeAnimSpeed ()
	{
		while( true )
		{
			if ( state >= 2 )
			{
				GetComponent<Animation>()[ GetComponent<Animation>().clip.name ].speed = animSpeed;
				break;
			}
			yield return new WaitForSeconds(1f);
		}
		yield break;
	}
}
