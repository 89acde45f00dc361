/*
 * Defines two BOSS_04 enemies on identical three-point routes, the second appearing 2 seconds
 * after the first. The inherited EnemyGroup Update handles the timed spawning.
 */
using UnityEngine;

public class EnemyGroupMiddle01 : EnemyGroup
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
		int	routeNum = 3;
		
		// 経路
		route = new Vector3[enemyGroupNum][];
		route[0] = new Vector3[routeNum];
		route[1] = new Vector3[routeNum];

		// データ
		float[,,] roo = new float[,,]{
			{{3.0f, -1.5f}, {3.0f, 1.5f}, {3.0f, 5.5f}}, {{3.0f, -1.5f}, {3.0f, 1.5f}, {3.0f, 5.5f}}
		};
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
		// Two enemies over two groups gives each group one.
		enemyNum[0] = allNum / enemyGroupNum;
		enemyNum[1] = allNum / enemyGroupNum;
		
		// 作る時間(生成したフレーム数)
		startTime = Time.time;
	}
	
	// 敵の生成
	protected override Enemy CreateEnemy (int i)
	{
		return CreateEnemyLinearLoop((int)EnemyParam.TYPE.BOSS_04, route[i], 0);
	}
}
