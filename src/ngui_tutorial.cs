/*
 * Shows a five-page tutorial through static state. init loads the tutorial atlas and places a
 * title plus back, previous and next buttons through Ngui_Lib. It also builds a three-sprite page
 * counter and the tutorial image, then shows page 0. update only runs check_button: previous and
 * next wrap between pages 0 and 4 and call set_page, and back sets exit_flg for other classes to
 * read through exit_result.
 */
using UnityEngine;
using Prime31;

public class ngui_tutorial : MonoBehaviour {
	static GameObject Panel_Object;

	static bool scroll_off_flg;
	static UIAtlas m_atlas;
	/// <summary>
	/// init sets SCREEN_SCALE to 1.0; TOUCH_OFFSET_POS keeps 30.
	/// </summary>
	static float SCREEN_SCALE = 1.30f; 
	static float TOUCH_OFFSET_POS = 30.0f; 
	static Vector3 touch_pos;
	static float  offset_screen_x;
	static bool exit_flg;
	static int page;
	static int page_max;

	static GameObject title_spr;
	static GameObject button_back;
	static GameObject button_prev;
	static GameObject button_next;
	static GameObject tutorial_plane;
	static GameObject[] page_spr;
	
	static bool retina_window_flg;
	static bool retina_window2_flg;

	static Ngui_Lib ngui;
	
	//====================================
	// 初期化
	//====================================
	public static void init()
	{
		ngui = new Ngui_Lib();
		ngui.init("material/tutorial_atlas");

		scroll_off_flg = false;

		SCREEN_SCALE = 1.0f;

		Vector3 vec;
		GameObject dialog = (GameObject)Object.Instantiate(Resources.Load("material/tutorial_atlas" ,typeof(GameObject)));
		m_atlas = dialog.GetComponent("UIAtlas") as UIAtlas;

		int i;
		float LeftUp_x = - Screen.width / 2.0f;
		float RightDown_x = + Screen.width / 2.0f;
		float LeftUp_y = + Screen.height / 2.0f;
		float RightDown_y = - Screen.height / 2.0f + 80.0f;

		exit_flg = false;

		page_spr = new GameObject[3];
		
		//１行目
		float y = LeftUp_y;


		//===タイトルロゴ===
		vec = new Vector3( 0f,  0f, 0f );
		title_spr = new GameObject();
		ngui.create_sprite(title_spr, "title_spr", "title", vec, 0, Ngui_Lib.POS.TL);

		//戻るボタン
		vec = new Vector3( 0f, 0f, 0f );
		button_back = new GameObject();
		ngui.create_sprite( button_back, "back_button_spr", "back_button", vec, 0, Ngui_Lib.POS.TR);
		Ngui_Lib.AddWidgetCollider(button_back);

		//===ページ切り替えボタン===
		vec = new Vector3( 0, (int)80.0f, 0f );
		button_prev = new GameObject();
		ngui.create_sprite(button_prev, "button_prev", "button_prev", vec, 0, Ngui_Lib.POS.BL);					
		Ngui_Lib.AddWidgetCollider(button_prev);

		vec = new Vector3( 0, (int)80.0f, 0f );
		button_next = new GameObject();
		ngui.create_sprite(button_next, "button_next", "button_next", vec, 0, Ngui_Lib.POS.BR);					
		Ngui_Lib.AddWidgetCollider(button_next);

		//ページ数字
		vec = new Vector3( -50.0f, -260.0f, 0f );
		// Three sprites 24 units apart for the current page, the slash and the total, all filled
		// in by set_page.
		for( i = 0; i < 3; ++i ) {
			page_spr[i] = new GameObject();
			create_sprite( page_spr[i], "page_spr"+i, "num_0", vec, 2);
			vec.x += 24.0f;
		}

		//チュートリアル板
		vec = new Vector3( -228.0f, 308f, 0 );
		tutorial_plane = new GameObject();
		create_sprite( tutorial_plane, "title_spr", "page_0", vec, 1);
		page = 0;
		// page runs from 0 to page_max, so 4 means five pages, shown as 1 to 5.
		page_max = 4;
		set_page();
	}

	/// <summary>
	/// Treats vec as the top-left corner of a sprite sized to its atlas entry: a 456 by 100 sprite
	/// at (-228, 308) is centred at (0, 258).
	/// </summary>
	private static void create_sprite( GameObject obj, string name, string spr_name, Vector3 vec, int depth ) {
        obj.name = name;
        obj.AddComponent<UISprite>();
		obj.transform.parent = GameObject.Find( "Panel" ).transform;

		 // カメラに写らないと write できないので、Camera が見るレイヤーにする
		 obj.layer = LayerMask.NameToLayer( "GUI" );
		 
		UISprite spr = obj.GetComponent( "UISprite" ) as UISprite;
		spr.atlas = m_atlas;
		spr.spriteName = spr_name;
		spr.depth = depth;
		obj.transform.position = new Vector3( 0.0f, 0.0f, 0.0f );

		//画像サイズからスケール値を決める
		float Height = m_atlas.GetSprite(spr_name).outer.height;
		float Width = m_atlas.GetSprite(spr_name).outer.width;
		obj.transform.localScale = new Vector3( Width, Height, 0 );
		
		//画像の座標を決める
		Vector3 pos = new Vector3( vec.x + (float)Width / 2.0f, vec.y - (float)Height / 2.0f, 0 );
		obj.transform.localPosition = pos;
	}

	//========================================================================================
	//センタリング（spriteのpivotでは特定の軸以外動かずにセンタリングできないので作成）
	//========================================================================================
	private static void centering_sprite( GameObject obj ) {
		UISprite spr = obj.GetComponent( "UISprite" ) as UISprite;
		float width = m_atlas.GetSprite(spr.spriteName).outer.width;

		//センタリング用
		Vector3 pos = obj.transform.localPosition;
		pos.x = width / 2.0f - width / 2.0f;
		obj.transform.localPosition = pos;
	}
	
	//========================================
	//左詰めにする
	//========================================
	private static void aside_left_sprite( GameObject obj ) {
		// Puts the sprite's left edge on the screen's left edge: on a 640-wide screen a 100-wide
		// sprite gets x = -320 + 50 = -270. Each set flag multiplies the width used by
		// SCREEN_SCALE × 1.2.
		UISprite spr = obj.GetComponent( "UISprite" ) as UISprite;
		float width = m_atlas.GetSprite(spr.spriteName).outer.width;

		if( scroll_off_flg ){
			width *= SCREEN_SCALE * 1.2f;
		}
		if( retina_window_flg ){
			width *= SCREEN_SCALE * 1.2f;
		}
		Vector3 pos = obj.transform.localPosition;
		pos.x = -(Screen.width /2.0f) + width / 2.0f;
		obj.transform.localPosition = pos;
	}

	/// <summary>
	/// Two pages share one material. num = page / 2 + 1 maps pages 0-1 to 1, 2-3 to 2 and 4 to 3,
	/// and page % 2 picks page_0 or page_1. So page 3 uses Tutorial_mat_02, or Tutorial_mat_en_02
	/// when the system language is not Japanese, with page_1.
	/// </summary>
	private static void set_page() {
		UISprite spr = null;
		int num = page / 2 + 1;
		
		// 日本語以外の場合はマテリアル変更
		if(Application.systemLanguage != SystemLanguage.Japanese){
			// The material is set on the shared atlas, so every sprite drawn from m_atlas, the
			// page numbers included, switches with it.
			m_atlas.spriteMaterial = ((Material)Resources.Load("material/Tutorial_mat_en_0"+num));
		}
		else {
			m_atlas.spriteMaterial = ((Material)Resources.Load("material/Tutorial_mat_0"+num));
		}
		
		//ページ表示 現在のページ数
		spr = page_spr[0].GetComponent( "UISprite" ) as UISprite;
		// Page 3 shows num_4, num_s and num_5.
		spr.spriteName = "num_"+(page + 1);
		
		//ページ表示 スラッシュの表示
		spr = page_spr[1].GetComponent( "UISprite" ) as UISprite;
		spr.spriteName = "num_s";
		
		//ページ表示 総数
		spr = page_spr[2].GetComponent( "UISprite" ) as UISprite;
		spr.spriteName = "num_"+(page_max + 1);		
		
		//画像切り替え
		spr = tutorial_plane.GetComponent( "UISprite" ) as UISprite;
		spr.spriteName = "page_"+(page % 2);
	}

	//========================================================================================
	// タッチ系
	//========================================================================================
	private static void Screen_Touch_Ajust( ref Vector3 pos, ref Vector3 scale )
	{
		//画面分散はCenterスケール固定
		pos.x *= SCREEN_SCALE;
		// Maps a sprite's local box into the space touch_pos is compared in. x is scaled and
		// shifted by half the screen width, y moves down by TOUCH_OFFSET_POS and is then scaled,
		// and only scale.x is halved. With scale 1 on a 640-wide screen, pos (100, 50) and scale
		// (80, 40) become (420, 20) and (40, 40).
		pos.x += Screen.width / 2;

		pos.y -= TOUCH_OFFSET_POS;
		pos.y *= SCREEN_SCALE;

		scale.x *= SCREEN_SCALE;
		scale.y *= SCREEN_SCALE;

		scale.x *= 0.5f;
	}
	
	//========================================================================================
	// ボタンにあたっているかチェック
	//========================================================================================
	static bool check_touch_button( GameObject obj ) {
		// True only when touch_pos lies strictly inside the box of half-extents scale around the
		// adjusted position.
		bool result = false;
		Vector3 scale = obj.transform.localScale;
		Vector3 pos = obj.transform.localPosition;
		Screen_Touch_Ajust( ref pos, ref scale );

		if(pos.x > touch_pos.x-scale.x && pos.x < touch_pos.x+scale.x && pos.y  > touch_pos.y- scale.y && pos.y < touch_pos.y+scale.y ) {
			result = true;
		}

		return result;
	}

	//======================================
	// ボタン選択チェック
	//======================================
	private static void check_button() {
		// Acts only on the press frame and reads the name of the object hit by a ray through
		// Camera. Previous from 0 wraps to 4 and next from 4 wraps to 0, each playing the select
		// sound; back sets exit_flg without a sound.
		if( Input.GetMouseButtonDown(0) ) {
			
			//regulation 起動してOKボタンを押さずに戻ると起動できなくなることがある
			if(!Ngui_Lib.HitRayAndObject("Camera") ){ 
				return;
			}
			
			string result = Ngui_Lib.HitRayAndObject_Result();

			if( result == "back_button_spr" ) {
				//戻る
				exit_flg = true;
			}
			else if( result == "button_prev" ) {
				//前へ
				page--;
				if( page < 0 ){
					page = page_max;
				}
				set_page();
				MySound.Play(MySound.SOUND_LIST.SE_SELECT, MySound.SOUND_MENU.ONCE);
			}
			else if( result == "button_next" ) {
				//次へ
				page++;
				if( page > page_max ){
					page = 0;
				}
				set_page();
				MySound.Play(MySound.SOUND_LIST.SE_SELECT, MySound.SOUND_MENU.ONCE);
			}
		}
	}

	//====================================================================================
	//
	//	他クラスからアクセス
	//
	//====================================================================================
	public static bool exit_result(){
		// Only init clears exit_flg, so it stays true until the tutorial is built again.
		return exit_flg;
	}

	public static void update()
	{
		check_button();
	}
}
