/*
 * Defines a row of BOSS_07 enemies that rise at x = 1, 2, 4 and 5 and then converge on x = 3. Each
 * is created with CreateEnemyLinearLoop's last argument set to 1. Ready zeroes the middle group,
 * so four enemies appear. Spawning uses the inherited EnemyGroup Update.
 */
using UnityEngine;

public class EnemyGroupMiddle04 : EnemyGroup
{
	// 初期化
	public override void Init ()
	{
		// 同時に出てくる敵
		enemyGroupNum = 5;
		
		// 出現時間
		appearTime = new float[enemyGroupNum];
		// The delays stagger the row. Groups 2 and 3 are due at 0 seconds, group 1 at 1.5, group 0
		// at 3.0 and group 4 at 4.5.
		float	offSet = 1.5f;
		appearTime[0] = offSet * 2.0f;
		appearTime[1] = offSet * 1.0f;
		appearTime[2] = offSet * 0.0f;
		appearTime[3] = offSet * 0.0f;
		appearTime[4] = offSet * 3.0f;
		
		// エネミーデータ
		int	routeNum = 5;
		
		// 経路
		route = new Vector3[enemyGroupNum][];
		route[0] = new Vector3[routeNum];
		route[1] = new Vector3[routeNum];
		route[2] = new Vector3[routeNum];
		route[3] = new Vector3[routeNum];
		route[4] = new Vector3[routeNum];

		// データ
		float[,,] roo = new float[,,]{
			{{1.0f, -1.5f}, {1.0f, 0.5f}, {1.0f, 5.5f}, {3.0f, 1.5f}, {3.0f, 5.5f}},
			{{2.0f, -1.5f}, {2.0f, 0.5f}, {2.0f, 5.5f}, {3.0f, 1.5f}, {3.0f, 5.5f}},
			{{3.0f, -1.5f}, {3.0f, 1.5f}, {3.0f, 5.5f}, {3.0f, 1.5f}, {3.0f, 5.5f}},
			{{4.0f, -1.5f}, {4.0f, 0.5f}, {4.0f, 5.5f}, {3.0f, 1.5f}, {3.0f, 5.5f}},
			{{5.0f, -1.5f}, {5.0f, 0.5f}, {5.0f, 5.5f}, {3.0f, 1.5f}, {3.0f, 5.5f}}
		};
		SetRouteBoss(roo);
	}
	
	// 準備
	public override void Ready (int type)
	{
		// 敵の団体の数
		allNum = 5;
		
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
			enemyNum[i] = allNum / enemyGroupNum;
		}
		// Group 2, the x = 3 column, spawns nothing, and allNum is lowered to match the four
		// remaining enemies.
		enemyNum[2] = 0;
		allNum = 4;
	}
	
	// 敵の生成
	protected override Enemy CreateEnemy (int i)
	{
		return CreateEnemyLinearLoop((int)EnemyParam.TYPE.BOSS_07, route[i], 1);	// Type02の動き
	}
}
