/*
 * Builds the spawn list from the event's enemy table and brings the enemies on one after another.
 * Each row pairs the type looked up in enemyTypeTable with the enemy index, and -1 rows mark the
 * end. When the current enemy is gone and the next row is -1, it writes -1 into the event table,
 * which is the value ClearEndEnemyGroup waits for, and destroys itself.
 */
using UnityEngine;

public class EventEnemyGenerator : EnemyGenerator
{
	private delegate void voidFunc();

	protected override void EachAwake(){
		int[] eventEnemyTable = GameManager.GetEventEnemyTable();

		tableMax = eventEnemyTable.Length;
		enemyTable = new int[tableMax][];

		for( int i = 0; i < eventEnemyTable.Length; i++ ){
			enemyTable[i] = new int[2];

			if( eventEnemyTable[i] != -1){

				enemyTable[i][0] = enemyTypeTable[ eventEnemyTable[i] ];
				enemyTable[i][1] = eventEnemyTable[i];


			// 敵がいない場合
			}else{
				enemyTable[i][0] = -1;
				enemyTable[i][1] = -1;
			}

		}

		// 現在の敵
		enemy = enemies[ enemyTable[tableNumber][1] ];

	}

	protected override void EachStart(){
	}

	
	// Update is called once per frame
	protected override void EachUpdate()
	{
		// 敵がいなくなったら次の敵を出す
		if( !enemy.Update() && enemy.IsDisappearEnemy() ){
			// 定期的なメモリのスワップ時間
			if( flagGC ){
				// Every second advance uses its frame for a garbage collection and returns, so
				// that spawn happens on the next frame instead.
				System.GC.Collect();
				flagGC = false;
				return;
			}else{
				flagGC = true;
			}

			// 敵がいない場合
			if( enemyTable[tableNumber][0] == -1 ){

				int[] eventEnemyTable = GameManager.GetEventEnemyTable();
				for( int i = 0; i < eventEnemyTable.Length; i++ ){
					eventEnemyTable[ i ] = -1;
				}

				Destroy(gameObject);

				return;
			}

			// 次の敵
			enemy = enemies[ enemyTable[tableNumber][1] ];
			enemy.Ready( enemyTable[tableNumber][0] ); 


			// Wraps around, so with a tableMax of 4 the index after 3 is 0.
			tableNumber++;
			if( tableNumber == tableMax ){
				tableNumber = 0;
			}
		}

	}

}
