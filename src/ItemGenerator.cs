/*
 * Spawns item boxes at the lower left or right of the play area on a countdown, picking the item
 * each box holds from the players' lives. Update runs two small state machines on the boss
 * sequence that pause or stop spawning, and it shortens the timer at phase changes. On stage 8
 * before the boss, items are capped until the enemies are cleared.
 */
using UnityEngine;



public class ItemGenerator : MonoBehaviour {

	private const int	LIMIT_NUM		= 3;



	public GameObject		itemBoxPrefab;
	public GameObject[]		itemPrefab;
	public float			createWait;
	
	float				createTime;
	float				left;
	float				right;
	float				bottom;
	PlayerController	refPlayerController;
	int					level;
	int					limitNum;
	int					stage;
	int					stopColonyState;
	Transform			refColonyTransform;
	int					stopEscapeState;

	int					debugItemCount;
	
	
	
	void Awake () {
	
		createTime	= createWait;
			
		// Spawn x is the world screen edge scaled by 0.85 toward x zero, and spawn z sits 2 units
		// below the bottom edge.
		left	= MyMath.GetScreenLeftOfWorld()		* 0.85f;
		right	= MyMath.GetScreenRightOfWorld()	* 0.85f;
		bottom 	= MyMath.GetScreenBottomOfWorld()	- 2.0f;
		
		level				= GameManager.GetGameLevel();
		limitNum			= LIMIT_NUM;
		stage				= GameManager.GetStageNumber();
		
		GameObject chara	= GameObject.Find("Colony ");
		refColonyTransform	= chara.transform;
	}

	void Start () {
	
		refPlayerController = GameManager.GetPlayerController();
	}

	
	void Update () {

		//---------------
		// BOSS出現条件
		//---------------
		if(stopColonyState == 0) {
			
			// On this frame a timer under 5 s is zeroed, so a roll happens immediately; state 1
			// then pauses spawning until the boss appears.
			if(refColonyTransform.position.z <= -30000) {
				
				stopColonyState++;
				// アイテムをすぐに配置
				if(createTime < 5.0f) {
					createTime = 0;
				}
			}
		}
		else if(stopColonyState == 1) {
			
			if(GameManager.IsBossAppearFlag()) {
				stopColonyState++;
			}
			return;
		}
		
		// 脱出3秒前
		if(stopEscapeState == 0) {
			
			if(GameManager.IsBossAppearFlag()) {
				stopEscapeState++;
			}
		}
		else if(stopEscapeState == 1) {
			
			// Below 15, a timer under 5 s is zeroed so one last roll happens this same frame; from
			// the next frame, state 2 stops spawning.
			if(GameManager.GetBossTimer() < 15) {
				
				stopEscapeState++;
				// アイテムをすぐに配置
				if(createTime < 5.0f) {
					createTime = 0;
				}
			}
		}
		else if(stopEscapeState == 2) {
			return;
		}
		
		
		
		
		float deltaTime = Time.deltaTime;
		
		
		// スローなら遅くする
		if(refPlayerController.GetState() == 1) {
			deltaTime *= 0.5f;
		}
		
		
		createTime -= deltaTime;

		//---------------
		// 最終ステージ対策
		//---------------
		if(stage == 8 && GameManager.IsBossAppearFlag() == false) {
			
			if(createTime < 0) {
				
				int prob = 100;
				switch(level) {
					case 0: prob = 100; break;
					case 1: prob = 75; break;
					case 2: prob = 55; break;
					case 3: prob = 45; break;
					case 4: prob = 35; break;
				}
				int x = Random.Range(0, 100);
				// x ranges over 0–99 and the test is <=, so level 0 always passes and level 1
				// passes for 76 of 100 values; levels outside 0–4 keep 100.
				if(x <= prob) {
					if(limitNum > 0) {
						CreateItem();
						limitNum--;
					}
				}
				createTime = createWait;
			}
			
			// リミットが0になったら
			if(limitNum <= 0) {
				
				bool flag = true;
				
				// 敵のオブジェクトがあるなら抜ける
				GameObject[] enemyArray = GameManager.GetEnemyObjectArray();
				for(int i = 0; i < enemyArray.Length; i++) {
					if(enemyArray[i] != null) {
						flag = false;
						break;
					}
				}
				
				// limitNum refills to 3 only when every enemy slot is null.
				if(flag == true) {
					limitNum = LIMIT_NUM;
				}
			}
		}
		else {
			
			if(createTime < 0) {
				
				int prob = 100;
				switch(level) {
					case 0: prob = 100; break;
					case 1: prob = 75; break;
					case 2: prob = 55; break;
					case 3: prob = 45; break;
					case 4: prob = 35; break;
				}
				int x = Random.Range(0, 100);
				if(x <= prob) {
					CreateItem();
				}
				createTime = createWait;
			}
		}
	}
	
	
	void CreateItem() {

		float x = (Random.Range(0, 2) == 0)? left: right;
		float y = 0;
		float z = bottom;
		Vector3 createPosition = new Vector3(x, y, z);
		GameObject itemBox = (GameObject) Instantiate(itemBoxPrefab);
		itemBox.transform.position = createPosition;


		int lifeNum = 0;
		for(int i = 0; i < 3; i++) {
			
			if(GameManager.GetPlayerLife(i) > 0) {
				
				lifeNum++;
			}
		}
		
		// 人数に比例して確率が高くなる
		// 出現パーセント
		int prob = 0;
		// One living player gives 65% and two give 40%; with three living, or none, the chance is
		// 0 and the box gets item 3.
		switch(lifeNum) {
			case 1:		prob = 65; break;
			case 2:		prob = 40; break;
			case 3:		prob = 0; break;
		}
		
		int n = Random.Range(0, 100);
		int mainType = 3;
		if(n < prob) {
			
			// 全部0なら抜ける
			for(int i = 0; i < 3; i++) {
				
				// Starting the scan at n % 3 spreads the pick across dead players: n 20 checks
				// players 2, 0, then 1.
				int tmpi = (i + n) % 3;
				
				if(GameManager.GetPlayerLife(tmpi) <= 0) {
					
					mainType = tmpi;
					break;
				}
			}
			
			// アイテムとプレイヤーの種類が同じだったら
			if(refPlayerController.GetState() == 0) {
				
				if(refPlayerController.GetMainType() == mainType) {
					
					// When the picked type matches the player's main type in state 0, the box
					// falls back to item 3, so itemPrefab needs at least four entries.
					mainType = 3;
				}
			}
		}
		
		ItemBox itemBoxScript = (ItemBox) itemBox.GetComponent("ItemBox");
		itemBoxScript.SetItem(itemPrefab[mainType]);
	}
}
