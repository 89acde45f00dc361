/*
 * Fires a ring-shaped shot forward that keeps growing each frame, with damage and growth rate set
 * by the weapon level. It is destroyed once Hit.HitScreenOutSurplus reports it past the screen,
 * and it damages through UpdateEnterPlayer on trigger entry.
 */
using UnityEngine;

//前方に発射されるスパーク
public class RingLaser : AttackBase
{
	private float time;

	public float expantion;

	public float velocity;
    

    protected override void InitEachClass()
	{
		// Speed is set once here; from then on the Rigidbody moves the ring.
		GetComponent<Rigidbody>().velocity = Vector3.forward * velocity;
        waitAttackFrame = 1;

        //音登録
        hitSound = MySound.SOUND_LIST.SE_HIT_VALCAN;

        int level = GameManager.GetWeaponLevel();

        float[] ap = { 1f, 1.5f, 2f };
        float[] ex = { 0.5f, 1f };

        // Level 0-1 uses 1, level 2-3 uses 1.5 and level 4-5 uses 2. The level must be 0 to 5 or
        // this index runs past the table.
        this.attackPoint *= ap[level / 2];
        // Even levels halve the growth rate and odd levels keep it; level 3, for example, gives
        // damage times 1.5 and growth times 1.
        this.expantion *= ex[level % 2];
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
        

		//自分のスケールを取得
        Vector3 scale = refTransform.localScale;
		
		//x軸とy軸を+する
        scale.x += this.expantion;
        scale.y += this.expantion;
        // Growth is per frame, and depth grows at a tenth of the width's rate, so the ring widens
        // far faster than it thickens.
        scale.z += this.expantion * 0.1f;
		
		//自分にスケールをセット
		refTransform.localScale = scale;
	}

//----------------------------------------------
//	当たった瞬間の処理
//----------------------------------------------
	void OnTriggerEnter(Collider other)
    {
        this.UpdateEnterPlayer(other);
    }
}
