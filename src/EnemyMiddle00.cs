/*
 * A mid-boss enemy that chooses one of three attack patterns by its instance name in EachStart.
 * SetParameter applies the shared mid-boss stats, then cuts shot speed to 75%. Attack adds frame
 * time and, once waitAttackTime is reached, calls attackFunc unless IsAttackSealJudge blocks it,
 * then restarts the count. attackState carries a pattern's phase from one volley to the next.
 * DeathUpdate awards score and experience, spawns an explosion, and at game rank 10 fires one last
 * aimed attack.
 */
using UnityEngine;

public class EnemyMiddle00 : Enemy 
{

//#######################################################################
//																		#
//								変数									#
//																		#
//#######################################################################
	//バウンド時の攻撃状態
	protected int attackState;

	//ホーミング弾のプレハブ
	protected GameObject hormingPrefab;

//#######################################################################
//																		#
//							メインメソッド								#
//																		#
//#######################################################################	

	//----------------------------------
	// 各クラスの初期化処理（オーバーライド）
	//----------------------------------
	protected override void InitEachClass()
	{
		//攻撃判定を拡大
		attackSealDistance *= 2;

		//自クラスの攻撃回数を参照
		attackParameter.attackNum = attackNum;
	}

	//-----------------------------------
	// パラメータを指定（オーバーライド）
	//-----------------------------------
	protected override void SetParameter()
	{
		//中ボス用パラメータ指定
		SetMiddleParameter();

		//若干速度を落とす
		shotVelocity *= 0.75f;
	}
	
	//----------------------------------
	// 各処理の開始処理（オーバーライド）
	//----------------------------------
	protected override void EachStart()
	{
		//自身の名前を参照
		string name = gameObject.name;

		//中ボスの種類を特定
		int middleBossId = -1;
		// Instantiate appends "(Clone)" to instance names, so the match is against clone names.
		// Any other name leaves the id at -1, and the switch then assigns no attackFunc or prefab.
		if(name.CompareTo("middle_boss_01(Clone)") == 0)
		{
			middleBossId = 0;
		}
		else if(string.Compare(name, "middle_boss_02(Clone)") == 0)
		{	
			middleBossId = 1;
		}
		else if(string.Compare(name, "middle_boss_03(Clone)") == 0)
		{
			middleBossId = 2;
		}
		
		//中ボスの種類で分岐
		switch(middleBossId)
		{
			//円形02
			case 0:

				//攻撃方法の指定
				attackFunc = Attack_A;
				
				//リングプレハブを参照
				ringPrefab = EnemyParameter.GetEnemyShot(EnemyParameter.SHOT_TYPE.RING);
			// GetEnemyShot reads the static prefab table, so EnemyParameter.LoadEnemyShot must
			// already have run.
			break;

			//円形03
			case 1:

				//攻撃方法の指定
				attackFunc = Attack_B;

				//ホーミングプレハブを参照
				hormingPrefab = EnemyParameter.GetEnemyShot(EnemyParameter.SHOT_TYPE.HORMING);

				//3way
				attackNumWay = 3;
			// This sets the way count to 3 for this pattern's aimed spread.
			break;

			//円形04
			case 2:

				//攻撃方法の指定
				attackFunc = Attack_C;
			break;
		}
	}

	//-------------------------------
	// 攻撃行動（オーバーライド）
	//-------------------------------
	protected override void Attack()
	{
		//弾の生成にかかる時間を加算
		attackTime += Time.deltaTime;
		
		//待ち時間に達したとき
		if(attackTime >= waitAttackTime)
		{
			//攻撃を封じる判定
			if(!IsAttackSealJudge())
			{
				//攻撃方法
				attackFunc();
			}
			
			//時間をリセット
			attackTime = 0;
		}	
	}
	
	//-------------------------------
	// 攻撃の方法
	//-------------------------------
	protected virtual void Attack_A()
	{
		//position用の変数
		Vector3 pos = Vector3.zero;
		
		//デフォの角度を指定
		float defaultAngle = 30;
		
		//6way
		for(int i = 0; i < 6; i++)
		{
			//弾の配置
			GameObject bullet = Instantiate(ringPrefab) as GameObject;
			
			//位置を指定
			bullet.transform.position = refTransform.position;
			
			//角度を指定
			float defAngle = (i * 60+ defaultAngle) * deg2Rad;
			// The six shots leave at 30°, 90°, 150° and so on, 60° apart. For i = 1, (60 + 30)° =
			// 90° gives cos 0 and sin 1, so that shot moves along +z. pos.y stays 0, so every
			// velocity lies in the XZ plane.
			pos.x = MyMath.t_Cos(defAngle);
			pos.z = MyMath.t_Sin(defAngle);
			
			//速度を指定
			bullet.GetComponent<Rigidbody>().velocity = shotVelocity * pos;
		}
	}
	
	//-------------------------------
	// 攻撃の方法
	//-------------------------------
	protected virtual void Attack_B()
	{
		//position用の変数
		Vector3 pos = Vector3.zero;

		//毎回交互に狙い撃ち・ばらまきを行う
		if(attackState == 0)
		{
			//一Way分処理
			for(int i = 0; i < 1; i++)
			{
				//弾の配置
				GameObject bullet = Instantiate(hormingPrefab) as GameObject;
				
				//位置を指定
				bullet.transform.position = refTransform.position;
				
				//角度を指定
				float defAngle = 270 * deg2Rad;
				// 270° gives x = 0, z = -1, so the homing shot starts heading toward -z. Its
				// EnemyAttackGuideShot component is then given the speed, this direction and the
				// player's transform.
				pos.x = MyMath.t_Cos(defAngle);
				pos.z = MyMath.t_Sin(defAngle);

				//移動コンポーネント追加
				EnemyAttackGuideShot sc = (EnemyAttackGuideShot)bullet.GetComponent( "EnemyAttackGuideShot" );
				
				//移動コンポーネントの初期化
				sc.Init(shotVelocity, pos, GameManager.GetPlayerTransform());
			}
			
			// The state advances from 0 to 1, so the next call fires the aimed spread.
			attackState++;
		}
		else if(attackState == 1)
		{
			//プレイヤーへの弾道判定
			playerRadian = Mathf.Atan2(refPlayerTransform.position.z - refTransform.position.z, refPlayerTransform.position.x - refTransform.position.x);
			// Atan2(dz, dx) gives the angle from +x toward +z, in -π to π radians. It is converted
			// to degrees and stored as the target angle for the 60-wide spread.
			playerAngle = rad2Deg * playerRadian;

			//角度を指定
			attackParameter.targetAngle = playerAngle;
			CreateShotWay(60.0f);

			//次回はホーミング弾
			attackState = 0;
		}
	}
	
	//-------------------------------
	// 攻撃の方法
	//-------------------------------
	protected virtual void Attack_C()
	{
		//弾と弾の角度幅を指定
		float width = 15.0f;

		//攻撃状態で分岐
		if(attackState == 0)
		{
			//上に発射
			playerAngle = 90;
			// The cycle runs state 0 up at 90°, state 1 left and right at 0° and 180° (two volleys
			// in one call), and state 2 down at 270°. The modulo then wraps the state 0→1→2→0.
			CreateShotWay(width);
		}
		else if(attackState == 1)
		{	
			//左右に発射
			playerAngle = 0;
			CreateShotWay(width);
			playerAngle = 180;
			CreateShotWay(width);
		}
		else if(attackState == 2)
		{
			//下に発射
			playerAngle = 270;
			CreateShotWay(width);
		}

		//状態はループ
		attackState = (attackState + 1) %3;
	}
	
	//----------------------------------
	// 死亡処理
	//----------------------------------
	protected override void DeathUpdate()
	{
		//スコア追加
		Score.AddScore(50);
		
		//経験値追加
		GameManager.AddExperience(GameManager.EXP.MIDDLE);
		
		//爆発エフェクトを生成
		GameObject prefab = Instantiate(explosionPrefab) as GameObject;
		// The explosion spawns at the mid-boss's own position.
		prefab.transform.position = refTransform.position;

		//最高ランクの隠し仕様
		if(GameManager.GetGameRank() == 10)
		{
			// attackNum is forced to 1 before aiming at the player and creating the attack, so
			// this rank-10 death sends out one attack.
			attackNum = 1;
			CalculateToPlayer(attackParameter);
			CreateAttack();
		}
		
		//SE再生
		if(enemyId >= (int)ENEMY_TYPE.BOSS_WHOLE + 1 && enemyId <= (int)ENEMY_TYPE.BOSS_WHOLE + 5)
			MySound.Play(MySound.SOUND_LIST.SE_EXPLOSION_BOSS, MySound.SOUND_MENU.CREATE_ONCE);
		else
			MySound.Play(MySound.SOUND_LIST.SE_EXPLOSION_ZAKO, MySound.SOUND_MENU.CREATE_ONCE);
	}
}
