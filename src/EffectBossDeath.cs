/*
 * Plays the ending after a boss is defeated. Start polls until the player effect has finished
 * changing, then sets updateFlag, places this object 2 units above the boss, clears items and
 * shots, and stops the player controller. It also sets the boss death flag and hides the info
 * display. Update then steps state from -1 to 6: boss explosion sounds from 6 seconds, the
 * background scroll at 8, a wait for the colony object to vanish, scripted player moves, an
 * incoming mothership and finally GameManager.Result(true).
 */
using UnityEngine;
using System.Collections;

public class EffectBossDeath : MonoBehaviour
{
	private const float WAIT_EXPLOSION_EFFECT = 8.0f;	// 8秒後にエフェクト開始

	private const float WAIT_EXPLOSION_SOUND = 6.0f;	// 6秒後にSE開始
	private const float WAIT_EXPLOSION_SOUND_RANDOM_MIN = 0.05f;
	private const float WAIT_EXPLOSION_SOUND_RANDOM_MAX = 0.1f;
	/// <summary>
	/// Caps the total explosion sounds; soundCount starts at 1 to count the play in state -1, so
	/// state 0 adds at most four more.
	/// </summary>
	private const int EXPLOSION_SOUND_MAX = 5;

	/// <summary>
	/// Grows only while updateFlag is set, so the 6 and 8 second waits run from the end of Start's
	/// polling, not from Awake.
	/// </summary>
	private float time;
	private int state;

	private GameObject colonyObject;
	private int count;
	private GameObject motherShip;
	private PlayerController refPlayerController;
	private Transform refTransform;
	private bool updateFlag;

	private float soundTime;
	private float soundCount = 1;

	private float scrollSpeed = 7.0f;

	private void Awake()
	{
		GameManager.SetPlayerInvalid(true);
	}

	private IEnumerator Start ()
	{
		updateFlag = false;
		
		// プレイヤーイフェクト初期化待ち
		refPlayerController = GameManager.GetPlayerController();
		// While the player effect is still changing, yields about one 60 fps frame and checks
		// again; Update returns early meanwhile.
		while(true){
			if(!refPlayerController.isChangeEffect()) break;
			yield return new WaitForSeconds(0.016667f);
		}
		// ゲーム開始！！
		updateFlag = true;

		state = -1;
		refTransform = transform;
		Vector3 worldPos = GameManager.GetBossPosition();
		worldPos.y += 2.0f;	// 爆発エフェクトの位置を調整
		refTransform.position = worldPos;


		// The name includes a trailing space and must match exactly; state 1 later waits for this
		// object to be destroyed.
		colonyObject = GameObject.Find( "Colony " );

		GameObject itemGenerator = GameObject.Find("ItemGenerator");
		if(itemGenerator) itemGenerator.SetActiveRecursively(false);
		foreach(GameObject item in GameObject.FindGameObjectsWithTag("Item")){
			Destroy(item);
		}

		foreach(GameObject BulletItem in GameObject.FindGameObjectsWithTag("Attack")){
			if(BulletItem != null){
				Destroy(BulletItem);
			}
		}
		foreach(GameObject BulletItem in GameObject.FindGameObjectsWithTag("AttackEnemy")){
			if(BulletItem != null){
				Destroy(BulletItem);
			}
		}

		refPlayerController.StopAttack();
		refPlayerController.InitParamAttack();
		refPlayerController.enabled = false;

		// ボス死亡通知
		GameManager.SetBossDeathFlag();

		// 情報画面非表示
		ngui_interface.infomation_disp(
			ngui_interface.DISP_MODE.INFO_ALL,
			false
			);
	}

	private void Update ()
	{
		if(!updateFlag) return;

		time += Time.deltaTime;

		if(state == -1)
		{
			refPlayerController.ResetRoll();
			if(time > WAIT_EXPLOSION_SOUND){
				MySound.Play(MySound.SOUND_LIST.SE_EXPLOSION_BOSS ,MySound.SOUND_MENU.CREATE_ONCE);
				float min = WAIT_EXPLOSION_SOUND_RANDOM_MIN;
				float max = WAIT_EXPLOSION_SOUND_RANDOM_MAX;
				// The next sound comes after a random 0.05 to 0.1 seconds, e.g. 0.07 s, about four
				// frames at 60 fps.
				soundTime = Random.Range( min, max );

				state ++;
			}
		}
		else if(state == 0)
		{
			if(soundCount < EXPLOSION_SOUND_MAX){
				soundTime -= Time.deltaTime;
				if( soundTime < 0 ){
					MySound.Play(MySound.SOUND_LIST.SE_EXPLOSION_BOSS ,MySound.SOUND_MENU.CREATE_ONCE);
					float min = WAIT_EXPLOSION_SOUND_RANDOM_MIN;
					float max = WAIT_EXPLOSION_SOUND_RANDOM_MAX;
					soundTime = Random.Range( min, max );
					soundCount ++;
				}
			}
			if(time > WAIT_EXPLOSION_EFFECT){
				BackGround backGround = (BackGround)( colonyObject.GetComponent( "BackGround" ) );
				backGround.SetScrollEffect();
				state ++;
			}
		}
		else if(state == 1)
		{
			Vector3 position = refTransform.position;
			position.z -= scrollSpeed * Time.deltaTime;
			refTransform.position = position;

			//移動
			if( colonyObject == null ){
				((MonoBehaviour)GameObject.Find( "Player" ).GetComponent( "MonoBehaviour" )).enabled = false;
				state ++;
			}
		}
		else if(state == 2)
		{
			bool ready = false;

			Vector3 position = refTransform.position;
			position.z -= scrollSpeed * Time.deltaTime;
			refTransform.position = position;

			// BossDeathMove gets mode 0 until it returns true, then mode 1 each frame while count
			// climbs. Leaving needs count at 60, which means at least 59 mode-1 calls, and the
			// latest call must have returned true.
			if(count == 0) {
				ready = refPlayerController.BossDeathMove(new Vector3(-6, 0, 8), 10, 0);
				if(ready) count ++;
			}
			else {
				ready = refPlayerController.BossDeathMove(new Vector3(-6, 0, 8), 10, 1);
				count ++;
			}

			if(count >= 60 && ready){
				// 母艦機生成
				motherShip = ((GameObject)Instantiate(Resources.Load("Prefab/result_mothership_01")));

				// 自機移動
				refPlayerController.BossDeathMove(new Vector3(-6, 0, 8), 10, 2);
				state ++;
			}
		}
		else if(state == 3)
		{
			Vector3 position = refTransform.position;
			position.z -= scrollSpeed * Time.deltaTime;
			refTransform.position = position;

			// The mothership moves toward -z at 10 units per second and is snapped to x -6, z 10
			// once z drops below 10, keeping its y.
			position = motherShip.transform.position;
			position.z -= Time.deltaTime * 10;
			motherShip.transform.position = position;
			if(motherShip.transform.position.z < 10){
				position =  new Vector3(-6, motherShip.transform.position.y, 10);
				motherShip.transform.position = position;
				state ++;
			}
		}
		else if(state == 4)
		{
			refPlayerController.BossDeathMove(new Vector3(-6, -1, 8), 20, 3);
			state ++;
		}
		else if(state == 5)
		{
			// State 6 matches no branch, so Result is called once and Update afterwards only adds
			// to time.
			GameManager.Result( true );
			state ++;
		}
	}

	// ボス撃破したら全Panelは非表示
	void NguiPanelStop()
	{
		{
			Transform transformPanel = GameObject.Find("UI Root (2D)/Camera/Anchor/Panel").transform;
			int			num = transformPanel.GetChildCount();
			for(int i=0;i<num;i++)
			{
				var obj = transformPanel.GetChild(i).gameObject;
				if(obj.active)
				{
					obj.SetActiveRecursively(false);
				}
			}
		}
	}
}
