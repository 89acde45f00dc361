/*
 * An Enemy subclass that counts time every frame. After isDeath is set, it destroys its GameObject
 * once time passes deathTime. Otherwise it clears isScreenOutFunc and calls MoveUpdate each frame.
 * SetVelocity scales a base speed by the level's move-velocity ratio and writes it to both
 * moveVelocity and nowVelocity.
 */
using UnityEngine;

public class EnemyGoast : Enemy 
{

//#######################################################################
//																		#
//								メインメソッド							#
//																		#
//#######################################################################	
	
	
	//--------------------------------
	// アップデート
	//--------------------------------
	void Update()
	{
		//カウントアップ
		time += Time.deltaTime;

		//破壊状態の時
		if(isDeath)
		{
			//一定時間で消滅
			if(time > deathTime)
			{
				Destroy(gameObject);
			}
		}
		//それ以外
		else
		{
			//画面外になったときのプレイヤかーソル方向検出を行わない
			isScreenOutFunc = null;
			
			//移動更新
			MoveUpdate();
		}
	}
	
	//----------------------------------
	// 破壊状態の時（オーバーライド）
	//----------------------------------
	protected override void DeathUpdate()
	{
	}
	
	
	
	//#######################################################################
	//																		#
	//							パラメータ指定メソッド						#
	//																		#
	//#######################################################################
	
	//-----------------------------------
	// 移動速度指定メソッド
	//-----------------------------------
	public void SetVelocity(float speed)
	{
		// Level picks a column of readRankTable's five-column rows, so it must be 0–4. For
		// example, speed 10 at level 0 gives 10 × 0.7 = 7 for both velocities.
		int level = GameManager.GetGameLevel();

		//ゲームレベルによるの速度調整
		moveVelocity = speed * readRankTable[(int)RATIO_MENU.MOVE_VELOCITY][level];

		//現在の速度を変更
		nowVelocity = speed * readRankTable[(int)RATIO_MENU.MOVE_VELOCITY][level];
	}
}
