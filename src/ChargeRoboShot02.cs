/*
 * Grows a laser beam's width each frame up to a cap while keeping it facing world forward. It
 * deals damage through UpdateStayPlayer for as long as a collider stays inside it.
 */
using UnityEngine;

public class ChargeRoboShot02 : AttackBase
{
	//Lazorの大きさ
	private const float SCALE_MAX = 0.5f;

	//Lazorの大きさの現在地
	private Vector3 scale;

	//Lazorを大きくする処理
	private float scaleSpeed;
	
	//-----------------------------------------------------------
    //		初期化
    //-----------------------------------------------------------
	protected override void InitEachClass()
	{
		//LazorのScaleを取っておく
		scale = refTransform.localScale;
		
		//X方向だけワイドにしたいので
		scale.x = 0.03f;
		
		//x方向に1.08倍ずつ大きくする
		scaleSpeed = 1.08f;
		
		// Sets the thin starting width at once, so the first rendered frame does not show the
		// prefab's own width.
		refTransform.localScale = scale;
        waitAttackFrame = 3;

        //音登録
        hitSound = MySound.SOUND_LIST.SE_HIT_LASER;
	}
    
	//-----------------------------------------------------------
    //		更新
    //-----------------------------------------------------------
	protected override void UpdateEachClass()
	{
		//向きを固定する
		refTransform.forward = Vector3.forward;
		
        //Lazorを大きくする
		scale.x *= scaleSpeed;

		//規定の大きさになったらそれ以上大きくしない
		if( scale.x >= SCALE_MAX )
		{
			// Growth is per frame, not per second: 0.03 times 1.08 to the power n first reaches
			// 0.5 at n = 37, so about 37 frames whatever the frame rate.
			scale.x = SCALE_MAX;
		}
		
		//今の大きさにしてあげる
		refTransform.localScale = scale;
	}
	
//----------------------------------------------
//	HIT時処理
//----------------------------------------------
	void OnTriggerStay(Collider other)
	{
        // Damage is handled in the base class on every stay event, not once on entry.
        UpdateStayPlayer(other);
	}
	//-----------------------------------------------------------
	//		初期化(Attack側に生成されたら呼び出される)
	//-----------------------------------------------------------
	protected override void StartEachClass()
	{
		//位置調整
		Vector3 pos = refTransform.position;
		refTransform.position = pos;
		
		//向きを固定する
		refTransform.forward = Vector3.forward;
	}
}
