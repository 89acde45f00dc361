/*
 * Builds and runs an NGUI heads-up display through static state only. init loads one atlas,
 * creates every sprite under the scene object named "Panel", and applies the saved button
 * settings. After that, game code pushes values in through update_score, update_exp, update_time,
 * set_gauge, update_bom_num and set_telop*, and reads taps back through press_button_* and the
 * pause-menu queries; these compare the object name from Ngui_Lib's last ray hit. The per-frame
 * update counts frames, polls the pause menu, fades the experience popup, advances any banner
 * animation and tracks the control ring. A CONTINUE banner drives a small dialog state machine
 * that can start a store purchase, and init must run first because every sprite field is null
 * until then.
 */
using UnityEngine;

/*
 * ngui_interface
 */
public class ngui_interface : MonoBehaviour {

	/*
	 * defs
	 */
	private static UIAtlas m_atlas;
	/// <summary>
	/// Selects the bar that set_gauge resizes: BLUE, RED and GREEN scale over 0..5 and CHARGE over
	/// 0..90.
	/// </summary>
	public enum GAUGE  { BLUE, RED, GREEN, CHARGE, };
	/// <summary>
	/// Groups of sprites that infomation_disp shows or hides together; the button groups honour the
	/// saved button-display setting.
	/// </summary>
	public enum DISP_MODE { 
		INFO_ALL, INFO_SCORE, INFO_CHARGE, INFO_BUTTON_C, INFO_BUTTON_F, INFO_BUTTON_P, INFO_BUTTON_B, INFO_BUTTON_CHARGE, INFO_TIME, INFO_PAUSE, INFO_TELOP,INFO_BOM,
	};
	/// <summary>
	/// Banner kinds for set_telop; STAGE and WARNING have their own animators, and CONTINUE runs
	/// the purchase dialog while it holds.
	/// </summary>
	public enum TELOP {
		READY, STAGECLEAR, GAMEOVER, TIMEOUT, SUCCEEDED, FAILED, WARNING, CONTINUE, STAGE,
	};
	/// <summary>
	/// Chooses which dlg_window_parts dialog_wakeup activates; CLEAR hides every part and returns
	/// before any layout is done.
	/// </summary>
	private enum DIALOG {
		CLEAR, CONTINUE_CHOICE, BUY_CHOICE, BUY_SUCCESS, BUY_FAILED,
	};

	/*
	 * local variables.
	 */
	private static int cnt;
	/// <summary>
	/// init overwrites this with 1.0, so the touch-adjust helpers scale by 1.0 after init has run.
	/// </summary>
	private static float SCREEN_SCALE = 1.3f;
	/// <summary>
	/// init overwrites this with -30; the touch-adjust helpers subtract it from y, so a y of 100
	/// becomes 130.
	/// </summary>
	private static float TOUCH_OFFSET_POS = -260.0f;
	/// <summary>
	/// Seven score digit sprites, index 0 most significant; update_score writes them left to right.
	/// </summary>
	private static GameObject[] score_spr;
	/// <summary>
	/// Seven experience digit sprites in a second row under the score, filled by update_exp the
	/// same way.
	/// </summary>
	private static GameObject[] exp_spr;
	private static GameObject plate_score_spr;
	private static GameObject base_top_spr, base_bottom_spr, button_comb_spr, button_formation_spr, button_pause_spr, button_bom_spr;
	private static GameObject button_charge_spr;
	private static GameObject plane_shied_spr;
	private static GameObject plate_charge_spr;
	private static GameObject gauge_b_spr, gauge_r_spr, gauge_g_spr, gauge_c_spr;
	/// <summary>
	/// Three bomb icons laid out right to left from the top-right corner; update_bom_num turns them
	/// on starting from index 2.
	/// </summary>
	private static GameObject[] icon_bom;
	private static GameObject time_base_spr, time_apostrophe_spr;
	/// <summary>
	/// Four digits shown as MMSS by update_time, or as a plain number by update_fps, which writes
	/// the same sprites.
	/// </summary>
	private static GameObject[] time_score;
	/// <summary>
	/// Index 0 is resume, 1 is restart and 2 is title or event menu; check_pause_menu maps index i
	/// to press_menu value i+1.
	/// </summary>
	private static GameObject[] pause_plane_spr;
	private static GameObject telop_spr;
	private static GameObject[] yes_no_spr;
	private static GameObject[] stage_spr;
	private static GameObject stage_colony_spr;
	/// <summary>
	/// Seven pieces of the warning banner that update_telop_warning slides in and out horizontally.
	/// </summary>
	private static GameObject[] telop_warning_spr;
	private static GameObject ControlRing_spr;
	private static GameObject ControlRing_Cursor_spr;
	/// <summary>
	/// Added to telop_time once per update_telop or update_telop_stage call, so those banners are
	/// timed in calls, not seconds: a 0.5 threshold passes after about five or six calls and the
	/// 22.0 stage hold after about 220.
	/// </summary>
	private static float FADE_TIME = 0.1f;
	/// <summary>
	/// Loaded from the saved config in init; when false, every request to show a button group hides
	/// it instead.
	/// </summary>
	private static bool button_disp_flg = true;
	/// <summary>
	/// True while the pause menu is up; press_button_p and set_pause set it, press_menu_resume and
	/// OnClick clear it, and update syncs the pause buttons' visibility to it every frame.
	/// </summary>
	private static bool pause_menu;
	/// <summary>
	/// 0 means no choice, 1 resume, 2 restart, 3 title. update resets it on each unpaused frame,
	/// and check_pause_menu resets it at the start of each paused frame.
	/// </summary>
	private static int press_menu;
	/// <summary>
	/// Outcome of the last finished continue dialog: true when the player continues, directly or
	/// after a successful purchase.
	/// </summary>
	private static bool continue_result = false;
	private static bool telop_active = false;
	private static TELOP telop_mode = TELOP.READY;
	private static float telop_time = 0.0f;
	private static int   telop_step = 0;
	private static float telop_alpha = 0.0f;
	/// <summary>
	/// Horizontal offset of each warning piece from its resting slot; set_telop(WARNING) starts
	/// every piece at 512 and the animation shrinks it toward 0.
	/// </summary>
	private static float[] telop_warning_x;
	private static GameObject[] exp_score_spr;
	/// <summary>
	/// Mouse position captured at the start of each update and handed to the release-triggered ray
	/// tests in check_pause_menu and check_touch_button.
	/// </summary>
	private static Vector3 touch_pos;
	private static bool 	button_pos_change_flg = false;
	/// <summary>
	/// Opacity driver for the "+N" popup: popup_set_exp_disp sets it to 1 and popup_update_exp_disp
	/// decays it each frame.
	/// </summary>
	private static float  exp_disp_alpha = 0.0f;
	/// <summary>
	/// While true, the continue banner's hold step skips check_continue_sequence entirely.
	/// </summary>
	private static bool store_seq_active = false;
	/// <summary>
	/// State of check_continue_sequence: 0 opens the choice, 1 waits for yes or no, 5 waits on the
	/// buy offer, 10 starts the purchase, 20 polls it, 30 and 40 show success or failure.
	/// </summary>
	private static int store_sequence = 0;
	/// <summary>
	/// Number of calls the buy offer ignores taps after it opens: 5 when reached from the continue
	/// choice, 10 when coming back after a failed purchase.
	/// </summary>
	private static int delay;
	/// <summary>
	/// Set to 10 when the pause button pauses the game; while it is above zero, a release on the
	/// pause button does not count as resume.
	/// </summary>
	private static int pause_delay = 0;
	private static bool retina_window_flg = false;
	private static bool retina_window2_flg = false;
	private static bool mini_screen_flg = false;
	private static bool m_IosStore_init;
	private static GameObject[] dlg_window_parts;
	private static GameObject[] dlg_window_message_num;
	private static AndroidStore m_AndroidStore;
	private static bool m_wakeup_store_manager;
	private static Ngui_Lib ngui;
		
	/*
	 *	reduction_sprite
	 */
	private static void reduction_sprite(GameObject obj, float offset_pos_x, float offset_pos_y, int no)
	{
		Vector3 	scale;

		// Shrinks the sprite's current scale to 80 percent on every axis, so a 100x60 sprite
		// becomes 80x48; callers run it after create_sprite has set the scale to atlas size.
		scale = obj.transform.localScale;
		scale *= 0.8f;
		obj.transform.localScale = scale;
	}
	
	/*
	 * init
	 */
	public static void init(){

		// The Ngui_Lib instance places the anchored widgets (POS.TL, TR, L, R, TOP). The local
		// create_* helpers instead position sprites in panel coordinates, using m_atlas directly.
		ngui = new Ngui_Lib();
		ngui.init("material/gameinfo_atlas");		
		mini_screen_flg = false;
		// These assignments run on every init, so the touch-adjust values set here replace the
		// field initialisers.
		SCREEN_SCALE = 1.0f;
		TOUCH_OFFSET_POS = -30.0f;
		mini_screen_flg = true;

		PlayerData pd = PlayerData.GetInstance();
		// CONFIG_PARAM holds config bits. One bit hides the on-screen buttons and another mirrors the
		// pad to the right side.
		int config_flg = pd.Get((int)PlayerData.DATA_KEY.CONFIG_PARAM);
		if( (config_flg & PlayerData.CONFIG_BUTTON_DISP_MASK) != 0){
			button_disp_flg = true;
		}
		else {
			button_disp_flg = false;
		}
		
		if( (config_flg & PlayerData.CONFIG_PAD_POSITION_MASK) != 0){
			button_pos_change_flg = true;
		}
		else {
			button_pos_change_flg = false;
		}

		GameObject obj;
		// Both branches instantiate the same atlas prefab; language only decides the material swap
		// below.
		if(Application.systemLanguage == SystemLanguage.Japanese ){			
			obj = (GameObject)Instantiate(Resources.Load("material/gameinfo_atlas",typeof(GameObject)));
		}
		else {
			obj = (GameObject)Instantiate(Resources.Load("material/gameinfo_atlas",typeof(GameObject)));
		}
		// m_atlas must be set before any helper below runs, because each one reads sprite sizes
		// from it.
		m_atlas = (UIAtlas)obj.GetComponent("UIAtlas");

		if(Application.systemLanguage != SystemLanguage.Japanese){
			// Non-Japanese systems draw the same sprite layout from the English material.
			m_atlas.spriteMaterial = (Material)Resources.Load("material/gameinfo_mat_en");
		}

		float x_l = -UnityEngine.Screen.width/2.0f;
		float x_r = (UnityEngine.Screen.width/2.0f);
		float y_t =  UnityEngine.Screen.height/2.0f;
		float y_b = -UnityEngine.Screen.height/2.0f;
		float offset = 10.0f;
		float add_offset = -10.0f;
		int i;
		float y,x,w, h;

		/////////////////////////////////////////////////////////////////////
		// prepare image
		/////////////////////////////////////////////////////////////////////

		// score
		score_spr = new GameObject[7];
		// These array sizes fix the loop bounds used here and later in infomation_disp and
		// dialog_wakeup.
		exp_spr = new GameObject[7];
		time_score = new GameObject[4];
		pause_plane_spr = new GameObject[3];
		yes_no_spr = new GameObject[2];
		stage_spr = new GameObject[3];
		icon_bom = new GameObject[3];
		telop_warning_spr = new GameObject[7];
		telop_warning_x = new float[7];
		exp_score_spr = new GameObject[2];
		dlg_window_parts = new GameObject[10];
		dlg_window_message_num = new GameObject[3];

		// The width of one digit glyph is the step between digits; for a glyph 20 wide the seven
		// score digits sit at x = 100, 120, ..., 220.
		h = m_atlas.GetSprite("num_0").outer.height;
		w = m_atlas.GetSprite("num_0").outer.width;
		x = 100.0f;
		
		Vector3 vec = new Vector3(0,0,0);
		vec.y = -4.0f;
		vec.z = 0.0f;

		for(i=0;i<7;i++){
			vec.x = x;
			score_spr[i] = new GameObject();
			ngui.create_sprite(score_spr[i],"score_spr"+i,"num_0",vec,0,Ngui_Lib.POS.TL);
			x += w;
		}

		x = 100.0f;
		// The experience row sits one glyph height plus 4 below the score row, so with y starting
		// at -4 it lands at -8 - h.
		vec.y -= h+4.0f;

		for(i=0;i<7;i++){
			vec.x = x;
			exp_spr[i] = new GameObject();
			ngui.create_sprite(exp_spr[i],"exp_spr"+i,"num_0",vec,0,Ngui_Lib.POS.TL);
			x += w;
		}

		// base plate			
		vec.x = 0;
		vec.y = 0;
		base_top_spr = new GameObject();
		// Depth -2 keeps the backing plates behind the depth 0 and higher widgets drawn over them.
		ngui.create_sprite(base_top_spr,"base_top_spr","bg_top",vec,-2,Ngui_Lib.POS.TOP);

		base_bottom_spr = new GameObject();
		h = m_atlas.GetSprite("bg_bottom").outer.height;
		// The bottom plate is 75 percent of its atlas width and 634 tall; the right-hand layout
		// gives it a negative x scale, which mirrors it horizontally.
		w = m_atlas.GetSprite("bg_bottom").outer.width  * 0.75f;
		vec.y = -150.0f;
		if(button_pos_change_flg){
			vec.x = 20.0f;
			ngui.create_sprite(base_bottom_spr,"base_bottom_spr","bg_bottom",vec,-2,Ngui_Lib.POS.R);
			base_bottom_spr.transform.localScale = new Vector3(-w,634.0f,0);
		}
		else {
			vec.x = -20.0f;
			ngui.create_sprite(base_bottom_spr,"base_bottom_spr","bg_bottom",vec,-2,Ngui_Lib.POS.L);
			base_bottom_spr.transform.localScale = new Vector3(w,634.0f,0);
		}
		/////////////////////////////////////////////////////////////////////
		// prepare button
		/////////////////////////////////////////////////////////////////////
		x = 0f;
		y = 0f;
		float add_x = 0.0f;
		float add_y = 0.0f;
		float button_w = 190.0f;
		float button_h = 74.0f;
		float space = 10.0f;
		// The button height of 74 is the vertical step: formation at 0, combination at -74, charge
		// at -148, bomb at -222 and pause at -296.
		float real_w = button_h;

		// The horizontal inset changes sign with the side, so the buttons sit 10 units in from the
		// left or right edge.
		if(button_pos_change_flg){
			vec.x = 10.0f;
		}
		else {
			vec.x = -10.0f;
		}
		vec.y = real_w * 0;
		button_formation_spr = new GameObject();
		if(button_pos_change_flg){
			ngui.create_sprite(button_formation_spr,"button_formation_spr","button_f",vec,0,Ngui_Lib.POS.R);
		}
		else {
			ngui.create_sprite(button_formation_spr,"button_formation_spr","button_f",vec,0,Ngui_Lib.POS.L);
		}
		reduction_sprite(button_formation_spr, vec.x,vec.y,4);
		// The collider lets the ray tests hit this sprite; the object names given here are the
		// strings press_button_* compare against, so renaming one breaks its button.
		Ngui_Lib.AddWidgetCollider(button_formation_spr);
		

		vec.y = real_w * -1;
		button_comb_spr = new GameObject();
		if(button_pos_change_flg){
			ngui.create_sprite(button_comb_spr,"button_comb_spr","button_c",vec,0,Ngui_Lib.POS.R);			
		}
		else {
			ngui.create_sprite(button_comb_spr,"button_comb_spr","button_c",vec,0,Ngui_Lib.POS.L);			
		}
		reduction_sprite(button_comb_spr, vec.x,vec.y,3);
		Ngui_Lib.AddWidgetCollider(button_comb_spr);
		

		vec.y = real_w * -2;
		button_charge_spr = new GameObject();
		if(button_pos_change_flg){
			ngui.create_sprite(button_charge_spr,"button_charge_spr","button_charge",vec,0,Ngui_Lib.POS.R);
		}
		else {
			ngui.create_sprite(button_charge_spr,"button_charge_spr","button_charge",vec,0,Ngui_Lib.POS.L);
		}
		reduction_sprite(button_charge_spr, vec.x,vec.y,2);
		Ngui_Lib.AddWidgetCollider(button_charge_spr);

		vec.y = real_w * -4;
		button_pause_spr = new GameObject();
		if(button_pos_change_flg){
			ngui.create_sprite(button_pause_spr,"button_pause_spr","button_p",vec,0,Ngui_Lib.POS.R);
		}
		else {
			ngui.create_sprite(button_pause_spr,"button_pause_spr","button_p",vec,0,Ngui_Lib.POS.L);
		}
		reduction_sprite(button_pause_spr, vec.x,vec.y,2);
		Ngui_Lib.AddWidgetCollider(button_pause_spr);

		vec.y = real_w * -3;
		button_bom_spr = new GameObject();
		if(button_pos_change_flg){
			ngui.create_sprite(button_bom_spr,"button_bom_spr","button_b",vec,0,Ngui_Lib.POS.R);
		}
		else {
			ngui.create_sprite(button_bom_spr,"button_bom_spr","button_b",vec,0,Ngui_Lib.POS.L);
		}
		reduction_sprite(button_bom_spr, vec.x,vec.y,1);
		Ngui_Lib.AddWidgetCollider(button_bom_spr);

		vec.x = 0;
		vec.y = 0;

		/////////////////////////////////////////////////////////////////////
		// prepare info bar
		/////////////////////////////////////////////////////////////////////
		vec.x = 10.0f;
		vec.y = -4.0f;

		plate_score_spr = new GameObject();
		ngui.create_sprite(plate_score_spr,"plate_score_spr","plate_score",vec,0,Ngui_Lib.POS.TL);
		
		x = 28.0f;
		y = y_t+space;		
		
		vec.x = -150.0f;
		vec.y = -4.0f;
		plane_shied_spr = new GameObject();
		ngui.create_sprite(plane_shied_spr,"plane_shied_spr","plate_shield",vec,0,Ngui_Lib.POS.TR);
		
		vec.x = -10.0f;
		vec.y = -60.0f;
		plate_charge_spr = new GameObject();
		ngui.create_sprite(plate_charge_spr,"plate_charge_spr","plate_charge",vec,0,Ngui_Lib.POS.TR);

		vec.x = -160.0f;
		vec.y = -10.0f;
		gauge_b_spr = new GameObject();
		// Gauges use depth 1 to draw over their plates; init calls set_gauge below, which replaces
		// these positions and widths.
		ngui.create_sprite(gauge_b_spr,"gauge_b_spr","guarge_b",vec,1,Ngui_Lib.POS.TR);
		
		vec.x = -150.0f;
		vec.y = -30.0f;
		gauge_r_spr = new GameObject();
		ngui.create_sprite(gauge_r_spr,"gauge_r_spr","guarge_r",vec,1,Ngui_Lib.POS.TR);

		vec.x = -150.0f;
		vec.y = -50.0f;
		gauge_g_spr = new GameObject();
		ngui.create_sprite(gauge_g_spr,"gauge_g_spr","guarge_g",vec,1,Ngui_Lib.POS.TR);

		vec.x = -150.0f;
		vec.y = -70.0f;
		gauge_c_spr = new GameObject();
		ngui.create_sprite(gauge_c_spr,"gauge_c_spr","guarge_c",vec,1,Ngui_Lib.POS.TR);

		vec.x = -6.0f;
		vec.y = -100.0f;
		// Icons step 32 to the left from -6, landing at -6, -38 and -70 from the top-right corner.
		for(i=0;i<3;i++){
			icon_bom[i] = new GameObject();
			ngui.create_sprite(icon_bom[i],"icon_bom"+i,"icon_bom",vec,0,Ngui_Lib.POS.TR);
			vec.x -= 32.0f;
		}
		
		vec.x = 0.0f;
		vec.y = -66.0f;
		time_base_spr = new GameObject();
		ngui.create_sprite(time_base_spr,"time_base_spr","plate_time",vec,0,Ngui_Lib.POS.TL);

		vec.x = 55.0f;
		time_apostrophe_spr = new GameObject();
		ngui.create_sprite(time_apostrophe_spr,"time_apostrophe_spr","plate_apost",vec,0,Ngui_Lib.POS.TL);

		x = 80.0f;
		// Digits step 32 with an extra 20 after the second, giving x = 80, 112, 164 and 196 and a
		// gap between the minutes pair and the seconds pair.
		for(i=0;i<4;i++){
			vec.x = x;
			time_score[i] = new GameObject();
			ngui.create_sprite(time_score[i],"time_score_spr"+i,"time_0",vec,0,Ngui_Lib.POS.TL);
			x += 32.0f;
			if(i==1){x += 20.0f;}
		}
		
		/////////////////////////////////////////////////////////////////////
		// prepare pause plane
		/////////////////////////////////////////////////////////////////////
				
		y = 200.0f;

		vec.x = -133.0f;
		vec.y = y;		
		pause_plane_spr[2] = new GameObject();
		
		// During an event the title button shows the event-menu sprite, but its object name stays
		// "pause_title_spr", so check_pause_menu still reports it as press_menu 3.
		if(GameManager.GetEventClass() == null){
			create_button(pause_plane_spr[2],"pause_title_spr","pause_title",vec,2);	
		}
		else {
			create_button(pause_plane_spr[2],"pause_title_spr","pause_eventmenu",vec,2);
		}
		// y goes 200, 100, -120: title is placed at 200, restart uses a fixed 0, and resume takes
		// the final -120.
		y -= 100.0f;
		Ngui_Lib.AddWidgetCollider(pause_plane_spr[2]);

		vec.x = -133.0f;
		vec.y = 0.0f;
		pause_plane_spr[1] = new GameObject();
		create_button(pause_plane_spr[1],"pause_restart_spr","pause_restart",vec,2);
		y -= 220.0f;
		Ngui_Lib.AddWidgetCollider(pause_plane_spr[1]);

		vec.x = -133.0f;
		vec.y = y;
		pause_plane_spr[0] = new GameObject();
		create_button(pause_plane_spr[0],"pause_resume_spr","pause_resume",vec,2);
		Ngui_Lib.AddWidgetCollider(pause_plane_spr[0]);

		/////////////////////////////////////////////////////////////////////
		// prepare telop
		/////////////////////////////////////////////////////////////////////
		vec.x = -210;
		vec.y = 0;
		telop_spr = new GameObject();
		// The banner starts as the ready sprite; set_telop swaps its sprite name for the other
		// kinds.
		create_sprite(telop_spr,"telop_spr","telop_ready",vec,2);

		x = -146.0f;
		vec.x = x;
		vec.y = 60;
		stage_spr[0] = new GameObject();
		create_sprite(stage_spr[0],"stage_spr"+i,"stage_num_stage",vec,2);
		// Stage number digits start 210 right of the label and step 40; set_telop_stage writes the
		// tens and ones digits into them.
		x += 210.0f;

		for(i=1;i<3;i++){
			vec.x = x;
			vec.y = 60;
			stage_spr[i] = new GameObject();
			create_sprite(stage_spr[i],"stage_spr"+i,"stage_num_"+0,vec,2);
			x += 40.0f;
		}

		vec.x = -182;
		vec.y = 0;
		stage_colony_spr = new GameObject();
		create_sprite(stage_colony_spr,"stage_colony_spr","colony_0",vec,2);

		vec.x = -180.0f;
		vec.y = 20.0f;
		// Pieces start 58 apart from -180 and hidden; update_telop_warning rewrites their
		// positions every frame it runs.
		for(i=0;i<7;i++){
			telop_warning_spr[i] = new GameObject();
			create_sprite(telop_warning_spr[i],"telop_warning_spr"+i,"telop_warning_"+i,vec,2);
			vec.x += 58.0f;
			telop_warning_x[i] = 0.0f;
			telop_warning_spr[i].SetActiveRecursively(false);
		}
		
		// The yes sprite takes the position left by the warning loop: x = -180 + 7*58 = 226 at y =
		// 20.
		yes_no_spr[0] = new GameObject();
		create_sprite(yes_no_spr[0],"yes_no_spr"+0,"telop_continue_yes",vec,2);
		x += 32;

		// x is 176 here (-146 + 210 + 40 + 40 + 32), so the no sprite goes to x = 326, y = -50;
		// the first dialog parts below reuse x = 176.
		vec.x = x + 150;
		vec.y = -50;
		yes_no_spr[1] = new GameObject();
		create_sprite(yes_no_spr[1],"yes_no_spr"+1,"telop_continue_no",vec,2);
		/////////////////////////////////////////////////////////////////////
		// prepare exp_disp_score
		/////////////////////////////////////////////////////////////////////
		vec.x = 0.0f;
		vec.y = -66.0f;

		exp_score_spr[0] = new GameObject();
		// The popup is a plus sign followed by one digit sprite 46 to the right, both hidden until
		// popup_set_exp_disp.
		ngui.create_sprite(exp_score_spr[0],"exp_score_spr_0_"+i,"num_plus",vec,2,Ngui_Lib.POS.TL);

		vec.x += 46.0f;
		exp_score_spr[1] = new GameObject();
		ngui.create_sprite(exp_score_spr[1],"exp_score_spr_1_"+i,"stage_num_0",vec,2,Ngui_Lib.POS.TL);

		exp_score_spr[0].SetActiveRecursively(false);
		exp_score_spr[1].SetActiveRecursively(false);
		
		exp_disp_alpha = 0;

		/////////////////////////////////////////////////////////////////////
		// dialog message
		/////////////////////////////////////////////////////////////////////

		float base_y = 90.0f;
		
		// The first three dialog parts are stretched to screen width, and dialog_wakeup moves them
		// to the centre whenever a dialog opens.
		vec.x = x;
		vec.y = base_y;
		vec.z = 0.0f;
		dlg_window_parts[0] = new GameObject();
		create_sprite_screen_ajust(dlg_window_parts[0],"dlg_window_parts","message_window_base",vec,3);
		
		vec.x = x;
		vec.y = base_y;
		vec.z = 0.0f;
		dlg_window_parts[1] = new GameObject();
		create_sprite_screen_ajust(dlg_window_parts[1],"dlg_window_parts","message_window_guide",vec,3);
		
		vec.x = x;
		vec.y = base_y-120;
		vec.z = 0.0f;
		dlg_window_parts[2] = new GameObject();
		create_sprite_screen_ajust(dlg_window_parts[2],"dlg_window_parts","message_window_guide",vec,3);
		
		vec.x = x + 8;
		vec.y = base_y - 40;
		dlg_window_parts[3] = new GameObject();
		create_sprite(dlg_window_parts[3],"message_window0","plate_message0",vec,4);
		centering_sprite(dlg_window_parts[3]);

		// Yes and no buttons have their left edges at x = -160 and 40, both 120 below the dialog
		// base.
		x = -60.0f;
		vec.x = x - 100;
		vec.y = base_y - 120;
		dlg_window_parts[4] = new GameObject();
		create_sprite(dlg_window_parts[4],"message_window4","telop_continue_yes",vec,4);
		// check_continue_sequence compares the object names "message_window4" and
		// "message_window5" to tell yes from no.
		Ngui_Lib.AddWidgetCollider(dlg_window_parts[4]);

		vec.x = x + 100;
		vec.y = base_y - 120;
		dlg_window_parts[5] = new GameObject();
		create_sprite(dlg_window_parts[5],"message_window5","telop_continue_no",vec,4);
		Ngui_Lib.AddWidgetCollider(dlg_window_parts[5]);

		vec.x = 0;
		vec.y = base_y - 100;
		dlg_window_parts[6] = new GameObject();
		create_sprite(dlg_window_parts[6],"message_window6","button_back",vec,4);
		centering_sprite(dlg_window_parts[6]);
		Ngui_Lib.AddWidgetCollider(dlg_window_parts[6]);

		vec.x = -200;
		vec.y = base_y - 80;
		dlg_window_parts[7] = new GameObject();
		create_sprite(dlg_window_parts[7],"message_window7","plate_buy100exp",vec,4);

		vec.x = 120;
		vec.y = base_y - 80;
		dlg_window_parts[8] = new GameObject();
		create_sprite(dlg_window_parts[8],"message_window8","plate_yen",vec,4);

		vec.x = 70;
		for(i=0;i<2;i++){
			vec.y = base_y - 80;
			vec.z = 0;
			dlg_window_message_num[i] = new GameObject();
			create_sprite(dlg_window_message_num[i],"message_window8","message_num_0",vec,4);
			vec.x += 20;
		}
		
		vec.x = 0;
		vec.y = base_y + 30;
		dlg_window_parts[9] = new GameObject();
		create_sprite(dlg_window_parts[9],"message_window9","telop_continue",vec,4);
		centering_sprite(dlg_window_parts[9]);

		// The dialog starts hidden; check_continue_sequence is what opens it.
		dialog_wakeup(DIALOG.CLEAR);

		/////////////////////////////////////////////////////////////////////
		// update default value
		/////////////////////////////////////////////////////////////////////
		infomation_disp(DISP_MODE.INFO_TIME,false);
		infomation_disp(DISP_MODE.INFO_PAUSE,true);
		infomation_disp(DISP_MODE.INFO_TELOP,false);
		set_gauge(GAUGE.BLUE,5);
		set_gauge(GAUGE.RED,5);
		set_gauge(GAUGE.GREEN,5);
		set_gauge(GAUGE.CHARGE,100);

		/////////////////////////////////////////////////////////////////////
		// store manage pre init.
		/////////////////////////////////////////////////////////////////////
		m_IosStore_init = false;
		if (m_IosStore_init) {
			store_sequence = 0;
		}
		
		/////////////////////////////////////////////////////////////////////
		// prepare default value.
		/////////////////////////////////////////////////////////////////////

		pause_menu = false;
		press_menu = 0;
		store_seq_active = false;
		store_sequence = 0;
		m_wakeup_store_manager = false;
		telop_active = false;		 
		telop_mode = TELOP.READY;
		telop_time = 0.0f;
		telop_step = 0;
		
	}


	/*
	 * create_atlas_sprite
	 */
	private static void create_sprite(GameObject obj,string name,string spr_name,Vector3 vec,int depth){

		// The sprite's size comes from the atlas and vec is its top-left corner: a 100x40 sprite
		// given (-210, 0) gets its centre at (-160, -20). The object "Panel" must exist in the
		// scene, since its transform becomes the parent.
		obj.name = name;
		obj.AddComponent<UISprite>();
		obj.transform.parent = GameObject.Find("Panel").transform;
		obj.layer = LayerMask.NameToLayer("GUI");

		UISprite sprite = (UISprite)obj.GetComponent("UISprite");
		sprite.atlas = m_atlas;
		sprite.spriteName = spr_name;
		sprite.depth = depth;
		obj.transform.position = new Vector3(0,0,0);
		float x,y;
		y = m_atlas.GetSprite(spr_name).outer.height;
		x = m_atlas.GetSprite(spr_name).outer.width;
		obj.transform.localScale = new Vector3(x,y,0);

		Vector3 position = new Vector3( vec.x+(x/2) , vec.y- (y/2) ,0 );		
		obj.transform.localPosition = position;
	}

	/*
	 * set_gauage
	 */
	public static void set_gauge(GAUGE mode,int num)
	{
		int i;
		GameObject obj;
		UISprite sprite = null;
		// 127 is the full bar width and 12 the bar height; h = 18 is the vertical step between
		// bars.
		float base_x = 127.0f;
		float base_y = 12.0f;
		float base_y_pos = Screen.height/2.0f;
		float base_x_pos = 110.0f;
		float base_y_pos2 = base_y_pos-20;
		float h = 18.0f;
		
		// These replace the earlier values: every bar's left edge is at -137, the blue bar's
		// centre is at y = -14, and each following bar is 18 lower.
		base_x_pos = -137.0f;
		base_y_pos2 = 0 - 14;
		
		float real_x,real_y;
		float x;
		
		switch(mode){
		case GAUGE.BLUE:
			obj = gauge_b_spr;
			// Width grows in proportion to num over 5. For num 3 the width is 76.2 and the centre
			// is -137 + 38.1 = -98.9, keeping the left edge fixed; num is not clamped for the
			// coloured bars.
			x = (num/5.0f)*base_x;
			obj.transform.localScale = new Vector3(x,base_y,0);
			obj.transform.localPosition = new Vector3(base_x_pos+(x*0.5f),base_y_pos2-h*0+0,0);
			sprite = (UISprite)obj.GetComponent("UISprite");
			// At exactly one unit the bar blinks: cnt%20 from 11 to 19 shows the colour and the
			// other eleven values show white. It only blinks if set_gauge is called every frame
			// while the game is unpaused and cnt advances.
			if(num == 1){
				if( (cnt%20)> 10){
					sprite.spriteName = "guarge_b";
				}
				else {
					sprite.spriteName = "gauge_white";
				}
			}
			else {
				sprite.spriteName = "guarge_b";
			}
			break;
		case GAUGE.RED:
			obj = gauge_r_spr;
			x = (num/5.0f)*base_x;
			obj.transform.localScale = new Vector3(x,base_y,0);
			obj.transform.localPosition = new Vector3(base_x_pos+(x*0.5f),base_y_pos2-h*1+0,0);
			sprite = (UISprite)obj.GetComponent("UISprite");
			if(num == 1){
				if( (cnt%20)> 10){
					sprite.spriteName = "guarge_r";
				}
				else {
					sprite.spriteName = "gauge_white";
				}
			}
			else {
				sprite.spriteName = "guarge_r";
			}
			break;
		case GAUGE.GREEN:
			obj = gauge_g_spr;
			x = (num/5.0f)*base_x;
			obj.transform.localScale = new Vector3(x,base_y,0);
			obj.transform.localPosition = new Vector3(base_x_pos+(x*0.5f),base_y_pos2-h*2+0,0);
			sprite = (UISprite)obj.GetComponent("UISprite");
			if(num == 1){
				if( (cnt%20)> 10){
					sprite.spriteName = "guarge_g";
				}
				else {
					sprite.spriteName = "gauge_white";
				}
			}
			else {
				sprite.spriteName = "guarge_g";
			}
			break;
		case GAUGE.CHARGE:
			obj = gauge_c_spr;
			int temp = num;
			// The charge value is clamped at 90 before scaling, so 45 gives half of 127 and 100
			// gives the full bar.
			if(temp > 90){temp=90;}
			x = (temp/90.0f)*base_x;
			obj.transform.localScale = new Vector3(x,base_y,0);
			if(retina_window_flg) {
				base_x_pos += 3;
				base_y_pos2 -= 1;
			}
			obj.transform.localPosition = new Vector3(base_x_pos+(x*0.5f),base_y_pos2-h*3+0,0);
			break;
		}
	}
	
	/*
	*	create_sprite_screen_ajust
	*/
	private static void create_sprite_screen_ajust(GameObject obj,string name,string spr_name,Vector3 vec,int depth){

		// Width is the full screen width and height comes from the atlas. If vec.y - h/2 is
		// positive, vec.y is treated as the top edge, otherwise as the bottom edge: with h = 60,
		// vec.y 90 centres at 60 and vec.y -30 centres at 0.
		obj.name = name;
		obj.AddComponent<UISprite>();
		obj.transform.parent = GameObject.Find("Panel").transform;
		obj.layer = LayerMask.NameToLayer("GUI");

		UISprite sprite = (UISprite)obj.GetComponent("UISprite");
		sprite.atlas = m_atlas;
		sprite.spriteName = spr_name;
		sprite.depth = depth;
		
		obj.transform.position = new Vector3(0,0,0);
		float x,y;
		y = m_atlas.GetSprite(spr_name).outer.height;
		x =  UnityEngine.Screen.width;
		obj.transform.localScale = new Vector3(x,y,0);
		
		Vector3 position;
		if(vec.y - (y/2.0f) >0){
			position = new Vector3( vec.x+(x/2) , vec.y- (y/2) ,0 );
		}
		else {
			position = new Vector3( vec.x+(x/2) , vec.y+ (y/2) ,0 );
		}
		obj.transform.localPosition = position;
	}
	
	/*
	 * create_sprite_gauge
	 */
	private static void create_sprite_gauge(GameObject obj,string name,string spr_name,Vector3 vec,int depth){

		// Same layout as create_sprite_screen_ajust, but the width is fixed at 100 instead of the
		// screen width.
		obj.name = name;
		obj.AddComponent<UISprite>();
		obj.transform.parent = GameObject.Find("Panel").transform;
		obj.layer = LayerMask.NameToLayer("GUI");

		UISprite sprite = (UISprite)obj.GetComponent("UISprite");
		sprite.atlas = m_atlas;
		sprite.spriteName = spr_name;
		sprite.depth = depth;
		obj.transform.position = new Vector3(0,0,0);
		float x,y;
		y = m_atlas.GetSprite(spr_name).outer.height;
		x = 100;
		obj.transform.localScale = new Vector3(x,y,0);

		Vector3 position;
		if(vec.y - (y/2.0f) >0){
			position = new Vector3( vec.x+(x/2) , vec.y- (y/2) ,0 );
		}
		else {
			position = new Vector3( vec.x+(x/2) , vec.y+ (y/2) ,0 );
		}
		obj.transform.localPosition = position;
	}

	/*
	 * create_button
	 */
	private static void create_button(GameObject obj,string name,string spr_name,Vector3 vec,int depth){

		// Atlas-sized sprite using the same top-or-bottom rule. Title at y = 200 with height 80
		// centres at 160, while resume at -120 fails the test and centres at -80.
		obj.name = name;
		obj.AddComponent<UISprite>();
		obj.transform.parent = GameObject.Find("Panel").transform;
		obj.layer = LayerMask.NameToLayer("GUI");

		UISprite sprite = (UISprite)obj.GetComponent("UISprite");
		sprite.atlas = m_atlas;
		sprite.spriteName = spr_name;
		sprite.depth = depth;		
		
		obj.transform.position = new Vector3(0,0,0);
		float x,y;
		y = m_atlas.GetSprite(spr_name).outer.height;
		x = m_atlas.GetSprite(spr_name).outer.width;		
		obj.transform.localScale = new Vector3(x,y,0);

		Vector3 position;
		if(vec.y - (y/2.0f) >0){
			position = new Vector3( vec.x+(x/2) , vec.y- (y/2) ,0 );
		}
		else {
			position = new Vector3( vec.x+(x/2) , vec.y+ (y/2) ,0 );
		}

		obj.transform.localPosition = position;		
	}

	/*
	 * centering_sprite
	 */
	private static void centering_sprite(GameObject obj)
	{
		// x is computed as w/2 - w/2, so for any width the sprite's centre moves to panel x = 0
		// while y is kept.
		float x;
		Vector3 position;
		UISprite sprite = (UISprite)obj.GetComponent("UISprite");
		x = m_atlas.GetSprite(sprite.spriteName).outer.width;
		
		position = obj.transform.localPosition;
		position.x = (x/2) - (x/2);
		obj.transform.localPosition = position;
	}
	
	/*
	 * Unity rifecicle method.
	 */
	void OnClick()
	{
		// Sent by NGUI when a collider on this component's object is clicked; it only clears the
		// pause flag.
		Debug.Log("event_tap_button");
		pause_menu = false;
	}

	/*
	 * update_score
	 */
	public static void update_score(int score)
	{
		UISprite sprite;
		int i;
		int temp_score = score;
		int num;
		// Each place value is taken by integer division and the remainder carries on, so 42 shows
		// as 0000042. Scores of 10,000,000 or more put the whole leading quotient into the first
		// digit's sprite name, for example "num_12" for 123,456,789.
		int[] keta = new int[]{ 1000000, 100000, 10000, 1000, 100 ,10 , 1};
		for(i=0;i<7;i++){
			num = temp_score / keta[i];
			temp_score = temp_score  % keta[i];

			sprite = (UISprite)score_spr[i].GetComponent("UISprite");
			sprite.spriteName = "num_" + num;
		}
	}

	/*
	 * update_exp
	 */
	public static void update_exp(int score)
	{
		UISprite sprite;
		int i;
		int temp_score = score;
		int num;
		// Same digit split as update_score, written to the experience row.
		int[] keta = new int[]{ 1000000, 100000, 10000, 1000, 100 ,10 , 1};
		for(i=0;i<7;i++){
			num = temp_score / keta[i];
			temp_score = temp_score  % keta[i];

			sprite = (UISprite)exp_spr[i].GetComponent("UISprite");
			sprite.spriteName = "num_" + num;
		}
	}

	
	/*
	 * update_bom_num
	 */
	public static void update_bom_num(int num)
	{
		// All icons are hidden first, then num are shown from index 2 down; 1 bomb shows the icon
		// at -70. num must stay in 0..3, because 4 would index -1.
		icon_bom[0].SetActiveRecursively(false);
		icon_bom[1].SetActiveRecursively(false);
		icon_bom[2].SetActiveRecursively(false);
		for(int i=0;i<num;i++){			
			icon_bom[2-i].SetActiveRecursively(true);
		}
	}
	
	/*
	 * update_time
	 */
	public static void update_time(int time)
	{
		UISprite sprite;
		int i;
		int temp_time = time;
		int num;
		int[] keta = new int[]{ 1000 , 100 ,10 , 1};
		if(temp_time > 5999){temp_time = 5999;}
		// Seconds are converted to an MMSS value for four digit sprites. For example, 125 becomes
		// 2*100+5 = 205, shown "0205". The 5999 clamp is applied before conversion, so the display
		// stops at 99 minutes 59 seconds.
		temp_time = (temp_time/60) * 100 + temp_time%60;
		for(i=0;i<4;i++){
			num = temp_time / keta[i];
			temp_time = temp_time  % keta[i];

			sprite = (UISprite)time_score[i].GetComponent("UISprite");
			sprite.spriteName = "time_" + num;
		}
	}

	/*
	 * update_fps
	 */
	public static void update_fps(int time)
	{
		UISprite sprite;
		int i;
		int temp_time = time;
		int num;
		int[] keta = new int[]{ 1000 , 100 ,10 , 1};
		if(temp_time > 9999){temp_time = 9999;}
		// For non-negative input this expression gives back the same value, so the clamped number
		// shows as is: 60 shows as "0060". This writes the same sprites as update_time, so
		// whichever runs later in a frame is what shows.
		temp_time = (temp_time/100) * 100 + temp_time%100;
		for(i=0;i<4;i++){
			num = temp_time / keta[i];
			temp_time = temp_time  % keta[i];

			sprite = (UISprite)time_score[i].GetComponent("UISprite");
			sprite.spriteName = "time_" + num;
		}
	}
	
	/*
	 * infomation_disp
	 */
	public static void infomation_disp(DISP_MODE mode,bool flg)
	{

		int i;
		// Button groups always respect button_disp_flg, so a true flg cannot show a button the
		// player turned off. INFO_ALL also ends any running "+N" popup.
		switch(mode){
		case DISP_MODE.INFO_ALL:
			for(i=0;i<7;i++){
				score_spr[i].SetActiveRecursively(flg);
				exp_spr[i].SetActiveRecursively(flg);
			}
			plate_score_spr.SetActiveRecursively(flg);
			base_top_spr.SetActiveRecursively(flg);
			base_bottom_spr.SetActiveRecursively(flg);
			if(button_disp_flg == false){
				button_comb_spr.SetActiveRecursively(false);
				button_formation_spr.SetActiveRecursively(false);
				button_pause_spr.SetActiveRecursively(false);
				button_bom_spr.SetActiveRecursively(false);
				button_charge_spr.SetActiveRecursively(false);
			}
			else {
				button_comb_spr.SetActiveRecursively(flg);
				button_formation_spr.SetActiveRecursively(flg);
				button_pause_spr.SetActiveRecursively(flg);
				button_bom_spr.SetActiveRecursively(flg);
				button_charge_spr.SetActiveRecursively(flg);
			}
			
			plane_shied_spr.SetActiveRecursively(flg);
			plate_charge_spr.SetActiveRecursively(flg);

			gauge_b_spr.SetActiveRecursively(flg);
			gauge_r_spr.SetActiveRecursively(flg);
			gauge_g_spr.SetActiveRecursively(flg);
			gauge_c_spr.SetActiveRecursively(flg);

			time_base_spr.SetActiveRecursively(flg);
			time_apostrophe_spr.SetActiveRecursively(flg);
			for(i=0;i<4;i++){
				time_score[i].SetActiveRecursively(flg);
			}

			icon_bom[0].SetActiveRecursively(flg);
			icon_bom[1].SetActiveRecursively(flg);
			icon_bom[2].SetActiveRecursively(flg);
			
			popup_update_exp_disp_off();
			break;
		case DISP_MODE.INFO_SCORE:
			for(i=0;i<7;i++){
				score_spr[i].SetActiveRecursively(flg);
				exp_spr[i].SetActiveRecursively(flg);
			}
			plate_score_spr.SetActiveRecursively(flg);
			break;
		case DISP_MODE.INFO_CHARGE:
			gauge_c_spr.SetActiveRecursively(flg);
			plate_charge_spr.SetActiveRecursively(flg);
			break;
		case DISP_MODE.INFO_BUTTON_C:
			if(button_disp_flg == false){
				button_comb_spr.SetActiveRecursively(false);
			}
			else {
				button_comb_spr.SetActiveRecursively(flg);
			}
			break;
		case DISP_MODE.INFO_BUTTON_F:
			if(button_disp_flg == false){
				button_formation_spr.SetActiveRecursively(false);
			}
			else {
				button_formation_spr.SetActiveRecursively(flg);
			}
			break;
		case DISP_MODE.INFO_BUTTON_P:
			if(button_disp_flg == false){
				button_pause_spr.SetActiveRecursively(false);
			}
			else {
				button_pause_spr.SetActiveRecursively(flg);
			}
			break;
		case DISP_MODE.INFO_BUTTON_B:
			if(button_disp_flg == false){
				button_bom_spr.SetActiveRecursively(false);
			}
			else {
				button_bom_spr.SetActiveRecursively(flg);
			}
			break;
		case DISP_MODE.INFO_BUTTON_CHARGE:
			if(button_disp_flg == false){
				button_charge_spr.SetActiveRecursively(false);
			}
			else {
				button_charge_spr.SetActiveRecursively(flg);
			}
			break;
		case DISP_MODE.INFO_TIME:
			time_base_spr.SetActiveRecursively(flg);
			time_apostrophe_spr.SetActiveRecursively(flg);
			for(i=0;i<4;i++){
				time_score[i].SetActiveRecursively(flg);
			}
			break;
		case DISP_MODE.INFO_PAUSE:
			for(i=0;i<3;i++){
				pause_plane_spr[i].SetActiveRecursively(flg);
			}
			break;
		// Shows or hides all three icons and the bomb button together; the count set by
		// update_bom_num and button_disp_flg are not consulted here.
		case DISP_MODE.INFO_BOM:
			icon_bom[0].SetActiveRecursively(flg);
			icon_bom[1].SetActiveRecursively(flg);
			icon_bom[2].SetActiveRecursively(flg);
			button_bom_spr.SetActiveRecursively(flg);
			break;
		case DISP_MODE.INFO_TELOP:
			telop_spr.SetActiveRecursively(flg);
			for(i=0;i<2;i++){
				yes_no_spr[i].SetActiveRecursively(flg);
			}
			for(i=0;i<3;i++){
				stage_spr[i].SetActiveRecursively(flg);
			}
			stage_colony_spr.SetActiveRecursively(flg);
			for(i=0;i<7;i++){
				telop_warning_spr[i].SetActiveRecursively(flg);
			}
			break;
		}
	}

	/*
	 *	Screen_Touch_Ajust_button
	 */
	private static void Screen_Touch_Ajust_button(ref Vector3 pos,ref Vector3 scale)
	{
		// With the retina flag set, position and scale are mapped by SCREEN_SCALE after shifting y
		// by the touch offset. The scale is then halved across and cut to 75 percent vertically
		// either way.
		if(retina_window_flg){
			pos.x *= SCREEN_SCALE;			
			pos.y -= TOUCH_OFFSET_POS;
			pos.y *= SCREEN_SCALE;
			scale.x *= SCREEN_SCALE;
			scale.y *= SCREEN_SCALE;
		}
		scale.x *= 0.5f;
		scale.y *= 0.75f;
	}

	/*
	 * press_button_RayCheck
	 */
	public static void press_button_RayCheck()
	{
		// Runs Ngui_Lib's multi-touch ray test; the press_button_* queries read its stored result,
		// so call this first in a frame.
		Ngui_Lib.HitRayAndObject_MultiTouch("Camera");
	}
	
	/*
	 * press_button
	 */
	private static bool press_button(ref Vector3 mouse_pos)
	{
		bool result = false;
		
		// With several touches, every index released this frame is checked and the last match sets
		// the position. A single touch counts only if it lies more than 8 px from the left edge
		// and less than Screen.width - 20.
		if(Input.touchCount > 1){
			for(int i=0;i<Input.touchCount;i++){
				if(Input.GetMouseButtonUp(i)){
					mouse_pos = Input.touches[i].position;
					result = true;
				}
			}
		}
		else {
			if(Input.GetMouseButtonUp(0)){
				mouse_pos = Input.mousePosition;
				if(mouse_pos.x > 8 && mouse_pos.x < (Screen.width-20)){
					result = true;
				}
				
			}
		}		

		if(result == true){
			// Moves the origin to the screen centre: on a 1024-wide screen, x = 600 becomes 88.
			mouse_pos.x -= Screen.width/2;
			mouse_pos.y -= Screen.height/2;
		}
		return result;
	}
	
	/*
	 * press_button_c
	 */
	public static bool press_button_c()
	{
		bool result = false;

		// True when the most recent ray hit is the combination button, matched by the object name
		// set in init.
		if(Ngui_Lib.HitRayAndObject_Result() == "button_comb_spr"){
			result = true;
		}
		return result;
	}

	/*
	 * press_button_f
	 */
	public static bool press_button_f()
	{
		bool result = false;

		if(Ngui_Lib.HitRayAndObject_Result() == "button_formation_spr"){
			result = true;
		}

		return result;
	}
		
	/*
	 * press_button_p
	 */
	public static bool press_button_p()
	{
		bool result = false;

		// Besides reporting the hit, this enters pause and arms the ten-frame guard that keeps the
		// same button from resuming at once.
		if(Ngui_Lib.HitRayAndObject_Result() == "button_pause_spr"){
			result = true;
			pause_menu = true;
			pause_delay = 10;
		}
		return result;
	}
	
	/*
	 * press_button_b
	 */
	public static bool press_button_b()
	{
		bool result = false;

		if(Ngui_Lib.HitRayAndObject_Result() == "button_bom_spr"){
			result = true;
		}

		return result;
	}
	
	/*
	 * press_button_charge
	 */
	public static bool press_button_charge()
	{
		bool result = false;

		if(Ngui_Lib.HitRayAndObject_Result() == "button_charge_spr"){
			result = true;
		}
		return result;
	}

	
	/*
	 * press_menu_resume
	 */
	public static bool press_menu_resume()
	{
		// Only resume clears the pause flag; restart and title report their choice and leave the
		// game paused for the caller to handle.
		if(press_menu == 1){
			pause_menu = false;
			return true;
		}
		return false;
	}

	/*
	 * press_button_restart
	 */
	public static bool press_button_restart()
	{
		if(press_menu == 2){
			return true;
		}
		return false;
	}

	/*
	 * press_button_title
	 */
	public static bool press_button_title()
	{
		if(press_menu == 3){
			return true;
		}
		return false;
	}

	/*
	 * check_pause_menu
	 */
	private static void check_pause_menu()
	{
		// The choice is rebuilt on every paused frame, so each press_menu value lasts only until
		// the next update.
		press_menu = 0;


		UnityEngine.Vector3 up;
		UnityEngine.Vector3 uv;
		string result_str;
		int i;

		// The guard counts down once per paused frame, from 10 to 0 over ten frames.
		if(pause_delay != 0){
			pause_delay--;
			if(pause_delay < 0){
				pause_delay = 0;			
			}
		}
		
		/*
		 * press button and plane
		 */
		if(Input.GetMouseButtonUp(0)){
			
			Ngui_Lib.HitRayAndObject_UpTrigger("Camera",touch_pos);

			result_str = Ngui_Lib.HitRayAndObject_Result();

			// Names are checked in index order, so resume gives 1, restart 2 and title 3.
			for(i=0;i<3;i++){
				if(result_str == pause_plane_spr[i].name){
					press_menu = i+1;
					break;
				}			
			}
			// A release on the pause button counts as resume only after the guard has run out and
			// no menu button was hit.
			if(pause_delay == 0 && press_menu == 0 && result_str == "button_pause_spr"){
				press_menu = 1;
			}
		}
		else {
			
			/*
			 * check multi touch and ray
			 */
			Ngui_Lib.HitRayAndObject_MultiTouch("Camera");
			// Without a release this frame, a multi-touch hit on the pause button resumes at once,
			// without the guard check.
			result_str = Ngui_Lib.HitRayAndObject_Result();
			if(result_str == "button_pause_spr"){
				press_menu = 1;
			}
		}
		return;
	}

	/*
	 * is_pause
	 */
	public static bool is_pause()
	{
		return pause_menu;
	}

	/// <summary>
	/// Sets the pause flag directly; update shows or hides the pause buttons to match on its next
	/// call.
	/// </summary>
	public static void set_pause(bool flg)
	{
		pause_menu = flg;
	}
	
	/*
	 * set_telop_stage
	 */
	public static void set_telop_stage(int stage)
	{
		// Resets banner timing so update_telop starts the stage fade-in from zero.
		telop_mode = TELOP.STAGE;
		telop_active = true;
		telop_time = 0.0f;
		telop_alpha = 0.0f;
		telop_step = 0;

		UISprite sprite;
		int i;
		int no;
		no = stage-1;
		
		// Each test sees the result of the one before, but none feeds a later one. Stages 1-7 map
		// to colony images 0-6, 8 to 0, 9 to 7, 10 to 8 and 11 to 9.
		if(no == 7) no=0; if(no == 8) no=7; if(no == 9) no=8; if(no == 10) no=9;
		
		for(i=0;i<3;i++){
			stage_spr[i].SetActiveRecursively(true);
			sprite = (UISprite)stage_spr[i].GetComponent("UISprite");
			switch(i){
			case 0:
				sprite.spriteName = "stage_num_stage";
				break;
			case 1:
				// Only two digits are shown: stage 12 gives "stage_num_1" and "stage_num_2".
				sprite.spriteName = "stage_num_"+(stage/10);
				break;
			case 2:
				sprite.spriteName = "stage_num_"+(stage%10);
				break;
			}
			// Every stage sprite starts invisible; update_telop_stage copies the fading alpha into
			// them.
			sprite.alpha = 0.0f;
		}

		stage_colony_spr.SetActiveRecursively(true);
		sprite = (UISprite)stage_colony_spr.GetComponent("UISprite");
		sprite.spriteName = "colony_" + no;
		sprite.alpha = 0.0f;
	}
		
	/*
	 * set_telop
	 */
	public static void set_telop(TELOP mode)
	{
		telop_mode = mode;
		telop_active = true;
		telop_time = 0.0f;

		// Warning pieces start 512 to the right of their slots and slide in through
		// update_telop_warning.
		if(mode == TELOP.WARNING) {
			for(int i=0;i<7;i++){
				telop_warning_x[i] = 512.0f;
			}
			telop_alpha = 0.0f;
			telop_step = 0;
			telop_time = 0.0f;
		}
		else if(mode == TELOP.CONTINUE) {
			// Continue only restarts the dialog state machine at 0; it does not change the banner
			// sprite.
			store_sequence = 0;
		}
		else {
			telop_spr.SetActiveRecursively(true);
			telop_alpha = 0.0f;
			telop_step = 0;
			UISprite sprite;
			sprite = (UISprite)telop_spr.GetComponent("UISprite");
			switch(telop_mode){
			case TELOP.READY:
				sprite.spriteName = "telop_ready";
				break;
			case TELOP.STAGECLEAR:
				sprite.spriteName = "telop_stageclear";
				break;
			case TELOP.GAMEOVER:
				sprite.spriteName = "telop_gameover";
				break;
			case TELOP.TIMEOUT:
				sprite.spriteName = "telop_timeout";
				break;
			case TELOP.SUCCEEDED:
				sprite.spriteName = "telop_succeeded";
				break;
			case TELOP.FAILED:
				sprite.spriteName = "telop_failed";
				break;
			case TELOP.CONTINUE:
				sprite.spriteName = "telop_continue";
				break;
			case TELOP.WARNING:
				sprite.spriteName = "telop_warning";
				break;
			}
			sprite.alpha = 0.0f;
		}
	}
	
	/*
    * is_telop
	*/
	public static bool is_telop()
	{
		return telop_active;
	}

	/*
    * update_telop_stage
	*/
	private static void update_telop_stage()
	{
		// The alpha from the previous call is applied before this call computes the new one, so
		// what is drawn trails the step logic by one call.
		UISprite sprite;

		int i;
		for(i=0;i<3;i++){
			sprite = (UISprite)stage_spr[i].GetComponent("UISprite");
			sprite.alpha = telop_alpha;
		}
		sprite = (UISprite)stage_colony_spr.GetComponent("UISprite");
		sprite.alpha = telop_alpha;

		telop_time += FADE_TIME;

		// Step 0 fades in over 0.5, step 1 holds (22.0 for STAGE), and step 2 fades out and then
		// hides the stage sprites and ends the banner.
		switch(telop_step){
		case 0:
			telop_alpha = telop_time/0.5f;
			if(telop_time > 0.5f){
				telop_time = 0;
				telop_step = 1;
			}
			break;
		case 1:			
			telop_alpha = 1.0f;
			if(telop_mode == TELOP.STAGE){
				if(telop_time > 22.0f){
					telop_time = 0;
					telop_step = 2;
				}
			}
			else {
				if(telop_time > 1.8f){
					telop_time = 0;
					telop_step = 2;
				}
			}
			break;
		case 2:
			telop_alpha = (0.5f-telop_time)/0.5f;
			if(telop_time>0.5f){
				telop_time = 0;
				telop_step = 0;
				telop_active = false;
				telop_alpha = 0.0f;
				for(i=0;i<3;i++){
					stage_spr[i].SetActiveRecursively(false);
				}
				stage_colony_spr.SetActiveRecursively(false);
			}
			break;
		}
	}

	/*
	 * update_telop_warning
	 */
	private static void update_telop_warning()
	{
		int i;
		int j;
		// Resting x of each piece relative to its slide offset; only the first seven entries are
		// read.
		float[] line_space = new float[] { -150.0f, -100.0f, -50.0f , 0.0f , 40.0f , 80.0f , 130.0f , 180.0f };
		
		if(retina_window_flg){
			for(i=0;i<7;i++){
				telop_warning_spr[i].transform.localPosition = new Vector3(telop_warning_x[i]+line_space[i],50,0);
			}
		}
		else {
			for(i=0;i<7;i++){
				telop_warning_spr[i].transform.localPosition = new Vector3(telop_warning_x[i]+line_space[i],50,0);
			}
		}


		switch(telop_step){
		case 0:
			for(i=0;i<7;i++){
				telop_warning_spr[i].SetActiveRecursively(true);
			}
			// telop_time in hundredths of a second. Piece i starts easing once j/10 > i, that is
			// after (i+1)*0.1 s. Each frame multiplies its offset by 0.86, so 512 falls below 1
			// after about 42 frames.
			j = (int)(telop_time*100.0f);
			
			for(i=0;i<7;i++){
				if((j/10) > i){
					telop_warning_x[i] *= 0.86f;
				}
			}
			// Unlike the other banners, this one advances by Time.deltaTime, so its 2 s, 2 s and 1
			// s steps are real seconds.
			telop_time += Time.deltaTime;
			if(telop_time > 2.0f){
				telop_time = 0;
				telop_step ++;
			}
			break;
		case 1:
			telop_time += Time.deltaTime;
			if(telop_time > 2.0f){
				telop_step ++;
				telop_time = 0.0f;
			}
			break;
		case 2:
			for(i=0;i<7;i++){
				// On exit, piece i starts moving left 30 units per frame once j/5 > i, after
				// (i+1)*0.05 s, so the pieces leave one after another.
				j = (int)(telop_time*100.0f);
				if((j/5) > i){
					telop_warning_x[i] -= 30.0f;
				}
			}

			telop_time += Time.deltaTime;
			if(telop_time > 1.0f){
				telop_time = 0;
				telop_step = 0;
				telop_active = false;
				telop_alpha = 0.0f;
				for(i=0;i<7;i++){
					telop_warning_spr[i].SetActiveRecursively(false);
				}
			}
			break;
		}
	}
		
	/*
	 * check_continue_sequence
	 */
	private static bool check_continue_sequence()
	{
		bool result = false;
		bool store_result = false;
		bool detect = false;
		
			// Returns true only on the call that ends the dialog, with continue_result set;
			// update_telop then fades the banner out.
			switch(store_sequence){
			case 0:
				if(m_wakeup_store_manager == false){
					m_wakeup_store_manager = true;
				}
				store_sequence = 1;
				dialog_wakeup(DIALOG.CLEAR);
				dialog_wakeup(DIALOG.CONTINUE_CHOICE);
				break;
			case 1:
				// Yes continues at once if GameManager.IsContinue() allows it; otherwise it moves
				// to the buy offer and ignores taps for 5 calls.
				if(check_touch_button(dlg_window_parts[4])){
					if(GameManager.IsContinue()){
						continue_result = true;
						result = true;
						dialog_wakeup(DIALOG.CLEAR);
					}
					else {
						store_sequence = 5;
						dialog_wakeup(DIALOG.CLEAR);
						dialog_wakeup(DIALOG.BUY_CHOICE);
						delay = 5;
					}
				}
				else if(check_touch_button(dlg_window_parts[5])){
					continue_result = false;
					result = true;
					dialog_wakeup(DIALOG.CLEAR);
				}
				break;
			case 5:
				// While the delay runs down, no tap is tested on the buy offer.
				if(delay > 0){
					delay--;
				}
				else if(check_touch_button(dlg_window_parts[4])){
					store_sequence = 10;
					dialog_wakeup(DIALOG.CLEAR);
				}
				else if(check_touch_button(dlg_window_parts[5])){
					dialog_wakeup(DIALOG.CLEAR);
					continue_result = false;
					result = true;
				}
				break;
			case 10:
				// The purchase is started once; state 20 then polls the store every call until
				// IsWait() is false.
				MonoSingleton<Stg2StoreMan>.instance.Purchase(0);
				store_sequence = 20;
				break;
			case 20:
				detect = false;
				// When the store stops waiting, IsResult() picks the success dialog (state 30) or
				// the failure dialog (state 40).
				if(!MonoSingleton<Stg2StoreMan>.instance.IsWait()){
					if(MonoSingleton<Stg2StoreMan>.instance.IsResult()){
						detect = true;
						store_result = true;
					}
					else {
						detect = true;
					}
				}
				if(detect){
					if(store_result){
						store_sequence = 30;
						dialog_wakeup(DIALOG.CLEAR);
						dialog_wakeup(DIALOG.BUY_SUCCESS);
					}
					else {
						store_sequence = 40;
						dialog_wakeup(DIALOG.CLEAR);
						dialog_wakeup(DIALOG.BUY_FAILED);
					}
				}
				break;
			case 30:
				if(check_touch_button(dlg_window_parts[6])){
					continue_result = true;
					result = true;
					dialog_wakeup(DIALOG.CLEAR);
				}
				break;
			case 40:
				if(check_touch_button(dlg_window_parts[6])){
					// After a failure the back button returns to the buy offer, this time with a
					// 10-call delay.
					store_sequence = 5;
					dialog_wakeup(DIALOG.CLEAR);
					dialog_wakeup(DIALOG.BUY_CHOICE);
					delay = 10;
				}
				break;
			}
		
		return result;
	}

	/*
	 *	Screen_Touch_Ajust
	 */
	private static void Screen_Touch_Ajust(ref Vector3 pos,ref Vector3 scale)
	{
		// Unlike the button variant, this always applies the mapping and also shifts x by half the
		// screen width. With scale 1, offset -30 and width 1024, (10, 100) becomes (522, 130); the
		// scale is then halved on both axes.
		pos.x *= SCREEN_SCALE;
		pos.x += Screen.width/2;
		pos.y -= TOUCH_OFFSET_POS;
		pos.y *= SCREEN_SCALE;
		scale.x *= SCREEN_SCALE;
		scale.y *= SCREEN_SCALE;
		scale.x *= 0.5f;
		scale.y *= 0.5f;
	}

	/*
	 * check_touch_button
	 */
	private static bool check_touch_button(GameObject obj)
	{
		bool result = false;
		string result_str;

		// Tested only on the frame the primary button is released; the ray starts from the mouse
		// position captured by update.
		if(Input.GetMouseButtonUp(0)){
			Ngui_Lib.HitRayAndObject_UpTrigger("Camera",touch_pos);
			result_str = Ngui_Lib.HitRayAndObject_Result();
			Debug.Log("result_str " + result_str);
			if(result_str == obj.name){
				result = true;
			}
		}
		return result;
	}

	/// <summary>
	/// Last ring direction in radians; it keeps its value while the ring is not being touched.
	/// </summary>
	private static float g_angle = 0.0f;
	
	/*
	 * player_getDirection
	 */
	public static float player_getDirection()
	{
		return g_angle;
	}
	/*
	 * update_CtrlRing
	 */
	public static void update_CtrlRing()
	{
		// Unlike the buttons, the ring is tested on touch-down, so dragging across it updates the
		// direction every frame.
		Ngui_Lib.HitRayAndObject_MultiTouch_Down("Camera");

		if(Ngui_Lib.HitRayAndObject_Result() == "ControlRing_spr"){

			/*
			 * ray point get
			 */
			Vector3 w_pos;
			w_pos = Ngui_Lib.HitRayAndObject_getPos();
			
			Vector3 vec = Vector3.zero;
			Vector3 pos = ControlRing_spr.transform.localScale;
			float r;

			r = 100.0f;
			// Half the ring's scale is used as the ring's centre point for the angle and the
			// cursor.
			pos.x = pos.x/2;
			pos.y = pos.y/2;
			
			// Atan2 with the x difference first measures the angle from +y toward +x: a hit 100 to
			// the right and level with the centre gives Atan2(100, 0) = pi/2.
			g_angle = Mathf.Atan2(w_pos.x-pos.x,w_pos.y-pos.y);

			vec.x= MyMath.t_Sin(g_angle)*r + pos.x;
			vec.y= MyMath.t_Cos(g_angle)*r + pos.y;
			vec.z = 0;
			
			// 57.29578 is 180/pi; the sign is flipped so the cursor faces the touch, e.g. pi/2
			// becomes a -90 degree rotation.
			float w_deg = g_angle * -1 * 57.29578f;
			
			ControlRing_Cursor_spr.transform.localPosition = vec;
			ControlRing_Cursor_spr.transform.rotation = Quaternion.Euler(0,0,w_deg);
		}
		

	}
	
	/*
	 * update
	 */
	public static void update()
	{
		/*
		 * get mouse pointer.
		 */
		touch_pos = Input.mousePosition;
		
		// The frame counter and the menu reset run only while unpaused, so gauge blinking stops
		// during pause and press_menu_* report false.
		if(!is_pause()){
			press_menu = 0;
			
			cnt ++;
			// cnt wraps to 0 after 999999 and so never overflows.
			if(cnt > 999999){
				cnt = 0;
			}
		}
		else {
			check_pause_menu();
		}

		// Pause buttons follow pause_menu every frame, whatever infomation_disp calls were made
		// earlier.
		infomation_disp(DISP_MODE.INFO_PAUSE,pause_menu);

		popup_update_exp_disp();
		
		update_telop();
		update_CtrlRing();
	}


	/*
	 *	popup_set_exp_disp
	 */
	public static void popup_set_exp_disp(int score)
	{
		UISprite obj;

		/*
		 * need not exp object in case of event.
		 */
		if(GameManager.GetEventClass() != null){
			// During an event no popup is shown and exp_disp_alpha is left unchanged.
			return;
		}

		exp_score_spr[0].SetActiveRecursively(true);
		exp_score_spr[1].SetActiveRecursively(true);
		
		obj = (UISprite)exp_score_spr[1].GetComponent("UISprite");
		// The value picks a single digit sprite, so score 3 shows "+3".
		obj.spriteName = "stage_num_" + score;

		exp_disp_alpha = 1;
	}
	/*
	 * popup_update_exp_disp
	 */
	private static void popup_update_exp_disp()
	{
		UISprite obj;
		
		// Nothing to do once the popup has faded below 0.01.
		if(exp_disp_alpha < 0.01f){
			return;
		}
		
		// At 0.94 per frame the popup stays fully opaque for five frames (0.94^5 = 0.73), then
		// fades, and it hides on the 75th call when it drops below 0.01.
		exp_disp_alpha = exp_disp_alpha * 0.94f;
		
		if(exp_disp_alpha < 0.01f){
			exp_score_spr[0].SetActiveRecursively(false);
			exp_score_spr[1].SetActiveRecursively(false);
			return;
		}

		obj = (UISprite)exp_score_spr[0].GetComponent("UISprite");
		if(exp_disp_alpha > 0.7f){
			obj.alpha = 1.0f;
		}
		else {
			obj.alpha = exp_disp_alpha;
		}

		obj = (UISprite)exp_score_spr[1].GetComponent("UISprite");
		if(exp_disp_alpha > 0.7f){
			obj.alpha = 1.0f;
		}
		else {
			obj.alpha = exp_disp_alpha;
		}

	}

	/*
	 *	popup_update_exp_disp_off
	 */
	private static void popup_update_exp_disp_off()
	{
		// Ends the popup at once; INFO_ALL calls this so a hidden display holds no leftover popup.
		exp_disp_alpha = 0.0f;
		exp_score_spr[0].SetActiveRecursively(false);
		exp_score_spr[1].SetActiveRecursively(false);
	}

	/*
	 * get_continue_result
	 */
	public static bool get_continue_result()
	{
		// Holds the outcome of the last finished continue dialog until another one finishes.
		return continue_result;
	}

	/*
	 * dialog_wakeup
	 */
	private static void dialog_wakeup(DIALOG mode)
	{
		int i;
		float x,y;
		UISprite sprite;
		float base_y = 200;
		
		// Other modes only add parts, so callers hide everything with CLEAR first, as
		// check_continue_sequence does.
		if(mode == DIALOG.CLEAR){
			for(i=0;i<10;i++){
				dlg_window_parts[i].SetActiveRecursively(false);
			}
			for(i=0;i<2;i++){
				dlg_window_message_num[i].SetActiveRecursively(false);
			}

			return;
		}
		else if(mode == DIALOG.BUY_SUCCESS){

			base_y = 200;
			sprite = (UISprite)dlg_window_parts[3].GetComponent("UISprite");
			sprite.spriteName = "plate_message2";
			// y holds the width and x the height, so the scale vector is still (width, height) of
			// the message plate.
			y = m_atlas.GetSprite(sprite.spriteName).outer.width;
			x = m_atlas.GetSprite(sprite.spriteName).outer.height;
			dlg_window_parts[3].transform.localScale = new Vector3(y,x,0);
			centering_sprite(dlg_window_parts[3]);
			dlg_window_parts[3].SetActiveRecursively(true);
			
			dlg_window_parts[6].SetActiveRecursively(true);
		}
		else if(mode == DIALOG.BUY_FAILED){

			base_y = 200;
			sprite = (UISprite)dlg_window_parts[3].GetComponent("UISprite");
			sprite.spriteName = "plate_message3";
			y = m_atlas.GetSprite(sprite.spriteName).outer.width;
			x = m_atlas.GetSprite(sprite.spriteName).outer.height;
			dlg_window_parts[3].transform.localScale = new Vector3(y,x,0);
			centering_sprite(dlg_window_parts[3]);
			dlg_window_parts[3].SetActiveRecursively(true);
			
			dlg_window_parts[6].SetActiveRecursively(true);
		}
		else if(mode == DIALOG.CONTINUE_CHOICE){

			base_y = 300;
			sprite = (UISprite)dlg_window_parts[3].GetComponent("UISprite");
			sprite.spriteName = "plate_message0";
			y = m_atlas.GetSprite(sprite.spriteName).outer.width;
			x = m_atlas.GetSprite(sprite.spriteName).outer.height;
			dlg_window_parts[3].transform.localScale = new Vector3(y,x,0);
			centering_sprite(dlg_window_parts[3]);
			dlg_window_parts[3].SetActiveRecursively(true);
			
			dlg_window_parts[4].SetActiveRecursively(true);
			dlg_window_parts[5].SetActiveRecursively(true);
			dlg_window_parts[9].SetActiveRecursively(true);
		}
		else if(mode ==DIALOG.BUY_CHOICE){

			base_y = 250;
			sprite = (UISprite)dlg_window_parts[3].GetComponent("UISprite");
			sprite.spriteName = "plate_message1";
			y = m_atlas.GetSprite(sprite.spriteName).outer.width;
			x = m_atlas.GetSprite(sprite.spriteName).outer.height;
			dlg_window_parts[3].transform.localScale = new Vector3(y,x,0);
			centering_sprite(dlg_window_parts[3]);
			dlg_window_parts[3].SetActiveRecursively(true);
			
			dlg_window_parts[4].SetActiveRecursively(true);
			dlg_window_parts[5].SetActiveRecursively(true);
			dlg_window_parts[7].SetActiveRecursively(true);
			dlg_window_parts[8].SetActiveRecursively(true);
			for(i=0;i<2;i++){
				dlg_window_message_num[i].SetActiveRecursively(true);
			}
			
			
			// The price digits are set to "message_num_9" each time the buy offer opens.
			sprite = (UISprite)dlg_window_message_num[0].GetComponent("UISprite");
			sprite.spriteName = "message_num_9";
			sprite = (UISprite)dlg_window_message_num[1].GetComponent("UISprite");
			sprite.spriteName = "message_num_9";
		}

		dlg_window_parts[0].SetActiveRecursively(true);
		dlg_window_parts[1].SetActiveRecursively(true);
		dlg_window_parts[2].SetActiveRecursively(true);

		// The base window is stretched to screen width and base_y tall at the centre, with guide
		// strips at plus and minus base_y/2; CONTINUE_CHOICE's 300 puts them at -150 and 150.
		x = Screen.width;
		y = base_y / 2;
		
		dlg_window_parts[0].transform.localScale = new Vector3(Screen.width,base_y,0);
		dlg_window_parts[0].transform.localPosition = new Vector3(0,0,0);
		dlg_window_parts[1].transform.localPosition = new Vector3(0,-base_y/2,0);
		dlg_window_parts[2].transform.localPosition = new Vector3(0,base_y/2,0);

	}
	
	/*
	 * update_telop
	 */
	public static void update_telop()
	{
		// STAGE and WARNING go to their own animators; every other kind uses the fade steps below
		// on telop_spr.
		if(telop_active == false){
			return;
		}
		if(telop_mode == TELOP.STAGE) {
			update_telop_stage();
			return;
		}
		else if(telop_mode == TELOP.WARNING) {
			update_telop_warning();
			return;
		}

		UISprite sprite;
		sprite = (UISprite)telop_spr.GetComponent("UISprite");
		sprite.alpha = telop_alpha;
		// The yes and no sprites fade together with the continue banner.
		if(telop_mode == TELOP.CONTINUE){
			sprite = (UISprite)yes_no_spr[0].GetComponent("UISprite");
			sprite.alpha = telop_alpha;
			sprite = (UISprite)yes_no_spr[1].GetComponent("UISprite");
			sprite.alpha = telop_alpha;
		}
		telop_time += FADE_TIME;

		switch(telop_step){
		case 0:
			telop_alpha = telop_time/0.5f;
			if(telop_time > 0.5f){
				telop_time = 0;
				telop_step = 1;
			}
			break;
		case 1:
			// The continue banner holds until check_continue_sequence returns true, with no time
			// limit.
			if(telop_mode == TELOP.CONTINUE){
				if(store_seq_active == false){
					if(check_continue_sequence()){
						telop_time = 0;
						telop_step = 2;
					}
				}
				
			}
			else if(telop_mode == TELOP.SUCCEEDED || telop_mode == TELOP.FAILED){
				telop_alpha = 1.0f;
				// SUCCEEDED and FAILED hold for 30.0 time units, about 300 calls; other banners
				// hold for 4.0, about 40 calls.
				if(telop_time > 30.0f){
					telop_time = 0;
					telop_step = 2;
				}
				
			}
			else {
				telop_alpha = 1.0f;
				if(telop_time > 4.0f){
					telop_time = 0;
					telop_step = 2;
				}
			}
			break;
		case 2:
			telop_alpha = (0.5f-telop_time)/0.5f;
			// After fading out, every banner sprite is hidden, including the stage and warning
			// pieces and the yes and no sprites.
			if(telop_time>0.5f){
				telop_time = 0;
				telop_step = 0;
				telop_active = false;
				infomation_disp(DISP_MODE.INFO_TELOP,false);
			}
			break;
		}
	}
}
