/*
 * Builds and drives a scrollable status screen out of atlas sprites. init creates every label and
 * digit sprite once, reads the player's per-difficulty figures from PlayerData and draws them;
 * update is then called each frame to handle dragging and taps. All state is static and shared, so
 * init must run before update, and the scene must already hold objects named "Panel" and
 * "ScrollPanel" to parent the sprites to. Numbers are shown by switching each digit sprite's name
 * to "num_N". The previous and next buttons cycle val_level through 0..4, reload the figures with
 * set_level and slide the scroll panel in from the side; the back button only raises a flag that
 * the caller reads through return_title.
 */
using UnityEngine;
using System;
using jp.co.lanvivia.gg.ad;


public class ngui_status : MonoBehaviour
{
	private static bool drag_flg = false;
	private static bool flick_flg = false;
	/// <summary>
	/// Horizontal offset of the scroll panel during a page slide; update sets it off-screen on a
	/// page change and drag_scroll decays it toward 0.
	/// </summary>
	private static float scroll_offset_x;
	private static float scroll_offset_y;
	private static float drag_pos_y;
	/// <summary>
	/// Height of the scroll panel's clip rectangle; drag_scroll passes it to clipRange each time it
	/// sets the panel position.
	/// </summary>
	private static float SCROLL_WINDOW_RECT_HEIGHT = 440.0f;
	/// <summary>
	/// Vertical scroll clamp range; init overwrites both limits with 0 and 580, so these starting
	/// values only hold before init.
	/// </summary>
	private static float SCROLL_LIMIT_TOP = -30.0f;
	private static float SCROLL_LIMIT_BOTTOM = 400.0f;
	private static float SCREEN_SCALE = 1.3f;
	/// <summary>
	/// Set when a page button is handled and cleared only by a new press that reaches drag_scroll's
	/// drag branch, so one press turns at most one page.
	/// </summary>
	private static bool page_update_flg = false;
	/// <summary>
	/// True while a page slide is animating; it forces drag_scroll into its decay branch, which
	/// blocks dragging and keeps page_update_flg from being cleared until the slide settles.
	/// </summary>
	private static bool page_change_flg = false;
	/// <summary>
	/// Raised by the back button in update and read by the caller through return_title; init resets
	/// it.
	/// </summary>
	private static bool config_return_title = false;

	private static bool retina_window_flg = false;
	private static UIAtlas m_atlas;
	/// <summary>
	/// Pointer position with y made relative to the screen's vertical centre, refreshed at the top
	/// of update before drag_scroll reads it.
	/// </summary>
	private static Vector3 touch_pos;
	private static float offset_screen_x;
	/// <summary>
	/// Digit count for the 7-digit number rows; set_score's offset table has exactly this many
	/// powers of ten, from 1000000 down to 1.
	/// </summary>
	private static int DIGIT_MAX = 7;
	private static int cnt;
	private static int delay;

	private static float drag_start_pos;

	private static int val_exp;
	private static int val_total_exp;
	private static int val_level;
	private static int val_stage_loop;
	private static int val_stage_num;
	private static int val_high_score;
	private static int val_event;
	private static int val_time_hour;
	private static int val_time_min;
	private static int val_times;
	private static int val_enemys;
	private static int[] val_weapon_level;
	private static GameObject title_spr;

	private static GameObject back_button_spr;
	private static GameObject[] plate_spr;
	private static GameObject[] total_exp_spr;
	private static GameObject[] exp_spr;
	private static GameObject level_spr;
	private static GameObject[] stage_spr;
	private static GameObject[] high_score_spr;
	private static GameObject[] event_ratio_spr;
	private static GameObject[] hours_spr;
	private static GameObject[] times_spr;
	private static GameObject[] enemys_spr;
	private static GameObject[,] weapons_spr;
	private static GameObject[] page_button_spr;
	private static GameObject username_spr;
	private static GameObject[] username_num_spr;
	private static Ngui_Lib ngui;
	private static GameObject[] line_spr;


	// UIスプライト生成
	private static void create_scroll_sprite1(GameObject obj, string name, string spr_name, Vector3 vec, int depth)
	{
		UISprite us;

		obj.name = name;
		obj.AddComponent<UISprite>();

		// ターゲットを親に指定
		obj.transform.parent = GameObject.Find("ScrollPanel").transform ;

		// アトラス指定
		us = (UISprite)obj.GetComponent ("UISprite");
		us.atlas = m_atlas ;
		
		// スプライトの名前指定
		us.spriteName = spr_name;
		
		// 表示摺るYの深度を指定
		us.depth = depth;

		// 親の場所をリセット
		obj.transform.position = new Vector3(0, 0 , 0);

		// スプライトの大きさをスプライトサイズに設定
		float height = m_atlas.GetSprite(spr_name).outer.height ;
		// 浮動小数点
		float width = m_atlas.GetSprite(spr_name).outer.width ;
		obj.transform.localScale = new Vector3( width , height , 0 );
		
		// スプライト表示場所 画面中央の座標が0,0  上がプラス下がマイナス
		//スプライトの左上表示になっているので中央にならないと行けない 悩む変数
		Vector3 pos = new Vector3( vec.x + width / 2 , vec.y - height / 2 , 0 ) ;
		obj.transform.localPosition = pos;
	}

	//画面表示初期化
	public static void init()
	{

		Vector3 temp_vector;
		temp_vector.x = 0;
		temp_vector.y = 0;
		temp_vector.z = 0;

		// ngui's create_sprite places the four corner-anchored sprites (title, back, previous,
		// next); every other sprite goes through the local helpers, which need m_atlas loaded
		// below.
		ngui = new Ngui_Lib();
		ngui.init("material/status_atlas");
		scroll_offset_y = 0;
		// scroll_offset_y may run from 0, the top of the list, to 580.
		SCROLL_LIMIT_TOP = 0f;
		SCROLL_LIMIT_BOTTOM = 580f;
		
		//スプライトの大きさ
		SCREEN_SCALE = 1.0f * AdUtilityScript.GetScreenScale() ;
		scroll_offset_y = SCROLL_LIMIT_TOP;


		//プレハブの読み込み
		GameObject atlas = (GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load ("material/status_atlas",typeof(GameObject)));
		m_atlas = (UIAtlas)atlas.GetComponent ("UIAtlas");

		int i;
		float offset_top = Screen.height / 2f;
		Debug.Log ("offset_top="+offset_top.ToString());
		//向かって左端からの座標　最初くらいくらいに揃えn 自信ろう
		float offset_left = -50;
		//テストオマケ
		float offset_offset_top = -80;
		val_weapon_level = new int [9];
		plate_spr = new GameObject[10];
		total_exp_spr = new GameObject[DIGIT_MAX];
		exp_spr = new GameObject[DIGIT_MAX];
		stage_spr = new GameObject[6];
		high_score_spr = new GameObject[DIGIT_MAX];
		event_ratio_spr = new GameObject[4];
		hours_spr = new GameObject[8];
		times_spr = new GameObject[4];
		enemys_spr = new GameObject[8];
		weapons_spr = new GameObject[9,2];
		page_button_spr = new GameObject[2];
		// set_level(0) at the end of init overwrites all of these figures except the weapon
		// levels; val_level = 0 here selects the first difficulty for that call.
		val_exp = 98765;
		val_total_exp = 98765;
		val_level = 0 ;
		val_stage_loop = 0;
		val_stage_num = 6 ;
		val_high_score = 98765;
		val_event = 5;
		val_time_hour = 10;
		val_time_min = 25;
		val_times = 990;
		val_enemys = 87654;
		val_weapon_level[0] = 0;
		val_weapon_level[1] = 1;
		val_weapon_level[2] = 2;
		val_weapon_level[3] = 3;
		val_weapon_level[4] = 4;
		val_weapon_level[5] = 0;
		val_weapon_level[6] = 1;
		val_weapon_level[7] = 2;
		val_weapon_level[8] = 3;

		float back_x;
		// back_y tracks the top edge of the current row and moves downward; it starts at
		// offset_top but is replaced by 400 below before any row is placed.
		float back_y = offset_top;

		//タイトル文字入れ
		title_spr = new GameObject();
		ngui.create_sprite(title_spr,"title_spr","title",temp_vector,0, Ngui_Lib.POS.TL) ;

		// バックのスプライト
		back_button_spr = new GameObject();
		ngui.create_sprite(back_button_spr,"back_button_spr","back_button",temp_vector,0, Ngui_Lib.POS.TR) ;
		Ngui_Lib.AddWidgetCollider(back_button_spr) ;

		back_x = 80.0f;
		back_y = 400.0f;
		username_num_spr =new GameObject[6];

		// back_x doubles as the row spacing: 27 for the top rows, later 40 and then 36. With
		// back_y = 400 - 80 = 320, rows land at 320 (user number), 293 (exp), 266 (total exp), 206
		// (level), 146 (stage), then every 40 down to -94 (weapons heading).
		back_x = 27.0f;
		back_y -= 80.0f;
		float width_num = 24.0f;

		temp_vector.x = offset_left - 100;
		temp_vector.y = back_y;
		username_spr = new GameObject();
		// The user number, exp and total exp rows use create_sprite, which parents to "Panel", so
		// they stay fixed; every row from level down sits under "ScrollPanel" and scrolls.
		create_sprite(username_spr,"username_plane","username_plane",temp_vector,0);
		
		//縦の起点
		float dx = offset_offset_top+150;
		for (i = 0; i < 6; i ++)
		{
			temp_vector.x = dx;
			temp_vector.y = back_y;
			username_num_spr[i] = new GameObject();
			create_sprite(username_num_spr[i],"exp_spr_"+i,"username_0",temp_vector,0);
			dx += width_num;
				
		}

		// set_username writes into username_num_spr, so it has to run after the six digit sprites
		// above exist.
		set_username();


		back_y -= back_x;
		width_num = 24.0f;
	
		
		temp_vector.x = offset_left - 74;
		temp_vector.y = back_y;
		plate_spr[0] = new GameObject();
		create_sprite(plate_spr[0],"back_button_spr","plate_exp",temp_vector,0) ;		
		
		//縦の起点
		dx = offset_offset_top+60;
		for (i = 0; i < DIGIT_MAX; i ++)
		{
			temp_vector.x = dx;
			temp_vector.y = back_y;
			exp_spr[i] = new GameObject();
			create_sprite(exp_spr[i],"exp_spr_"+i,"num_0",temp_vector,0);
			dx += width_num;
			
		}
		
		back_y = back_y - back_x;
		
		temp_vector.x = offset_left - 175 + 5;
		temp_vector.y = back_y;
		plate_spr[1] = new GameObject();
		create_sprite(plate_spr[1],"back_button_spr","plate_total_exp",temp_vector,0) ;
		
		//縦の起点
		dx = offset_offset_top + 60;
		for (i = 0; i < DIGIT_MAX; i ++)
		{
			temp_vector.x = dx;
			temp_vector.y = back_y;
			total_exp_spr[i] = new GameObject();
			create_sprite(total_exp_spr[i],"total_exp_spr_"+i,"num_0",temp_vector,0);
			dx += width_num;
			
		}
		
		//高さ調整
		back_y = back_y-60;
		
		
		temp_vector.x = offset_left -116 + 10;
		temp_vector.y = back_y;
		plate_spr[2] = new GameObject();
		create_scroll_sprite(plate_spr[2],"plate_spr2","level_plate",temp_vector,0) ;

		temp_vector.x = offset_offset_top + 60 + 0;
		temp_vector.y = back_y;
		level_spr = new GameObject();
		create_scroll_sprite(level_spr,"level_spr","level_0",temp_vector,0);
		back_x = 40.0f;
		back_y = back_y-60;

		temp_vector.x = offset_left -118 + 14;
		temp_vector.y = back_y;
		plate_spr[3] = new GameObject();
		create_scroll_sprite(plate_spr[3],"plate_spr3","plate_stage",temp_vector,0);
		

		width_num = 24.0f;
		
		// Stage row layout: [0] loop label, [1] and [2] two loop digits, [3] stage label, [4] and
		// [5] two stage digits; set_score case 3 fills the digit slots.
		temp_vector.x = offset_offset_top + 60 + 0;
		temp_vector.y = back_y;
		stage_spr[0] = new GameObject();
		create_scroll_sprite(stage_spr[0],"stage_spr0","num_loop",temp_vector,0);
		
		temp_vector.x = offset_offset_top + 60 + 60;
		temp_vector.y = back_y;
		stage_spr[1] = new GameObject();
		create_scroll_sprite(stage_spr[1],"stage_spr0","num_0",temp_vector,0);
		
		temp_vector.x = offset_offset_top + 60 + 60 + width_num;
		temp_vector.y = back_y;
		stage_spr[2] = new GameObject();
		create_scroll_sprite(stage_spr[2],"stage_spr0","num_0",temp_vector,0);



		temp_vector.x = offset_offset_top + 60 + 130;
		temp_vector.y = back_y;
		stage_spr[3] = new GameObject();
		create_scroll_sprite(stage_spr[3],"stage_spr0","num_stage",temp_vector,0);

		temp_vector.x = offset_offset_top + 60 + 130 + 70;
		temp_vector.y = back_y;
		stage_spr[4] = new GameObject();
		create_scroll_sprite(stage_spr[4],"stage_spr0","num_0",temp_vector,0);

		temp_vector.x = offset_offset_top + 60 + 130 + 70 + width_num;
		temp_vector.y = back_y;
		stage_spr[5] = new GameObject();
		create_scroll_sprite(stage_spr[5],"stage_spr0","num_0",temp_vector,0);
		
		
		
		
		
		//高さ調整
		back_y = back_y-back_x;
		
		
		temp_vector.x = offset_left -174 + 16;
		temp_vector.y = back_y;
		plate_spr[4] = new GameObject();
		create_scroll_sprite(plate_spr[4],"plate_spr4","plate_hiscore",temp_vector,0);
		
		
		dx = offset_offset_top + 60;
		
		for (i = 0; i < DIGIT_MAX; i ++)
		{
			temp_vector.x = dx;
			temp_vector.y = back_y;
			high_score_spr[i] = new GameObject();
			create_scroll_sprite(high_score_spr[i],"high_score_spr"+i,"num_0",temp_vector,0);
			dx += width_num;
			
		}
		
		
		
		back_y = back_y-back_x;
		
		
		temp_vector.x = offset_left -144 + 18;
		temp_vector.y = back_y;
		plate_spr[5] = new GameObject();
		create_scroll_sprite(plate_spr[5],"plate_spr5","plate_events",temp_vector,0) ;
		
		
		width_num = 24.0f;
		
		dx = offset_offset_top + 60;

		temp_vector.x = dx;
		temp_vector.y = back_y;
		event_ratio_spr[0] = new GameObject();
		create_scroll_sprite(event_ratio_spr[0],"event_ratio_spr0","num_0",temp_vector,0);
		dx += width_num;
		
		temp_vector.x = dx;
		temp_vector.y = back_y;
		event_ratio_spr[1] = new GameObject();
		create_scroll_sprite(event_ratio_spr[1],"event_ratio_spr1","num_0",temp_vector,0);
		dx += width_num;
		
		temp_vector.x = dx;
		temp_vector.y = back_y;
		event_ratio_spr[2] = new GameObject();
		create_scroll_sprite(event_ratio_spr[2],"event_ratio_spr2","num_0",temp_vector,0);
		dx += width_num;
		
		temp_vector.x = dx;
		temp_vector.y = back_y;
		event_ratio_spr[3] = new GameObject();
		create_scroll_sprite(event_ratio_spr[3],"event_ratio_spr3","num_percent",temp_vector,0);
		
		
		back_y = back_y-back_x;
		
		
		temp_vector.x = offset_left -144 + 29;
		temp_vector.y = back_y;
		plate_spr[6] = new GameObject();
		create_scroll_sprite(plate_spr[6],"plate_spr6","plate_hours",temp_vector,0);
		
		
		width_num = 24.0f;


		dx = offset_offset_top + 60;
		
	
		// Time row layout: [0]..[3] four hour digits, [4] hour label, [5] and [6] two minute
		// digits, [7] minute label, matching set_score case 6.
		temp_vector.x = dx;
		temp_vector.y = back_y;
		hours_spr[0] = new GameObject();
		create_scroll_sprite(hours_spr[0],"hours_spr0","num_0",temp_vector,0);
		dx += width_num;
		
		temp_vector.x = dx;
		temp_vector.y = back_y;
		hours_spr[1] = new GameObject();
		create_scroll_sprite(hours_spr[1],"hours_spr1","num_0",temp_vector,0);
		dx += width_num;
		
		temp_vector.x = dx;
		temp_vector.y = back_y;
		hours_spr[2] = new GameObject();
		create_scroll_sprite(hours_spr[2],"hours_spr2","num_0",temp_vector,0);
		dx += width_num;
		
		temp_vector.x = dx;
		temp_vector.y = back_y;
		hours_spr[3] = new GameObject();
		create_scroll_sprite(hours_spr[3],"hours_spr3","num_0",temp_vector,0);
		dx += width_num;
		
		temp_vector.x = dx;
		temp_vector.y = back_y;
		hours_spr[4] = new GameObject();
		create_scroll_sprite(hours_spr[4],"hours_spr4","num_hour",temp_vector,0);
		dx += width_num;
		
		temp_vector.x = dx;
		temp_vector.y = back_y;
		hours_spr[5] = new GameObject();
		create_scroll_sprite(hours_spr[5],"hours_spr5","num_0",temp_vector,0);
		dx += width_num;
		
		temp_vector.x = dx;
		temp_vector.y = back_y;
		hours_spr[6] = new GameObject();
		create_scroll_sprite(hours_spr[6],"hours_spr6","num_0",temp_vector,0);
		dx += width_num;
		
		temp_vector.x = dx;
		temp_vector.y = back_y;
		hours_spr[7] = new GameObject();
		create_scroll_sprite(hours_spr[7],"hours_spr7","num_min",temp_vector,0);
		dx += width_num;
		
		
		
		
		back_y = back_y-back_x;
		
		
		temp_vector.x = offset_left -144 + 48;
		temp_vector.y = back_y;
		plate_spr[7] = new GameObject();
		create_scroll_sprite(plate_spr[7],"plate_spr7","plate_times",temp_vector,0);
		
		
		width_num = 24.0f;
		
		dx = offset_offset_top + 60;
		
		for (i = 0; i < 4; i ++)
		{
			temp_vector.x = dx;
			temp_vector.y = back_y;
			times_spr[i] = new GameObject();
			create_scroll_sprite(times_spr[i],"times_spr"+i,"num_0",temp_vector,0);
			dx += width_num;
			
		}
		
		
		back_y = back_y-back_x;
		
		
		temp_vector.x = offset_left -180 + 41;
		temp_vector.y = back_y;
		plate_spr[8] = new GameObject();
		create_scroll_sprite(plate_spr[8],"plate_spr8","plate_enemys",temp_vector,0);
		
		
		width_num = 24.0f;
		
		dx = offset_offset_top + 60;
		
		for (i = 0; i < DIGIT_MAX; i ++)
		{
			temp_vector.x = dx;
			temp_vector.y = back_y;
			enemys_spr[i] = new GameObject();
			create_scroll_sprite(enemys_spr[i],"enemys_spr"+i,"num_0",temp_vector,0);
			dx += width_num;
			
		}
		
		
		
		
		back_x = 40.0f;
		back_y = back_y-back_x;
		
		
		temp_vector.x = offset_left -180 + 41;
		temp_vector.y = back_y;
		plate_spr[9] = new GameObject();
		create_scroll_sprite(plate_spr[9],"plate_spr9","plate_weapons",temp_vector,0);
		
		
		width_num = 24.0f;
		
		back_x = 36.0f;
		// Weapon rows start 36 below the heading, at -130, and each of the nine rows steps 36
		// further, so the last sits at -418.
		back_y = back_y-back_x;
		
		offset_left = 30;
		int num;
		int dev_num;
		//buy武器解放
		var player = PlayerData.GetInstance();
		// weapon_flg is a bitmask of unlocked weapons, tested at the bit for the index
		// change_weapon_index returns; row 0 skips the test and always shows its name and level.
		int weapon_flg = player.Get((int)PlayerData.DATA_KEY.OPEN_WEAPON_KIND);
		for (i = 0 ; i < 9 ; i ++)
		{		
			dev_num = ngui_equipment.change_weapon_index(i);
			// 武器がロックされていた場合
			if(i != 0 && (weapon_flg & (1 << dev_num)) == 0)
			{
				temp_vector.x = offset_left-180 + 41;
				temp_vector.y = back_y;
				weapons_spr[i,0] = new GameObject();
				create_scroll_sprite(weapons_spr[i,0],"weapons_spr"+i,"weapon_name_locked",temp_vector,0);
				dx += width_num;
			}
			else
			{
				temp_vector.x = offset_left-180 + 41;
				temp_vector.y = back_y;
				weapons_spr[i,0] = new GameObject();
				create_scroll_sprite(weapons_spr[i,0],"enemys_spr[0]","weapon_name_"+i,temp_vector,0);
				dx += width_num;
							
				temp_vector.x = offset_left + 60;
				temp_vector.y = back_y;
				weapons_spr[i,1] = new GameObject();
				// The level is read from key 50 plus the remapped index and selects the
				// weapon_level_N sprite, so that sprite must exist in the atlas for every stored
				// level.
				num = PlayerData.GetInstance().Get (50+dev_num);

				create_scroll_sprite(weapons_spr[i,1],"enemys_spr[1]","weapon_level_"+num,temp_vector,0);
			}
			dx += width_num;
			back_y = back_y - back_x;
			
		}
		temp_vector.x = 0.0f;
		temp_vector.y = 80.0f;
		temp_vector.z = 0.0f;
		page_button_spr[0] = new GameObject();
		ngui.create_sprite(page_button_spr[0],"page_button_spr0","button_prev",temp_vector,0, Ngui_Lib.POS.BL) ;
		Ngui_Lib.AddWidgetCollider(page_button_spr[0]) ;
		
		temp_vector.x = 0.0f;
		temp_vector.y = 80.0f;
		temp_vector.z = 0.0f;
		page_button_spr[1] = new GameObject();
		ngui.create_sprite(page_button_spr[1],"page_button_spr1","button_next",temp_vector,0, Ngui_Lib.POS.BR) ;
		Ngui_Lib.AddWidgetCollider(page_button_spr[1]) ;
		
		//ステータス画面スクロールx初期値
		scroll_offset_x = 0 ;
		
		//スクロール設定更新
		drag_scroll(1) ;
		
		//レベルの更新
		set_level(0) ;
		
		//リターンタイトルのフラグを0(false)にする
		config_return_title = false ;
		}
	//UIスプライト生成
	private static void create_sprite(GameObject obj, string name, string spr_name, Vector3 vec, int depth)
	{
		UISprite us;
		
		obj.name = name;
		obj.AddComponent<UISprite>();
		
		// ターゲットを親に指定
		obj.transform.parent = GameObject.Find("Panel").transform ;
		// Only this helper puts sprites on the GUI layer; create_scroll_sprite does not set a
		// layer.
		obj.layer = LayerMask.NameToLayer("GUI");
		
		// アトラス指定
		us = (UISprite)obj.GetComponent ("UISprite");
		us.atlas = m_atlas ;
		
		// スプライトの名前指定
		us.spriteName = spr_name;
		
		// 表示摺るYの深度を指定
		us.depth = depth;
		
		// 親の場所をリセット
		obj.transform.position = new Vector3(0, 0 , 0);
		
		// スプライトの大きさをスプライトサイズに設定
		float height = m_atlas.GetSprite(spr_name).outer.height ;
		float width = m_atlas.GetSprite(spr_name).outer.width ;
		// The widget is scaled to the atlas sprite's pixel size, and the position below shifts by
		// half that size so vec names the sprite's top-left corner: a 100x40 sprite at (-50, 320)
		// is centred at (0, 300).
		obj.transform.localScale = new Vector3( width , height , 0 );
		
		// スプライト表示場所 画面中央の座標が0,0  上がプラス下がマイナス
		//スプライトの左上表示になっているので中央にならないと行けない 悩む変数
		Vector3 pos = new Vector3( vec.x + width / 2 , vec.y - height / 2 , 0 ) ;
		obj.transform.localPosition = pos;
	}
	
	//UIスプライト生成(スクロール）
	private static void create_scroll_sprite(GameObject obj, string name, string spr_name, Vector3 vec, int depth)
	{
		UISprite us;
		
		obj.name = name;
		obj.AddComponent<UISprite>();


		// Parenting to ScrollPanel means drag_scroll's moves of that panel carry these sprites,
		// and its clip range hides those outside the window.
		obj.transform.parent = GameObject.Find("ScrollPanel").transform ;
		
		// アトラス指定
		us = (UISprite)obj.GetComponent ("UISprite");
		us.atlas = m_atlas ;
		
		// スプライトの名前指定
		us.spriteName = spr_name;
		
		// 表示摺るYの深度を指定
		us.depth = depth;
		
		// 親の場所をリセット
		obj.transform.position = new Vector3(0, 0 , 0);
		
		// スプライトの大きさをスプライトサイズに設定
		float height = m_atlas.GetSprite(spr_name).outer.height  ;
		// 浮動小数点
		float width = m_atlas.GetSprite(spr_name).outer.width  ;
		obj.transform.localScale = new Vector3( width , height , 0 );
		
		// スプライト表示場所 画面中央の座標が0,0  上がプラス下がマイナス
		//スプライトの左上表示になっているので中央にならないと行けない 悩む変数
		Vector3 pos = new Vector3( vec.x+width/2 , vec.y - height/2 , 0 ) ;

		obj.transform.localPosition = pos;
	}
	
	
	//　数値0を画面中央によせる
	private static void centering_sprite(GameObject obj)
	{
		UISprite us = (UISprite)obj.GetComponent ("UISprite");
		
		float width = m_atlas.GetSprite(us.spriteName).outer.width ;
		Vector3 pos;
		
		pos = obj.transform.localPosition;
		
		pos.x = width/2 - width/2 ;
		
		obj.transform.localPosition = pos;
	}
	
	//　数値0を左によせる
	private static void aside_left_sprite(GameObject obj)
	{
		UISprite us = (UISprite)obj.GetComponent ("UISprite");
		
		float width = m_atlas.GetSprite(us.spriteName).outer.width ;
		width *= SCREEN_SCALE;
		Vector3 pos;
		
		pos = obj.transform.localPosition;
		
		pos.x = -(Screen.currentResolution.width/2f) + ((width/2))+10;
		
		obj.transform.localPosition = pos;
	}
	
	//ゲームを起動しているユーザーによるレベル設定
	public static void set_level(int level)
	{
		// Reloads every figure for the difficulty in val_level from PlayerData and pushes each to
		// its sprites through set_score; calling it again after val_level changes is how a page
		// turn redraws the screen.
		var player = PlayerData.GetInstance();

		val_exp = player.Get((int)PlayerData.DATA_KEY.EXP) ;
		val_total_exp = player.Get((int)PlayerData.DATA_KEY.TOTAL_EXP) ;
		// Every per-difficulty entry is read at base + val_level, not the level argument, so
		// callers must set val_level before calling; the level argument is not read. Bases step by
		// 5 because there are five difficulties, e.g. high score for difficulty 2 is STATUS_2_HISCORE.
		val_stage_num =  player.Get((int)PlayerData.DATA_KEY.STATUS_0_STAGE + val_level) ;
		val_high_score = player.Get((int)PlayerData.DATA_KEY.STATUS_0_HISCORE + val_level) ;
		val_event = player.Get((int)PlayerData.DATA_KEY.STATUS_0_EVENT + val_level) ;
		val_time_hour = player.Get((int)PlayerData.DATA_KEY.STATUS_0_HOURS + val_level) ;
		// The stored time is a minute total split into hours and minutes: 625 gives 10 hours and
		// 25 minutes.
		val_time_min = val_time_hour%60;
		val_time_hour = val_time_hour/60;
		val_times = player.Get((int)PlayerData.DATA_KEY.STATUS_0_TIMES + val_level) ;
		val_enemys = player.Get((int)PlayerData.DATA_KEY.STATUS_0_ENEMIES + val_level) ;
		val_stage_loop = player.Get((int)PlayerData.DATA_KEY.STATUS_0_LOOP + val_level) ;
		val_stage_num = player.Get((int)PlayerData.DATA_KEY.STATUS_0_STAGE + val_level) ;
		
		set_score(0,val_exp);
		set_score(1,val_total_exp);
		// Type 2 shows the difficulty itself as the level_N sprite.
		set_score(2,val_level);
		
		// The stored event value is replaced by a count over ten event entries: an entry counts
		// when bit 32 is set and the bit for this difficulty is set, e.g. w = 33 counts only for
		// difficulty 0.
		val_event = 0 ;
		for (int ix = 0 ; ix < 10 ; ++ix)
		{
			int w = player.Get((int)PlayerData.DATA_KEY.EVENT_0 + ix);
			//年事固有フラグ
			//対象となるれべ
			if (((w) & 32) != 0 &&
			    ((w) & (1 << val_level)) != 0)
			{
				val_event ++;
			}
		}
		Debug.Log ("val_event "+val_event) ;
		set_score(3,val_stage_num);
		set_score(4,val_high_score);
		set_score(5,val_event);
		set_score(6,val_time_hour);
		set_score(7,val_times);
		set_score(8,val_enemys);
		
		
		
		
	}
	
	//数値入力
	private static void set_score(int type,int score)
	{
		// Writes score as digit sprites: type picks the sprite array and start index cnt, then the
		// loop emits offset[cnt..6] digits into tmp_obj[0..], so 7 - cnt digits are shown. Types 2
		// and 3 set their sprites directly and use table 1 to skip the loop.
		int i;
		int j;
		UISprite us;
		int num;
		int power = score;
		int cnt = 7;
		int table = 0;
		
		float width = 0f;
		float height = 0f;
		
		int[] offset = new int[]{ 1000000, 100000, 10000, 1000, 100, 10, 1 };
		
		//型を決める
		UnityEngine.GameObject[] tmp_obj = null;
		
		//初期化
		table = 0;
		cnt = 0;
		j = 0;
		// Clamping to the largest 7-digit value keeps the leading digit within 0..9.
		if (power >= 9999999) power = 9999999;
		
		switch (type)
		{
		// Full 7-digit row: 98765 draws as 0,0,9,8,7,6,5.
		case 0:
			tmp_obj = exp_spr;
			table = 0;
			
			break;
			
			
		case 1:
			tmp_obj = total_exp_spr;
			
			table = 0;
			break;
			
		case 2:
			us = (UISprite)level_spr.GetComponent ("UISprite");
			// スプライトの名前指定
			us.spriteName = "level_"+ score;
			table = 1;
			width = m_atlas.GetSprite(us.spriteName).outer.width ;
			height = m_atlas.GetSprite(us.spriteName).outer.height ;

			level_spr.transform.localScale = new Vector3( width , height , 0 );
			
			break;
		case 3:
			us = (UISprite)stage_spr[1].GetComponent ("UISprite");
			// Two digits each for loop and stage, via /10 and %10: stage 12 gives num_1 and num_2.
			us.spriteName = "num_"+ ((val_stage_loop)/10);
			us = (UISprite)stage_spr[2].GetComponent ("UISprite");
			us.spriteName = "num_"+ ((val_stage_loop)%10);
			us = (UISprite)stage_spr[4].GetComponent ("UISprite");
			us.spriteName = "num_"+ ((val_stage_num)/10);
			us = (UISprite)stage_spr[5].GetComponent ("UISprite");
			us.spriteName = "num_"+ ((val_stage_num)%10);
			table = 1;
			break;
		case 4:
			tmp_obj = high_score_spr;
			table = 0;
			break;
		case 5:
			//event ratio
			cnt = 4;
			tmp_obj = event_ratio_spr;
			power = ((score*100)/10);
			table = 0;
			break;
		case 6:
			// Minutes go straight into slots 5 and 6; the hours then take the loop with cnt 3,
			// four digits into hours_spr[0..3], so 10 hours shows 0010.
			us = (UISprite)hours_spr[5].GetComponent ("UISprite");
			us.spriteName = "num_"+ ((val_time_min)/10);
			us = (UISprite)hours_spr[6].GetComponent ("UISprite");
			us.spriteName = "num_"+ ((val_time_min)%10);
			table = 0;
			tmp_obj = hours_spr;
			power = val_time_hour;
			cnt = 3;
			break;
		case 7:
			// Four digits into times_spr, with the clamp to 9999 keeping the first digit in range.
			cnt = 3;
			tmp_obj = times_spr;
			table = 0;
			if (power >= 9999) power = 9999;
			break;
		case 8:
			// Seven digits into enemys_spr[0..6], as for exp.
			cnt = 0;
			tmp_obj = enemys_spr;
			table = 0;
			
			break;
		case 9:
			break;
		}
		
		switch (table)
		{
		case 0:
			//カウント数分ループ
			for(i = cnt ; i < DIGIT_MAX ; i ++ )
			{
				// num is the digit at this place value and power keeps the remainder for the next
				// place.
				num = power/offset[i] ;
				power %= offset[i] ;
				us = (UISprite)tmp_obj[j].GetComponent ("UISprite");
				us.spriteName = "num_"+ num;
				j += 1;
			}
			break;
		case 1:
			break;
		default:
			break;
		}
		
	}
	
	
	private static void set_username()
	{
		// Reads user entry 2 as a decimal string and shows it as six username_N digit sprites,
		// most significant first: 4321 shows 004321 and a null entry shows 000000. int.Parse
		// throws on a non-numeric string.
		string _num = PlayerData.GetInstance().GetUser( 2 ) ;
		int score = 0 ;
		if( _num != null)
		{
			score = int.Parse(_num);
		}
		else{
			score = 0;
		}
		UISprite us;
		int i;
		int num;
		int power = score;
		int cnt = 6;
		int j = 0;
		
		int[] offset = new int[]{ 100000, 10000, 1000, 100, 10, 1 };
		
		//型を決める
		UnityEngine.GameObject[] tmp_obj = null;
		
		//初期化
		cnt = 0;
		j = 0;
		
		tmp_obj = username_num_spr;
		
		//カウント数分ループ
		for(i = cnt ; i < 6 ; i ++ )
		{
			num = power/offset[i] ;
			power %= offset[i] ;
			us = (UISprite)tmp_obj[j].GetComponent ("UISprite");
			us.spriteName = "username_"+ num;
			j += 1;
		}
	}
	
	
	
	public static void drag_scroll(int update)
	{
		// With update 1 it only snaps the panel and clip window to the current offsets; with 0 it
		// runs once per frame from update, either decaying a page slide or scrolling by the
		// pointer's vertical movement.
		UIPanel _up;
		GameObject go = GameObject.Find ("ScrollPanel");
		_up = (UIPanel)go.GetComponent ("UIPanel");
		
		if (update == 1)
		{
			go.transform.localPosition = new Vector3(0, scroll_offset_y, 0);
			// The clip centre is the negated panel offset, so the 440-high window stays put on
			// screen while the panel's content moves through it.
			_up.clipRange = new Vector4(0, -scroll_offset_y, 0, SCROLL_WINDOW_RECT_HEIGHT);
			page_change_flg = false;
			return;
		}
		
		// While the pointer is up or a slide runs, scroll_offset_x shrinks by 0.86 each call: a
		// next-page start of 1000 on a 1000-wide screen falls below 1 after 46 frames, which ends
		// the slide. Releasing also clears drag_flg so the next press starts a fresh drag.
		if (Input.GetMouseButton (0) == false || page_change_flg == true) {
			drag_flg = false;
			flick_flg = false;
			GameObject go2 = GameObject.Find ("ScrollPanel");
			scroll_offset_x *= 0.86f;
			if (Mathf.Abs (scroll_offset_x) < 1.0f) page_change_flg = false;
			go2.transform.localPosition = new Vector3 (scroll_offset_x, scroll_offset_y, 0);
		} else {
			if (delay != 0) 
			{
				delay --;
			}
			
			if (retina_window_flg == false)
			{
				if (drag_flg == false)
				{
					// The first held frame only records the anchor, so a press does not jump the
					// list.
					drag_flg = true;
					drag_pos_y = touch_pos.y ;
					drag_start_pos = touch_pos.y;
				}
				else
				{
					// Adds the pointer's y change since the last frame, then clamps to
					// SCROLL_LIMIT_TOP..SCROLL_LIMIT_BOTTOM (0..580 after init): moving up 30
					// pixels from offset 0 gives 30.
					scroll_offset_y -= drag_pos_y - touch_pos.y ;
					if (scroll_offset_y > SCROLL_LIMIT_BOTTOM)
					{
						scroll_offset_y = SCROLL_LIMIT_BOTTOM;
					}
					
					if (scroll_offset_y  < SCROLL_LIMIT_TOP)
					{
						scroll_offset_y = SCROLL_LIMIT_TOP;
						}

					drag_pos_y = touch_pos.y;
					}
				
				
				go.transform.localPosition = new Vector3(scroll_offset_x, scroll_offset_y, 0);
				
				_up.clipRange = new Vector4(0, -scroll_offset_y, 0, SCROLL_WINDOW_RECT_HEIGHT);
			}
			// Runs only on the press frame of a new touch; clearing page_update_flg here lets
			// update accept the next page button tap, and it cannot happen while page_change_flg
			// holds the branch above.
			if (Input.GetMouseButtonDown (0) && flick_flg == false)
			{
				flick_flg = true;
				
				page_update_flg = false;
			}
			
		}
	}
	
	
	
	
	
	public static  bool exit_result()
	{
		return false;
	}
	
	public static bool return_title()
	{
		return config_return_title;
	}
	
	/// <summary>
	/// Called each frame after init: converts the pointer position, scrolls, and on a press checks
	/// what the camera ray hit.
	/// </summary>
	public static void update()
	{
		
		//ステータス画面スクロールタッチ座標・初期値
		touch_pos = Input.mousePosition ;
		// Screen.height / 2 is integer division, so on odd heights the centre is rounded down.
		touch_pos.y = touch_pos.y - (UnityEngine.Screen.height / 2) ;
		//縦方向にスクロールしているのでここで更新
		drag_scroll(0) ;
		
		//タップ判定
		if (Input.GetMouseButtonDown (0))
		{
			
			//RAYにカメラに撮ったものが当たっているかを返す
			if (!Ngui_Lib.HitRayAndObject ("Camera"))
				return;
			//タップされたものの名前
			string result_spr = Ngui_Lib.HitRayAndObject_Result();
			
			if (result_spr == "back_button_spr")
			{
				config_return_title = true ;
				return;
			}
			
			// drag_scroll ran first this frame and has already cleared page_update_flg for this
			// press unless a slide is still running, in which case both page buttons are ignored.
			if (page_update_flg == false)
			{
				if (result_spr == "page_button_spr0")
				{
					page_update_flg = true;
					MySound.Play(MySound.SOUND_LIST.SE_SELECT, MySound.SOUND_MENU.ONCE);
					// val_level wraps within 0..4 in both directions: previous from 0 gives 4,
					// next from 4 gives 0.
					val_level--;
					if (val_level < 0)
					{
						val_level = 4;
					}
					set_level(val_level);
				
					// Previous starts the list 1.5 screen widths to the left and next one width to
					// the right; drag_scroll then eases it back to 0.
					scroll_offset_x = -UnityEngine.Screen.width*1.5f ;
					page_change_flg = true;
					
				}
				else if (result_spr == "page_button_spr1")
				{
					page_update_flg = true;
					MySound.Play(MySound.SOUND_LIST.SE_SELECT, MySound.SOUND_MENU.ONCE);
					val_level++;
					if (val_level >= 5)
					{
						val_level = 0;
					}
					set_level(val_level);
					scroll_offset_x = UnityEngine.Screen.width ;
					page_change_flg = true;
					
				}
				return;
			}
		}
	}
}
