/*
 * Result and game-over sequence. Awake records the real start time and removes a leftover fade
 * object, and SetResultFlag picks clear or game-over handling and sends the score. Update then
 * walks through SEQUENCE: it waits for the telop, pauses the scene and runs the result screen.
 * From there it either picks a weapon for the next stage and plays a fly-out effect, or goes
 * straight to the scene change. The pause sets timeScale to 0 and disables scripts, and PauseOff
 * restores both just before GameManager.ChangeScene.
 */
using UnityEngine;

public class Result : MonoBehaviour
{
	private float startTime;
	private float timeScale;
	/// <summary>
	/// Parallel to the array found in Init: entry i holds script i if Init disabled it, otherwise
	/// null.
	/// </summary>
	private MonoBehaviour[] refActiveMonoScript;
	private bool updateFlag;
	private enum SEQUENCE {
		WAIT = 0,
		INIT,
		UPDATE_NEXT_STAGE,
		PURCHASE_NEXT_STAGE,
		EQUIP,
		EFFECT,
		CHANGE_SCENE,
		MAX,
	};
	
	private int state;
	private string nextScene;
	
	private bool isResult;
	private float nowSpeed;
	private float addSpeed = 1.0f;
	private int effectState;
	private float time = 1.0f;
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		// realtimeSinceStartup is not scaled by Time.timeScale, so the WAIT timer keeps counting
		// once the pause sets it to 0.
		startTime = Time.realtimeSinceStartup;
		state = (int)SEQUENCE.WAIT;
		
		updateFlag = true;
		
		GameObject fadeObject = GameObject.Find( "FadePrefab(Clone)" );

		if( fadeObject != null )
		{
			Destroy( fadeObject );
		}
	}
	
	/// <summary>
	/// true means a clear and false a game over. It stops all sound, plays the matching jingle,
	/// shows the GAMEOVER telop only on false, and submits GameManager's level and total score.
	/// </summary>
	public void SetResultFlag( bool flag )
	{
		isResult	= flag;
		MySound.Stop();
		if( flag )
		{
	        MySound.Play(MySound.SOUND_LIST.JINGLE_CLEAR, MySound.SOUND_MENU.ONCE );
		}
		else
		{
	        MySound.Play(MySound.SOUND_LIST.JINGLE_GAME_OVER, MySound.SOUND_MENU.ONCE );
		}
		
		if( !isResult )
		{
			ngui_interface.set_telop( ngui_interface.TELOP.GAMEOVER );
		}

		GameManager.SetResultFlag( flag );
		GameCenterManagerAndroid centerManagerAndroid = GameCenterManagerAndroid.GetInstance();
		centerManagerAndroid.SetScore(GameManager.GetGameLevel(),GameManager.GetTotalScore());
	}
	
	private void Init()
	{
		//ポーズ
		timeScale = Time.timeScale;
		// Update still runs at timeScale 0, so this sequence keeps advancing while anything driven
		// by scaled time stops.
		Time.timeScale = 0;
		
		{
			MonoBehaviour[] all = (MonoBehaviour[])FindObjectsOfType( typeof( MonoBehaviour ) );
			// UISprite components are left running so that the result UI still draws.
			MonoBehaviour[] ngui = (MonoBehaviour[])FindObjectsOfType( typeof( UISprite ) );
			
			refActiveMonoScript = new MonoBehaviour[all.Length];
			
			int numAll = all.Length;
			int numNgui = ngui.Length;
			
			for( int i = 0; i < numAll; i++ )
			{
				//nguiのスクリプトじゃない場合
				bool isNgui = false;

				//nguiのスクリプトならばポーズ状態にしない
				for( int j = 0; j < numNgui; j++ )
				{
					if( all[i] == ngui[j] ) 
					{
						isNgui = true;
						break;
					}
				}

				// Only scripts that were enabled are recorded, so PauseOff never turns on one that
				// was already off.
				if( !isNgui && all[i].enabled ) 
				{
					refActiveMonoScript[i] = all[i];
					all[i].enabled = false;
				}
			}
		}
		
		//このスクリプトを動かす
		{
			// The loop above also disabled this object's script, so it is turned back on here,
			// along with the one on universe_01.
			MonoBehaviour script = (MonoBehaviour)this.GetComponent( "MonoBehaviour" );
			script.enabled = true;
			
			GameObject equipObject = GameObject.Find( "universe_01" );
			MonoBehaviour equipScript = (MonoBehaviour)equipObject.GetComponent( "MonoBehaviour" );
			equipScript.enabled = true;
		}
		
		//Nguiを動かす
		GameObject go;
		// Each of these objects must exist, or go.transform throws.
		go = GameObject.Find( "UI Root (2D)" );
		NguiPauseOff( go.transform );
		
		go = GameObject.Find( "Scroll_UI" );
		NguiPauseOff( go.transform );
		
		go = GameObject.Find( "EquipUI" );
		NguiPauseOff( go.transform );
		
		ngui_interface.infomation_disp( ngui_interface.DISP_MODE.INFO_ALL, false );
		
		ngui_result.init(isResult);
		GameManager.Save();
	}
	
	void Update()
	{
		if( updateFlag )
		{
			if( state == (int)SEQUENCE.WAIT )
			{
				//いろいろ更新する
				ngui_interface.update();
				
				// Moves on only when more than 2 real seconds have passed since Awake and no telop
				// is showing.
				if( ( Time.realtimeSinceStartup - startTime ) > 2 && !ngui_interface.is_telop() )
				{
					//初期化に進む
					state = (int)SEQUENCE.INIT;
				}
			}
			else if( state == (int)SEQUENCE.INIT )
			{
				Init();
				state = (int)SEQUENCE.UPDATE_NEXT_STAGE;
			}
			else if( state == (int)SEQUENCE.UPDATE_NEXT_STAGE )
			{
				//リザルト画面
				ngui_result.update();
				
				if( ngui_result.exit_result() )
				{
					Score.SetScore( GameManager.GetTotalScore() );
					MySound.Play( MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE );
					
					// A clear in the play scene goes on to the next stage if SetStageNumber(stage
					// + 1) accepts it, and otherwise to PURCHASE_NEXT_STAGE; a game over, or any
					// other scene, goes to title.
					if( UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "play" ) {
						if( isResult ) 
						{ 
							NguiPanelStop();
							
							//次のステージに進むかどうかを決める
							int stage = GameManager.GetStageNumber();
							
							//次のステージがない場合は終了
							if( GameManager.SetStageNumber( stage + 1 ) == false )
							{
								//生き残って終了の画面に行く
								state = (int)SEQUENCE.PURCHASE_NEXT_STAGE;
							}
							else	//次のステージがある場合
							{
								//次のステージに行く
								state = (int)SEQUENCE.EQUIP;
								
								//メニューを初期化
								ngui_equipment.init();
							}
						}
						else
						{
							//タイトルに戻る
							nextScene = "title";
							state = (int)SEQUENCE.CHANGE_SCENE;
						}
					}
					else	//タイトル画面から来た場合
					{
						nextScene = "title";
						state = (int)SEQUENCE.CHANGE_SCENE;
					}
				}
			}
			else if( state == (int)SEQUENCE.PURCHASE_NEXT_STAGE )
			{
				// EQUIP later replaces nextScene with "play" or "title", so this value does not
				// reach ChangeScene.
				nextScene = "equip";
				state = (int)SEQUENCE.EQUIP;
				
				GameManager.SetStageNumber(-1);
				
				//メニューを初期化
				ngui_equipment.init();
			}
			else if( state == (int)SEQUENCE.EQUIP )
			{
				//次のステージに行く
				ngui_equipment.update();
				
				if( ngui_equipment.is_active() )
				{
					// Set first, then overridden to CHANGE_SCENE when the menu asks for title.
					state = (int)SEQUENCE.EFFECT;
					
					//タイトルにもどる
					if( ngui_equipment.get_return_title() )
					{
						nextScene = "title";
						state = (int)SEQUENCE.CHANGE_SCENE;
						MySound.Play( MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE );
					}
					else	//次のステージに行く
					{
						//画面を黒い状態にしていた奴をを通常に戻す
						{
							GameObject lightObject = GameObject.Find( "Directional light" );
							lightObject.GetComponent<Light>().color = new Color(0.75f,0.75f,0.75f);
						}
						
						int menu = ngui_equipment.get_weapon();
						
						//選んでいる武器を色つき状態にしておく
						GameManager.SetWeapon( menu + 1 );
						
						nextScene = "play";
						MySound.Play( MySound.SOUND_LIST.SE_BOOST, MySound.SOUND_MENU.ONCE );
					}
				}
			}
			else if( state == (int)SEQUENCE.EFFECT )
			{
				//演出部分
				
				//右から見えるplayerのオブジェクトを移動させる
				
				int[] shipNumber 	= GameManager.GetShipOrder();
				
				int numMax = shipNumber.Length;
				
				bool hitScreen = true;
				
				// nowSpeed is shared and grows once per living ship, so on the first frame with
				// two ships the first moves 1/60 and the second 2/60. Fixed 1/60 steps keep the
				// ships moving while timeScale is 0.
				for( int i = 0; i < numMax; i++ )
				{
					if( GameManager.GetPlayerLife( shipNumber[ i ] ) > 0 )
					{
					
						//隠されている炎を表示する
						GameObject shipObject = GameObject.Find( "Player/" + shipNumber[ i ] );
						// Child 0 is switched on the first time it is found inactive.
						if( !shipObject.transform.GetChild( 0 ).gameObject.active )
						{
							shipObject.transform.GetChild( 0 ).gameObject.SetActiveRecursively( true );
						}
						
						nowSpeed += addSpeed;
						
						Vector3 pos = shipObject.transform.position;
						pos.z += nowSpeed * 1.0f / 60.0f;
						shipObject.transform.position = pos;
						
						// hitScreen stays true only if every living ship reports true; with no
						// living ship it stays true.
						if( !Hit.HitScreenOutObject(ref pos) ) {
							hitScreen = false;
						}
					}
				}
				
				// effectState needs hitScreen on two frames, then the 1.0 countdown of about 60
				// frames, before moving to CHANGE_SCENE.
				if( effectState == 0 )  
				{
					if (hitScreen)
						effectState++;
				}
				else if( effectState == 1 )  
				{
					if (hitScreen) 
					{
						effectState++;
					}
				}
				else if( effectState == 2 )
				{
					time -= 1.0f / 60.0f;
					if( time < 0 )
					{
						state = (int)SEQUENCE.CHANGE_SCENE;
					}
				}
			}
			else if( state == (int)SEQUENCE.CHANGE_SCENE )
			{
				// timeScale and the disabled scripts are restored before the change, and clearing
				// updateFlag makes every later Update do nothing.
				PauseOff();
				
				updateFlag = false;
				GameManager.ChangeScene( nextScene );
			}
		}
	}
	
	//渡された親を全て探して動くようにする
	protected void NguiPauseOff( Transform parent )
	{
		// Works depth first: a leaf enables its component and returns, and any other node first
		// recurses into every child, then enables its own. If a node's lookup returns null, the
		// call throws at .enabled.
		int childCount = parent.childCount;
		
		if( childCount == 0 ) 
		{
			MonoBehaviour script = (MonoBehaviour)parent.gameObject.GetComponent( "MonoBehaviour" );
			script.enabled = true;
			return;
		}
		
		for( int i = 0; i < childCount; i++ )
		{
			NguiPauseOff( parent.GetChild( i ) );
		}
		
		MonoBehaviour script2 = (MonoBehaviour)parent.gameObject.GetComponent( "MonoBehaviour" );
		script2.enabled = true;
	}
	
	//止めていたコンポーネントを有効に戻す
	private void PauseOff()
	{
		Time.timeScale = timeScale;
		
		for( int i = 0; i < refActiveMonoScript.Length; i++ )
		{
			if( refActiveMonoScript[i] != null )
			{
				refActiveMonoScript[i].enabled = true;
			}
		}
	}
	
	private void NguiPanelStop()
	{
		// Deactivates every child under this panel path, together with all of its descendants.
		Transform panelTransform = GameObject.Find( "UI Root (2D)/Camera/Anchor/Panel" ).transform;
		
		int max = panelTransform.GetChildCount();
		for( int i = 0; i < max; i++ )
		{
			Transform childTransform = panelTransform.GetChild( i );
			childTransform.gameObject.SetActiveRecursively( false );
		}
	}
	
}
