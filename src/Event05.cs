/*
 * Sets up an event against enemies 17, 19 and 21 with sub, vulcan and bomb locked; it clears once
 * every enemy table entry is -1.
 */
using UnityEngine;

public class Event05 : EventBase
{
	// コンストラクタ
	public Event05() : base() { }

	// 固有初期化
	override protected void EachInit() {
		int[] enemyTableLocal = {
			17,19,21,-1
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

}
