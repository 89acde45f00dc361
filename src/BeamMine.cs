/*
 * Player mine that stays in place and damages overlapping enemies every third frame without being
 * consumed. After 3 s it stops colliding and shrinks to nothing over 0.2 s, then removes itself.
 */
using UnityEngine;

/**
 * @class BeamMine
 * @brief プレイヤーのマイン攻撃
 */
public class BeamMine : AttackBase {
	private float time;
	private Vector3 initScale;
	
	// --- 初期化 -----------------------
	protected override void InitEachClass() {
		
		time = 0;
		// Reads the scale in Awake, which works because the base class caches refTransform before
		// this hook runs.
		initScale = refTransform.localScale;
		waitAttackFrame = 3;
		hitSound = MySound.SOUND_LIST.SE_HIT_VALCAN;
	}
	// --- 毎フレーム -----------------------------
	protected override void UpdateEachClass() {
		time += Time.deltaTime;
		
		if (time > 3) {
			Vector3 scale2 = initScale;
			// Shrink grows linearly; at 3.1 s each axis has lost half of initScale.x, and at 3.2 s
			// the mine is removed.
			float ratio2 = (time - 3.0f) / 0.2f * initScale.x;
			scale2.x -= ratio2;
			scale2.y -= ratio2;
			scale2.z -= ratio2;
			GetComponent<Collider>().enabled = false;
			if (scale2.x <= 0) {
				Destroy(gameObject);
			} else {
				refTransform.localScale = scale2;
			}
		}
	}
	
	// --- 当たり判定 -----------------------------
	void OnTriggerStay(Collider collider) {
		UpdateStayPlayer(collider);
	}
}
