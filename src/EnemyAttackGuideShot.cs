/*
 * Homing enemy shot. For limitTime seconds it turns its unit heading toward the target by at most
 * smooth degrees per second, then flies straight until it leaves the screen. Init must supply the
 * target, speed and heading before the first Update, and any trigger contact ends the shot.
 */
using UnityEngine;

/**
 * @class EnemyAttackGuideShot
 * @brief エネミーの 攻撃
 */
public class EnemyAttackGuideShot : EnemyAttackBase {
	
	private float velocity;
	private Vector3 moveVector;
	private Vector3 move;
	private Vector3 beforePosition;	//前回位置
	private float deg2Rad;
	private Transform refTargetTransform;
	private float waitChangeMoveTime;
	
	private float limitTime;
	private int state;
	private float smooth;
	
	// --- 初期化 ----------------------------------
	protected override void InitEachClass() {
		limitTime = 4.0f;
		waitAttackFrame = 1;
		hitSound = MySound.SOUND_LIST.SE_HIT_VALCAN;
		smooth = 6.0f;
	}
	
	// --- 初期化の後に呼ばれる --------------------------
	protected override void StartEachClass() {
	}
	
	// --- フレーム毎の処理 ----------------------------
	protected override void UpdateEachClass() {
		
		//デルタタイム
		float dt = Time.deltaTime;
		// smooth is the turn rate in degrees per second.
		float maneuv = smooth;//機動性　maneuverbility
		
		//誘導処理
		switch (state) {
		case 0:
			float ex = refTransform.position.x;
			float ey = refTransform.position.z;
			float vx = moveVector.x;
			float vz = moveVector.z;
			float bx = moveVector.x;
			float bz = moveVector.z;
			float dx;
			float dz;
			
			//targetまでの方向単位ベクトルを求める
			float tx = refTargetTransform.position.x;
			float tz = refTargetTransform.position.z;
			// d is the distance to the target on the XZ plane. At zero distance the desired
			// direction falls back to (0, velocity) along +z.
			float d = Mathf.Sqrt((tx-ex)*(tx-ex) + (tz-ey)*(tz-ey));
			if(d != 0){
				dx = (tx - ex)/d;
				dz = (tz - ey)/d;
			}else{
				dx = 0.0f;
				dz = velocity;
			}
			//次の候補ベクトルの算出
			float rad = Mathf.Deg2Rad * maneuv * Time.deltaTime;
			// n1 is the current heading b rotated by +rad. n2, below, is b rotated by −rad.
			float n1x = MyMath.t_Cos(rad) * bx - MyMath.t_Sin(rad) * bz;
			float n1z = MyMath.t_Sin(rad) * bx + MyMath.t_Cos(rad) * bz;
			
			//ベクトル選択
			if(bx*dx+bz*dz >= bx*n1x+bz*n1z){
				vx = dx;
				vz = dz;
			}else{
				float n2x = MyMath.t_Cos(rad) * bx + MyMath.t_Sin(rad) * bz;
				float n2z = -MyMath.t_Sin(rad) * bx + MyMath.t_Cos(rad) * bz;
				float dtx = tx - ex;
				float dtz = tz - ey;
				
				if(dtx*n1x+dtz*n1z >= dtx*n2x+dtz*n2z){
					vx = n1x;
					vz = n1z;
				}else{
					vx = n2x;
					vz = n2z;
				}
			}
			moveVector.x = vx;
			moveVector.z = vz;
			//進行方向を求める
			moveVector.y = 0.0f;
			
			// After 4 s the shot leaves state 0 and its heading is no longer updated.
			limitTime -= dt;
			
			if (limitTime < 0) {
				state++;
			}
			break;
		default:
			break;
		}
		
		// Moves at half the speed passed to Init. Rotation keeps the heading's length, so the
		// speed stays constant.
		Vector3 pos = refTransform.position + moveVector * dt * velocity;
		//位置の遷移
		refTransform.position = pos;
		//向きの遷移
		refTransform.forward = moveVector;
		
		// The off-screen check runs only after homing ends.
		if (state != 0) {
			if (Hit.HitScreenOutSurplus(refTransform.position.x, refTransform.position.z)) {
				Destroy(gameObject);
			}
		}
	}
	
	void OnTriggerEnter(Collider other) {
		// Apart from the frame gate, any trigger contact plays the effect and removes the shot;
		// only a Player-tagged target takes damage.
		if (!attackFlag) return;
		
		GameObject hitObject = other.gameObject;
		if (hitObject.tag == "Player") {
			hitObject.SendMessage("AddDamage", -attackPoint);
		}
		
		GameObject effect = Instantiate(hitEffectPrefab) as GameObject;
		effect.transform.position = refTransform.position;
		MySound.Play(hitSound, MySound.SOUND_MENU.CREATE_ONCE);
		Destroy(gameObject);
	}
	
	// --- 初期化 -------------------------------------
	public void Init(float velocity, ref Vector3 move, Transform target) {
		refTargetTransform = target;
		this.velocity = velocity * 0.5f;
		moveVector = move;
		moveVector.Normalize();
	}
	
	public void Init(float velocity, Vector3 move, Transform target) {
		refTargetTransform = target;
		this.velocity = velocity * 0.5f;
		moveVector = move;
		moveVector.Normalize();
	}
	
	/// <summary>
	/// When the shot is shot down, its effect and sound play before the base class destroys it.
	/// </summary>
	protected override void AddDamage(float damage) {
		GameObject obj = Instantiate(hitEffectPrefab) as GameObject;
		obj.transform.position = refTransform.position;
		MySound.Play(hitSound, MySound.SOUND_MENU.CREATE_ONCE);
		base.AddDamage(damage);
	}
}
