/*
 * Sets up a race to destroy 200 enemies within 60 seconds with sub locked: reaching the count
 * clears the event, while the timer expiring or the player dying ends it.
 */
using UnityEngine;

// 数破壊終了, タイム制限(60秒)あり
public class Event06 : EventBase
{
	// コンストラクタ
	public Event06() : base() { }

	// 固有初期化
	override protected void EachInit() {
		int[] enemyTableLocal = {
			11,12,13,14,15,16
		};
		enemyTable = enemyTableLocal;

		clearEnemyCount = 200;
		limitTime = 60.0f;
		ngui_interface.infomation_disp( ngui_interface.DISP_MODE.INFO_TIME, true );
		limitPlayer |= (int)EventPlayerController.EVENT_LIMIT.NO_SUB;
	}

	// 固有更新
	override protected void EachUpdate() {
		ClearDestroyEnemy();
		GameOverDestroyPlayer();
		GameOverTimeLimit();
	}

}
