/*
 * Flies a boomerang shot on a turning path in the XZ plane, brings it back to the player, and
 * removes it when it arrives. StartEachClass detaches the shot from its parent but keeps that
 * parent as the player to return to. It also turns the launch velocity into a speed, a unit
 * heading and a target point, then zeroes the Rigidbody so movement is driven from the transform.
 * Set must supply the start angle and turn side before the first Update. UpdateEachClass then runs
 * a state machine: turn outward, curve back toward the player, then a straight timed return.
 */
using UnityEngine;

public class BoomerangShot : AttackBase
{
    private Rigidbody refRigidbody;
    private Transform refPlayerTransform;
    private Vector3 moveVector;
    /// <summary>
    /// The point one second of travel ahead at the launch velocity; state 0 steers toward it.
    /// </summary>
    private Vector3 targetPosition;

    private float time;

    //計算用
    private float deg2Rad;

    /// <summary>
    /// Phase counter raised by state++ in UpdateEachClass: 0 is the outward turn, 1 the curve back
    /// toward the player, 2 the timed return that ends in Destroy.
    /// </summary>
    private int state;
    /// <summary>
    /// Heading in degrees in the XZ plane; each frame it is converted to radians to rebuild
    /// moveVector.
    /// </summary>
    private float angle;
    /// <summary>
    /// Turn rate in degrees per second; its sign can be flipped when state 1 ends.
    /// </summary>
    private float changeAngle;
    private float velocity;
    private float changeTime;
    private float initAngle;

    /// <summary>
    /// Either +1 or -1; chosen in Set from the start angle and passed to the rolling effect.
    /// </summary>
    private float rollDirection;

    private EffectRolling effectScript;

    private float playerToRadius;
    /// <summary>
    /// Seconds left for the straight return in state 2, taken as remaining distance over speed when
    /// state 1 ends.
    /// </summary>
    private float reachTime;


    protected override void InitEachClass()
    {
        refRigidbody = (Rigidbody)GetComponent<Rigidbody>();

        waitAttackFrame = 1;

        //計算用
        deg2Rad = 3.1415927f / 180.0f;

        //音登録
        hitSound = MySound.SOUND_LIST.SE_HIT_VALCAN;

        // Looked up here because Set calls RollDirection on it, so Set depends on this having run.
        this.effectScript = (EffectRolling)this.GetComponent("EffectRolling");
    }

    protected override void StartEachClass()
    {
        // The parent is read before it is cleared, so the shot still knows whom to return to after
        // it stops following that transform.
        this.refPlayerTransform = refTransform.parent;
        refTransform.parent = null;


        //初期移動ベクトルを取得
        moveVector = refRigidbody.velocity;

        // Only the speed is kept; from here on, direction comes from angle.
        velocity = moveVector.magnitude;

        // Zeroing the Rigidbody velocity stops physics from adding to the manual transform
        // movement below.
        refRigidbody.velocity = Vector3.zero;

        // Must be computed before Normalize, while moveVector still has its full length.
        targetPosition = refTransform.position + moveVector;

        //ベクトルの加工
        moveVector.Normalize();

        //回転時間で値を算出
        this.changeTime = 0.5f;

        // With changeTime 0.5 this is 360 degrees per second, so a 0.5 second phase can sweep up
        // to 180 degrees.
        changeAngle = (180.0f) / changeTime;
    }



    protected override void UpdateEachClass()
    {
        float deltaTime = Time.deltaTime;

        //射出
        if (state == 0)
        {
            float x1, x2, y1;

            //指定地点に対して、まっすぐ向いているか
            x1 = targetPosition.x - refTransform.position.x;
            y1 = targetPosition.z - refTransform.position.z;

            // This is the Y part of the cross product of the heading with the vector to the
            // target, and its sign shows which side the target is on. A result of exactly 0 means
            // the shot is aimed straight at it, so angle is left unchanged.
            x2 = moveVector.x * y1 - moveVector.z * x1;


            //どちらに回転するか
            if (x2 < 0)
            {
                angle -= changeAngle * deltaTime;
            }
            else if (x2 > 0)
            {
                angle += changeAngle * deltaTime;
            }


            //まっすぐ向いたら、回転開始
            time += deltaTime;

            // The phase is timed rather than ending when the shot is aligned; it switches after
            // changeTime, whatever the current heading.
            if (time >= changeTime)
            {
                state++;
                time = 0;

                // The heading is reset from the start angle, not kept from the turn. At exactly 90
                // it moves one degree toward rollDirection; otherwise it moves two degrees toward
                // 90. For example, a start of 60 becomes 62 and a start of 120 becomes 118.
                if (initAngle == 90)
                {
                    angle = initAngle + rollDirection;
                }
                else if (initAngle > 90)
                {
                    angle = initAngle - 2;
                }
                else
                {
                    angle = initAngle + 2;
                }
            }



            //移動
            moveVector.x = MyMath.t_Cos(angle * deg2Rad);
            moveVector.z = MyMath.t_Sin(angle * deg2Rad);

            // Speed stays constant and only the heading changes, so the shot travels velocity
            // units per second along its current angle.
            refTransform.position = refTransform.position + moveVector * velocity * deltaTime;
        }
        //回転
        else if (state == 1)
        {
            float x1, x2, y1;

            //指定地点に対して、まっすぐ向いているか
            x1 = this.refPlayerTransform.position.x - refTransform.position.x;
            y1 = this.refPlayerTransform.position.z - refTransform.position.z;

            // The same side test as in state 0, this time against the player's live position, so
            // the curve follows a moving player.
            x2 = moveVector.x * y1 - moveVector.z * x1;


            //どちらに回転するか
            if (x2 < 0)
            {
                angle -= changeAngle * deltaTime;
            }
            else if (x2 > 0)
            {
                angle += changeAngle * deltaTime;
            }


            //移動
            moveVector.x = MyMath.t_Cos(angle * deg2Rad);
            moveVector.z = MyMath.t_Sin(angle * deg2Rad);

            refTransform.position = refTransform.position + moveVector * velocity * deltaTime;




            //戻って来る時間まで待つ
            time += deltaTime;

            if (time > changeTime)
            {
                //進行方向が変わっていたら、戻す
                if (x2 < 0)
                {
                    // A negative cross result at the end of the curve reverses the turn sign.
                    this.changeAngle *= -1;
                }


                playerToRadius = (this.refPlayerTransform.position - refTransform.position).magnitude;
                // Fixes the return time so the shot would cover the current gap at its launch
                // speed; state 2 then moves faster if the player moves away.
                this.reachTime = playerToRadius / velocity;

                state++;
            }


            //プレイヤーに当たったから消える
            if (x1 * x1 + y1 * y1 < 1)
            {
                // Checks the horizontal distance only: a squared distance under 1 means within one
                // unit in XZ, whatever the Y values.
                Destroy(this.gameObject);
            }
        }
        //高速で戻ってくる
        else if(state == 2)
        {
            this.reachTime -= deltaTime;

            float length = (this.refPlayerTransform.position - refTransform.position).magnitude;
            if (this.reachTime > 0)
            {
                // The step is the remaining distance over the remaining time. For example, a gap
                // of 6 with 0.5 s left and a 0.02 s frame gives 0.24; the clamp below stops a step
                // from going past the player when reachTime is tiny.
                float ratio = (length / this.reachTime) * deltaTime;

                if (ratio > length)
                {
                    ratio = length;
                }

                this.moveVector = (this.refPlayerTransform.position - refTransform.position).normalized * ratio;

                refTransform.position = refTransform.position + moveVector;

                //プレイヤーに当たったから消える
                float x1 = this.refPlayerTransform.position.x - refTransform.position.x;
                float y1 = this.refPlayerTransform.position.z - refTransform.position.z;

                if (x1 * x1 + y1 * y1 < 1)
                {
                    Destroy(this.gameObject);
                }
            }
            else
            {
                // When the return time runs out, the shot is removed even if it has not reached
                // the player.
                Destroy(this.gameObject);
            }
        }
        //画面から消えるまで
        else
        {
            // Checks the screen edge only once every 0.2 seconds rather than every frame.
            time -= Time.deltaTime;

            if (time < 0)
            {
                time = 0.2f;

                if (Hit.HitScreenOutSurplus(refTransform.position.x, refTransform.position.z))
                {
                    Destroy(this.gameObject);
                }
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



        // Enemies and items take the same damage call; any other tagged collider still gets the
        // effect and sound below.
        if (other.gameObject.tag == "Enemy")
        {
            other.gameObject.SendMessage("AddDamage", attackPoint);
        }
        else if (other.gameObject.tag == "Item")
        {
            other.gameObject.SendMessage("AddDamage", attackPoint);
        }


        // 爆発エフェクト生成
        GameObject obj = Instantiate(hitEffectPrefab) as GameObject;
        // The effect is placed at the shot's position, not the collider's.
        obj.transform.position = refTransform.position;

        MySound.Play(hitSound, MySound.SOUND_MENU.ONCE);
    }


    public void Set(float ap, float angle)
    {
        attackPoint = ap;
        // Both start at the same value: angle changes during flight, and initAngle is kept for the
        // reset at the end of state 0.
        this.initAngle = this.angle = angle;

        if (initAngle < 90)
        {
            rollDirection = -1;
        }
        else if (initAngle > 90)
        {
            rollDirection = 1;
        }
        else
        {
            // The integer form of Random.Range excludes the upper bound, so this gives 0 or 1 and
            // an even choice of side.
            int rand = Random.Range(0, 2);

            if (rand == 0)
            {
                rollDirection = 1;
            }
            else
            {
                rollDirection = -1;
            }
        }

        // Keeps the visual spin matching the side chosen here.
        effectScript.RollDirection(rollDirection);
    }
}
