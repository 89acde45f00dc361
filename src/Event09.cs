/*
 * Sets up an event against three distinct random enemies from 11 to 16, with option, main, sub and
 * charge locked and weapon 4 forced.
 */
using UnityEngine;

public class Event09 : EventBase
{
	// コンストラクタ
	public Event09() : base() { }

	// 固有初期化
	override protected void EachInit() {
		int		i,j;
		int		tmpMax = 4;
		int		number;

		enemyTable = new int[ tmpMax ];

		i = 0;
		// A duplicate is redrawn without advancing i, and the loop leaves slot 3 free for the -1
		// end marker.
		while( i < tmpMax-1 ){

			bool flag = true;
			number = (int)Random.Range( (int)( 11 ), (int)( 17) );
			
			for( j = 0; j < i; j++ ){
				if( number == enemyTable[j] ){
					flag = false;
					break;
				}
			}
			

			if( flag ){
				enemyTable[i] = number;
			}else{
				continue;
			}

			i++;

		}
		enemyTable[ i ] = -1;

		limitPlayer |= (int)EventPlayerController.EVENT_LIMIT.NO_OPTION;
		limitPlayer |= (int)EventPlayerController.EVENT_LIMIT.NO_MAIN;
		limitPlayer |= (int)EventPlayerController.EVENT_LIMIT.NO_SUB;
		limitPlayer |= (int)EventPlayerController.EVENT_LIMIT.NO_CHARGE;

	}

	// 固有更新
	override protected void EachUpdate() {
		ClearEndEnemyGroup();
		GameOverDestroyPlayer();
	}

	override protected void EachLimit() {
		// Slot 0 keeps the 5 lives from EventBase.Init; only the other two slots are emptied.
		GameManager.SetWeapon( 4 );
		GameManager.SetPlayerLife( 1, 0 );
		GameManager.SetPlayerLife( 2, 0 );
	}

}
