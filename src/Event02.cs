/*
 * Sets up a timed stage with five enemy types, a goal of 200 kills and a 60-second limit, with the
 * time display turned on and infinite player stock. Each update checks for clear, player defeat
 * and timeout, in that order.
 */
using UnityEngine;

// タイムアタックのやつのイベント
public class Event02 : EventBase
{
	// 初期化
	protected override void EachInit()
	{
		enemyTable = new int[]{(int)EnemyParam.TYPE.LINEAR2_SIN00, (int)EnemyParam.TYPE.LB_SIN_0300, (int)EnemyParam.TYPE.LB_LINE_0301,
								(int)EnemyParam.TYPE.LB_CIRCLE_0302, (int)EnemyParam.TYPE.SIN_SQUARE};	// タイプ
		clearEnemyCount	= 200;			// 撃墜数
		// GameOverTimeLimit in EachUpdate compares elapsed play against this value in seconds.
		limitTime		= 60.0f;			// 制限時間
		
		//--------------------------
		//	UI
		//--------------------------
		ngui_interface.infomation_disp(ngui_interface.DISP_MODE.INFO_TIME, true);
		// 残機を増やす(通常無しで行く)
		limitPlayer	|= (int)GameData.StockFlag.INFINITY;
	}

	// 更新
	protected override void EachUpdate ()
	{
		// 敵が０になったら
		ClearDestroyEnemy();
		
		// ゲームオーバーの判断
		GameOverDestroyPlayer();
		
		// 制限時間が終わったか
		GameOverTimeLimit();
	}
}
