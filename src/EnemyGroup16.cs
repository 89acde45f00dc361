/*
 * Sends two side-by-side snakes that follow one shared leader from just above the top of the
 * screen. Both groups share a single recorded path, route[0]. Ready fills it with the spawn point
 * and creates the leader. Each Update appends the leader's position, spawns the next follower of
 * each group every FRAME_INTERVAL frames, and moves every living follower to a position from
 * earlier frames. Once both groups are fully spawned and the leader has been removed, Update
 * returns false.
 */
using UnityEngine;

public class EnemyGroup16 : EnemyGroup
{
	private const int FRAME_INTERVAL = 20;

	private GameObject refGoastObject;	// 御者のオブジェクト

	private GameObject[][] refEnemyObjects;	// 敵のオブジェクト
	private Enemy[][] refEnemyScripts;	// 敵のスクリプト

	private int[] createNumbers;		// 作った数
	private int frameCount;				// カウント
	private int nextRouteId;			// 次のROUTEのID

	private float changeTime;			// 旋回時間
	private float changeAngle;			// 旋回角度

	private Vector3 appearPosition;		// 出現位置

	private bool isOneLoop;				// 一周したか

	// 初期化
	public override void Init ()
	{
		// 同時に出てくる列車
		enemyGroupNum = 2;

		// 出現時間
		appearTime = new float[enemyGroupNum];
		appearTime[0] = 0.0f;
		appearTime[1] = 0.0f;
		
		// エネミーデータ
		int	routeNum = 201;
		
		// 経路
		route = new Vector3[enemyGroupNum - 1][];
		// Only one path array is allocated, enemyGroupNum - 1 = 1, and both groups read from it.
		route[0] = new Vector3[routeNum];

		// UnityEngineのメモリ割り当て
		refEnemyObjects = new GameObject[enemyGroupNum][];
		refEnemyScripts = new Enemy[enemyGroupNum][];

		// 制御変数
		createNumbers = new int[enemyGroupNum];
		
		// 下ごしらえ
		changeTime = 0.9f;
		changeAngle = 6.0f;
	}

	// 準備
	public override void Ready (int type)
	{
		// 敵の団体の数(行だけしか今は作らない)10 + 0〜2体
		allNum = 10 + Random.Range(0, 3) * 2;
		
		// タイプ
		enemyType = type;

		// 敵のスクリプトの割り当て
		enemyScript = new Enemy[enemyGroupNum];
		
		// 敵の数を計算
		enemyNum = new int[enemyGroupNum];
		// allNum is 10, 12 or 14, so each of the two groups gets half: 5, 6 or 7 followers.
		enemyNum[0] = allNum / enemyGroupNum;
		enemyNum[1] = allNum / enemyGroupNum;
		
		// 作る時間(生成したフレーム数)
		startTime = Time.time;

		
		//==========================
		//	経路
		//==========================
		// エネミーデータ
		int routeNum = FRAME_INTERVAL * allNum + 1;

		// 経路
		route = new Vector3[enemyGroupNum - 1][];
		// The length comes from the total count, so for allNum 10 it is 201 slots. Each group
		// trails only 5*20 = 100 frames, so its reads stay well inside recorded data.
		route[0] = new Vector3[routeNum];
		
		// 初期化
		for(int i=0; i<enemyGroupNum; i++)
		{
			createNumbers[i]					= 0;
			refEnemyObjects[i]					= new GameObject[enemyNum[i]];
			refEnemyScripts[i]					= new Enemy[enemyNum[i]];
		}
		frameCount = 0;
		nextRouteId = 0;
		isOneLoop = false;

		// 出現地点の設定(幅は±1で？)
		float	left    = MyMath.GetScreenLeftOfWorld();	// 左端
		float	right   = MyMath.GetScreenRightOfWorld();	// 右端
		float	top     = MyMath.GetScreenTopOfWorld();  // 上端
		appearPosition.x = Random.Range(left, right);
		appearPosition.z = top + 1.0f;
		appearPosition.y = 0.0f;

		// 出現地点に合わせる
		int	routeLength = route[0].Length;
		for(int i=0; i < routeLength; i++)
		{
			route[0][i] = appearPosition;
		}

		
		//--------------------------
		//	御者
		//--------------------------
		// 御者のデータ
		if(refGoastObject != null)
		{
			// すでにあったら削除(クリアした場合もある)
			GameObject.Destroy(refGoastObject);
		}
		// 作って
		refGoastObject = GameObject.Instantiate(EnemyGroup.enemyPrefab[(int)EnemyParam.TYPE.GOAST]) as GameObject;
		// 場所合わせて
		refGoastObject.transform.position = appearPosition;
		// 経路をセット
		EnemyGoast	goast = refGoastObject.GetComponent("EnemyGoast") as EnemyGoast;
		float[]	vel = new float[10]{19.0f, 18.0f, 14.0f, 20.0f, 23.0f, 15.0f, 22.0f, 17.0f, 21.0f, 16.0f};
		goast.SetVelocity(vel[type]);
		goast.SetId(enemyId);
		goast.SetFormation(null, 13, 0, changeTime, changeAngle);
	}

	// 更新
	public override bool Update ()
	{
		// ---------------------
		// 敵に経路を通知する
		// ---------------------
		
		// フレームをカウント
		frameCount++;
		
		// 場所をセット
		for(int i=0; i<enemyGroupNum; i++)
		{
			// Both groups are checked in the same frame, so each group's k-th follower appears
			// together at frame (k+1)*20.
			if(frameCount >= ((createNumbers[i] + 1) * FRAME_INTERVAL) &&
			   createNumbers[i] < enemyNum[i] &&
			   refEnemyObjects[i][createNumbers[i]] == null)// 最後に登録したオブジェクトがなくなった
			{
				// 作る
				Enemy	refEnemy	= CreateEnemy(i);
				refEnemy.SetId(enemyId);
				
				// 数を増やす
				createNumbers[i]++;
				allNum--;
			}
		}
		
		// 経路更新処理		
		int	routeLength = route[0].Length;
		nextRouteId++;	// 次を作る
		if(nextRouteId >= routeLength)
		{
			nextRouteId = 0;

			// 一周
			isOneLoop = true;
		}
		
		// フレーム飛ばして更新
		for(int i=0; i<enemyGroupNum; i++)
		{
			for(int j=0; j<createNumbers[i]; j++)
			{
				if(refEnemyObjects[i][j] != null)// 生きていたら
				{
					// 削除しようにも廻ってきたら破棄される位置を変える フレームが短い時
					int rId = nextRouteId - ((j + 1) * FRAME_INTERVAL) + routeLength;
					// rId depends only on j, so the j-th follower of each group receives the same
					// path point. The groups differ only through the formation index that
					// CreateEnemy passes.
					rId %= routeLength;
					
					// 経路を通知
					refEnemyScripts[i][j].SetPosition(ref route[0][rId]);
				}
			}
		}
		
		
		// 御者の動き
		if(refGoastObject != null)
		{
			route[0][nextRouteId] = refGoastObject.transform.position;
			
			
			bool	remove = false;
			// Either group being unspawned, or still having its first follower alive, keeps the
			// leader alive.
			for(int i=0; i<enemyGroupNum; i++)
			{
				if(createNumbers[i] != 0)
				{
					if(refEnemyObjects[i][0] != null)
					{
						// 生きていた
						remove = true;	// ループを出ても返す
						break;
					}
				}
				else
				{
					// まだ生成されていなかった
					remove = true;	// ループを出ても返す
					break;
				}
			}
			if(remove == false && isOneLoop == true)
			{
				// 死んでいた
				GameObject.Destroy(refGoastObject);
				refGoastObject = null;
			}
		}
		
		
		
		// 御者消えて残り数が0だったら
		if(refGoastObject == null && allNum <= 0)
		{
			return false;
		}
		return true;	// 強制的に最後のやつを生成させる(うまくいけばどっかで残数0になる)
	}
	
	// 敵の生成
	protected override Enemy CreateEnemy (int groupId)
	{
		// 作る
		GameObject	refObj = GameObject.Instantiate(EnemyGroup.enemyPrefab[enemyType]) as GameObject;
		refObj.transform.position	= appearPosition;
		refEnemyObjects[groupId][createNumbers[groupId]] = refObj;
		refEnemyScripts[groupId][createNumbers[groupId]] = refObj.GetComponent("Enemy") as Enemy;
		// Group 0 passes formation index 1 and group 1 passes 2. When both groups spawn in one
		// frame, Update decrements allNum between the calls, so the two objects go into different
		// refEnemyObject entries.
		refEnemyScripts[groupId][createNumbers[groupId]].SetFormation(refEnemyObjects[groupId][0], 13, groupId + 1, changeTime, changeAngle);
		
		// 当たり判定のオブジェクトに登録
		EnemyGroup.refEnemyObject[allNum] = refObj;
		
		return refEnemyScripts[groupId][createNumbers[groupId]];
	}
}
