/*
 * Shotgun pellet: it keeps the velocity it was given, checks every 0.2 s whether it is off screen
 * and is removed there, and hurts the player on contact.
 */
using UnityEngine;

/**
 * @class EnemyAttackShotGun2
 * @brief エネミーの 攻撃 
 */
public class EnemyAttackShotGun2 : EnemyAttackBase {
	private float time;
	
	protected override void InitEachClass() {
		waitAttackFrame = 1;
		hitSound = MySound.SOUND_LIST.SE_HIT_VALCAN;
	}
	
	protected override void UpdateEachClass() {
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
