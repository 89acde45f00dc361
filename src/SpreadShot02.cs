/*
 * Creates a sphere-shaped burst whose size and lifetime come from the weapon level. It damages
 * through UpdateStayPlayer while colliders stay inside it. It holds its full size for its
 * lifetime, then turns its collider off and shrinks to nothing over 0.2 seconds before destroying
 * itself.
 */
using UnityEngine;

//全方位360度に当たり判定がある
public class SpreadShot02 : AttackBase
{
	//消すまでの時間
	private float moyomoyoTime;
	
	//ともよもよ消される用
	private float time;
	
	//最初の大きさ
	private Vector3 initScale;

    private int state;
    private float angle;
    private float changeAngle;
    
    
	//-----------------------------------------------------------
	//		Init初期化
	//-----------------------------------------------------------
	protected override void InitEachClass()
	{
		time = 0;
		initScale = refTransform.localScale;

        state = 0;
        angle = 0;
        // Angle grows by this amount each frame in UpdateEachClass.
        changeAngle = 15;

        waitAttackFrame = 3;

        //音登録
        hitSound = MySound.SOUND_LIST.SE_HIT_VALCAN;

        int level = GameManager.GetWeaponLevel();

        float[] scale = { 1, 2, 3 };
        float[] timeTable = { 2, 3 };

        // The scale index is level / 2 and the lifetime index is level % 2. Level 3, for example,
        // gives scale 2 and lifetime 3 s. A level outside 0 to 5 would run past the scale table.
        float bairitu = scale[level / 2];

        initScale = new Vector3(bairitu, bairitu, bairitu);

        this.moyomoyoTime = timeTable[level % 2];

        refTransform.localScale = initScale;
	}

	protected override void StartEachClass()
	{
		Vector3 pos = refTransform.position;
		// Height 3 matches the height SpreadShot01 uses when it spawns this burst from an enemy
		// hit.
		pos.y = 3;
		refTransform.position = pos;
	}

	//-----------------------------------------------------------
	//	更新
	//-----------------------------------------------------------
	protected override void UpdateEachClass()
	{
        //演出
		time += Time.deltaTime;
        angle += changeAngle;

        //ともよもよを開始するまで待つ
        if (state == 0)
        {
            //大きさを小さくする
            if (time > this.moyomoyoTime)
            {
                // The shrink starts on the next frame, measured from moyomoyoTime, so time already
                // spent past it counts.
                state++;
            }
        }
        //ともよもよ開始
        else
        {
            //大きさを小さくする
            Vector3 scale = initScale;

            //消える演出
            float size = ((time - this.moyomoyoTime) / 0.2f) * initScale.x;

            scale.x -= size;
            scale.y -= size;
            scale.z -= size;

            // Once shrinking starts, the collider is off, so a fading burst deals no more damage.
            this.GetComponent<Collider>().enabled = false;


            if (scale.x <= 0)
            {
                Destroy(this.gameObject);
            }
            else
            {
                refTransform.localScale = scale;
            }
        }
	}

//----------------------------------------------
//	HIT時処理
//----------------------------------------------
    void OnTriggerStay(Collider other)
    {
        // Damage is handled in the base class on every stay event.
        UpdateStayPlayer(other);
    }
	
}
