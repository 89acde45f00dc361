/*
 * Plays the ending when the boss escapes instead of dying. Awake removes items and shots,
 * deactivates the item generator and calls the boss's StopScript. Start waits until the player
 * effect has finished changing, then sets isUpdateFlag, disables the player controller, hides the
 * info display and shows the timeout telop. Update first drives the boss toward +z at 10 units per
 * second until it leaves the screen. It then scrolls the background, waits for the colony object
 * to vanish, moves the player, brings in a mothership and calls GameManager.Result(true).
 */
using UnityEngine;
using System.Collections;

public class EffectBossEscape : MonoBehaviour
{
	private float time;
	private int state;

	private GameObject colonyObject;
	private int count;
	private GameObject motherShip;
	private PlayerController refPlayerController;
	private Transform refTransform;

	private GameObject bossObject;

	private bool isUpdateFlag;		/* ゲーム開始フラグ(演出用) */

	private float scrollSpeed = 7.0f;

	private void Awake()
	{
		refTransform = transform;
		colonyObject = GameObject.Find( "Colony " );

		GameObject itemGenerator = GameObject.Find("ItemGenerator");
		if(itemGenerator != null) itemGenerator.SetActiveRecursively(false);
		
		foreach(GameObject item in GameObject.FindGameObjectsWithTag("Item")){
			Destroy(item);
		}

		foreach(GameObject shot in GameObject.FindGameObjectsWithTag("AttackEnemy")){
			Destroy(shot);
		}

		foreach(GameObject shot in GameObject.FindGameObjectsWithTag("Attack")){
			if(shot != null){
				Destroy(shot);
			}
		}

		// ボスまで前進→下がる動きに変更
		bossObject = GameManager.GetBossObject();
		// The boss's own script is stopped here because state 0 moves the boss from this
		// component.
		EnemyBoss eb = ((EnemyBoss)bossObject.GetComponent("EnemyBoss"));
		eb. StopScript(bossObject.transform);
		
		// 強制シールド解除
		GameManager.SetPlayerInvalid(true);
	}

	private IEnumerator Start ()
	{
		isUpdateFlag = false;
		
		// プレイヤーイフェクト初期化待ち
		refPlayerController = GameManager.GetPlayerController();
		while(true){
			if(!refPlayerController.isChangeEffect()) break;
			yield return new WaitForSeconds(0.016667f);
		}
		// ゲーム開始！！
		isUpdateFlag = true;

		refPlayerController.StopAttack();
		refPlayerController.InitParamAttack();
		refPlayerController.enabled = false;

		ngui_interface.infomation_disp(
			ngui_interface.DISP_MODE.INFO_ALL,
			false
			);

		ngui_interface.set_telop( ngui_interface.TELOP.TIMEOUT );
	}

	private void Update ()
	{
		if(!isUpdateFlag) return;
		time += Time.deltaTime;
		// The telop is updated every frame through all states.
		ngui_interface.update_telop();

		if(state == 0)
		{
			refPlayerController.ResetRoll();

			float speed = 10.0f;
			Vector3 position = bossObject.transform.position;
			position.z += speed * Time.deltaTime;
			bossObject.transform.position = position;

			// 画面外にでたら
			float Top = MyMath.GetScreenTopOfWorld();
			// E.g. with a screen top of 10, the boss must reach z 15 and the telop must have
			// finished before the scroll starts.
			Top *= 1.5f;
			if( ( ngui_interface.is_telop() == false ) && ( position.z >= Top ) ){
				BackGround backGround = (BackGround)( colonyObject.GetComponent( "BackGround" ) );
				backGround.SetScrollEffect();
				state ++;
			}
		}
		else if(state == 1)
		{
			//移動
			Vector3 position = refTransform.position;
			position.z -= scrollSpeed * Time.deltaTime;
			refTransform.position = position;

			// Unity reports a destroyed GameObject as null, so this waits for the colony object to
			// be gone.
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

			if(count == 0) {
				ready = refPlayerController.BossDeathMove(new Vector3(-6, 0, 8), 10, 0);
				if(ready) count ++;
			}
			else {
				ready = refPlayerController.BossDeathMove(new Vector3(-6, 0, 8), 10, 1);
				count ++;
			}

			// Needs count at 60, which means at least 59 mode-1 calls after mode 0 first returned
			// true, and the latest call must have returned true.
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
			//移動
			Vector3 position = refTransform.position;
			position.z -= scrollSpeed * Time.deltaTime;
			refTransform.position = position;

			position = motherShip.transform.position;
			position.z -= Time.deltaTime * 10;
			motherShip.transform.position = position;
			// Snaps the mothership to x -6, z 10 once it passes below z 10.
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
			// Reached once; state 6 matches no branch.
			GameManager.Result( true );
			state ++;
		}
	}
}
