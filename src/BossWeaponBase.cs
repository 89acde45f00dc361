/*
 * Shared timing and control for boss weapons: Awake sets the two timers and starts updateFunc on
 * UpdateJammer, and each frame, only while auto is set, Update runs whichever step updateFunc
 * points to. UpdateJammer holds the weapon idle until every jammer entry reads null, then hands
 * over to UpdateMain, which subclasses override to count attackRestTime down and fire. The setters
 * let outside code change shot counts, spread, boss form and timing while the weapon runs.
 */
using UnityEngine;

//==================================
//
//ボスの武器の親クラス
//
//
//==================================

public class BossWeaponBase : EnemyParameter
{

	protected	delegate void	voidFunc();
	
	/// <summary>
	/// Subclass countdowns multiply elapsed time by this while GameManager.IsEnemyAttack() is
	/// false, so the charge runs slower then.
	/// </summary>
	protected	const	float	CHARGE_INFLUENCE = 0.93500006f;//チャージ速度
	//--------------------------------------------
	public	 bool			auto;				//自動攻撃か
	public	 GameObject[]	attackJammerObject;	//攻撃ジャマーのリスト
	public	 GameObject		attackPrefab;		//攻撃プレファブ
	protected	float		attackSpanTime;		//攻撃間隔
	protected	float		attackRestTime;		//攻撃残り時間

	protected	float	stopRestTime;			//停止時間

	protected	voidFunc	updateFunc;

	protected	Transform	refTransform;		//位置参照用

	/// <summary>
	/// Starts as the jammer count; the fan weapons double their spread when it is 1.
	/// </summary>
	protected	int			sBossForm;			//ボスの形態

	protected	float		slipAngle = 9f;		//弾発射角度

	//初期化
	protected override void EachAwake()
	{
		refTransform = transform;
		updateFunc = UpdateJammer;

		attackSpanTime = waitAttackTime;
		attackRestTime = attackTime;

		sBossForm = attackJammerObject.Length;

		// Runs last so a subclass can overwrite the timers set above.
		EachAwakeInit();
	}

	//などクラスで実装する
	protected virtual void EachAwakeInit(){}

	//初期化前スタート
	void Start(){
		EachStart();
	}


	void Update()
	{
	
		if( !auto )return;

		updateFunc();
	}

	//などクラスで実装する
	protected virtual void EachStart(){}


	//ジャマー処理更新
	protected virtual void UpdateJammer()
	{
		for( int i = attackJammerObject.Length, j=0 ; j<i ; j++ ){
			if( attackJammerObject[j] != null ){
				return;
			}
		}
		
		// Reached only when every slot is null; a destroyed Unity object also compares equal to
		// null.
		updateFunc = UpdateMain;
	}

	//メイン処理更新
	protected virtual void UpdateMain()
	{
	}

	//停止処理更新
	protected virtual void UpdateStop()
	{
		stopRestTime -= Time.deltaTime;
		if( stopRestTime < 0f ){
			updateFunc = UpdateMain;
		}
	}

	//停止
	protected virtual void Stop( float time )
	{
	}

	//攻撃命令
	public virtual void OrderAttack()
	{
	}

	//自動攻撃フラグセット
	public virtual void SetAutoAttack( bool flag )
	{
		auto = flag;
	}

	protected override void SetParameter()
	{
		SetBossParameter();
	}

	public virtual void SetShotNum( int num )
	{
		attackNum			= num;
		attackNumHorming	= num;
		attackNumShotGun	= num;
		attackNumWay		= num;
	}

	//ボスの攻撃間隔セット
	public virtual void SetAttackTime( float time )
	{
		attackSpanTime = time;
	}
	//ボスの攻撃間隔を割合でセット
	public virtual void SetAttackTimeRatio( float ratio )
	{
		// Compounds with earlier calls: a span of 2 after ratios 0.5 and 0.5 becomes 0.5;
		// attackRestTime is untouched, so the change shows after the next reset.
		attackSpanTime *= ratio;
	}

	//攻撃中か
	public virtual bool IsAttack()
	{
		return false;
	}

	//ボスフォームをセットする
	public void SetBossForm( int form )
	{
		sBossForm = form;
	}

	//弾発射角度セット
	public void SetSlipAnlge( float angle )
	{
		slipAngle = angle;
	}

	public virtual void SetLaserTime( float time ){}

	//ジャマー取得
	public virtual bool IsJammer()
	{
		for( int i = attackJammerObject.Length, j=0 ; j<i ; j++ ){
			if( attackJammerObject[j] != null ){
				return true;
			}
		}
		
		return false;
	}

	public virtual void SetShotVelocityRatio( float ratio ){
		shotVelocity *= ratio;
	}
}
