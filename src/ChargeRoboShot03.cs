/*
 * Runs a homing missile as a plain MonoBehaviour. Init sets speed, launch direction and target,
 * and Start then points the missile along that direction and attaches a particle trail. Each frame
 * it bends toward the target for its first 4 seconds, moves at constant speed, and is destroyed
 * off screen or on any trigger contact.
 */
using UnityEngine;

//なんか追いかける
public class ChargeRoboShot03 : MonoBehaviour
{
    public GameObject hitEffectPrefab;
    public GameObject effectParticle;


    //強さ
    private float attackPoint;      

	//弾の速さ
	private float velocity;
	
	//動く方向
	private Vector3 moveVector;
	
	//1フレーム動いた量
	private Vector3 move;
	
	//1フレーム前の位置
	private Vector3 beforePosition;
	
	private Transform refTargetTransform;

    //計算用
    private float deg2Rad;

    private Transform refTransform;


    /// <summary>
    /// Declared but not read in this class.
    /// </summary>
    private float waitChangeMoveTime;

    private Transform[] refEffectTransform;
    private float limitTime;


    void Start()
    {
        // The missile homes only while this countdown is positive.
        this.limitTime = 4.0f;

        refTransform = base.transform;

        // Relies on Init having already set moveVector; Unity runs Start after the code that
        // instantiated the object, so Init called right after Instantiate comes first.
        refTransform.forward = moveVector;

        refEffectTransform = new Transform[1];

        refEffectTransform[0] = (GameObject.Instantiate(effectParticle) as GameObject).transform;
        refEffectTransform[0].position = refTransform.position;
        // The trail is parented to the missile so it moves with it.
        refEffectTransform[0].parent = this.transform;

        // Overwrites any strength; this missile always uses 40.
        this.attackPoint = 40;
    }


    void Update()
    {
        //経過時間を取る
        float deltaTime = Time.deltaTime;

        Vector3 position = refTransform.position;


        //4秒経ったら、追尾しない
        this.limitTime -= deltaTime;

        if (this.limitTime > 0 && this.refTargetTransform != null)
        {
            Vector3 ve = (this.refTargetTransform.position - position).normalized;

            // Adds 0.2 of a unit vector toward the target and then renormalizes, so the heading
            // turns gradually instead of snapping toward the target.
            moveVector += ve * 0.2f;

            moveVector.Normalize();
        }

        //移動量計算
        this.move = this.moveVector * this.velocity * deltaTime;

        //位置を代入
        position += move;

        //移動
        refTransform.position = position;


        // Faces the model along the current heading each frame.
        refTransform.forward = this.moveVector;


		//画面外に行ったらDestroy
        if (Hit.HitScreenOutSurplus( ref position))
        {
            Destroy(this.gameObject);
        }
    }


    //値先進
    public void Init(float velocity, float angle, Transform target)
    {
        this.refTargetTransform = target;

        this.velocity = velocity;

        // 呼ばれたときはラジアンで受け取っているので度化する
        deg2Rad = 3.1415927f / 180.0f;   //PI / 180

        // deg2Radを使ってラジアンでXYの移動向きを変更
        float radPosition = angle * deg2Rad;

        // The angle is turned from degrees to radians for the XY part, and -1 on Z tilts the
        // missile along negative Z. At angle 0 the vector is (1, 0, -1), which normalizes to about
        // (0.707, 0, -0.707).
        this.moveVector = new Vector3(MyMath.t_Cos(radPosition), MyMath.t_Sin(radPosition), -1);

        this.moveVector.Normalize();
    }

//----------------------------------------------
//	HIT時処理
//----------------------------------------------
    void OnTriggerEnter(Collider other)
    {
        Vector3 pos;

        // The hit effect is placed at the other object's position, not the missile's.
        pos = other.gameObject.transform.position;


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
        obj.transform.position = pos;

        MySound.Play(MySound.SOUND_LIST.SE_HIT_LAUNCHAR, MySound.SOUND_MENU.CREATE_ONCE);

        // パーティクル削除
        Destroy(this.gameObject);
    }
}
