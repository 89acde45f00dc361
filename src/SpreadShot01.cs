/*
 * Runs a bullet that travels at a fixed speed set through SetData and bursts on contact. Hitting
 * an enemy or item spawns spreadPrefab and destroys the bullet. Every trigger contact plays a
 * sound, and the bullet is destroyed once Hit.HitScreenOutSurplus reports it off screen.
 */
using UnityEngine;

//敵に当たると円形に飛び散る球体
public class SpreadShot01 : AttackBase
{
	//消去用
	private float time;
	
	//速さ
	private const float VELOCITY = 20;
	
	//拡散弾
	public GameObject spreadPrefab;

	protected override void InitEachClass()
    {
        waitAttackFrame = 1;

        //音登録
        hitSound = MySound.SOUND_LIST.SE_HIT_VALCAN;
	}

	protected override void UpdateEachClass()
	{
		//画面外に行ったら消す
		time -= Time.deltaTime;
		
		if( time < 0 )
		{
			// Time starts at 0, so the first frame checks at once, and later checks come every 0.2
			// seconds.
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
	void OnTriggerEnter( Collider other )
	{
        if (other.gameObject.tag == "Enemy")
        {
            //爆発
            GameObject obj = Instantiate(spreadPrefab) as GameObject;

            //値代入
            Vector3 pos = refTransform.position;
            // The burst from an enemy hit is placed at height 3; an item hit keeps the bullet's
            // own height.
            pos.y = 3;
            obj.transform.position = pos;

            Destroy(this.gameObject);
        }
        else if (other.gameObject.tag == "Item")
        {
            //爆発
            GameObject obj = Instantiate(spreadPrefab) as GameObject;

            //値代入
            obj.transform.position = refTransform.position;

            Destroy(this.gameObject);
        }

        // Plays for every trigger contact, including colliders with neither tag.
        MySound.Play(MySound.SOUND_LIST.SE_HIT_VALCAN, MySound.SOUND_MENU.ONCE);
	}

	//-----------------------------------------------------------
	//	移動速度代入
	//-----------------------------------------------------------
	public void SetData( ref Vector3 direction )
	{
		// The speed is 20 times the length of direction, so a unit vector gives exactly 20.
		GetComponent<Rigidbody>().velocity = direction * VELOCITY;
		refTransform.forward = direction;
	}
}
