/*
 * Sets up a score-style stage with its own enemy type table, a goal of 8 kills and infinite player
 * stock. Each update checks for the kill goal and then for player defeat. DrawGUI shows how many
 * kills remain.
 */
using UnityEngine;

// スコアのヤツのイベント
public class Event01 : EventBase
{
	// 初期化
	protected override void EachInit()
	{
		// The table ends with -1 after the eight enemy types.
		enemyTable = new int[]{(int)EnemyParam.TYPE.SHUTTLE, (int)EnemyParam.TYPE.ZONBIKE01, (int)EnemyParam.TYPE.ZONBIKE02, (int)EnemyParam.TYPE.ZONBIKE03,
								(int)EnemyParam.TYPE.ZONBIKE04, (int)EnemyParam.TYPE.LINEAR02, (int)EnemyParam.TYPE.LB_T_0311,
								(int)EnemyParam.TYPE.AIR_POWERFUEL, -1};	// タイプ
		// EachUpdate's clear check compares kills against this count.
		clearEnemyCount	= 8;			// 撃墜数
		
		// 残機を増やす(通常無しで行く)
		limitPlayer |= (int)GameData.StockFlag.INFINITY;
		
		//--------------------------
		//	UI
		//--------------------------
		ngui_interface.infomation_disp(ngui_interface.DISP_MODE.INFO_TIME, false);
	}

	// 更新
	protected override void EachUpdate ()
	{
		// 敵が０になったら
		ClearDestroyEnemy();
		
		// ゲームオーバーの判断
		GameOverDestroyPlayer();
	}

	// GUI
	public override void DrawGUI(float originX, float originY)
	{
		// クリアまでにあと何機撃墜すればいいのか
		DrawGameClearEnemyCount(originX, originY);
	}
}
