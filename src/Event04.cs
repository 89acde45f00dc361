/*
 * Sets up an event against enemies 18, 20 and 21 with sub, vulcan and bomb locked; it clears once
 * every entry in the enemy table is -1.
 */
using UnityEngine;

public class Event04 : EventBase
{
	// コンストラクタ
	public Event04() : base() { }

	// 固有初期化
	override protected void EachInit() {
		// The final -1 is the end marker that the enemy generator stops at.
		int[] enemyTableLocal = {
			18,20,21,-1
		};

		enemyTable = enemyTableLocal;

		limitPlayer |= (int)EventPlayerController.EVENT_LIMIT.NO_SUB;
		limitPlayer |= (int)EventPlayerController.EVENT_LIMIT.NO_VULCAN;
		limitPlayer |= (int)EventPlayerController.EVENT_LIMIT.NO_BOM;
	}

	// 固有更新
	override protected void EachUpdate() {
		ClearEndEnemyGroup();
		GameOverDestroyPlayer();
	}

	override protected void EachLimit() {
	}

}
