/*
 * Defines three BOSS_07 enemies that appear 0, 2 and 4 seconds apart along a nine-point route,
 * created with CreateEnemyLinearLoop's last argument set to 1. The inherited EnemyGroup Update
 * does the timed spawning.
 */
using UnityEngine;

public class EnemyGroupMiddle03 : EnemyGroup
{
	// 初期化
	public override void Init ()
	{
		// 同時に出てくる敵
		enemyGroupNum = 3;
		
		// 出現時間
		appearTime = new float[enemyGroupNum];
		for(int i=0; i<enemyGroupNum; i++)
		{
			// Group i appears at i*2 seconds, giving times of 0, 2 and 4.
			appearTime[i] = i * 2.0f;
		}
		
		// エネミーデータ
		int	routeNum = 9;
		
		// 経路
		route = new Vector3[enemyGroupNum][];
		for(int i=0; i<enemyGroupNum; i++)
		{
			route[i] = new Vector3[routeNum];
		}

		// データ
		float[,,] roo = new float[,,]{
			{{3.0f, -1.5f}, {3.0f, 0.5f}, {3.0f, 5.5f}, {1.0f, 1.5f}, {5.0f, 1.5f}, {5.0f, 5.5f}, {1.0f, 5.5f}, {1.0f, 1.5f}, {1.0f, -1.5f}},
			{{3.0f, -1.5f}, {3.0f, 0.5f}, {3.0f, 5.5f}, {1.0f, 1.5f}, {5.0f, 1.5f}, {5.0f, 5.5f}, {1.0f, 5.5f}, {1.0f, 1.5f}, {1.0f, -1.5f}},
			{{3.0f, -1.5f}, {3.0f, 0.5f}, {3.0f, 5.5f}, {1.0f, 1.5f}, {5.0f, 1.5f}, {5.0f, 5.5f}, {1.0f, 5.5f}, {1.0f, 1.5f}, {1.0f, -1.5f}}
		};
		SetRouteBoss(roo);
	}
	
	// 準備
	public override void Ready (int type)
	{
		// 敵の団体の数
		allNum = 3;
		
		// タイプ
		enemyType = type;
		
		// 敵のスクリプトの割り当て
		enemyScript = new Enemy[enemyGroupNum];
		
		// 敵の数を計算
		enemyNum = new int[enemyGroupNum];
		
		// 作る時間(生成したフレーム数)
		startTime = Time.time;
		
		// 敵の数を計算
		for(int i=0; i<enemyGroupNum; i++)
		{
			// With allNum 3 and three groups, each group gets one enemy.
			enemyNum[i] = allNum / enemyGroupNum;
		}
	}
	
	// 敵の生成
	protected override Enemy CreateEnemy (int i)
	{
		// Every group passes route[0], so all three follow the first row of the table.
		return CreateEnemyLinearLoop((int)EnemyParam.TYPE.BOSS_07, route[0], 1);	// Type02の動き
	}
}
