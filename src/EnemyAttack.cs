/*
 * Plain enemy bullet that travels by its rigidbody velocity, checks whether it is off screen every
 * 0.2 s and is removed there, and hurts the player on contact through UpdateEnterEnemy.
 */
using UnityEngine;

/**
 * @class EnemyAttack
 * @brief キャラクタの動作 攻撃
 */
public class EnemyAttack : EnemyAttackBase {
	private float time;
	
	protected override void InitEachClass() {
		attackPoint = 1;
		waitAttackFrame = 1;
		hitSound = MySound.SOUND_LIST.SE_HIT_VALCAN;
	}
	
	protected override void StartEachClass() {
		// The bullet faces along the velocity it was given before Start.
		refTransform.forward = transform.GetComponent<Rigidbody>().velocity;
	}
	
	protected override void UpdateEachClass() {
		// time starts at 0, so the first frame already runs the screen check.
		time -= Time.deltaTime;
		if (time < 0) {
			time = 0.2f;
			if (Hit.HitScreenOutSurplus(refTransform.position.x, refTransform.position.z)) {
				Destroy(gameObject);
			}
		}
	}
	
	void OnTriggerEnter(Collider other) {
		UpdateEnterEnemy(other);
	}
}
