/*
 * Enemy laser that appears one frame after being spawned, 21 units ahead along its facing. It
 * widens each frame up to a cap and hurts the player on every third overlapping frame. It removes
 * itself when its lifetime runs out.
 */
using UnityEngine;

/**
 * @class EnemyAttackLaser
 * @brief エネミーの 攻撃
 */
public class EnemyAttackLaser : EnemyAttackBase {
	private const float SCALE_MAX = 0.2f;
	private const float DEATH_TIME = 3.0f;
	
	private Transform launchObject;	//発射体を含む親オブジェクト
	private float scaleMax;
	private Vector3 scale;
	private float offset;	//前方へのすらす
	private float scaleSpeed;
	private float deathTime;			//死亡までの時間
	private float localAndLossyRatio;
	
	// --- 初期化 --------------------------------
	protected override void InitEachClass() {
		// Hidden and non-colliding between Awake and Start, so it cannot hit before it has been
		// moved forward.
		GetComponent<Renderer>().enabled = false;
		GetComponent<Collider>().enabled = false;
		deathTime = DEATH_TIME;
		waitAttackFrame = 3;
		offset = 21.0f;
		hitSound = MySound.SOUND_LIST.SE_HIT_LASER;
		scaleMax = SCALE_MAX;
	}
	
	// --- 最初のアップデートの前に ---------------------
	protected override void StartEachClass() {
		
		GetComponent<Renderer>().enabled = true;
		GetComponent<Collider>().enabled = true;
		scale = refTransform.localScale;
		// Width starts at 0.03 and is multiplied by 1.08 per frame. It reaches the default cap of
		// 0.2 after about 25 frames (1.08^25 ≈ 6.8).
		scale.x = 0.03f;
		scaleSpeed = 1.08f;
		refTransform.localScale = scale;
		// This override does not flatten y the way the base hook does.
		Vector3 pos = refTransform.position + offset * refTransform.forward;
		refTransform.position = pos;
	}
	
	// --- 毎フレーム ------------------------------
	protected override void UpdateEachClass() {
		scale.x *= scaleSpeed;
		if (scale.x >= scaleMax) {
			scale.x = scaleMax;
		}
		refTransform.localScale = scale;
		deathTime -= Time.deltaTime;
		if (deathTime < 0) {
			Destroy(gameObject);
		}
	}
	
	// --- 当たり判定 -------------------------------
	void OnTriggerStay(Collider other) {
		UpdateStayEnemy(other);
	}
	/// <summary>
	/// Replaces the lifetime and width cap set in Awake. The width cap also takes effect after
	/// Start.
	/// </summary>
	public void SetData(float time, float scale) {
		deathTime = time;
		scaleMax = scale;
	}
}
