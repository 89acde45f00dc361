/*
 * Particle beam that follows its original parent. Each frame it copies the parent's position and
 * facing, emits along that facing, pushes particles against sideways motion and eases a tilt. Once
 * the parent is gone or MyDestroy is called, it stops emitting and lets the animator remove it.
 * Damage comes from particle collisions, not from the trigger helpers.
 */
using UnityEngine;

/**
 * @class EnemyAttackBlaserLaser
 * @breif エネミーの 攻撃
 */
public class EnemyAttackBlaserLaser : EnemyAttackBase {
	public float ratio;
	private ParticleAnimator refParticleAnimator;
	private ParticleEmitter refParticleEmitter;
	private Vector3 beforePosition;
	private int state;
	private Transform refParentTransform;
	private float angle;
	private Vector3 forward;
	
	// --- 初期化 -------------------------------------
	protected override void InitEachClass() {
		refParticleAnimator = (ParticleAnimator)GetComponent("ParticleAnimator");
		refParticleEmitter = (ParticleEmitter)GetComponent("ParticleEmitter");
		state = 0;
		waitAttackFrame = 3;
		hitSound = MySound.SOUND_LIST.SE_HIT_VALCAN;
	}
	
	// --- 初回のアップデート前に呼び出される ----------------
	void Start () {
		// The parent is remembered and then detached. From here on, UpdateEachClass copies the
		// parent's position by hand while the parent exists.
		beforePosition = refTransform.position;
		refParentTransform = refTransform.parent;
		forward = refParentTransform.forward;
		refTransform.parent = null;
		
	}
	
	// --- 毎フレーム処理 -----------------------------
	protected override void UpdateEachClass() {
		if (state == 0 ) {
			float a = 3.0f;
			// Particles are launched along the last known parent facing at speed 3.
			refParticleEmitter.worldVelocity = forward * a;
			
			if (refParentTransform!=null) {
				refTransform.position = refParentTransform.position;
				forward = refParentTransform.forward;
			} else {
				// The parent has been destroyed (Unity's null check), so the beam starts to fade.
				deleteFlag = true;
			}
			Vector3 diff = refTransform.position - beforePosition;
			
			float targetAngle = 15.0f;
			float targetRad = 0.0f;
			
			// The sign of the sideways movement picks the force and the tilt. Moving left (diff.x
			// < 0) pushes particles right by ratio and tilts toward +15. No sideways movement
			// gives no force and a tilt target of 0.
			if (diff.x < 0) {
				refParticleAnimator.force = Vector3.right * ratio;
				targetRad = targetAngle;
			} else if (diff.x > 0) {
				refParticleAnimator.force = Vector3.left * ratio;
				targetRad = -targetAngle;
			} else {
				refParticleAnimator.force = Vector3.zero;
			}
			
			//現在の角度を求める
			angle += (targetRad - angle)/60.0f;
			refTransform.rotation =  Quaternion.AngleAxis(angle, Vector3.up);
			beforePosition = refTransform.position;
			
			
			// 減少処理 消える場合
			if (deleteFlag) {
				// state++ makes this fade setup run once; afterwards UpdateEachClass does nothing.
				refParticleAnimator.autodestruct = true;
				refParticleEmitter.emit = false;
				refTransform.parent = null;
				state++;
			}
		} else {
		}
		
	}
	
	/**
	 * @brief パーティクルの当たり判定
	 * 
	 */
	void OnParticleCollision(GameObject collider) {
		// Particle hits ignore attackFlag and always send a fixed -1 instead of attackPoint.
		if (collider.tag != "Player") return;
		collider.SendMessage("AddDamage", -1);
		MySound.Play(hitSound, MySound.SOUND_MENU.ONCE);
		GameObject effect = Instantiate(hitEffectPrefab) as GameObject;
		effect.transform.position = collider.transform.position;
	}
	
	public override void MyDestroy() {
		// Only flags the beam; the fade starts on the next update.
		deleteFlag = true;
	}
	
}
