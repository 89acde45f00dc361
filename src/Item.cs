/*
 * A pickup that slides toward negative z, its speed multiplied every frame, while drifting
 * sideways toward x = 0 from the side it starts on. It checks every 0.1 s whether it has left the
 * screen. When an object tagged Player touches it, it either sends AddDamage 1 (LIFE00) or passes
 * its type to EarnItem, then spawns the pickup effect at the player and destroys itself.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
	public enum ITEM_TYPE	//アイテムNo
	{
		OPTION00 = 0,
		OPTION01,
		OPTION02,
		LIFE00,
		MAX,
	};

	public int itemType;
	public GameObject effectItemGetPrefab;

	//初期速度
	private const float INIT_VELOCITY = 3.0f;

	//加速度
	private const float accel = 1.0175f;

	//速度
	private float velocity;

	//使用フラグ
	private bool isUse;

	//x速度
	private float xVelocity;

	//ターゲットのトランスフォーム参照
	private Transform refTransform;

	//画面外に出たかチェックする間隔のタイマ
	private float timer;

	void Awake()
	{
		refTransform = transform;
		velocity = INIT_VELOCITY;
		isUse = true;
	}

	// Use this for initialization
	void Start()
	{
		gameObject.layer = LayerMask.NameToLayer("Item");

		//xの移動方向
		if(refTransform.position.x < 0.0f){
			xVelocity = INIT_VELOCITY;
		}else{
			xVelocity = -INIT_VELOCITY;
		}
	}

	//fpsのばらつきを考慮して、deltatimeを含めて計算しています

	// Update is called once per frame
	void Update()
	{

		if(Time.timeScale == 0.0f){
			return;
		}
		
		if(isUse == false){
			return;
		}

		//前の回からの経過時間
		float frameTime = Time.deltaTime;

		//毎フレーム加速する
		velocity *= accel;

		//移動処理
		Vector3 pos = refTransform.position;
		// The 1.0175 factor is applied once per frame and is not scaled by time: at 60 fps one
		// second raises the speed from 3.0 to about 8.5 (3 × 1.0175^60 ≈ 3 × 2.83).
		pos.z -= velocity * frameTime;
		pos.x += xVelocity * frameTime;
		refTransform.position = pos;

		//画面外に出たかのチェックは0.1ごとに行う
		timer -= Time.deltaTime;
		// timer starts at 0, so the first screen check runs on the first moving frame.
		if(timer < 0){

			timer = 0.1f;

			//画面外に移ったか
			if(Hit.HitScreenOutSurplus(ref pos) == true){
				Destroy(this.gameObject);
			}
		}
	}

	void OnTriggerEnter(Collider other)
	{
		//アイテム使用中か
		if(isUse == true){
			
			if(other.gameObject.tag == "Player"){
				
				MySound.Play(MySound.SOUND_LIST.SE_POWER_UP, MySound.SOUND_MENU.CREATE_ONCE);

				PlayerController	playerController = GameManager.GetPlayerController();

				if(itemType == (int)ITEM_TYPE.LIFE00){
					//体力値加算
					other.gameObject.SendMessage("AddDamage", 1);

				}else{

					playerController.EarnItem((ITEM_TYPE)itemType);
				}
						

				// Cleared before Destroy, which only takes effect at frame end, so a second
				// trigger in the same frame grants nothing.
				isUse = false;


				GameObject obj = (GameObject)Instantiate(effectItemGetPrefab);
				obj.transform.position = playerController.GetPosition();
				
				Destroy(gameObject);

			}

		}
	}

}
