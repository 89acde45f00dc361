/**
 * アタッチ先 : 攻撃クラスの全ての継承先
 */
using UnityEngine;

/// <summary>
/// Base for every attack. Unity's Awake, Start and Update call the InitEachClass, StartEachClass
/// and UpdateEachClass hooks that subclasses override, and Update also sets the hit-timing flag.
/// The four Update*Player/Enemy methods apply damage; enemy targets receive positive values and the
/// player receives negative ones.
/// </summary>
public class AttackBase : MonoBehaviour {

	/// <summary>
	/// Static, so one player reference is shared by every attack instance; InitAttackBase sets it,
	/// and the last call wins.
	/// </summary>
	protected static PlayerController refPlayerCtrl;	//! Hitクラスの参照先プレイヤー
	public float attackPoint = 1;				//! 攻撃力
	/// <summary>
	/// Subclasses set this in InitEachClass. A value of N lets collisions count on one frame in N.
	/// </summary>
	protected int waitAttackFrame;		//! 当たり判定の頻度

	[SerializeField]
	public GameObject hitEffectPrefab;	//! ヒットエフェクトのプレファブ

	protected Transform refTransform;
	protected bool attackFlag;			//! 当たり判定のフラグ
	protected MySound.SOUND_LIST hitSound;
	protected int passAttackFrame;		//! フレームを飛ばす数
	protected bool deleteFlag;

	//==========================================================
	// Unity関数
	//==========================================================
	/*
	 * Unity関数
	 * Awake
	 * 一番最初に呼ばれる関数
	 */
	void Awake() {
		// Defaults are set and refTransform is cached before InitEachClass runs, so subclass hooks
		// can read refTransform (BeamMine reads its localScale) and can replace hitSound.
		hitSound = MySound.SOUND_LIST.NO_SOUND;
		refTransform = transform;
		attackFlag = false;
		InitEachClass();
	}
	
	/*
	 * Unity関数
	 * Start
	 * Awake関数のあと最初のアップデートの前に行われる関数
	 */
	void Start () {
		StartEachClass();
	}
	
	/*
	 * Unity関数
	 * Update
	 * 毎フレーム呼ばれる関数
	 */
	void Update() {
		// Example with waitAttackFrame 3: the counter goes 1, 2, 3; at 3 it resets to 0 and
		// attackFlag is true for that frame only. It runs before UpdateEachClass, so trigger
		// callbacks see the flag set in this frame.
		passAttackFrame++;
		if (passAttackFrame == waitAttackFrame) {
			passAttackFrame = 0;
			attackFlag = true;
		} else {
			attackFlag = false;
		}
		UpdateEachClass();
		
	}

	//==========================================================
	// 当たり判定 プレイヤー関係
	//==========================================================
	/**
	 * @brief		当たり判定Enter プレイヤー
	 * @fn			UpdateEnterPlayer(Collider collider)
	 * @param[in]	collider	
	 * @return		void
	 * @sa			Collider
	 */
	virtual protected void UpdateEnterPlayer(Collider collider) {
		// Player-side hit on entry: damages an Enemy-tagged target, then plays the effect at this
		// attack's own position and destroys it. The effect and the removal happen whatever the
		// target's tag is.
		if (!attackFlag) return;
		
		// 敵側にダメージを与える
		if (collider.gameObject.tag == "Enemy") {
			collider.gameObject.SendMessage("AddDamage", attackPoint);
		}
		
		// ヒットエフェクトの再生
		GameObject effect = Instantiate(hitEffectPrefab) as GameObject;
		effect.transform.position = refTransform.position;
		MySound.Play(hitSound, MySound.SOUND_MENU.ONCE);
		
		// 自身の削除
		Destroy(gameObject);
	}
	
	/**
	 * @brief		当たり判定Stay プレイヤー
	 * @fn			UpdateStayPlayer(Collider collider)
	 * @param[in]	collider	
	 * @return		void
	 * @sa			Collider
	 */
	virtual protected void UpdateStayPlayer(Collider collider) {
		// Stay variant: it damages on each flagged frame but does not destroy the attack, and it
		// puts the effect at the target's position.
		if (!attackFlag) return;
		
		// 敵側にダメージを与える
		if (collider.gameObject.tag == "Enemy") {
			collider.gameObject.SendMessage("AddDamage", attackPoint);
		}
		
		// ヒットエフェクトの再生
		MySound.Play(hitSound, MySound.SOUND_MENU.ONCE);
		GameObject effect = Instantiate(hitEffectPrefab) as GameObject;
		effect.transform.position = collider.transform.position;
	}
	
	//==========================================================
	// 当たり判定 敵関係
	//==========================================================
	/**
	 * @brief		当たり判定Enter 敵
	 * @fn			UpdateEnterEnemy(Collider collider)
	 * @param[in]	collider	
	 * @return		void
	 * @sa			Collider
	 */
	virtual protected void UpdateEnterEnemy(Collider collider) {
		// Enemy-side hit on entry: only a Player-tagged target counts. The damage is sent negated,
		// so the player receives -attackPoint. Then the effect plays and the attack is removed.
		if (!attackFlag) return;

		GameObject refGameObject = collider.gameObject;
		if (refGameObject.tag != "Player") return;
		refGameObject.SendMessage("AddDamage", -attackPoint);
		GameObject effect = Instantiate(hitEffectPrefab) as GameObject;
		effect.transform.position = refTransform.position;
		MySound.Play(hitSound, MySound.SOUND_MENU.CREATE_ONCE);
		Destroy(gameObject);
	}
	
	/**
	 * @brief		当たり判定Stay 敵
	 * @fn			UpdateStayEnemy(Collider collider)
	 * @param[in]	collider	
	 * @return		void
	 * @sa			Collider
	 */
	virtual protected void UpdateStayEnemy(Collider collider) {
		// Like UpdateEnterEnemy, but the attack persists, so a lasting overlap hurts the player on
		// every flagged frame.
		if (!attackFlag) return;

		GameObject refGameObject = collider.gameObject;
		if (refGameObject.tag != "Player") return;
		
		refGameObject.SendMessage("AddDamage", -attackPoint);
		GameObject effect = Instantiate(hitEffectPrefab) as GameObject;
		effect.transform.position = collider.transform.position;
		MySound.Play(hitSound, MySound.SOUND_MENU.ONCE);
		
	}
	
	/*
	 * @fn UpdateEachClass
	 * Updateで呼ばれる関数
	 */
	virtual protected void UpdateEachClass() {
		
	}
	
	/*
	 * @fn InitEachClass
	 * Awakeで呼ばれる関数
	 */
	virtual protected void InitEachClass() {
		
	}
	
	/*
	 * @fn StartEachClass
	 * Startで呼ばれる関数
	 */
	virtual protected void StartEachClass() {
		// By default the attack is flattened onto the y = 0 play plane. Overrides that do not call
		// base lose this.
		Vector3 pos = refTransform.position;
		pos.y = 0.0f;
		refTransform.position = pos;
	}
	
	public virtual void MyDestroy() {}
	
	//==========================================================
	// UnityScript関数移植
	//==========================================================
	protected void RADREV(ref float ang) {
		// Wraps the angle into [-π, π] with a single correction, for example 4 becomes 4 − 2π ≈
		// −2.28. Angles more than one turn out of range stay out of range.
		if(ang > Mathf.PI){
			ang = ang - 2*Mathf.PI;
		}else if(ang < -Mathf.PI){
			ang = ang + 2*Mathf.PI;
		}
	}
	
	// =============================================================
	//	ゲッタ / セッタ 
	// =============================================================
	public static void InitAttackBase(PlayerController player) {
		refPlayerCtrl = player;
	}
}
