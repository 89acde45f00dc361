/*
 * Holds a shot in place for CHARGE_TIME seconds, then spawns chargePrefab at the same position and
 * facing with the velocity the shot was launched with, and removes itself.
 */
using UnityEngine;

/**
 * @class EnemyAttackCharge
 * @brief エネミーの 攻撃 チャージ
 */
public class EnemyAttackCharge : MonoBehaviour {
	private const float CHARGE_TIME = 0.5f;	//! チャージ時間
	
	[SerializeField]
	public GameObject chargePrefab;		//! 弾のプレファブ
	
	private float time;	//! 経過時間
	private Vector3 moveVector;	//! 移動量
	
	void Start () {
		// The spawner must set the velocity before Start. It is stored and zeroed so the charge
		// stays still.
		moveVector = GetComponent<Rigidbody>().velocity;
		GetComponent<Rigidbody>().velocity = Vector3.zero;
	}
	
	void Update() {
		time += Time.deltaTime;
		if (time > CHARGE_TIME) {
			GameObject red = Instantiate(chargePrefab) as GameObject;
			red.transform.position = transform.position;
			red.transform.forward = transform.forward;
			red.GetComponent<Rigidbody>().velocity = moveVector;
			Destroy(gameObject);
		}
	}
}
