/*
 * Any AddDamage message that reaches an enemy attack destroys it; subclasses override this to add
 * effects first.
 */
using UnityEngine;

public class EnemyAttackBase : AttackBase {
	protected virtual void AddDamage(float damage) {
		Destroy(gameObject);
	}
}
