/*
 * Weapon select scene. Init puts the mothership at z 10 and hides its second child, the blue ship,
 * and then UpdatePlay runs a three-step state. State 0 feeds the ngui_equipment menu until it
 * becomes active, then either returns to title or records the weapon and shows the ship. State 1
 * speeds the ship along z, and state 2 idles while the scene change runs.
 */
using UnityEngine;

public class Equip : GalaxyBaseScene
{
	#region	[WEAPON_MENU]
	/// <summary>
	/// Values run from 0 to 8, so MAX is 9, the number of entries before it.
	/// </summary>
	public enum WEAPON_MENU
	{
		SPREAD_SHOT 	= 0,
		LASER_BLASTER,
		RING_LASER,
		BOOMERANG_SHOT,
		WAVE_LASER,
		THUNDER_LASER,
		BEAM_MINE,
		STAN_SHOT,
		SUB_Vulcan,
		MAX,
	}
	#endregion
	
	
	private Texture selectWeaponTexture;
	
	private Vector2 scrollPosition;
	private float ratio;
	
	//シーンの状態や移動の状態を管理する
	private int state;
	
	//オブジェクトの配置を右から動かすときに呼び出す用
	private GameObject blueShipObject;
	private float nowSpeed;
	private float addSpeed = 1.0f;
	private float time = 1.0f;
	
	protected override void Init()
	{
		Fade.RequestFadeInBlack();
		
		ngui_equipment.init();
		
		//演出用に必要なデータを管理しておく
		GameObject mothershipObject = GameObject.Find( "equip_mothership_01" );
		
		mothershipObject.transform.position = new Vector3( mothershipObject.transform.position.x, mothershipObject.transform.position.y, 10 );
		// GetChild(1) depends on the order of the mothership's children in the scene.
		blueShipObject = mothershipObject.transform.GetChild( 1 ).gameObject;
		
		Debug.Log("activeSelf: " + blueShipObject.activeSelf );
		
		// The blue ship stays hidden until a weapon is chosen in state 0.
		if( blueShipObject.activeSelf )
		{
			blueShipObject.SetActive( false );
		}
		
		ChangeSkyBox();
		Resources.UnloadUnusedAssets();
	}
	
	protected override void UpdatePlay()
	{
		//武器を選択する画面
		if( state == 0 )
		{
			//ニューを更新して表示
			ngui_equipment.update();
			
			//ユーザーからの操作があった場合
			if( ngui_equipment.is_active() )
			{
				//タイトルに戻る
				if( ngui_equipment.get_return_title() )
				{
					MySound.Play( MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE );
					StartChangeScene( "title" );
				}
				else //プレイに移動する場合
				{
					int menu	= ngui_equipment.get_weapon();
					
					//画面を黒い状態にしていた奴をを通常に戻す
					{
						GameObject lightObject = GameObject.Find( "Directional light" );
						lightObject.GetComponent<Light>().color = new Color(0.75f,0.75f,0.75f);
					}
					
					//選んでいる武器を色つき状態にしておく
					GameManager.SetWeapon( menu + 1 );
            		MySound.Play(MySound.SOUND_LIST.SE_BOOST, MySound.SOUND_MENU.ONCE );
					
					// state advances here even when the ship was already active.
					state++;
					
					//青い船を右から移動させる
					if( !blueShipObject.activeSelf )
					{
						blueShipObject.SetActive( true );
					}
					
				}
			}
		}
		else if( state == 1 ) //右から見えるplayerのオブジェクトを移動させる
		{
			// nowSpeed grows by addSpeed each frame, so after three frames z has moved (1+2+3)/60
			// = 0.1 units.
			nowSpeed += addSpeed;
			
			Vector3 pos = blueShipObject.transform.position;
			pos.z += nowSpeed * 1.0f / 60.0f;
			blueShipObject.transform.position = pos;
			
			if( Hit.HitScreenOutObject(ref pos) ) {
				// The countdown only runs on frames where Hit.HitScreenOutObject returns true;
				// starting from 1.0, it takes about 60 such frames to drop below zero.
				time -= 1.0f / 60.0f;
				if( time < 0 )
				{
					StartChangeScene( "play" );
					// Moving to state 2 stops StartChangeScene from being called again on later
					// frames.
					state++;
				}
			}
		}
		else if( state == 2 ) //ステートが2になっていることを補償する
		{
		}
	}
	
	protected override void DrawGUI()
	{
	}
	
	protected void ChangeSkyBox()
	{
		string[] fbxName	=	new string[]
		{
			"_FrontTex",
			"_BackTex",
			"_LeftTex",
			"_RightTex",
			"_UpTex",
			"_DownTex",
		};
		
		
		Texture texture	= (Texture)Resources.Load( "True/Back/galaxy_02" );
		Material skyBoxMaterial	= RenderSettings.skybox;
		// Index 5 is "_DownTex", so only that face of the current skybox material gets the loaded
		// texture.
		skyBoxMaterial.SetTexture( fbxName[5], texture );	
	}
}
