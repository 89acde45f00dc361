/*
 * Fires a forward-moving shot that freezes enemies instead of damaging them. On an enemy trigger
 * it sends Stop with its stop time and plays an effect and sound, and it stays alive to pass
 * through more targets. It is destroyed once Hit.HitScreenOutSurplus reports it off screen.
 */
using UnityEngine;

public class StanShot : AttackBase
{
	//消去用
	private float time;
    
	public float velocity;

    private float stopTime;
	

    protected override void InitEachClass()
	{
        waitAttackFrame = 1;
        // This value is sent as the Stop message argument on each enemy hit.
        this.stopTime = 20;

		// Speed is set once here; the Rigidbody moves the shot from then on.
		GetComponent<Rigidbody>().velocity = Vector3.forward * velocity;

        //音登録
        hitSound = MySound.SOUND_LIST.SE_HIT_VALCAN;
	}

    protected override void UpdateEachClass()
	{
		//画面外に行ったら消す
		time -= Time.deltaTime;
		
		if( time < 0 )
		{
			time = 0.2f;
			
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
		if( other.gameObject.tag == "Enemy" )
		{
            // Only objects tagged Enemy react; other contacts make no sound or effect.
            other.gameObject.SendMessage("Stop", this.stopTime);

			GameObject obj = Instantiate(hitEffectPrefab) as GameObject;
			obj.transform.position = refTransform.position;

            MySound.Play(MySound.SOUND_LIST.SE_HIT_VALCAN, MySound.SOUND_MENU.ONCE);
		}
	}
}
