/*
 * Runs a charged shot that damages enemies on trigger contact once attackFlag is set, playing a
 * sound and hit effect there. It is destroyed after Hit.HitScreenOutSurplus reports it off screen.
 */
using UnityEngine;

public class ChargeShot : AttackBase
{
	//消去用
	private float time;

	protected override void InitEachClass()
	{
        waitAttackFrame = 1;

        //音登録
        hitSound = MySound.SOUND_LIST.SE_HIT_LAUNCHAR;
	}

	protected override void UpdateEachClass()
	{
		//画面外に行ったら消す
		time -= Time.deltaTime;
		
		if( time < 0 )
		{
			// Time is not reset after it drops below 0, so once that happens this check runs every
			// frame.
			if( Hit.HitScreenOutSurplus( refTransform.position.x , refTransform.position.z ) )
			{
				Destroy(this.gameObject);
			}
		}
	}
	
//----------------------------------------------
//	HIT時処理
//----------------------------------------------
	void OnTriggerEnter(Collider other)
	{
        //当たり判定がオンになるまで待つ
        if (!attackFlag)
        {
            return;
        }

		if( other.gameObject.tag == "Enemy" )
		{
			other.gameObject.SendMessage("AddDamage",attackPoint );
		}
        
		MySound.Play(hitSound, MySound.SOUND_MENU.CREATE_ONCE);

		// 爆発エフェクト生成
		GameObject obj = Instantiate(hitEffectPrefab) as GameObject;
		obj.transform.position = refTransform.position;
	}
}
