/*
 * Spawns one enemy of type GOAST on a three-point route through CreateEnemyLinearLoop. The route
 * comes from SetRouteBoss in Init, and the type given to Ready is not used for the choice. Update
 * creates the enemy once appearTime has elapsed since Ready.
 */
using UnityEngine;

public class EnemyGroupBoss06 : EnemyGroup
{
	// 初期化
	public override void Init ()
	{
		// 同時に出てくる敵
		enemyGroupNum = 1;
		
		// 出現時間
		appearTime = new float[enemyGroupNum];
		appearTime[0] = 0.0f;
		
		// エネミーデータ
		int	routeNum = 3;
		
		// 経路
		route = new Vector3[enemyGroupNum][];
		route[0] = new Vector3[routeNum];

		// データ
		float[,] roo = new float[,]{
			{3.0f, -1.0f}, {3.0f, 1.0f}, {3.0f, 2.0f},
		};
		SetRouteBoss(roo);
	}
	
	// 準備
	public override void Ready (int type)
	{
		// 敵の団体の数
		allNum = 1;
		
		// タイプ
		enemyType = type;
		
		// 敵のスクリプトの割り当て
		enemyScript = new Enemy[enemyGroupNum];
		
		// 敵の数を計算
		enemyNum = new int[enemyGroupNum];
		enemyNum[0] = allNum / enemyGroupNum;
		
		// 作る時間(生成したフレーム数)
		startTime = Time.time;
	}
	
	// 敵の生成
	protected override Enemy CreateEnemy (int i)
	{
		return CreateEnemyLinearLoop((int)EnemyParam.TYPE.GOAST, route[i], 0);
	}
	
	// 更新
	public override bool Update ()
	{
		// 台数チェック
		if(allNum != 0)
		{
			for(int i=0; i<enemyGroupNum; i++)
			{
				// The enemy is created only while the count is nonzero and no valid enemy is
				// registered for the group.
				if(enemyNum[i] != 0 &&
				   (enemyScript[i] == null || !enemyScript[i].IsInvalid()))// 生成数が無く、登録済みの敵のオブジェクトが削除されていた
				{
					// 時間を経過したら
					if(appearTime[i] <= Time.time - startTime)
					{
						// 作る
						enemyScript[i] = CreateEnemy(i);
						enemyNum[i]--;
						// Dropping to 0 makes the next Update return false.
						allNum--;
					}
				}
			}
		}
		else
		{
			// 終了
			return false;
		}

		// 継続
		return true;
	}
}
