/*
 * Sets up a 60-second survival event with main, sub and option locked; it clears when the timer
 * runs out, not when the enemies are gone.
 */
using UnityEngine;

// Main,Sub,Option が使えない、タイムリミットあり
public class Event03 : EventBase
{
	// コンストラクタ
	public Event03() : base() { }

	// 固有初期化
	override protected void EachInit() {
		// There is no -1 end marker, so the enemy generator wraps around and these six enemies
		// repeat until time runs out.
		int[] enemyTableLocal = {
			5,6,7,8,9,10
		};

		enemyTable = enemyTableLocal;
		limitTime = 60.0f;
		ngui_interface.infomation_disp( ngui_interface.DISP_MODE.INFO_TIME, true );

		limitPlayer |= (int)EventPlayerController.EVENT_LIMIT.NO_MAIN;
		limitPlayer |= (int)EventPlayerController.EVENT_LIMIT.NO_SUB;
		limitPlayer |= (int)EventPlayerController.EVENT_LIMIT.NO_OPTION;

	}

	// 固有更新
	override protected void EachUpdate() {
		ClearTimeLimit();
		GameOverDestroyPlayer();
	}

	override protected void EachLimit() {

		// Runs after EventBase.Init has given every slot 5 lives, leaving one life in slot 0 and
		// none in the others.
		GameManager.SetPlayerLife( 0, 1 );
		GameManager.SetPlayerLife( 1, 0 );
		GameManager.SetPlayerLife( 2, 0 );

	}


}
