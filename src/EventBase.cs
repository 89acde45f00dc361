/*
 * Holds the shared state and rules for an event mission. Subclasses fill the enemy table, the
 * timer and the player-limit bitmask in EachInit, and call their chosen clear and game-over checks
 * from EachUpdate. Init must run first: it gives all three life slots 5, runs EachInit, copies
 * limitTime into the countdown, then resets the weapon and applies EachLimit. Update calls
 * EachUpdate only until a clear or a game over is set. After a clear it makes the player invalid
 * on every frame; after a game over it does nothing.
 */
using UnityEngine;

public class EventBase {

	/// <summary>
	/// The declared order differs from the numbers in the names, so EVENT_08 has the value 0 and
	/// EVENT_01 has 9.
	/// </summary>
	public enum EVENT_MISSION{
		EVENT_08,
		EVENT_05,
		EVENT_02,
		EVENT_03,
		EVENT_09,
		EVENT_10,
		EVENT_06,
		EVENT_04,
		EVENT_07,
		EVENT_01,
		MAX
	}

	protected int [] enemyTable;		// 敵の番号をいれいれ
	protected bool  isClear;			// クリアしたかどうか
	protected bool  isGameOver;			// 自機が死んだかどうか
	protected int   clearEnemyCount;	// クリアするために倒す必要がある敵の数
	protected float limitTime;			// 制限時間
	protected float time;				// 制限時間の残り

	protected int	limitPlayer;		// 自機における制限 


	// ----------------------------------------
	// 初期化
	public virtual void Init() {

		// 自機の残機数
		GameManager.SetPlayerLife( 0, 5 );
		GameManager.SetPlayerLife( 1, 5 );
		GameManager.SetPlayerLife( 2, 5 );

		// This must run before the countdown is copied below, because it sets limitTime; an event
		// that sets none starts at 0, and ClearTimeLimit then clears on the first update.
		EachInit();

		// タイムリミットの初期化
		time = limitTime;

		// プレイヤーの制限
		Limit();

	}

	protected virtual void EachInit() {
	}

	// 更新
	public virtual void Update() {

		// ゲームを終了させる処理がない場合
		if( ( isClear == false ) && ( isGameOver == false ) ){

			// 固有更新
			EachUpdate();

		// クリアした場合
		}else if( isClear == true ){

			// プレイヤーが移動して消えて行くように
			GameManager.SetPlayerInvalid( true );

		}

	}

	protected virtual void EachUpdate() {
	}

	// クリアしたかどうか
	public virtual bool IsClear() {
		return isClear;
	}

	// ゲームオーバーしたかどうか
	public virtual bool IsGameOver() {
		return isGameOver;
	}

	// 敵の情報
	public virtual int[] GetEventEnemyTable() {
		return enemyTable;
	}

	// プレイヤの動作制限
	protected virtual void Limit() {
		GameManager.SetWeapon( 0 );

		EachLimit();
	}

	protected virtual void EachLimit() {
	}

	public virtual int GetPlayerLimit() {
		return limitPlayer;
	}



	// これ以下クリアとゲームオーバーの条件
	// ----------------------------------------

	// 数破壊終了
	protected virtual void ClearDestroyEnemy() {
		if( GameManager.GetDeathEnemyCount() >= clearEnemyCount ){
			isClear = true;
		}
	}

	// タイム制限クリア
	protected virtual void ClearTimeLimit() {
		time -= Time.deltaTime;
		if( time <= 0.0f ){
			isClear = true;
			time = 0.0f;
		}
	}

	// 敵全滅クリア
	protected virtual void ClearEndEnemyGroup() {
		// Returns at the first entry that is not -1, so an empty table counts as cleared.
		for( int i = enemyTable.Length, j = 0; j < i; j++ ){
			if( enemyTable[j] != -1 ){
				return;
			}
		}
		isClear = true;
	}

	// 自機破壊ゲームオーバー
	protected virtual void GameOverDestroyPlayer() {
		if( GameManager.IsPlayerDeath() ){
			isGameOver = true;
		}

	}

	// 制限時間ゲームオーバー
	protected virtual void GameOverTimeLimit() {
		time -= Time.deltaTime;
		if( time <= 0.0f ){
			isGameOver = true;
			time = 0.0f;
		}
	}




	// これ以下描画処理 
	// ----------------------------------------

	// よこ1280くらいたて720くらいを基準
	public virtual void DrawGUI( float originX, float originY ) {


	}

	// 数破壊表示
	protected virtual void DrawGameClearEnemyCount( float x, float y ) {
		Draw.DrawFont( x, y, "GCE: ", clearEnemyCount - GameManager.GetDeathEnemyCount(), 2 );
	}

	// クリア時間表示
	protected virtual void DrawGameClearTimeLimit( float x, float y ) {
		Draw.DrawFont( x, y, "GCT: ", (int)(time), 2 );
	}

	// 制限時間表示
	protected virtual void DrawGameOverTimeLimit( float x, float y ) {
		Draw.DrawFont( x, y, "GOT: ", (int)(time), 2 );
	}

	public virtual float GetTimer() {
		return time;
	}

	
}
