/*
 * Shows the continue prompt. Update waits WAIT_TIME seconds, then Init freezes time, disables
 * every enabled non-UISprite script, re-enables the UI tree and shows the continue telop. Once the
 * telop is gone, the UI's continue result is read: yes calls GameManager.Continue, while no stops
 * enemy generation and the boss sequence and opens the result screen. Either way the paused
 * scripts and time scale are restored and the object destroys itself.
 */
using UnityEngine;

public class Continue : MonoBehaviour {

	private enum BUTTON_TYPE{
		YES 		= 0,
		NO 			= 1,
		MAX			= 2
	};

	//------------NGUIテスト用------------
	private float timeScale;
	private MonoBehaviour[] refActiveMonoScript;
	private bool updateFlag;
	//--------------------------------------

	// ステート
	int state;

	float time;					// 待機時間
	/// <summary>
	/// This delay is counted with Time.deltaTime, so it stretches or shrinks with the current time
	/// scale.
	/// </summary>
	protected float WAIT_TIME = 2f;					// 待機時間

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

	//初期化
	void Awake(){

	}

	void Init(){

		//NGUI背面の更新を全て止める
		//TimeScale,AddForceのスピードに作用
		timeScale = Time.timeScale;
		// A zero time scale halts physics and time-scaled motion, but scripts that stay enabled
		// still receive Update.
		Time.timeScale = 0f;

		// NGUIあるもの探して指定したものだけ残す
		MonoBehaviour[] monoScript = (MonoBehaviour[])FindObjectsOfType(typeof(MonoBehaviour));
		MonoBehaviour[] nguiScript = (MonoBehaviour[])FindObjectsOfType(typeof(UISprite));
		
		// Indexed like monoScript; null entries mark scripts that are left untouched when play
		// resumes.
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
		
		// NGUIオブジェクトを取得して全て止める(選択している物以外)
		GameObject _nguiObject = GameObject.Find ( "UI Root (2D)" );
		NguiPauseOff( _nguiObject.transform );
		
		// テロップセット
		ngui_interface.set_telop( ngui_interface.TELOP.CONTINUE );
		
		//ボタン選択を有効にする
		updateFlag = true;

	}

	void Update () {

		if( state == 0 ){
			time += Time.deltaTime;
			if( time > WAIT_TIME ){
				Init ();
				state++;
			}
		}else{
			
			ngui_interface.update();
			
			if( updateFlag ){
				
				MyInput.Update();
				ngui_interface.update();
				
				
				int _button = -1;
				// No choice is taken while the telop is still showing, so _button stays -1.
				if( !ngui_interface.is_telop() ){
					if( ngui_interface.get_continue_result() ){
						_button	= (int)BUTTON_TYPE.YES;
					}else{
						_button	= (int)BUTTON_TYPE.NO;
					}
				}
				
				if( _button != -1 ){
					MySound.Play( MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE );
					switch (_button){
					case (int)BUTTON_TYPE.YES:
						GameManager.Continue();
						break;
					case (int)BUTTON_TYPE.NO:
					{
						ngui_interface.infomation_disp( ngui_interface.DISP_MODE.INFO_TELOP, false );
						// 終了処理
						EnemyGenerator e = GameManager.GetEnemyGenerator();
						if( e != null ){
							e.enabled = false;
						}
						// ボスのシーケンス
						GameObject o = GameObject.Find( "BossAppearSequence(Clone)" );
						if( o != null ){
							o.SetActiveRecursively(false);
						}
						
						// Result画面へ
						GameManager.Result( false );
						
					}	break;
					}
					// Restores play before the object is destroyed, so the paused game scripts run
					// again after either choice.
					PauseOff();
					updateFlag = false;
					Destroy( gameObject );
				}
			}
		}
	}
	
	//NGUI止めたリアクティブを再開する
	private void PauseOff(){
		// TimeScale戻す
		Time.timeScale = timeScale;
		//止めたスクリプトを戻す
		int num = refActiveMonoScript.Length;
		for ( int i=0; i<num; ++i ){
			if ( refActiveMonoScript[i] != null ){
				refActiveMonoScript[i].enabled = true;
			}
		}
	}
}
