/*
 * Orbits a single hammer around a center transform and hits things it touches. Set gives the start
 * angle and radius, and StartEachClass takes the parent as the center and then detaches. Each
 * frame the hammer's position is rebuilt from the center's live position, the orbit offset and the
 * current angle, so it follows the center as it moves. Setting deleteFlag ends it within the same
 * update.
 */
using UnityEngine;




public class RollingHammer02 : AttackBase
{
    //追従するプレイヤーのTransform
    protected Transform refPlayerTransform;

    //ぐるぐる回る半径の限界値
    protected float limitLength;

    //ぐるぐる回り中の回転半径
    protected float nowLength;

    //伸びる速さ = 縮む速さ
    protected float lengthSpeed;

    //回る速さ
    protected float rollSpeed;

    //回ってる角度
    protected float rollAngle;

    //計算用
    protected float deg2Rad;
    

    //自身のタイムアウト
    protected float time;

    //状態
    protected int state;

    /// <summary>
    /// Stored here, but the delete branch fetches the Rigidbody again on its own.
    /// </summary>
    protected Rigidbody refRigidbody;

    /// <summary>
    /// 回る向き
    /// </summary>
    protected int rollDirection;

    /// <summary>
    /// プレイヤーに対しての回転開始中心位置
    /// </summary>
    protected Vector3 rollOrigin;



    /// <summary>
    /// Defaults for the orbit; Set later overwrites the start angle and radius.
    /// </summary>
    protected override void InitEachClass()
    {
        waitAttackFrame = 1;

        //音登録
        hitSound = MySound.SOUND_LIST.SE_HIT_VALCAN;
        limitLength = 5;

		// Radians per second, because rollAngle is fed straight into the trig calls without
		// deg2Rad.
		rollSpeed = 8;

		lengthSpeed = 6;
                
		deg2Rad = 3.1415927f /  180;

        rollAngle = 0;

        refRigidbody = GetComponent<Rigidbody>();

        this.nowLength = this.limitLength;

    }

    protected override void StartEachClass()
    {
        refPlayerTransform = refTransform.parent;

        refTransform.parent = null;
    }

    protected override void UpdateEachClass()
    {
        //経過時間を取る
        float deltaTime = Time.deltaTime;



        if (state == 0)
        {
            //ローリング
            rollAngle += rollSpeed * deltaTime * rollDirection;

            this.RADREV(ref rollAngle);

            float ang = rollAngle;

            Vector3 playerPos = refPlayerTransform.position;

            playerPos += this.rollOrigin;

            // The hammer's position is set directly from the center each frame rather than moved
            // by physics, so it keeps its radius even when the center moves.
            playerPos.x += MyMath.t_Cos(ang) * this.nowLength;
			playerPos.z += MyMath.t_Sin(ang) * this.nowLength;

            refTransform.position = playerPos;

            //削除
            if (deleteFlag)
            {
                float time = 0.3f;
                Vector3 ve = new Vector3(Mathf.Cos(ang), 0, Mathf.Sin(ang));

                // With rollSpeed 8 and time 0.3, rot is 360 / 2.4 = 150. Area with limitLength 5
                // is about 78.54, so the launch speed comes out near 0.52 along the current radial
                // direction.
                float rot = 360 / (rollSpeed * time);
                float area = limitLength * limitLength * 3.1415927f;

                float linerScala = area / rot;

                this.GetComponent<Rigidbody>().velocity = ve * linerScala;

                state = 1;

                // Destroy follows the launch in the same frame.
                Destroy(this.gameObject);
            }
        }
        else if(state == 1)
        {
            //画面外に行ったら消す
            time -= Time.deltaTime;

            if (time < 0)
            {
                time = 0.2f;

                // Checks the screen edge once every 0.2 seconds rather than every frame.
                if (Hit.HitScreenOutSurplus(refTransform.position.x, refTransform.position.z))
                {
                    Destroy(this.gameObject);
                }
            }
        }

        
    }

//----------------------------------------------
//	当たった瞬間の処理
//----------------------------------------------
    void OnTriggerEnter(Collider collider)
    {
        //当たり判定がオンになるまで待つ
        if (!attackFlag)
        {
            return;
        }

        string me = collider.gameObject.tag;
        if (me == "Enemy")
        {
            // Enemies take damage, while objects tagged AttackEnemy are removed outright.
            collider.gameObject.SendMessage("AddDamage", attackPoint);
        }
        else if (me == "AttackEnemy")
        {
             Destroy(collider.gameObject);
        }
        
        // 爆発エフェクト生成
        GameObject obj = Instantiate(hitEffectPrefab) as GameObject;
        // The effect and sound play for any trigger contact after attackFlag is set, not only for
        // the two tags above.
        obj.transform.position = refTransform.position;
        
        MySound.Play(hitSound, MySound.SOUND_MENU.ONCE);
    }


    public void Set(int type, float ap, float angle ,float length)
    {
        //強さなどの代入
        attackPoint = ap;

        // Every hammer orbits the same way around a zero offset, so hammers stay evenly spaced.
        rollDirection = -1;

        rollOrigin = new Vector3(0, 0, 0);

        rollAngle = angle;

        nowLength = length;
    }

    public override void MyDestroy()
    {
        deleteFlag = true;

        // Raising the flag and destroying at once means the flagged branch in UpdateEachClass may
        // never run for this object.
        Destroy(this.gameObject);
    }
}
