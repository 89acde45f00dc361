/*
 * Sets up a timed event with six enemy IDs, a 60-second limit and restricted players, then runs
 * the base time-limit and game-over checks each update.
 */
using UnityEngine;

public class Event07 : EventBase
{
	// コンストラクタ
	public Event07() : base() { }

	// 固有初期化
	override protected void EachInit() {
		int[] enemyTableLocal = {
			11,12,13,14,15,16
		};
		enemyTable = enemyTableLocal;

		limitTime = 60.0f;
		ngui_interface.infomation_disp( ngui_interface.DISP_MODE.INFO_TIME, true );
		// OR keeps both flags alongside any bits limitPlayer already holds.
		limitPlayer |= (int)EventPlayerController.EVENT_LIMIT.NO_SUB;
		limitPlayer |= (int)EventPlayerController.EVENT_LIMIT.NO_ATTACK;

	}

	// 固有更新
	override protected void EachUpdate() {
		ClearTimeLimit();
		GameOverDestroyPlayer();
	}

	override protected void EachLimit() {

		// Indices 0, 1 and 2 each get life 3.
		GameManager.SetPlayerLife( 0, 3 );
		GameManager.SetPlayerLife( 1, 3 );
		GameManager.SetPlayerLife( 2, 3 );

	}

}
