/*
 * Defines two BOSS_06 enemies, created with CreateEnemyLinearLoop's last argument set to 1, that
 * start together on mirrored seven-point routes. Spawning relies on the inherited EnemyGroup
 * Update.
 */
using UnityEngine;

public class EnemyGroupMiddle02 : EnemyGroup
{
	// 初期化
	public override void Init ()
	{
		// 同時に出てくる敵
		enemyGroupNum = 2;
		
		// 出現時間
		appearTime = new float[enemyGroupNum];
		appearTime[0] = 0.0f;
		appearTime[1] = 2.0f;
		
		// エネミーデータ
		int	routeNum = 7;
		
		// 経路
		route = new Vector3[enemyGroupNum][];
		route[0] = new Vector3[routeNum];
		route[1] = new Vector3[routeNum];

		// データ
		float[,,] roo = new float[,,]{
			{{1.0f, -1.5f}, {1.0f, 5.5f}, {5.0f, 3.5f}, {1.0f, 1.5f}, {5.0f, 1.5f}, {1.0f, 3.5f}, {5.0f, 5.5f}},
			{{5.0f, -1.5f}, {5.0f, 5.5f}, {1.0f, 3.5f}, {5.0f, 1.5f}, {1.0f, 1.5f}, {5.0f, 3.5f}, {1.0f, 5.5f}}
		};
		// The second row is the first reflected about x = 3, so x 1 becomes 5 and 5 becomes 1.
		SetRouteBoss(roo);
	}
	
	// 準備
	public override void Ready (int type)
	{
		// 敵の団体の数
		allNum = 2;
		
		// タイプ
		enemyType = type;
		
		// 敵のスクリプトの割り当て
		enemyScript = new Enemy[enemyGroupNum];
		
		// 敵の数を計算
		enemyNum = new int[enemyGroupNum];
		for(int i=0; i<enemyGroupNum; i++)
		{
			// With allNum 2 and two groups, each group gets one enemy.
			enemyNum[i] = allNum / enemyGroupNum;
		}
		
		// 作る時間(生成したフレーム数)
		startTime = Time.time;
	}
	
	// 敵の生成
	protected override Enemy CreateEnemy (int i)
	{
		return CreateEnemyLinearLoop((int)EnemyParam.TYPE.BOSS_06, route[i], 1);
	}
}
