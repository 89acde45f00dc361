/*
 * Spreads a burst of pellets: it spawns one pellet per frame, each with a random speed and angle,
 * until createNum are out, then destroys itself. Before Init, createNum is 0, so it goes away on
 * its first Update.
 */
using UnityEngine;

/**
 * @class EnemyAttackShotGun
 * @brief エネミーの 攻撃
 */
public class EnemyAttackShotGun : MonoBehaviour {
	/// <summary>
	/// The ±30° spread used by the three-argument Init.
	/// </summary>
	private const float RANDOM_ANLGE = 30.0f;	//! 角度の乱数範囲
	private const float VELOCITY_MIN = 2.0f;	//! 移動の乱数範囲
	
	[SerializeField]
	public GameObject attackPrefab;		//! 攻撃のプレファブ
	
	private Transform refTransform;
	private int createNum;		//! 生成数
	private float moveVelocity;	//! 移動速度
	private float moveAngle;		//! 移動先の角度
	private float deg2Rad;			//! 度数法から弧度法への変換用の変数
	private float randomAngle;				//! ランダム角度に使用する
	
	/**
	 * @brief 初期化
	 * 
	 * @param num   : 生成数
	 * @param velocity  : 移動速度
	 * @param angle : 移動先の角度
	 */
	public void Init(int num, float velocity, float angle) {
		createNum = num;
		moveVelocity = velocity;
		moveAngle = angle;
		// Degrees-to-radians factor, π / 180.
		deg2Rad = Mathf.PI / 180.0f;
		randomAngle = RANDOM_ANLGE;
	}
	
	/**
	 * @brief 初期化 ランダムの範囲を指定
	 * 
	 * @param num	: 	生成数
	 * @param velocity : 	移動速度
	 * @param angle	:	移動先の角度
	 * @param random	: ランダムの範囲
	 */
	public void Init(int num, float velocity, float angle, float random) {
		Init(num, velocity, angle);
		// Passing 0 gives no spread.
		randomAngle = random;
	}
	
	void Awake() {
		refTransform = transform;
	}
	
	void Update() {
		if (createNum <= 0) {
			// 消滅
			Destroy(gameObject);
		} else {
			// Speed jitter of ±5%; a velocity of 10 gives 9.5 to 10.5.
			float vel = Random.Range(moveVelocity * 0.95f, moveVelocity * 1.05f);
			float rad = moveAngle;
			if (randomAngle != 0) {
				rad += Random.Range(-randomAngle, randomAngle);
			}
			float movefRad = rad * deg2Rad;
			// Angle 0 points along +x and 90 along +z, on the XZ plane.
			Vector3 move = new Vector3(MyMath.t_Cos(movefRad), 0, MyMath.t_Sin(movefRad)) * vel;
			GameObject obj = Instantiate(attackPrefab) as GameObject;
			obj.transform.position = refTransform.position;
			obj.GetComponent<Rigidbody>().velocity = move;
			createNum--;
		}
	}
}
