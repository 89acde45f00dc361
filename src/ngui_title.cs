/*
 * Builds and runs a title screen through static state. init loads the title atlas and places a
 * logo, a plate, nine buttons and a hidden five-part message window under the object named Panel.
 * It then raises unlock flags and turns newly opened event bits into a queue of messages. Each
 * update plays out that queue one message at a time, blinks button[0], and routes taps either to
 * the window's back button or to the title buttons. A chosen button is read by other classes
 * through exit_result and title_select and cleared with reset_result; init must run before update.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class ngui_title : MonoBehaviour {
	static bool DEBUG_MESSAGE_TEST;

	static GameObject Panel_Object;

	static bool scroll_off_flg;
	static UIAtlas m_atlas;
	static float SCREEN_SCALE = 1.30f; 
	static float TOUCH_OFFSET_POS = 30.0f; 
	
	static Vector3 touch_pos;
	static float  offset_screen_x;
	static bool exit_flg;
	static int select_button;

	/// <summary>
	/// open_event_flg holds the event bits still to announce and open_event_cnt how many messages
	/// remain; message_window_init fills both and message_window_seq drains them.
	/// </summary>
	static int open_event_flg;
	static int open_event_cnt;

	/// <summary>
	/// Step of message_window_seq: 0 shows a message, 1 waits for the back button, 2 counts down
	/// before the next one.
	/// </summary>
	static int message_seq;
	static bool wakeup_window_flg;
	static bool retina_window_flg;
	static bool retina_window2_flg;

	static int message_no;
	/// <summary>
	/// Counts update calls: message_window_check sets it to 30, and while it is above zero update
	/// reads no button input.
	/// </summary>
	static int delay;
	/// <summary>
	/// Runs from 0 to 60 and wraps, driving the blink of button[0] in update.
	/// </summary>
	static int brink_timer = 0;

	static GameObject title_spr;
	static GameObject bg_spr;
	static GameObject corp_spr;
	static GameObject[] 	button;
	static GameObject[]	message_window;
	static Ngui_Lib ngui;
	static Dictionary<string, int> eu;

	public static void init(){
		ngui = new Ngui_Lib();
		ngui.init("material/title_atlas");

		scroll_off_flg = false;
		retina_window2_flg = false;

		SCREEN_SCALE = 1.0f;
		TOUCH_OFFSET_POS = 0f;

		button = new GameObject[9];
		message_window = new GameObject[5];

		Vector3 vec;
		GameObject dialog = (GameObject)Object.Instantiate(Resources.Load("material/title_atlas" ,typeof(GameObject)));
		m_atlas = dialog.GetComponent("UIAtlas") as UIAtlas;

		float LeftUp_x = - Screen.width / 2.0f;
		float RightDown_x = + Screen.width / 2.0f;
		float LeftUp_y = + Screen.height / 2.0f;
		float RightDown_y = - Screen.height / 2.0f + 80.0f;

		float spin_adjust;
		float y_add;
		float y;

		exit_flg = false;

		//===タイトルロゴ===
		vec = new Vector3( 0f, 380f, 0f );
		title_spr = new GameObject();
		create_sprite( title_spr, "title_spr", "title_android",  vec, 0);
		centering_sprite(title_spr);
		Ngui_Lib.AddWidgetCollider(title_spr);

		//===会社プレート===
		vec = new Vector3( 0f, -280f, 0f );
		corp_spr = new GameObject();
		create_sprite( corp_spr, "corp_spr", "plate_corp",  vec, 0);
		centering_sprite(corp_spr);

		//---------------
		//1行目
		//---------------
		spin_adjust = -220.0f;
		// spin_adjust and y_add are the x of the left and right button columns. Rows start at y =
		// 60 and step down by 80, so buttons 1 to 8 form a two-by-four grid with top edges at 60,
		// -20, -100 and -180.
		y_add = 10.0f;
		
		//TapToStart
		vec = new Vector3((int)-150, (int)130, 0f );
		button[0] = new GameObject();
		create_sprite( button[0], "button[0]", "button_taptostart", vec, 0);
		centering_sprite(button[0]);
		Ngui_Lib.AddWidgetCollider(button[0]);
		
		y  = 60.0f;
		
		//Status
		vec = new Vector3((int)spin_adjust, (int)y, 0f );
		button[1] = new GameObject();
		create_sprite( button[1], "button[1]", "button_status", vec, 0);
		Ngui_Lib.AddWidgetCollider(button[1]);
		
		vec = new Vector3((int)y_add, (int)y, 0f );
		button[2] = new GameObject();
		create_sprite( button[2], "button[2]", "button_config", vec, 0);
		Ngui_Lib.AddWidgetCollider(button[2]);
		
		//---------------2行目
		y -= 80.0f;
		vec = new Vector3((int)spin_adjust, (int)y, 0f );
		button[3] = new GameObject();
		create_sprite( button[3], "button[3]", "button_event", vec, 0);
		Ngui_Lib.AddWidgetCollider(button[3]);
		
		vec = new Vector3((int)y_add, (int)y, 0f );
		button[4] = new GameObject();
		create_sprite( button[4], "button[4]", "button_tutorial", vec, 0);
		Ngui_Lib.AddWidgetCollider(button[4]);
		
		y -= 80.0f;
		vec = new Vector3((int)spin_adjust, (int)y, 0f );
		button[5] = new GameObject();
		create_sprite( button[5], "button[5]", "button_ranking", vec, 0);
		Ngui_Lib.AddWidgetCollider(button[5]);
		
		vec = new Vector3((int)y_add, (int)y, 0f );
		button[6] = new GameObject();
		create_sprite( button[6], "button[6]", "button_lanvivia_site", vec, 0);
		Ngui_Lib.AddWidgetCollider(button[6]);
		
		y -= 80.0f;
		vec = new Vector3((int)spin_adjust, (int)y, 0f );
		button[7] = new GameObject();
		create_sprite( button[7], "button[7]", "button_credit", vec, 0);
		Ngui_Lib.AddWidgetCollider(button[7]);

		vec = new Vector3((int)y_add, (int)y, 0f );
		button[8] = new GameObject();
		create_sprite( button[8], "button[8]", "button_privacy_policy", vec, 0);
		Ngui_Lib.AddWidgetCollider(button[8]);

		y -= 70;

		exit_flg = false;
		select_button = 0;

		//---------------
		//メッセージウィンドウ
		//---------------
		y = 0;
		// The message window draws above the buttons (depth 3 and 4 against 0). It is a
		// screen-wide strip 180 high, two guide strips, the message image and a back button, all
		// inactive until message_window_wakeup.
		float h = 180.0f;
		vec = new Vector3( (int)spin_adjust , (int)(y + h / 2), 0f );
		message_window[0] = new GameObject();
		create_sprite_screen_ajust( message_window[0], "message_window[0]", "message_window", vec, 3);
		// Scale and position are then reset, so the strip is sized Screen.width by 180 and centred
		// on the panel origin.
		message_window[0].transform.localScale = new Vector3( Screen.width, h, 0f );
		message_window[0].transform.localPosition = new Vector3( 0.0f, 0, 0f );

		vec = new Vector3( (int)spin_adjust , (int)(-h / 2), 0f );
		message_window[1] = new GameObject();
		create_sprite_screen_ajust( message_window[1], "message_window[1]", "message_guide", vec, 4);
		
		vec = new Vector3( (int)spin_adjust , (int)(h / 2), 0f );
		message_window[2] = new GameObject();
		create_sprite_screen_ajust( message_window[2], "message_window[2]", "message_guide", vec, 4);
		
		vec = new Vector3( (int)spin_adjust , (int)(y + h / 2 - 30), 0f );
		message_window[3] = new GameObject();
		create_sprite( message_window[3], "message_window[3]", "message_0", vec, 4);
		
		vec = new Vector3( (int)(RightDown_x - 80.0f), (int)(-h / 2 + 80.0f), 0f );
		message_window[4] = new GameObject();
		create_sprite( message_window[4], "message_window[4]", "button_back", vec, 4);
		centering_sprite(message_window[4]);
		Ngui_Lib.AddWidgetCollider(message_window[4]);
		
		message_window[0].SetActiveRecursively(false);
		message_window[1].SetActiveRecursively(false);
		message_window[2].SetActiveRecursively(false);
		message_window[3].SetActiveRecursively(false);
		message_window[4].SetActiveRecursively(false);
		
		wakeup_window_flg = false;

		message_no = 0;

		//ブリンク用タイマー
		brink_timer = 0;

		// The unlock checks run before message_window_init reads the pending event bits, clears
		// them and saves, so this visit's queue is fixed here.
		check_message_command();
		message_window_init();
		if( wakeup_window_flg ) {
			message_window_wakeup( message_no );
		}
	}

	/// <summary>
	/// Adds a UISprite under the object named Panel on the GUI layer and sizes it to the atlas
	/// sprite's outer width and height. vec is treated as the top-left corner: a 200 by 100 sprite
	/// at (0, 380) gets its centre at (100, 330). If no Panel object exists, the .transform access
	/// throws.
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

	/// <summary>
	/// Same as create_sprite, except the width is Screen.width and x is 0, so only vec.y is used,
	/// again as the top edge.
	/// </summary>
	private static void create_sprite_screen_ajust( GameObject obj, string name, string spr_name, Vector3 vec, int depth ) {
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
		float Width = Screen.width;
		obj.transform.localScale = new Vector3( Width, Height, 0 );
		
		//画像の座標を決める
		Vector3 pos = new Vector3( 0, vec.y - (float)Height / 2.0f, 0 );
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
	
	//========================================================================================
	// タッチ系
	//========================================================================================
	private static void Screen_Touch_Ajust( ref Vector3 pos, ref Vector3 scale )
	{
		//画面分散はCenterスケール固定
		pos.x *= SCREEN_SCALE;
		pos.x += Screen.width / 2;

		pos.y -= TOUCH_OFFSET_POS;
		pos.y *= SCREEN_SCALE;

		scale.x *= SCREEN_SCALE;
		scale.y *= SCREEN_SCALE;
		scale.x *= 0.5f;
		scale.y *= 0.5f;
	}
	
	//========================================================================================
	// ボタンにあたっているかチェック
	//========================================================================================
	static bool check_touch_button( GameObject obj ) {
		bool result = false;
		
		if( Ngui_Lib.HitRayAndObject("Camera") ) {
			string result_str = Ngui_Lib.HitRayAndObject_Result();
			if( result_str == obj.name ) {
				result = true;
			}
		}
		
		return result;
	}

	//======================================
	// ボタン選択チェック
	//======================================
	private static void check_button() {

		// Acts only on the frame the first mouse button goes down. A hit named button[0] to
		// button[8] becomes select_button 0 to 8 and sets exit_flg. Any other hit falls through to
		// the debug check, and clicking the logo there also switches the Panel colliders off so
		// taps cannot reach the buttons behind the window.
		if( Input.GetMouseButtonDown(0) ) {
			   
			   //regulation 起動してOKボタンを押さずに戻ると起動できなくなることがある
			   if(!Ngui_Lib.HitRayAndObject("Camera") ){ 
				   return;
			   }

			   string result_str = Ngui_Lib.HitRayAndObject_Result();
			   int result = -1;

			   Debug.Log("result_str " + result_str);
			   switch( result_str ){
			   case "button[0]":
			   	result = 0;
				   break;
			   case "button[1]":
				result = 1;
				break;
			   case "button[2]":
				result = 2;
				break;
			   case "button[3]":
				result = 3;
				break;
			   case "button[4]":
				result = 4;
				break;
			   case "button[5]":
				result = 5;
				break;
			   case "button[6]":
				result = 6;
				break;
			   case "button[7]":
				result = 7;
				break;
			   case "button[8]":
				result = 8;
				break;
			   default:
				   break;
			   }
			   
			   if( result != -1 ){
					select_button = result;
					exit_flg = true;
					return;
			   }
			   
				//デバック用
				if( DEBUG_MESSAGE_TEST ) {
					if( result_str == "title_spr" ) {
						wakeup_window_flg = true;
						Ngui_Lib.sprite_BoxCollider_Active("Panel",false);
						message_window_wakeup(message_no);
						
						GameManager.DebugSetPlayerMuteki( true );
					}
				}
		}
	}
	
	//========================================
	//メッセージウィンドウ　
	//========================================
	public static void message_window_wakeup( int message_no ) {
		//全てをActiveする
		for( int i = 0; i < 5; ++i ) {
			// Shows all five parts, then picks the image message_<n>: 7 gives message_7, and 12
			// gives message_12 from 12 / 10 = 1 followed by 12 % 10 = 2.
			message_window[i].SetActiveRecursively(true);
		}
		
		UISprite spr = message_window[3].GetComponent( "UISprite" ) as UISprite;
		if( message_no < 10 ){
			spr.spriteName = "message_"+message_no;
		}else{
			//２桁以上の場合
			spr.spriteName = "message_"+message_no/10+""+message_no%10;
		}

		MySound.Play(MySound.SOUND_LIST.SE_SELECT, MySound.SOUND_MENU.ONCE);
	}
	
	/// <summary>
	/// Only a tap on the back button closes the window. It hides all five parts, turns the Panel
	/// colliders back on and sets a 30-update delay. That delay keeps the title buttons quiet and
	/// is also the countdown message_window_seq waits on.
	/// </summary>
	public static void message_window_check() {
		//ボタン押した
		if( Input.GetMouseButtonDown(0) ) {
			if( check_touch_button(message_window[4] ) ) {
				//全てのメニューを非表示にする
				for( int i = 0; i < 5; ++i ) {
					message_window[i].SetActiveRecursively( false );
				}

				//inputできる
				Ngui_Lib.sprite_BoxCollider_Active("Panel",true);
				wakeup_window_flg = false;
				delay = 30;
			}
		} 
	}

	//====================================================================================
	//
	//	他クラスからアクセス
	//
	//====================================================================================
	public static bool exit_result(){
		return exit_flg;
	}

	public static int title_select() {
		return select_button;
	}
	
	/// <summary>
	/// Until this or the next init runs, exit_result keeps returning true.
	/// </summary>
	public static void reset_result(){
		exit_flg = false;
		select_button = 0;
	}

	/// <summary>
	/// While messages are queued, message_window_seq takes the whole update, so the blink, the
	/// delay countdown and the button checks all wait.
	/// </summary>
	public static void update() {
		touch_pos = Input.mousePosition;
		touch_pos.y -= Screen.height / 2;
		
		//シーケンス処理
		if(message_window_seq()){
			return;
		}
		
		//blink
		UISprite spr = button[0].GetComponent( "UISprite" ) as UISprite;
		// Alpha rises over 30 updates and falls over the next 30: timer 15 gives 0.5, 30 gives
		// 1.0, 45 gives 0.5 and 60 gives 0, then the timer wraps to 0.
		if( brink_timer > 30 ){
			spr.alpha = 1.0f - ( brink_timer - 30) / 30.0f;	
		}
		else {
			spr.alpha = ( brink_timer ) / 30.0f;
		}
		brink_timer ++;
		if( brink_timer > 60 ){
			brink_timer = 0;
		}
		
		if( delay > 0 ){
			//-- ディレイ中
			delay --;
			return;
		}
		
		if( wakeup_window_flg ){
			message_window_check();
		}
		else {
			check_button();
		}
	}

	//=================================================
	//メッセージ初期化
	//=================================================
	private static void message_window_init(){
		// Drops bits already marked finished and counts the pending ones among bits 0 to 19. It
		// then marks those finished, clears the pending value and saves, so each event is
		// announced once. Example: pending 0b1011 with finished 0b0010 leaves 0b1001, a count of 2
		// and finished 0b1011.
		PlayerData data = PlayerData.GetInstance();
		int flg = data.Get((int)PlayerData.DATA_KEY.OPEN_EVENT_DATA);
		int check = data.Get((int)PlayerData.DATA_KEY.OPEN_EVENT_DATA_FINISHED);
		
		flg &= ~check;
		
		open_event_flg = flg;
		open_event_cnt = 0;
		for(int i = 0; i < 20; i++){
			//フラグが立っているか
			if((flg & (1 << i)) != 0){
				//立っている
				open_event_cnt++;
				check |= (1 << (i & 31));
			}
		}
		
		data.Set((int)PlayerData.DATA_KEY.OPEN_EVENT_DATA, 0);
		data.Set((int)PlayerData.DATA_KEY.OPEN_EVENT_DATA_FINISHED, check);
		
		data.Save();
		
		message_seq = 0;
		wakeup_window_flg = false;
	}
	
	//=================================================
	//	メッセージSEQ
	//=================================================
	private static bool message_window_seq(){
		// Returns false when nothing is queued; otherwise it advances one step per update and
		// returns true.
		if(open_event_cnt == 0){
			return false;
		}
		
		switch(message_seq){
		//メッセージ表示
		case 0:
			//指 触れてないよね
			Ngui_Lib.sprite_BoxCollider_Active("Panel",false);
			int wincode;
			// Each pass takes and clears only the lowest set bit. Bits below
			// ngui_equipment.WEAPON_MAX go through change_weapon_index, and a result of 0 shows
			// message 4; any higher bit i shows message i - 1.
			for(int i = 0;i < 20;i++){
				if((open_event_flg &( 1 << i)) != 0){
					open_event_flg &= ~(1 << (i & 31));
					if( i <= ngui_equipment.WEAPON_MAX - 1 ) {
						wincode = ngui_equipment.change_weapon_index(i) - 1;
						if( wincode == -1 ){
							//レーザーの場合
							message_window_wakeup(4);
						}
						else {
							message_window_wakeup( wincode );
						}
					}
					else {
						message_window_wakeup(i - 1);
					}
					break;
				}
			}
		
			message_seq = 1;
			wakeup_window_flg = true;
			break;
		//入力待ち
		case 1:
			if( wakeup_window_flg ){
				message_window_check();
			}
			else {
				message_seq = 2;
			}
			break;
		//閉じる
		case 2:
			// delay arrives at 30 from message_window_check and drops by one per update, so the
			// next message appears 30 updates after closing. The last message turns the Panel
			// colliders back on.
			delay --;
			if( delay > 0 ){
				
			}else{
				open_event_cnt--;
				if(open_event_cnt <= 0){
					open_event_cnt = 0;
					Ngui_Lib.sprite_BoxCollider_Active("Panel",true);
				}
				message_seq = 0;
			}
			break;
		}
		return true;
	}
	
	//==============================================
	// メッセージをチェックしてフラグを立てる
	//==============================================
	private static void check_message_command(){
		// The TOTAL_EXP thresholds are strict and cumulative: 6000 raises stage 0 and stage 1,
		// while exactly 5000 raises only stage 0.
		ngui_equipment.check_weapon_open();
		ngui_events.check_event_open();
		int score = PlayerData.GetInstance().Get((int)PlayerData.DATA_KEY.TOTAL_EXP);

		if(score > 2500){
			//1シーンオープン
			PlayerData.set_title_message(PlayerData.OPEN_STAGE_0);
		}
		if(score > 5000){
			PlayerData.set_title_message(PlayerData.OPEN_STAGE_1);
		}
		if(score > 10000){
			PlayerData.set_title_message(PlayerData.OPEN_STAGE_2);
		}
	}
}
