/*
 * Screen-clearing bomb that acts entirely in Awake. It removes every enemy bullet, sends AddDamage
 * to every enemy that has a collider, plays the hit sound if any enemy was hit, spawns the bomb
 * effect at the centre of the screen and destroys itself.
 */
using UnityEngine;

/**
 * @class Bomb
 * @brief ボム 攻撃 
 */
public class Bomb : AttackBase {
	protected override void InitEachClass() {
		waitAttackFrame = 1;
		hitSound = MySound.SOUND_LIST.SE_HIT_VALCAN;
		attackPoint = 50;
		// Game levels below 2 halve the damage, from 50 to 25.
		if(GameManager.GetGameLevel() < 2){
			attackPoint = 25;
		}
		//画面内の弾削除
		GameObject[] refBullets = GameObject.FindGameObjectsWithTag("AttackEnemy");
		foreach(GameObject refBullet in refBullets)
		{
			if(refBullet != null)
				Destroy(refBullet);
		}
		
		//敵達のダメージ
		bool flag = false;
		GameObject[] refEnemys = GameObject.FindGameObjectsWithTag("Enemy");
		foreach(GameObject refEnemy in refEnemys)
		{
			if ((refEnemy != null) && (refEnemy.GetComponent<Collider>() != null)) {
				// 敵側にダメージを与える
				refEnemy.SendMessage("AddDamage", attackPoint);
				flag = true;
			}
		}
		
		// 敵に一つでも当たっていれば応答ありの音を再生する
		if (flag == true) {
			MySound.Play(hitSound , MySound.SOUND_MENU.ONCE);
		}
		
		// The prefab is loaded by path from a Resources folder.
		GameObject refBomb = (GameObject)Instantiate(Resources.Load("Prefab/bombEffect"));
		// Camera height is used as the depth, so for a camera looking straight down the screen
		// centre maps onto the y = 0 plane.
		float depth = Camera.main.transform.position.y;
		Vector3 screenPoint = new Vector3(Screen.width/2.0f, Screen.height/2.0f, depth);
		Vector3 worldPoint  = Camera.main.ScreenToWorldPoint(screenPoint);
		refBomb.transform.position = worldPoint;
		Destroy(gameObject);
	}
}
