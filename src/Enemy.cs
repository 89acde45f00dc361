/*
 * Drives one enemy: Update advances timers and, unless the enemy is dying, calls the current
 * update delegate, either the main update or the greyed-out stop update. The main update runs the
 * movement delegate that SetMoveFunction picked during a SetRoute or SetFormation call. Inside the
 * attack area it then runs Attack: a judge delegate raises isAttackJudgeFlag, an attack delegate
 * aims at the player and queues a shot creator, and the queued creator fires unless the player is
 * too close. Movement patterns share targetId (the index of the next route point), moveVector
 * (motion and facing) and moveAngle (heading in degrees, 0 = +x, 90 = +z). Init, run from
 * EachAwake, must come before any SetRoute, because SetRoute overwrites delegates that Init
 * installs. AddDamage, DeathUpdate and OnDestroy handle the kill, its effects and the death count.
 */
using UnityEngine;

public class Enemy : EnemyParameter
{
	/// <summary>
	/// Scales only the part of shotVelocity above SHOT_VELOCITY_MIN; e.g. shotVelocity 10 and a
	/// minimum of 5 give (10-5)*0.8+5 = 9.
	/// </summary>
	const float SHOT_VAR_VELOCITY_RATIO = 0.8f;
	
	public int bossType;
	public GameObject explosionPrefab;
	/// <summary>
	/// Index ATTACK_SHOT_TYPE.SHOT (0) holds the ordinary bullet and index ATTACK_TYPE.SHOT_GUN (1)
	/// the shotgun object, so shotgun enemies need at least two entries.
	/// </summary>
	public GameObject[] attackPrefab;
	protected GameObject ringPrefab;
	/// <summary>
	/// Seconds Update waits after isDeath is set (time is reset to 0 at death) before destroying
	/// the object.
	/// </summary>
	protected float deathTime = 2.0f;

	/// <summary>
	/// Decremented by frame time in Update; once it runs out, enemies with id 13–19 abandon their
	/// pattern in MoveUpdate and SetPosition stops obeying the leader.
	/// </summary>
	protected float timeOut = 10.0f;

	// 移動.
	protected Transform refTransform;							// 親になるトランスフォーム.
	/// <summary>
	/// Starts as moveVelocity in Init; several patterns rescale or recompute it per segment.
	/// </summary>
	protected float nowVelocity;								// 元の最高速度.
	protected Vector3 moveVector;								// 移動ベクトル.
	protected float stopVelocity;								// 画面外に出た時の速度.
	/// <summary>
	/// True from Init until the enemy first enters the screen; while true, damage is ignored,
	/// Attack is not called, Stop does nothing and screen-out destruction is not checked.
	/// </summary>
	protected bool  isInvalid;                                  // 無効判定.
    protected bool isDeath;                                     // 消滅判定.
	protected float time;										// 時間管理.
	/// <summary>
	/// When true, MoveUpdate adds a 270° turn about the local right axis after pointing forward
	/// along moveVector.
	/// </summary>
	protected bool rotationFlag = true;							// 回転フラグ.
	
	/// <summary>
	/// Callers pass these as ints to SetRoute and SetFormation, and SetMoveFunction maps them back,
	/// so reordering the entries changes which movement an int selects.
	/// </summary>
	public enum MOVE_PATTERN
	{
		LINEAR,
		LINEAR_SPEED_00,
		LINEAR_SPEED_01,
		LINEAR_SPECIAL_00,
		LINEAR_NO_AJUST,
		LINEAR_LOOP,
		CIRCLE,
		CIRCLE_LOOP,
		SIN,
		COS_LOOP,
		COS_LOOP_VER_2,
		REFLECTION,
		FANNEL,
		FORMATION,
		TARGET,
		SPLINE,
		SPLINE_LOOP,
		BOSS,
		MAX
	};

	// 攻撃.

	protected delegate void MovePattern();
	protected delegate void AttackType();

	// Effect.

	protected delegate void UpdateType();
	
	// パラメータ.
	public class AttackParameter
	{
		/// <summary>
		/// One shared instance (attackParameter) is filled in Init; CalculateToPlayer and the
		/// attack delegates update its aim before shot creators read it.
		/// </summary>
		public GameObject attackPrefab;
		public Transform refTransform;
		public Vector3 launchVector;
		public float targetAngle;
		public float targetRadian;
		public float shotVelocity;
		public float slipAngle;
		public float time;
		public int attackNum;
	};
	
	// 移動.
	protected float movePassTime;
	/// <summary>
	/// Length in seconds of a movement phase: 1 by default, the straight leg and spin duration for
	/// FANNEL, and the retarget interval for FORMATION.
	/// </summary>
	protected float moveSpanTime;
	protected float stopTime;
	/// <summary>
	/// Phase index whose meaning depends on the pattern: FANNEL uses 0–3, SetPosition/FORMATION use
	/// 0 (free), 1 (copy leader) and 2 (mirror leader), TARGET, SPLINE and COS_LOOP use 0 and 1.
	/// </summary>
	protected int moveState;
	protected float moveTargetAngle;
	
	protected CharacterController controller;					// 制御.
	protected Transform refPlayerTransform;						// 参照先のプレイヤーのトランスフォーム.
	protected float playerRadian;
	protected float playerAngle;
	protected float moveAngle;
	protected float moveChangeAngle;
	/// <summary>
	/// Set in Init to π/180 and 180/π.
	/// </summary>
	protected float deg2Rad;
	protected float rad2Deg;
	protected bool isReflection;
	protected float pai;
	protected float screenTop;
	protected float screenBottom;
	protected float screenLeft;
	protected float screenRight;
	protected bool isFront;
	
	/// <summary>
	/// Compared against ranges 13–19 (timeout escape) and 17–21 (boss explosion sound).
	/// </summary>
	protected float enemyId;
	protected Vector3 targetPosition;							// 目標地点.
	protected GameObject refReaderObject;
	protected int numberInTeam;
	/// <summary>
	/// Index of the route point being approached; beforeTargetId lags behind it so AttackJudgePoint
	/// fires once per point reached.
	/// </summary>
	protected int targetId;
	protected int beforeTargetId;
	protected Vector3[] route;
	protected float[] routeSpeed;
	
	protected delegate bool IsFlag();
	protected IsFlag IsEnemyAttack;
	/// <summary>
	/// Returns true when the enemy should be destroyed for leaving the screen; null disables that
	/// check.
	/// </summary>
	protected IsFlag isScreenOutFunc;
	
	// 攻撃.
	protected AttackType[] attackFuncs;
	protected AttackType[] attackJudgeFuncs;
	protected AttackType attackFunc;
	protected AttackType attackJudgeFunc;
	protected AttackType attackShotFunc;
	/// <summary>
	/// Raised by a judge delegate and cleared by the attack delegate that consumes it or by the
	/// seal check.
	/// </summary>
	protected bool isAttackJudgeFlag;
	protected float attackContinueTime;
	protected int attackCount;
	protected float attackVelocity;
	/// <summary>
	/// Compared with a squared XZ distance, so 100 means 10 units.
	/// </summary>
	protected float attackSealDistance;
	
	public enum ATTACK_JUDGE
	{
		TIMER,
		POINT,
		RANDOM,
		MAX
	}
	
	protected enum ATTACK_TYPE
	{
		SHOT_WAY,
		SHOT_GUN,
		MAX
	}
	
	protected enum ATTACK_SHOT_TYPE
	{
		SHOT,
		GUIDE_SHOT,
		LASER,
		SHOT_GUN,
		MAX
	}
	
	protected AttackParameter attackParameter;
	
	// Effect.
	
	protected UpdateType[] updateFuncs;
	protected UpdateType updateFunc;
	
	/// <summary>
	/// True in the first game loop outside the "event" scene; it forces the shotgun attack and a
	/// different shotgun Init call.
	/// </summary>
	protected bool oneGameLoopFlag;
	protected Material stopMaterial;
	protected int move;
	protected MovePattern moveFunction;
	
	/// <summary>
	/// The player transform, controller and own transform are cached before Init, which copies
	/// refTransform into attackParameter.
	/// </summary>
	protected override void EachAwake()
	{
		// 親のトランスフォームを取得.
		refPlayerTransform = GameManager.GetPlayerTransform();
		controller = gameObject.GetComponent<CharacterController>();
		refTransform = transform;
		Init();
	}
	
	/// <summary>
	/// Resets per-enemy state and rebuilds the delegate tables, then calls InitEachClass last so
	/// subclasses can override any default set here.
	/// </summary>
	public virtual void Init()
	{
		// パラメータ系初期化.
		isInvalid = true;

		time = 0;
		movePassTime = 0;
		moveSpanTime = 1.0f;
		nowVelocity = moveVelocity;

		stopVelocity = 5.0f;
		
		// Default screen-out test; SIN movement and Stop replace it with the z-only test.
		isScreenOutFunc = CheckScreenOut01;
		pai = 3.1415927f;
		screenBottom = MyMath.GetScreenBottomOfWorld();
		screenTop = MyMath.GetScreenTopOfWorld();
		screenLeft = MyMath.GetScreenLeftOfWorld();
		screenRight = MyMath.GetScreenRightOfWorld();
		isFront = true;

		attackSealDistance = 100.0f;

		IsEnemyAttack = GameManager.IsEnemyAttack;

		deg2Rad = 0.017453292f;
		rad2Deg = 57.29578f;

		// 攻撃.
		attackFuncs = new AttackType[(int)ATTACK_TYPE.MAX];
		attackFuncs[(int)ATTACK_TYPE.SHOT_WAY] = AttackWayNormalShot;
		attackFuncs[(int)ATTACK_TYPE.SHOT_GUN] = AttackShotGun;

		// GetGameLoop() == 1 together with a scene name other than "event" selects the first-loop
		// behaviour.
		if(GameManager.GetGameLoop() == 1 &&
			UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "event")
		{
			oneGameLoopFlag = true;
		}else{
			oneGameLoopFlag = false;
		}

		if(oneGameLoopFlag)
		{
			attackFunc = AttackShotGun;
		}else{
			// Integer Random.Range excludes the upper bound, so this picks index 0 (way shot) or 1
			// (shotgun) with equal chance.
			attackFunc = attackFuncs[Random.Range(0, (int)ATTACK_TYPE.MAX)];
		}
		
		attackJudgeFuncs = new AttackType[(int)ATTACK_JUDGE.MAX];
		attackJudgeFuncs[(int)ATTACK_JUDGE.TIMER] = AttackJudgeTimer;
		attackJudgeFuncs[(int)ATTACK_JUDGE.POINT] = AttackJudgePoint;
		attackJudgeFuncs[(int)ATTACK_JUDGE.RANDOM] = AttackJudgeRandom;
		// Timer judging is the default; SetRoute and SetId replace it.
		attackJudgeFunc = attackJudgeFuncs[(int)ATTACK_JUDGE.TIMER];
		
		attackParameter = new AttackParameter();
		attackParameter.attackNum = attackNum;
		attackParameter.attackPrefab = attackPrefab[(int)ATTACK_SHOT_TYPE.SHOT];
		attackParameter.refTransform = refTransform;
		attackParameter.shotVelocity = shotVelocity;
		
		// Effect.
		
		updateFuncs = new UpdateType[(int)UPDATE_TYPE.MAX];
		updateFuncs[(int)UPDATE_TYPE.MAIN] = UpdateMain;
		updateFuncs[(int)UPDATE_TYPE.STOP] = UpdateStop;
		updateFunc = updateFuncs[(int)UPDATE_TYPE.MAIN];
		
		InitEachClass();
	}
	
	protected virtual void InitEachClass()
	{

	}
	
	// Use this for initialization
	void Start ()
	{
		EachStart();
	}
	
	protected virtual void EachStart()
	{
	}

	// Update is called once per frame
	protected virtual void Update ()
	{
		// timeOut keeps counting down even while the enemy is dying.
		float dt = Time.deltaTime;
		time += dt;
		timeOut -= dt;

		// 消滅.
		if(isDeath)
		{
			// While dead the update delegate no longer runs; the object is removed once time
			// passes deathTime.
			if(time > deathTime)
			{
				Destroy(this.gameObject);
			}
		}else{
			updateFunc();
		}
	}
	
	protected virtual void UpdateMain()
	{
		MoveUpdate();
		
		// All three conditions must hold: inside the attack area, enemy attacks enabled by
		// GameManager, and already valid on screen.
		if(Hit.HitAttackArea(refTransform.position.x, refTransform.position.z) && IsEnemyAttack() && !isInvalid)
		{
			Attack();
		}
	}
	
	protected virtual void UpdateStop()
	{
		// A stopped enemy drifts toward -z at stopVelocity (5 units per second from Init).
		controller.Move(Vector3.back * stopVelocity * Time.deltaTime);
		// The grey material is built on the first stopped frame; the non-null stopMaterial keeps
		// it from being rebuilt each frame.
		if(stopMaterial == null)
		{
			stopMaterial = new Material(GetComponent<Renderer>().material);
			stopMaterial.shader = Shader.Find("Diffuse");
			GetComponent<Renderer>().material = stopMaterial;
			GetComponent<Renderer>().material.SetColor("_Color", new Color(0.3f, 0.3f, 0.3f, 1.0f));
		}

		// 無効判定.
		if(isInvalid)
		{
			// Same validity logic as MoveUpdate; Stop installs CheckScreenOut00, so a stopped
			// enemy is destroyed once z falls below -5.
			if(!Hit.HitScreenOutObject(refTransform.position.x, refTransform.position.z))
			{
				isInvalid = false;
			}
		}else if(isScreenOutFunc != null && isScreenOutFunc())
		{
			Destroy(this.gameObject);
		}
	}
	
	// 攻撃.
	protected virtual void Attack()
	{
		// Order matters: the judge raises the flag, the attack delegate turns it into an aim plus
		// a queued creator, and the creator fires in the same frame.
		if(attackJudgeFunc != null)
		{
			attackJudgeFunc();
		}
		
		if(attackFunc != null)
		{
			attackFunc();
		}

		if(attackShotFunc != null)
		{
			// If the player is within the seal distance the shot is dropped and the flag cleared;
			// in both branches the queued creator is cleared, so one judgement fires at most once.
			if(IsAttackSealJudge())
			{
				attackCount = 0;
				isAttackJudgeFlag = false;
			}else{
				attackShotFunc();
			}
			
			attackShotFunc = null;
		}
	}
	
	protected virtual void AttackJudgeTimer()
	{
		// Accumulates frame time while no attack is pending and raises the flag on the first frame
		// attackTime exceeds waitAttackTime.
		if(!isAttackJudgeFlag)
		{
			attackTime += Time.deltaTime;

			if(attackTime > waitAttackTime)
			{
				isAttackJudgeFlag = true;
				attackTime = 0;
			}
		}
	}
	
	protected virtual void AttackJudgePoint()
	{
		// Fires once each time the movement advances targetId past the value last recorded.
		if(!isAttackJudgeFlag && targetId != beforeTargetId)
		{
			isAttackJudgeFlag = true;
			beforeTargetId = targetId;
		}
	}
	
	protected virtual void AttackJudgeRandom()
	{
		// A denominator of -1 turns random attacks off.
		if(denominator == -1)
		{
			return;
		}

		if(!isAttackJudgeFlag)
		{
			attackTime += Time.deltaTime;

			// Every waitRandomAttackTime seconds one roll is made; integer Random.Range(0,
			// denominator) yields 0 with chance 1/denominator (e.g. 4 gives 25%), and the timer
			// restarts whether or not it hits.
			if(attackTime > waitRandomAttackTime)
			{
				int judge = Random.Range(0, denominator);
				
				if(judge == 0)
				{
					isAttackJudgeFlag = true;
				}
				
				attackTime = 0;
			}
		}
	}
	
	protected virtual void AttackWayNormalShot()
	{
		if(isAttackJudgeFlag)
		{
			// Atan2 of the z and x differences gives the player's bearing in the XZ plane, from
			// -180° to 180° after conversion, with 0° along +x.
			playerRadian = Mathf.Atan2(refPlayerTransform.position.z - refTransform.position.z, refPlayerTransform.position.x - refTransform.position.x);
			playerAngle = rad2Deg * playerRadian;
			attackParameter.targetAngle = playerAngle;

			attackShotFunc = CreateShotWay;
			isAttackJudgeFlag = false;
		}
	}
	
	protected virtual void AttackShotGun()
	{
		if(isAttackJudgeFlag)
		{
			playerRadian = Mathf.Atan2(refPlayerTransform.position.z - refTransform.position.z, refPlayerTransform.position.x - refTransform.position.x);
			playerAngle = rad2Deg * playerRadian;
			attackParameter.targetAngle = playerAngle;
			
			attackShotFunc = CreateShotGun;
			isAttackJudgeFlag = false;
		}
	}
	
	// 移動制御.
	protected virtual void MoveUpdate()
	{
		// Enemies with id 13–19 keep their pattern until timeOut expires, then fly straight along
		// moveVector and are made valid so CheckScreenOut01 can remove them off screen.
		if(13 <= enemyId && enemyId <= 19)
		{
			if(timeOut > 0)
			{
				moveFunction();
			}else{
				Vector3 v = refTransform.position;
				// The position is set directly here, bypassing the CharacterController used by the
				// patterns.
				v += moveVector.normalized * Time.deltaTime * nowVelocity;
				refTransform.position = v;
				isInvalid = false;
				isScreenOutFunc = CheckScreenOut01;
			}
		}else{
			moveFunction();
		}

		// 無効判定.
		if(isInvalid)
		{
			if(!Hit.HitScreenOutObject(refTransform.position.x, refTransform.position.z))
			{
				isInvalid = false;
			}
		}else if(isScreenOutFunc != null && isScreenOutFunc())
		{
			Destroy(this.gameObject);
		}
		
		// Facing is skipped for a zero moveVector so the last orientation is kept.
		if(isFront && moveVector != Vector3.zero)
		{
			// 移動方向へ回転.
			refTransform.forward = moveVector;
			if(rotationFlag)
			{
				refTransform.Rotate(Vector3.right, 270.0f);
			}
		}
	}
	
	// 無効判定時の画面外判定.
	bool CheckScreenOut00()
	{
		// Tests only z, so an enemy leaving sideways is not removed by this check.
		if(refTransform.position.z < -5.0f)
		{
			return(true);
		}
		
		return(false);
	}
	
	// 本判定.
	bool CheckScreenOut01()
	{
		if(Hit.HitScreenOutSurplus(refTransform.position.x, refTransform.position.z))
		{
			return(true);
		}
		
		return(false);
	}
	
	// ダメージ追加.
	public virtual GameObject AddDamage(float damage)
	{
		// Ignored while invalid; otherwise hit points drop and at zero or below the enemy dies at
		// once; every path returns null.
		if(isInvalid)
		{
			return(null);
		}
		
		if(!isDeath)
		{
			hitPoint -= damage;
			if(hitPoint <= 0)
			{
				isDeath = true;
				// isDeath is set before Destroy so OnDestroy counts this enemy as killed.
				time = 0.0f;
				DeathUpdate();
				Destroy(this.gameObject);
				return(null);
			}
		}

		return(null);
	}
	
	protected virtual void DeathUpdate()
	{
		Score.AddScore(10);

		GameObject o = (GameObject)Instantiate(explosionPrefab);
		o.transform.position = refTransform.position;

		// At game rank 10 a dying enemy fires a way shot of (loop - 1) bullets at the player; e.g.
		// loop 3 gives 2 bullets at -9° and 0° from the player bearing, and loop 1 gives none.
		if(GameManager.GetGameRank() == 10)
		{
			attackNumWay = GameManager.GetGameLoop() - 1;
			CalculateToPlayer(attackParameter);
			CreateShotWay();
		}

		// Ids 17–21 get the boss explosion sound.
		if(17.0f <= enemyId && enemyId <= 21.0f)
		{
			MySound.Play(MySound.SOUND_LIST.SE_EXPLOSION_BOSS, MySound.SOUND_MENU.CREATE_ONCE);
		}else{
			MySound.Play(MySound.SOUND_LIST.SE_EXPLOSION_ZAKO, MySound.SOUND_MENU.CREATE_ONCE);
		}
	}
	
	// Attack.
	protected virtual void CreateAttack()
	{
		// 生成爆弾の中身を取得.
		GameObject o = (GameObject)attackPrefab[(int)ATTACK_SHOT_TYPE.SHOT];
		
		// A full ring of attackNumWay bullets spaced 360/aN degrees, the first pointing at
		// playerRadian; e.g. aN 4 gives offsets 0, 90, 180 and 270. Bullets spawn at y = 0.
		int aN = attackNumWay;
		Vector3 sV = refTransform.position;
		sV.y = 0.0f;
		Vector3 a = Vector3.forward;
		float dif = playerRadian;
		float difA = dif * rad2Deg;
		float per = 360.0f / aN;
		float speed = (shotVelocity - SHOT_VELOCITY_MIN) * SHOT_VAR_VELOCITY_RATIO + SHOT_VELOCITY_MIN;
		
		for(int i = 0; i < aN; i++)
		{
			GameObject shot = (GameObject)Instantiate(o);
			shot.transform.position = sV;
			float r = (difA + per * i) * deg2Rad;
			a.x = MyMath.t_Cos(r);
			a.y = 0;
			a.z = MyMath.t_Sin(r);
			
			shot.GetComponent<Rigidbody>().velocity = speed * a;
		}
	}
	
	protected virtual void CreateShotWay()
	{
		// 生成爆弾の中身を取得.
		GameObject o = attackPrefab[(int)ATTACK_SHOT_TYPE.SHOT];
		
		int aN = attackNumWay;
		Vector3 sV = refTransform.position;
		Vector3 a = Vector3.zero;
		float per = 9.0f;
		// Centres a fan of 9° steps on the player using integer aN/2: aN 3 gives -9, 0, +9 and aN
		// 4 gives -18, -9, 0, +9, so even counts lean to the negative side.
		float difA = playerAngle - per * (aN / 2);
		float speed = (shotVelocity - SHOT_VELOCITY_MIN) * SHOT_VAR_VELOCITY_RATIO + SHOT_VELOCITY_MIN;
		
		for(int i = 0; i < aN; i++)
		{
			GameObject shot = (GameObject)Instantiate(o);
			shot.transform.position = sV;
			float r = (difA + per * i) * deg2Rad;
			a.x = MyMath.t_Cos(r);
			a.z = MyMath.t_Sin(r);
			
			shot.GetComponent<Rigidbody>().velocity = speed * a;
		}
	}
	
	// Attack.
	protected virtual void CreateShotWay(float slipAngle)
	{
		// 生成爆弾の中身を取得.
		GameObject o = attackPrefab[(int)ATTACK_SHOT_TYPE.SHOT];
		
		int aN = attackNumWay;
		Vector3 sV = refTransform.position;
		Vector3 a = Vector3.zero;
		float difA = playerAngle - slipAngle * (aN / 2);
		float speed = (shotVelocity - SHOT_VELOCITY_MIN) * SHOT_VAR_VELOCITY_RATIO + SHOT_VELOCITY_MIN;
		
		for(int i = 0; i < aN; i++)
		{
			GameObject shot = (GameObject)Instantiate(o);
			shot.transform.position = sV;
			float r = (difA + slipAngle * i) * deg2Rad;
			a.x = MyMath.t_Cos(r);
			a.z = MyMath.t_Sin(r);
			
			shot.GetComponent<Rigidbody>().velocity = speed * a;
		}
	}
	
	public virtual void CreateSlipAttack()
	{
		// A ring of attackNum bullets evenly spaced around the player bearing plus 5°; the local
		// deg2Rad hides the field and has the same value.
		float slipAngle = 5.0f;

		// 生成爆弾の中身を取得.
		GameObject o = attackPrefab[(int)ATTACK_SHOT_TYPE.SHOT];
		
		int aN = attackNum;
		Vector3 sV = refTransform.position;
		Vector3 a;
		(a).y = refTransform.position.y;
		float deg2Rad = 0.017453292f;
		
		float dif = playerAngle;
		dif = dif + slipAngle;
		float per = 360.0f / aN;
		float speed = (shotVelocity - SHOT_VELOCITY_MIN) * SHOT_VAR_VELOCITY_RATIO + SHOT_VELOCITY_MIN;
		
		for(int i = 0; i < aN; i++)
		{
			GameObject shot = (GameObject)Instantiate(o);
			shot.transform.position = sV;
			float r = (dif + per * i) * deg2Rad;
			a.x = MyMath.t_Cos(r);
			a.z = MyMath.t_Sin(r);
			
			shot.GetComponent<Rigidbody>().velocity = speed * a;
		}
	}
	
	// 移動識別.
	// move：移動タイプ.
	// route：ルート格納場所.
	// attackJudge：攻撃を行うかの判定. 0-タイマー, 1-ポイント判定, 2-ランダム.
	public void SetRoute(int moveType, Vector3[] route, int attackJudge = 0)
	{
		// route[0] is the spawn point and route[1] the first target, so a route needs at least two
		// points; targetId must still be 0 here for that to hold.
		this.route = route;
		refTransform.position = route[targetId++];
		moveVector = (route[(targetId)] - route[0]).normalized;
		move = moveType;
		SetMoveFunction(move);
		
		// Replaces any judge set earlier, including the random one from SetId.
		attackJudgeFunc = attackJudgeFuncs[attackJudge];
		
		if(moveType == (int)MOVE_PATTERN.SIN)
		{
			isScreenOutFunc = CheckScreenOut00;
		}else if(moveType == (int)MOVE_PATTERN.FANNEL)
		{
			// The first leg takes moveSpanTime seconds; e.g. route points 6 units apart with the
			// default 1 s give speed 6.
			nowVelocity = Vector3.Distance(route[1], route[0]) / moveSpanTime;
			moveChangeAngle = Random.Range(10, 30);
			// FANNEL enemies are never removed for leaving the screen and make no regular attacks;
			// they fire ring shots from FannelMove.
			isScreenOutFunc = null;
			attackJudgeFunc = null;
			attackFunc = null;
			ringPrefab = GetEnemyShot(SHOT_TYPE.RING);
		}
		
		// Syncing beforeTargetId stops AttackJudgePoint from firing on the very first frame.
		beforeTargetId = targetId;
	}
	
	// 移動量可変処理.
	public void SetRoute(int moveType, Vector3[] route, float[] speed)
	{
		this.route = route;
		// routeSpeed runs parallel to route and holds one speed factor per point.
		this.routeSpeed = speed;
		
		refTransform.position = route[targetId++];
		moveVector = (route[(targetId)] - route[0]).normalized;
		move = moveType;
		SetMoveFunction(move);
		
		if(moveType == (int)MOVE_PATTERN.LINEAR_SPEED_01 ||
		   moveType == (int)MOVE_PATTERN.LINEAR_NO_AJUST)
		{
			// These patterns start with their speed scaled by the first factor.
			nowVelocity *= routeSpeed[0];
		}else if(moveType == (int)MOVE_PATTERN.REFLECTION)
		{
			// Screen-out destruction is disabled because the enemy bounces off the edges.
			isScreenOutFunc = null;
		}
		
		beforeTargetId = targetId;
	}
	
	// 集団ボス制御.
	public void SetRoute(int moveType, Vector3[] route, int judge, bool front)
	{
		isFront = front;
		SetRoute(moveType, route, judge);
		// After the base SetRoute, targetPosition is route[1] and serves as the first steering
		// target for the spline patterns.
		targetPosition = route[targetId];
		move = moveType;
		SetMoveFunction(move);
		
		if(moveType == (int)MOVE_PATTERN.SPLINE ||
		   moveType == (int)MOVE_PATTERN.SPLINE_LOOP)
		{
			// 270° is the -z direction in this angle convention.
			moveAngle = 270.0f;
		}
		
		beforeTargetId = targetId;
	}
	
	// 集団敵制御用初期化.
	// reader : 参照先.
	// moveType : 移動のタイプ.
	// state : 通常・ボス用判定識別.
	// changeAngle : 回転速度.
	public void SetFormation(GameObject reader, int moveType, int state, float changeTime, float changeAngle)
	{
		refReaderObject = reader;
		// Heading 270° matches moveVector = back (0, 0, -1).
		moveAngle = 270.0f;
		moveVector = Vector3.back;
		move = moveType;
		SetMoveFunction(move);
		// changeAngle becomes the turn rate and changeTime the retarget interval for
		// FormationMove; state picks the SetPosition mode.
		moveChangeAngle = changeAngle;
		moveSpanTime = changeTime;
		moveState = state;
		beforeTargetId = targetId;
	}
	
	// ボス制御用セット.
	public void SetPosition(ref Vector3 nextPosition)
	{
		// Ignored once timeOut has expired, so timed-out members leave formation.
		if(timeOut < 0)
		{
			return;
		}

		if(moveState == 0)
		{
			return;
		}else if(moveState == 1)
		{
			moveVector = (nextPosition - refTransform.position).normalized;
			refTransform.position = nextPosition;
		}else if(moveState == 2)
		{
			// Mirrors across x = 0; e.g. a leader position (3, 0, 5) places this member at (-3, 0,
			// 5).
			Vector3 mirroredPosition = nextPosition;
			mirroredPosition.x *= -1.0f;
			moveVector = (mirroredPosition - refTransform.position).normalized;
			
			refTransform.position = mirroredPosition;
		}
		
		// When the leader object is gone the member switches to free mode 0 with a random target
		// in the middle half of the width and 30–75% of screenTop; FormationMove then steers from
		// this heading.
		if(refReaderObject == null)
		{
			moveState = 0;
			
			targetPosition.x = Random.Range(screenLeft * 0.5f, screenRight * 0.5f);
			targetPosition.y = 0.0f;
			targetPosition.z = Random.Range(screenTop * 0.3f, screenTop * 0.75f);
			moveVector = (targetPosition - refTransform.position).normalized;
			movePassTime = 0.0f;
			// Atan2 keeps the full heading, kept in the range 0..360.
			moveAngle = Mathf.Atan2(moveVector.z, moveVector.x) * rad2Deg;
			if(moveAngle < 0.0f)
			{
				moveAngle += 360.0f;
			}
		}
		
		if(moveVector != Vector3.zero)
		{
			refTransform.forward = moveVector;
			refTransform.Rotate(Vector3.right, 270.0f);
		}
	}
	
	// 一点間の直線移動.
	public void LinearMove()
	{
		controller.Move(moveVector * Time.deltaTime * nowVelocity);
		
		if(targetId >= route.Length)
		{
			return;
		}
		
		bool canCheck = false;
		float vx = refTransform.position.x;
		float vz = refTransform.position.z;
		float rx = route[targetId].x;
		float rz = route[targetId].z;

		// A zero component on an axis skips that axis's check; e.g. moving +x toward x = 5, a
		// frame ending at x = 5.2 counts as passed and snaps back to 5.
		if(moveVector.x < 0.0f)
		{
			if(vx < rx)
			{
				canCheck = true;
			}
		}else if(moveVector.x > 0.0f)
		{
			if(vx > rx)
			{
				canCheck = true;
			}
		}
		
		if(moveVector.z < 0.0f)
		{
			if(vz < rz)
			{
				canCheck = true;
			}
		}else if(moveVector.z > 0.0f)
		{
			if(vz > rz)
			{
				canCheck = true;
			}
		}
		
		if(canCheck)
		{
			refTransform.position = route[targetId];
			targetId++;
			
			if(targetId < route.Length)
			{
				moveVector = (route[(targetId)] - refTransform.position).normalized;
			}
		}
	}
	
	void LinearSpeedMove00()
	{
		if(targetId < route.Length)
		{
			// Speed per segment is that point's factor times moveVelocity; after the last point
			// the last speed is kept.
			nowVelocity = routeSpeed[targetId] * moveVelocity;
		}
		
		LinearMove();
	}
	
	void LinearSpeedMove01()
	{
		bool canCheck = false;
		
		if(targetId < route.Length)
		{
			// The factor is applied every frame, so values below 1 decelerate; e.g. 0.9 from speed
			// 10 drops below 1 after 22 frames, which ends the segment.
			nowVelocity *= routeSpeed[targetId];
			
			if(nowVelocity < 1.0f)
			{
				canCheck = true;
			}
		}
		
		controller.Move(moveVector * nowVelocity * Time.deltaTime);
		
		if(targetId >= route.Length)
		{
			return;
		}

		if(canCheck)
		{
			targetId++;

			if(targetId < route.Length)
			{
				// The new direction runs from the previous point to the next, not from the current
				// position.
				moveVector = (route[targetId] - route[(targetId - 1)]).normalized;
			}
		}
	}
	
	void LinearSpecialMove00()
	{
		controller.Move(moveVector * Time.deltaTime * nowVelocity);

		if(targetId >= route.Length)
		{
			return;
		}

		bool canCheck = false;
		float pZ = refPlayerTransform.position.z;
		float vZ = refTransform.position.z;

		float bottom = MyMath.GetScreenBottomOfWorld() * 2.0f;

		// The segment ends when the enemy is level with or behind the player in z, or below twice
		// the screen-bottom value.
		if(vZ < pZ)
		{
			canCheck = true;
		}else if(vZ < bottom)
		{
			canCheck = true;
		}

		if(canCheck)
		{
			targetId++;

			if(targetId < route.Length)
			{
				moveVector = (route[targetId] - route[(targetId - 1)]).normalized;
			}
		}
	}
	
	/// <summary>
	/// Same passing test as LinearMove, but there is no snap; the new direction is aimed from the
	/// actual position so any overshoot is absorbed.
	/// </summary>
	void LinearMoveNoAjust()
	{
		controller.Move(moveVector * Time.deltaTime * nowVelocity);

		if(targetId >= route.Length)
		{
			return;
		}

		bool canCheck = false;
		float vx = refTransform.position.x;
		float vz = refTransform.position.z;
		float rx = route[targetId].x;
		float rz = route[targetId].z;

		if(moveVector.x < 0.0f)
		{
			if(vx < rx)
			{
				canCheck = true;
			}
		}else if(moveVector.x > 0.0f)
		{
			if(vx > rx)
			{
				canCheck = true;
			}
		}
		
		if(moveVector.z < 0.0f)
		{
			if(vz < rz)
			{
				canCheck = true;
			}
		}else if(moveVector.z > 0.0f)
		{
			if(vz > rz)
			{
				canCheck = true;
			}
		}
		
		if(canCheck)
		{
			targetId++;
			
			if(targetId < route.Length)
			{
				moveVector = (route[(targetId)] - refTransform.position).normalized;
			}
		}
	}
	
	protected void LinearMoveLoop()
	{
		LinearMoveNoAjust();
		
		// At the end of the route the target returns to 1, so route[0] is used only as the spawn
		// point.
		if(targetId == route.Length)
		{
			targetId = 1;
			moveVector = (route[(targetId)] - refTransform.position).normalized;
		}
	}
	
	// 炎ゾロっぽい動き.
	protected void FannelMove()
	{
		if(moveState == 0)
		{
			movePassTime += Time.deltaTime;
			
			if(movePassTime >= moveSpanTime)
			{
				movePassTime = 0.0f;
				// Spin rate in degrees per frame, so the spin speed depends on frame rate.
				moveChangeAngle = Random.Range(10.0f, 20.0f);
				moveState++;
			}else{
				controller.Move(Time.deltaTime * moveVector * nowVelocity);
			}
		}else if(moveState == 1)
		{
			movePassTime += Time.deltaTime;
			moveAngle += moveChangeAngle;
			float tmpRad = moveAngle * deg2Rad;
			moveVector.x = MyMath.t_Cos(tmpRad);
			moveVector.z = MyMath.t_Sin(tmpRad);
			
			if(movePassTime >= moveSpanTime / 2.0f)
			{
				int level = GameManager.GetGameLevel();
				
				if(Hit.HitAttackArea(refTransform.position.x, refTransform.position.z))
				{
					// Below game level 2 a ring shot has a 1-in-3 chance; from level 2 it always
					// fires while inside the attack area.
					if(level < 2)
					{
						int judge = Random.Range(0, 3);
						
						if(judge == 0)
						{
							CalculateToPlayer(attackParameter);
							CreateRingShot(playerAngle);
						}
					}else{
						CalculateToPlayer(attackParameter);
						CreateRingShot(playerAngle);
					}
				}
				
				moveState++;
			}
		}else if(moveState == 2)
		{
			movePassTime += Time.deltaTime;

			if(movePassTime >= moveSpanTime)
			{
				// 移動先決定.
				Vector3 target = new Vector3();
				float dist;
				float tmpLength = 5.0f;

				do
				{
					// Random screen pixel with the camera's height as depth; the result is then
					// flattened to y = 0, and destinations closer than 5 units are rerolled.
					target.x = Random.Range(0, Screen.width);
					target.y = Random.Range(0, Screen.height);
					target.z = Camera.main.transform.position.y;
				    target = Camera.main.ScreenToWorldPoint(target);
					target.y = 0.0f;
					
					dist = Vector3.Distance(target, refTransform.position);
				}while(dist < tmpLength);
				
				// Speed is chosen so the distance is covered in one span.
				nowVelocity = dist / moveSpanTime;

				movePassTime = 0.0f;
				moveTargetAngle = Mathf.Atan2(target.z - refTransform.position.z, target.x - refTransform.position.x) * rad2Deg;
				if(moveTargetAngle < 0.0f)
				{
					moveTargetAngle += 360.0f;
				}
				
				// The target angle is lifted by whole turns above the current heading so the
				// heading only increases; e.g. heading 100° and bearing 30° give a target of 390°,
				// a 290° turn.
				int passLoop = (int)(moveAngle / 360.0f);
				moveTargetAngle += (passLoop + 1) * 360;

				moveState++;
				
				// If one more step would reach the target, it snaps and returns straight to phase
				// 0.
				if(moveAngle + moveChangeAngle >= moveTargetAngle)
				{
					moveAngle = moveTargetAngle;
					float tmpRad = moveAngle * deg2Rad;
					moveVector.x = MyMath.t_Cos(tmpRad);
					moveVector.z = MyMath.t_Sin(tmpRad);
					
					moveState = 0;
					return;
				}
			}
			
			moveAngle += moveChangeAngle;
			float rad = moveAngle * deg2Rad;
			moveVector.x = MyMath.t_Cos(rad);
			moveVector.z = MyMath.t_Sin(rad);
		}else if(moveState == 3)
		{
			moveAngle += moveChangeAngle;
			
			if(moveAngle >= moveTargetAngle)
			{
				moveAngle = moveTargetAngle;
				moveState = 0;
				
				// Wraps the heading back into one turn so it does not grow without bound.
				moveAngle %= 360.0f;
			}
			
			float rr = moveAngle * deg2Rad;
			moveVector.x = MyMath.t_Cos(rr);
			moveVector.z = MyMath.t_Sin(rr);
		}
	}
	
	// 円の曲線移動.
	protected virtual void CircleMove()
	{
		if(targetId == 1)
		{
			LinearMoveNoAjust();
			
			if(targetId == 2)
			{
				moveAngle = 0;
				moveVector = (route[3] - route[1]).normalized;
			}
		}else if(targetId == 2)
		{
			Vector3 nowPosition = refTransform.position;
			
			float r = route[1].z - route[2].z;
			float length = pai * 2 * r;
			// Turns by the fraction of the circumference covered this frame; e.g. radius 5, speed
			// 10 and dt 1/60 give about 1.91° per frame.
			float speedRate = length / (nowVelocity * Time.deltaTime);
			float turnAngle = 360.0f / speedRate;
			moveAngle -= turnAngle;
			
			float originDif = 90.0f;
			// After one full turn at decreasing angle the enemy heads for route[3].
			if(moveAngle <= -360)
			{
				targetId++;
				moveAngle = 360.0f;
				moveVector = (route[3] - route[1]).normalized;
			}
			
			// The 90° offset makes angle 0 the point directly at +z from the centre, where
			// route[1] sits.
			float rad = deg2Rad * (originDif + moveAngle);
			float x = MyMath.t_Cos(rad) * r;
			float z = MyMath.t_Sin(rad) * r;
			
			Vector3 nextPosition = route[2];
			nextPosition.x += x;
			nextPosition.z += z;
			refTransform.position = nextPosition;
			moveVector = (nextPosition - nowPosition).normalized;
		}else{
			LinearMoveNoAjust();
		}
	}
	
	// 円の曲線移動.
	protected virtual void CircleMoveLoop()
	{
		// The position offset is r·dt along the heading (speed r), while the turn per frame comes
		// from nowVelocity and the radius.
		Vector3 nowPosition = refTransform.position;

		float r = route[1].z - route[2].z;
		float length = pai * 2 * r;
		float speedRate = length / (nowVelocity * Time.deltaTime);
		float turnAngle = 360.0f / speedRate;
		moveAngle += turnAngle;

		float originDif = 0.0f;
		float rad = deg2Rad * (originDif + moveAngle);
		float x = MyMath.t_Cos(rad) * r;
		float z = MyMath.t_Sin(rad) * r;
		
		Vector3 nextPosition = refTransform.position;
		nextPosition.x += x * Time.deltaTime;
		nextPosition.z += z * Time.deltaTime;
		refTransform.position = nextPosition;
		moveVector = (nextPosition - nowPosition).normalized;
	}
	
	// sin移動.
	protected virtual void SinMove()
	{
		// Moves with the vector computed on the previous frame, and its length sets the speed.
		controller.Move(moveVector * Time.deltaTime);
		
		float speedRate = 4.0f;
		float rad = deg2Rad * moveAngle;
		// The speed is split into a constant -z drift of v/4 and an x sway of up to 3v/4; e.g. v 8
		// gives 2 and 6. The phase advances 5° per frame, a 72-frame period.
		float z = -nowVelocity / speedRate;
		float x = MyMath.t_Sin(rad) * nowVelocity / speedRate * (speedRate - 1.0f);
		moveVector.x = x;
		moveVector.z = z;
		
		moveAngle += 5.0f;
	}

	// sin移動ver 3.
	protected virtual void CosLoopMove()
	{
		float rate = Time.deltaTime;

		if(moveState == 0)
		{
			// Phase 0 heads to route[1] and switches once within 1 unit, measured before
			// normalising.
			moveVector = route[1] - refTransform.position;

			if(moveVector.magnitude < 1.0f)
			{
				moveState++;
			}
			
			moveVector.Normalize();
		}else{
			float rad = deg2Rad * moveAngle;
			
			// Velocity (cos 2a, -sin a) with a increasing 60° per second traces a figure-eight
			// loop over 6 seconds.
			float z = Mathf.Sin(rad) * -1.0f;
			float x = Mathf.Cos(rad * 2.0f);
			
			moveVector.x = x;
			moveVector.z = z;
			moveAngle += rate * 60.0f;
		}

		controller.Move(moveVector * nowVelocity * rate);
	}

	// sin移動ver 3.
	protected virtual void CosLoopMoveVer2()
	{
	}
	
	// 画面端での反射移動.
	protected virtual void ReflectionMove()
	{
		// Follows the route until the last point is passed, then bounces inside the screen.
		if(targetId == route.Length)
		{
			controller.Move(moveVector * Time.deltaTime * nowVelocity);
			
			Vector3 nowPosition = refTransform.position;
			
			// HitScreenOutAdjust clamps the position and returns edge bit flags; each edge hit
			// flips the matching velocity component.
			int hitState = Hit.HitScreenOutAdjust(ref nowPosition);
			
			refTransform.position = nowPosition;
			
			if((hitState & (int)Hit.SCREEN_OUT_FLAG.LEFT) != 0)
			{
				moveVector.x *= -1.0f;
			}
			if((hitState & (int)Hit.SCREEN_OUT_FLAG.RIGHT) != 0)
			{
				moveVector.x *= -1.0f;
			}
			if((hitState & (int)Hit.SCREEN_OUT_FLAG.BOTTOM) != 0)
			{
				moveVector.z *= -1.0f;
			}
			if((hitState & (int)Hit.SCREEN_OUT_FLAG.TOP) != 0)
			{
				moveVector.z *= -1.0f;
			}
		}else{
			LinearMoveNoAjust();
		}
	}
	
	// 集団敵の移動.
	protected virtual void FormationMove()
	{
		// Phase 0 is the only free mode; in phases 1 and 2 SetPosition moves the member and this
		// does nothing.
		if(moveState == 0)
		{
			bool target = false;
			
			// Arrival means within √3 ≈ 1.73 units, because SplineCalculate compares a squared
			// distance with 3; the turn step scaled by dt·60 equals moveChangeAngle per frame at
			// 60 fps.
			if(SplineCalculate(3.0f, moveChangeAngle * Time.deltaTime * 60.0f))
			{
				target = true;
			}else{
				movePassTime += Time.deltaTime;
				
				if(movePassTime > moveSpanTime)
				{
					target = true;
				}
			}
			
			// A new random target is picked on arrival or every moveSpanTime seconds, whichever
			// comes first.
			if(target)
			{
				targetPosition.x = Random.Range(screenLeft * 0.5f, screenRight * 0.5f);
				targetPosition.y = 0.0f;
				targetPosition.z = Random.Range(screenTop * 0.3f, screenTop * 0.75f);
				movePassTime = 0.0f;
			}
			
			controller.Move(moveVector * Time.deltaTime * nowVelocity);
		}
	}
	
	// ボスの専用の移動.
	protected virtual void BossMove()
	{
		LinearMove();
	}

	// 無効かどうかのゲッター.
	public bool IsInvalid()
	{
		return(isInvalid);
	}

	// 消滅判定取得.
	public bool IsDeath()
	{
		return(isDeath);
	}
	
	// 攻撃のインスタンス生成制御.
	protected virtual void CreateForwardShot(AttackParameter param)
	{
		// 生成爆弾の中身を取得.
		GameObject o = param.attackPrefab;
		
		// A single bullet fired along the forward axis of param.refTransform.
		Vector3 sV = param.refTransform.position;
		
		GameObject shot = (GameObject)Instantiate(o);
		shot.transform.position = sV;
		float speed = (param.shotVelocity - SHOT_VELOCITY_MIN) * SHOT_VAR_VELOCITY_RATIO + SHOT_VELOCITY_MIN;
		shot.GetComponent<Rigidbody>().velocity = speed * param.refTransform.forward;
	}
	
	/// <summary>
	/// ringPrefab is fetched in SetRoute only for FANNEL, and the speed uses raw shotVelocity
	/// without the min/ratio scaling.
	/// </summary>
	protected virtual void CreateRingShot(float angle)
	{
		// Instance生成.
		GameObject shot = (GameObject)Instantiate(ringPrefab);

		// 位置設定.
		shot.transform.position = refTransform.position;
		
		// 弾移動定義.
		float r = angle * deg2Rad;
		Vector3 v = Vector3.zero;
		v.x = MyMath.t_Cos(r);
		v.z = MyMath.t_Sin(r);
		shot.GetComponent<Rigidbody>().velocity = shotVelocity * v;
	}
	
	protected virtual void CreateShot(AttackParameter param)
	{
		// 生成爆弾の中身を取得.
		GameObject o = param.attackPrefab;
		
		Vector3 sV = param.refTransform.position;
		int aN = param.attackNum;
		float slipAngle = param.slipAngle;
		Vector3 a;
		(a).y = sV.y;
		float r;
		
		// Ring of param.attackNum bullets starting at targetAngle plus slipAngle.
		float dif = param.targetAngle;
		dif = dif + slipAngle;
		float per = 360.0f / attackNum;
		float speed = (shotVelocity - SHOT_VELOCITY_MIN) * SHOT_VAR_VELOCITY_RATIO + SHOT_VELOCITY_MIN;
		
		for(int i = 0; i < aN; i++)
		{
			GameObject shot = (GameObject)Instantiate(o);
			shot.transform.position = sV;
			r = (dif + per * i) * deg2Rad;
			a.x = MyMath.t_Cos(r);
			a.z = MyMath.t_Sin(r);
			
			shot.GetComponent<Rigidbody>().velocity = speed * a;
		}
		
		MySound.Play(MySound.SOUND_LIST.SE_SHOT_VULCAN_MIN, MySound.SOUND_MENU.ONCE);
	}
	
	protected virtual void CreateShotGun()
	{
		AttackParameter param = attackParameter;
		
		// Instance生成.
		GameObject shot = (GameObject)Instantiate(attackPrefab[(int)ATTACK_TYPE.SHOT_GUN]);

		// 位置設定.
		shot.transform.position = param.refTransform.position;
		
		// 弾パラメータ指定.
		EnemyAttackShotGun shotParam = (EnemyAttackShotGun)(shot.GetComponent("EnemyAttackShotGun"));
		if(oneGameLoopFlag && attackNumShotGun == 1)
		{
			shotParam.Init(attackNumShotGun, param.shotVelocity, param.targetAngle, 0.0f);
		}else{
			shotParam.Init(attackNumShotGun, param.shotVelocity, param.targetAngle);
		}
		
		MySound.Play(MySound.SOUND_LIST.SE_SHOT_VULCAN_MIN, MySound.SOUND_MENU.ONCE);
	}
	
	protected virtual void CreateGuideShot(AttackParameter param)
	{
		// Instance生成.
		GameObject shot = (GameObject)Instantiate(param.attackPrefab);
		shot.transform.position = param.refTransform.position;
		EnemyAttackGuideShot shotParam = (EnemyAttackGuideShot)(shot.GetComponent("EnemyAttackGuideShot"));
		// Passes the player transform to the guided bullet for tracking.
		shotParam.Init(param.shotVelocity, ref param.launchVector, refPlayerTransform.transform);
		
		MySound.Play(MySound.SOUND_LIST.SE_SHOT_LAUNCHAR_MIN, MySound.SOUND_MENU.ONCE);
	}
	
	protected virtual void CalculateToPlayer(AttackParameter param)
	{
		// Same aim as the attack delegates but measured from param.refTransform, and it also
		// stores the angle in radians.
		playerRadian = Mathf.Atan2(refPlayerTransform.position.z - param.refTransform.position.z, refPlayerTransform.position.x - param.refTransform.position.x);
		playerAngle = rad2Deg * playerRadian;
		param.targetAngle = playerAngle;
		param.targetRadian = playerRadian;
	}
	
	// 行動サイクル.
	public virtual void Stop(float time)
	{
		// Has no effect while invalid; otherwise it swaps to UpdateStop and the z-only screen
		// test.
		if(!isInvalid)
		{
			stopTime = time;
			updateFunc = updateFuncs[(int)UPDATE_TYPE.STOP];
			isScreenOutFunc = CheckScreenOut00;
		}
	}
	
	protected override void SetParameter()
	{
		SetZakoParameter();
	}
	
	public void SetId(int id)
	{
		this.enemyId = id;

		// Ids 0–11 use random judging and single bullets; SetRoute replaces the judge, so SetId
		// must come after it to keep that.
		if(0 <= id && id <= 11)
		{
			attackJudgeFunc = AttackJudgeRandom;
			attackNum = 1;
			attackNumWay = 1;
			attackNumShotGun = 1;
			attackNumHorming = 1;
		}
	}
	
	protected enum UPDATE_TYPE
	{
		MAIN,
		STOP,
		EFFECT,
		MAX
	};
	
	protected virtual void TargetMove()
	{
		bool canMove = false;

		// Phase 0 homes on the player and phase 1 returns to route[1].
		if(moveState == 0)
		{
			targetPosition = refPlayerTransform.position;

			float threthold = MyMath.GetScreenTopOfWorld() * 0.9f;
			// Once the enemy is at or below 90% of the screen top, canMove flips it to phase 1 on
			// that frame.
			if(refTransform.position.z <= threthold)
			{
				canMove = true;
			}
		}else if(moveState == 1)
		{
			targetPosition = route[1];
		}

		moveChangeAngle = 2.0f;

		// Squared-distance thresholds: 150 (≈12.2 units) to the player, 50 (≈7.1 units) to
		// route[1].
		float th = 150.0f;
		if(moveState == 1)
		{
			th = 50.0f;
		}

		if(SplineCalculate(th, moveChangeAngle * Time.deltaTime * 60.0f) || canMove)
		{
			if(moveState == 0)
			{
				moveState = 1;
				targetPosition = route[1];
			}else if(moveState == 1)
			{
				moveState = 0;
				targetPosition = refPlayerTransform.position;
			}
		}

		controller.Move(moveVector * Time.deltaTime * nowVelocity);
	}
	
	/// <summary>
	/// Returns true when the squared XZ distance is within dist; otherwise, if the heading is off
	/// by more than 2.5°, it turns moveAngle one step toward the target and rebuilds moveVector in
	/// the XZ plane.
	/// </summary>
	protected virtual bool SplineCalculate(float dist, float turnAngle)
	{
		bool next = false;
		Vector3 vec = targetPosition - refTransform.position;
		float aX = vec.x;
		float aZ = vec.z;
		float val = aX * aX + aZ * aZ;
		float moveLength = dist;
		if(val <= moveLength)
		{
			next = true;
		}
		
		if(next)
		{
			return(true);
		}
		
		double rad;
		float angle = Vector3.Angle(moveVector, vec);
		if(angle > 2.5f)
		{
			// 回転行列.
			if(aX == 0.0f)
			{
				rad = pai / 2.0f;
			}else{
				rad = Mathf.Atan(aZ / aX);
			}
			
			// Atan only covers -90° to 90°, so π is added for targets with negative x; e.g. (-1,
			// 1) gives -π/4 + π = 135°.
			if(aX <= 0.0f && aZ <= 0.0f)
			{
				rad += pai;
			}else if(aX < 0.0f && aZ > 0.0f)
			{
				rad += pai;
			}
			
			if(rad < 0.0)
			{
				rad += 2 * pai;
			}
			
			double nowRad = moveAngle * deg2Rad;
			// The bearing relative to the heading, wrapped to 0..2π, picks the turn: up to π turns
			// +turnAngle, above π turns -turnAngle (added as 2π - step).
			rad -= nowRad;
			if(rad < 0.0)
			{
				rad += 2 * pai;
			}
			
			if(rad != 0.0)
			{
				if(rad <= pai)
				{
					nowRad += turnAngle * deg2Rad;
				}else{
					nowRad += pai * 2 - turnAngle * deg2Rad;
				}
				
				if(nowRad >= pai * 2)
				{
					nowRad -= 2 * pai;
				}
			}
			
			moveAngle = (float)(nowRad * rad2Deg) % (360.0f);
			moveVector.x = MyMath.t_Cos(moveAngle * deg2Rad);
			moveVector.z = MyMath.t_Sin(moveAngle * deg2Rad);
			moveVector.y = 0;
		}
		
		return(false);
	}
	
	// スプライン曲線移動.
	protected virtual void SplineMove()
	{
		// Steers at 6° per frame at 60 fps, advances to the next point within √3 units, and after
		// the last point goes straight in phase 1.
		if(moveState == 0)
		{
			moveChangeAngle = 6.0f;
			if(SplineCalculate(3.0f, moveChangeAngle  * Time.deltaTime * 60.0f))
			{
				if(targetId < route.Length - 1)
				{
					targetPosition = route[(++targetId)];
					
					movePassTime = 0.0f;
				}else{
					moveState = 1;
				}
			}
		}
		
		controller.Move(moveVector * Time.deltaTime * nowVelocity);
	}
	
	// スプライン曲線ループ移動ボス用.
	protected virtual void SplineLoopMove()
	{
		SplineMove();
		
		// 経路上に存在しているならリストをすべて回る.
		if(targetId == route.Length - 1)
		{
			targetId = 0;
			moveState = 0;
		}
	}
	
	// 攻撃封印判定.
	protected virtual bool IsAttackSealJudge()
	{
		// プレイヤーとの距離が沸点以下かどうか.
		Vector3 dist = refPlayerTransform.position - refTransform.position;
		// Squared XZ distance compared with 100 suppresses shots within 10 units of the player.
		float d = dist.x * dist.x + dist.z * dist.z;
		if(d < attackSealDistance)
		{
			return(true);
		}
		
		return(false);
	}
	
	// 消滅時.
	void OnDestroy()
	{
		// 消滅判定ON.
		if(isDeath)
		{
			// 死んだ場合の処理.
			GameManager.AddDeathEnemyCount();
		}
	}

	// 移動クラスにするのも面白いし、自分で保険を掛けず自らやる方が敵のスクリプトに慣れる.
	protected void SetMoveFunction(int move)
	{
		// Values outside the listed cases, including MAX, leave moveFunction as it was.
		switch((MOVE_PATTERN)move)
		{
		case MOVE_PATTERN.LINEAR:
			moveFunction = LinearMove;
			break;

		case MOVE_PATTERN.LINEAR_SPEED_00:
			moveFunction = LinearSpeedMove00;
			break;
			
		case MOVE_PATTERN.LINEAR_SPEED_01:
			moveFunction = LinearSpeedMove01;
			break;
			
		case MOVE_PATTERN.LINEAR_SPECIAL_00:
			moveFunction = LinearSpecialMove00;
			break;
			
		case MOVE_PATTERN.LINEAR_NO_AJUST:
			moveFunction = LinearMoveNoAjust;
			break;

		case MOVE_PATTERN.LINEAR_LOOP:
			moveFunction = LinearMoveLoop;
			break;
			
		case MOVE_PATTERN.CIRCLE:
			moveFunction = CircleMove;
			break;
			
		case MOVE_PATTERN.CIRCLE_LOOP:
			moveFunction = CircleMoveLoop;
			break;
			
		case MOVE_PATTERN.SIN:
			moveFunction = SinMove;
			break;
			
		case MOVE_PATTERN.COS_LOOP:
			moveFunction = CosLoopMove;
			break;
			
		case MOVE_PATTERN.COS_LOOP_VER_2:
			moveFunction = CosLoopMoveVer2;
			break;
			
		case MOVE_PATTERN.REFLECTION:
			moveFunction = ReflectionMove;
			break;

		case MOVE_PATTERN.FANNEL:
			moveFunction = FannelMove;
			break;
			
		case MOVE_PATTERN.FORMATION:
			moveFunction = FormationMove;
			break;
			
		case MOVE_PATTERN.TARGET:
			moveFunction = TargetMove;
			break;
			
		case MOVE_PATTERN.SPLINE:
			moveFunction = SplineMove;
			break;
			
		case MOVE_PATTERN.SPLINE_LOOP:
			moveFunction = SplineLoopMove;
			break;
			
		case MOVE_PATTERN.BOSS:
			moveFunction = BossMove;
			break;
		}
	}

}
