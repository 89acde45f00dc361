/*
 * Runs the boss entrance. Start waits for the player's change effect and any item to finish,
 * clears bullets and items, and switches the music. It then disables every enabled non-UISprite
 * script except the background and UI ones, shows the warning telop and hides the boss. Update
 * steps a state machine from 2 to 8 through the telop, camera animation, effect spawn, boss reveal
 * and grow-in, and camera end, then restores the disabled scripts and time scale and destroys
 * itself. updateFlag keeps the sequence idle until Start finishes its setup.
 */
using UnityEngine;
using System.Collections;

public class BossAppearSequence : MonoBehaviour {


	private const float TELOP_TIME_ONCE	= 1f;
	private const float EFFECT_APPEAR_TIME = 1f;
	private const float BOSS_APPEAR_TIME = 2f;
	public GameObject bossEffectPrefab;
	
	private GameObject[] noStopObject;
	
	private CameraAnimation cameraClass;
	private GameObject cameraObject;

	
	private GameObject bossObject;
	private EnemyBoss refBossScript;
	private Vector3 bossScale;
	
	//------------NGUIテスト用------------
	private float timeScale;
	private MonoBehaviour[] refActiveMonoScript;
	private bool updateFlag;
	//--------------------------------------
	
	//---------テスト--------------------------
	private int state;
	
	private Vector3 cameraInitPosition;
	private Quaternion cameraInitRotation;
	//--------------------------------------

	
	// touch入力用
	private int touchState;
	//--------------------------------------------
	
	//ボスシーケンス用変数
	private GameObject bossEffectObject;
	private float time;				// 時間
	
	// Use this for initialization
	void Awake () {

	}
	
	IEnumerator Start () {
		// ボス取得
		bossObject = GameManager.GetBossObject();
		refBossScript = (EnemyBoss)bossObject.GetComponent( "EnemyBoss" );
		refBossScript.StartBossDirection();
		
		//本来の大きさを記憶
		bossScale = bossObject.transform.localScale;
		// The boss is shrunk to 0.1 so that state 6 can grow it back to the scale saved above.
		bossObject.transform.localScale = new Vector3(0.1f,0.1f,0.1f);
		
		updateFlag = false;


		// プレイヤー取得
		PlayerController refPlayerController = GameManager.GetPlayerController();
		
		//バリアなしならボス演出に入る
		while(true){
			//バリアなくなったか
			if( !refPlayerController.isChangeEffect() ){
				//アイテム演出終わったか
				if( !ItemBox.IsExistItem() ){
					break;
				}
			}
			//バリア演出終わるまで次フレーム待機
			yield return new WaitForSeconds( 0.016666668f );
			
		}
		
		
		
		
		
		//サウンド止める
		MySound.Stop();

		//敵弾とアイテム削除
		GameObject[] _atkEnemy = GameObject.FindGameObjectsWithTag( "AttackEnemy" );
		foreach( GameObject ob in _atkEnemy ){
			Destroy( ob );
		}
		GameObject[] _attack = GameObject.FindGameObjectsWithTag( "Attack" );
		foreach( GameObject ob in _attack ){
			Destroy( ob );
		}

		GameObject[] _itemObject = GameObject.FindGameObjectsWithTag( "Item" );
		foreach( GameObject ob in _itemObject ){
			Destroy( ob );
		}
		
		//サウンド再生
		MySound.Play( MySound.SOUND_LIST.BGM_02, MySound.SOUND_MENU.LOOP );
		// Saved so OnDestroyUpdate can put the time scale back when the sequence ends.
		timeScale = Time.timeScale;
		
		// update用のtmp
		updateFlag = true;
		
		// ステート初期化
		state = 0;
		
		// カメラオブジェクト取得
		cameraObject = GameManager.GetCameraObject();
		cameraClass = (CameraAnimation)cameraObject.GetComponent( "CameraAnimation" );
		
		
		MonoBehaviour[] monoScript = (MonoBehaviour[])FindObjectsOfType(typeof(MonoBehaviour));
		MonoBehaviour[] nguiScript = (MonoBehaviour[])FindObjectsOfType(typeof(UISprite));
		
		// Has the same length as monoScript, so each disabled script sits at its own index.
		// Entries left null were UISprites or already disabled, and they are not re-enabled later.
		refActiveMonoScript = new MonoBehaviour[monoScript.Length];
		// ゲームに関係あるスクリプトを一時停止
		
		int monoLength = monoScript.Length;
		int nguiLength = nguiScript.Length;
		for ( int i=0; i<monoLength; ++i ){
			bool _ngui = false;
			for ( int j=0; j<nguiLength; ++j ){
				if ( monoScript[i] == nguiScript[j] ){
					_ngui = true;
					break;
				}
			}
			if ( !_ngui && monoScript[i].enabled ){
				refActiveMonoScript[i] = monoScript[i];
				monoScript[i].enabled = false;
			}
		}
		// Re-enables the component found by that name on this object, since the loop above may
		// have disabled it.
		MonoBehaviour _mono = (MonoBehaviour)GetComponent( "MonoBehaviour" );
		_mono.enabled = true;

		// Scripts on BackGround-tagged objects are turned back on so the background keeps
		// scrolling during the sequence.
		noStopObject = GameObject.FindGameObjectsWithTag( "BackGround" );
		for( int i = 0; i < noStopObject.Length; i++ ){
			MonoBehaviour _script = (MonoBehaviour)noStopObject[i].GetComponent("MonoBehaviour");
			if( _script ){
				_script.enabled = true;
			}
		}

		//ステージ名を小テロップとして出す
		ngui_interface.infomation_disp( ngui_interface.DISP_MODE.INFO_ALL, true );
		
		//NGUI全部止めて上書きする状態にする
		GameObject _nguiObject = GameObject.Find ( "UI Root (2D)" );
		// Re-enables components across the whole UI tree so the telops can animate.
		NguiPauseOff( _nguiObject.transform );
		
		// テロップセット
		ngui_interface.set_telop( ngui_interface.TELOP.WARNING );
		state = 2;

		// The boss stays hidden until state 5 reveals it.
		bossObject.SetActiveRecursively( false );
		refPlayerController.InitParamAttack();
		
	}
	
	// Update is called once per frame
	void Update () {
		
		// Input is polled every frame, even before setup finishes.
		MyInput.Update();
		
		// シーケンス
		
		if( updateFlag ){
			
			ngui_interface.infomation_disp( ngui_interface.DISP_MODE.INFO_ALL, false );
			
			// プレイヤー取得
			GameObject _palyer = GameObject.Find ( "Player" );
			// Each frame the player is pulled toward (0, 0, 5.5), and the component found on the
			// Player object is kept disabled.
			PlayerController _playerController = GameManager.GetPlayerController();
			// プレイヤー 移動前に移動
			_playerController.BossAppearMove( new Vector3( 0, 0, 5.5f ), 30f );

			
			if( _palyer != null ){
				(_palyer.GetComponent( "MonoBehaviour" ) as MonoBehaviour).enabled = false;
			}
			ngui_interface.update_telop();
			
			
			if( state == 0 ){
				
			}else if( state == 2 ){	// テロップ表示終わってから
				if( !ngui_interface.is_telop() ){
					state++;
				}
			}else if( state == 3 ){
				cameraClass.Play( CameraAnimation.ANIM.Boss_camera );
				state++;
			}else if( state == 4 ){
				// エフェクト表示
				time += Time.deltaTime;
				// time is never reset, so state 5 reveals the boss once the total passes 2
				// seconds, about 1 second after this effect spawns.
				if( time > EFFECT_APPEAR_TIME ){
					// データ生成
					bossEffectObject = (GameObject)Instantiate( bossEffectPrefab );
					
					// ポジションセット
					bossEffectObject.transform.position = GameManager.GetBossObject().transform.position;
					
					// Places the effect 10 units nearer than the boss along z.
					Vector3 _pos = new Vector3( 0, 0, -10f ) + bossEffectObject.transform.position;
					bossEffectObject.transform.position = _pos;
					
					state++;
				}
			}else if( state == 5 ){
				// ボス表示
				time += Time.deltaTime;
				if( time > BOSS_APPEAR_TIME ){
					
					bossObject.SetActiveRecursively( true );
					state++;
				}
			}else if( state == 6 ){
				// ボスが前進
				float _timeRate = Time.deltaTime / 0.016666668f; //1f/60f;
				//ボスの大きさを変更する
				Vector3 _befScl = bossObject.transform.localScale;
				// Closes 1/15 of the gap to the saved scale per 60 fps frame; e.g. from 0.1 toward
				// 1, the first step adds 0.06.
				Vector3 _scl = Vector3.one * ((bossScale.x - _befScl.x) / 15f);
				_scl *= _timeRate;
				bossObject.transform.localScale = _scl + _befScl;
				
				//スタート地点に移動
				Vector3 _bossMove = new Vector3( 0, 0, 25f );
				// Position closes 1/15 of the gap to (0, 0, 25) in the same way.
				_bossMove -= bossObject.transform.position;
				bossObject.transform.position = bossObject.transform.position + _bossMove/15f * _timeRate;
				
				// The boss's own animation decides when the approach ends, and the pose is then
				// snapped exactly to the target.
				if( !bossObject.GetComponent<Animation>().isPlaying ){
					bossObject.transform.position =  new Vector3( 0, 0, 25f );
					bossObject.transform.localScale = bossScale;
					state++;
				}
			}else if( state == 7 ){
				// カメラアニメーションが終わったらカメラを止める
				if( cameraClass.IsPlay() == false ){
					
					// Once the camera animation is over, the boss's direction is ended and the
					// camera goes back to its initial pose.
					refBossScript.EndBossDirection();
					cameraClass.Stop();
					state++;

				}
				
				// それ以外はテロップ演出
			}else if( state == 8 ){
				if( bossEffectObject != null ){
					Destroy( bossEffectObject );
				}
				
				// Clearing updateFlag stops further steps before the object is destroyed.
				updateFlag = false;
				GameManager.SetBossTimer();
				
				state++;
				//最後に小テロップ
				ngui_interface.infomation_disp( ngui_interface.DISP_MODE.INFO_ALL, true );
				
				OnDestroyUpdate();
				
				Destroy( gameObject );
			}
		}
	}
	
	/// <summary>
	/// Restores the saved time scale and re-enables only the scripts recorded in
	/// refActiveMonoScript.
	/// </summary>
	private void OnDestroyUpdate(){
		// TimeScale戻す
		Time.timeScale = timeScale;
		//止めたスクリプトを戻す
		for ( int i=0; i<refActiveMonoScript.Length; ++i ){
			if ( refActiveMonoScript[i] != null ){
				refActiveMonoScript[i].enabled = true;
			}
		}
	}
	/// <summary>
	/// Enables components depth-first, so leaves are enabled first and each parent only after all
	/// its children.
	/// </summary>
	protected void NguiPauseOff( Transform parent ){
		
		int _childNum = parent.childCount;
		
		if( _childNum == 0 ){
			MonoBehaviour _script = (MonoBehaviour)parent.gameObject.GetComponent( "MonoBehaviour" );
			_script.enabled = true;
			return ;
		}
		
		for( int i = 0; i < _childNum; ++i ){
			NguiPauseOff( parent.GetChild( i ) );
		}
		
		MonoBehaviour _script2 = (MonoBehaviour)parent.gameObject.GetComponent( "MonoBehaviour" );
		_script2.enabled = true;
		
	}
}
