/// <summary>
/// Runs the end-of-stage result screen entirely through static state: init builds NGUI sprites for
/// the stage number, score, experience, life bonus, total and a popup dialog, and update is then
/// called once per frame until exit_result reports true. update drives a seq state machine: slide
/// the panel in, count the total up, show one popup per newly opened weapon, then handle button
/// hits, and finally slide out. All widgets, counters and flags are static fields shared by every
/// method, so init has to run before update and resets most of them. The text for the two social
/// posts is chosen once, when the tally finishes.
/// </summary>
public class ngui_result : UnityEngine.MonoBehaviour
{
	// ボタンタイプ (UIベッタリに指定した名前を参照、以下同じ)
	private enum BUTTON_TYPE
	{
		TWITTER,
		FACEBOOK,
		GAMECENTER,
		LANVIVIA_GAMES,
		CREDIT,
	};

	// ダイアログタイプ
	private enum DIALOG
	{
		CLEAR,
		TWITTER_SUCCESS,
		TWITTER_FAILED,
		FACEBOOK_SUCCESS,
		FACEBOOK_FAILED,
	};

	private static float SCREEN_SCALE = 1.0f;
	private static float SCREEN_OFFSET_Y;
	private static UnityEngine.GameObject Panel_Object;
	private static float TOUCH_OFFSET_POS;

	private static int DIGIT_MAX = 7;
	/// <summary>
	/// Horizontal distance at which the panel sits off-screen; the slide-in starts here and the
	/// slide-out ends once the offset passes it.
	/// </summary>
	private static float OFFSET_SCREEN_OUT = 1000.0f;
	private static bool scroll_off_flg;
	private static bool retina_window_flg;
	private static bool retina_window2_flg;

	private static bool game_clear_flg;

	private static UIAtlas m_atlas;

	private static UnityEngine.Vector3 touch_pos;

	/// <summary>
	/// Current horizontal panel offset; seq 0 shrinks it toward 0 and seq 3 grows it back past
	/// OFFSET_SCREEN_OUT.
	/// </summary>
	private static float offset_screen_x;
	private static int cnt;
	/// <summary>
	/// State code read by update: 0 slide in, 1 tally, 100/102 weapon popups, 2 idle menu, 3 slide
	/// out, 4/5 waiting on a post result, 103 jumps to 2.
	/// </summary>
	private static int seq;
	private static bool exit_flg;
	private static bool credit_flg;

	private static bool twitter_button_off;
	private static bool facebook_button_off;

	/// <summary>
	/// val_total is the running tally shown in the total digits, not the final total, which update
	/// reads from GameManager each frame.
	/// </summary>
	private static int val_score, val_exp, val_bonus, val_total, val_stage_no;
	// UIベッタリ
	private static UnityEngine.GameObject title_spr;		// タイトル
	private static UnityEngine.GameObject[] plate_spr;	// プレート
	private static UnityEngine.GameObject[] button_spr;	// ボタン
	private static UnityEngine.GameObject[] stage_no_spr;	// ステージ番号
	private static UnityEngine.GameObject[] score_spr, exp_spr, bonus_spr, total_spr;
	private static UnityEngine.GameObject[] dialog_parts_spr;

	private static bool dialog_active_flg;
	/// <summary>
	/// Number of update frames to skip entirely; set after button presses so the same touch is not
	/// handled twice.
	/// </summary>
	private static int delay;


	/// <summary>
	/// Bitmask of newly opened weapons still waiting for a popup; check_open_weapon clears one bit
	/// per popup.
	/// </summary>
	private static int open_weapon_flg;
	/// <summary>
	/// Level code and name passed to PostMessage.CreateMessage; chosen by
	/// check_twiiterfacebook_message.
	/// </summary>
	private static int twiiterfacebook_level;
	private static string twiiterfacebook_message;

	private static Ngui_Lib ngui;

	// 開放した武器No
	private static int open_weapon;


	public static void init(bool flg)
	{
		// NGUIアセットバンドルの破棄
		UnityEngine.GameObject panel = UnityEngine.GameObject.Find("Panel");
		// Children are destroyed while iterating by index; Unity's Destroy is deferred to the end
		// of the frame, so childCount and GetChild stay valid through the loop.
		int childCount = panel.transform.childCount;
		for (int child = 0; child < childCount; child++)
		{
			// 前シーン(武器購入画面)の各文字情報を削除
			UnityEngine.Transform rootTransform = panel.transform.GetChild(child);
			UnityEngine.GameObject delete = rootTransform.gameObject;
			UnityEngine.GameObject.Destroy(delete);
		}

		// NGUIアセットバンドルの読み込み
		UnityEngine.GameObject uiObject = UnityEngine.GameObject.Find("EquipUI");
		NGUIUtilScalableUIRoot uiRoot = uiObject.GetComponent<NGUIUtilScalableUIRoot>();
		uiRoot.gameObject.SetActive(true);

		ngui = new Ngui_Lib();
		ngui.init("material/result_atlas");


		// Decides whether the stage and clear plates are shown, whether the bottom button leads to
		// the next stage or the title, and which post messages are possible.
		game_clear_flg = flg;
        Panel_Object = UnityEngine.GameObject.Find("EquipPanel");

        //録画モードのスクロールを出さない
		scroll_off_flg = false;

		// The panel is first placed at whatever offset_screen_x holds (0 on first use) and is
		// moved off-screen at the end of init for the slide-in.
		UnityEngine.Vector3 vec;
		vec.x = offset_screen_x;
		vec.y = SCREEN_OFFSET_Y;
		vec.z = 0.0f;
		Panel_Object.transform.localPosition = vec;

		UnityEngine.Object aaa = (UnityEngine.Object)UnityEngine.Object.Instantiate (UnityEngine.Resources.Load("material/result_atlas",typeof(UnityEngine.GameObject)));
		m_atlas = (UIAtlas)((UnityEngine.GameObject)aaa).GetComponent("UIAtlas");


		// For any language other than Japanese the same atlas gets a different material, so
		// identical sprite names draw the English art.
		if (UnityEngine.Application.systemLanguage != UnityEngine.SystemLanguage.Japanese)
		{
			m_atlas.spriteMaterial = (UnityEngine.Material)UnityEngine.Resources.Load("material/result_mat_en");
		}

		float startX,startY;
		startX = -UnityEngine.Screen.width/2;
		startY = UnityEngine.Screen.height/2;

		exit_flg = false;

		plate_spr = new UnityEngine.GameObject[6];
		button_spr = new UnityEngine.GameObject[6];
		stage_no_spr = new UnityEngine.GameObject[2];
		score_spr = new UnityEngine.GameObject[DIGIT_MAX];
		exp_spr = new UnityEngine.GameObject[DIGIT_MAX];
		bonus_spr = new UnityEngine.GameObject[DIGIT_MAX];
		total_spr = new UnityEngine.GameObject[DIGIT_MAX];
		dialog_parts_spr = new UnityEngine.GameObject[5];

		int i;
		float x_offset;
		float y_offset;
		float n_offset;
		float button_offset;
		x_offset = startX;

		val_stage_no = GameManager.GetStageNumber();

		val_score = GameManager.GetScore();
		val_exp = GameManager.GetExp();

		// The bonus is lives summed over three slots times a rate per game level; for example
		// lives 2, 1 and 0 at level 2 give 3 × 100 = 300.
		int player_life = 0;
		for (i=0; i<3; i++)			// 残機リスト数だけ加算一覧表示
		{
			player_life += GameManager.GetPlayerLife(i);
		}

		int bonus_rate = 0;
		switch(GameManager.GetGameLevel())
		{
		case 0:
			bonus_rate = 30;
			break;
		case 1:
			bonus_rate = 50;
			break;
		case 2:
			bonus_rate = 100;
			break;
		case 3:
			bonus_rate = 150;
			break;
		case 4:
			bonus_rate = 200;
			break;
		// An unlisted level leaves the rate at 0, so the bonus is 0.
		default:
			break;
		}
		val_bonus = player_life * bonus_rate;
		val_total = 0;

		vec.x = 0;
		vec.y = 0;
		vec.z = 0;
		title_spr = new UnityEngine.GameObject();
		create_sprite(title_spr, "title_spr", "title", vec, 0);

		n_offset = 27;
		y_offset = 390;

		y_offset -= 80.0f;

		// Two-digit stages start further left to make room for the second digit.
		if (val_stage_no <= 9)
		{
			vec.x = -152;
		}
		else
		{
			vec.x = -170;
		}
		vec.y = y_offset;
		vec.z = 0;
		plate_spr[0] = new UnityEngine.GameObject();
		create_sprite(plate_spr[0], "plate_spr_0", "plate_stage", vec, 0);
		n_offset = 27;

		UnityEngine.Debug.Log("val_stage_no " + val_stage_no);

		// vec is a struct passed by value, so create_sprite's half-size shift never feeds back
		// here; x only moves by these additions. Stage 12 gives plate -170, digits at -26 and 1.
		vec.x += 144;
		vec.y = y_offset;
		vec.z = 0;
		stage_no_spr[0] = new UnityEngine.GameObject();
		create_sprite(stage_no_spr[0], "stage_no_spr_0", "score_stg_0", vec, 0);

		vec.x += n_offset;
		stage_no_spr[1] = new UnityEngine.GameObject();
		create_sprite(stage_no_spr[1], "stage_no_spr_1", "score_stg_0", vec, 0);

		// Stage 7 shows "score_stg_7" and hides the second digit; stage 12 splits into
		// "score_stg_1" and "score_stg_2" and moves x one extra digit width.
		if (val_stage_no <= 9)
		{
			UISprite sp = (UISprite)stage_no_spr[0].GetComponent("UISprite");
			sp.spriteName = ("score_stg_"+val_stage_no);
			stage_no_spr[1].SetActiveRecursively(false);
		}
		else
		{
			UISprite sp = (UISprite)stage_no_spr[0].GetComponent("UISprite");
			sp.spriteName = ("score_stg_"+val_stage_no/10);
			sp = (UISprite)stage_no_spr[1].GetComponent("UISprite");
			sp.spriteName = ("score_stg_"+val_stage_no%10);
			vec.x += n_offset;
		}
		// The clear plate follows the digits: x ends at 35 for a one-digit stage (-152+144+27+16)
		// and at 44 for two digits.
		vec.x += 16;
		if(scroll_off_flg)
		{
			vec.x += 16;
		}
		if(retina_window_flg)
		{
			vec.x += 16;
		}

		plate_spr[1] = new UnityEngine.GameObject();
		create_sprite(plate_spr[1], "plate_spr1", "plate_clear", vec, 0);

		// When the stage was not cleared, the stage plate, its digits and the clear plate are
		// hidden.
		if(!game_clear_flg)
		{
			plate_spr[0].SetActiveRecursively(false);
			plate_spr[1].SetActiveRecursively(false);
			stage_no_spr[0].SetActiveRecursively(false);
			stage_no_spr[1].SetActiveRecursively(false);
		}

		// Each row steps down 47 and its digits another 28: y runs 310 stage, 263/235 score,
		// 188/160 exp, 113/85 bonus, 38/10 total, then buttons at -37.
		y_offset -= n_offset + 20;

		vec.x = -64 * SCREEN_SCALE;
		vec.y = y_offset;
		plate_spr[2] = new UnityEngine.GameObject();
		create_sprite(plate_spr[2], "plate_spr", "plate_score", vec, 0);

		// Seven digit columns start at -98 × SCREEN_SCALE and advance 27 each, so the last sits at
		// 64 when the scale is 1.
		x_offset = -98 * SCREEN_SCALE;;
		y_offset -= (n_offset + 1);
		for (i=0; i<DIGIT_MAX; i++)
		{
			vec.x = x_offset;
			vec.y = y_offset;
			score_spr[i] = new UnityEngine.GameObject();
			create_sprite(score_spr[i], "score_spr"+i, "score_0", vec, 0);
			x_offset += n_offset;
		}

		y_offset -= n_offset + 20;
		vec.x = -33 * SCREEN_SCALE;
		vec.y = y_offset;
		plate_spr[3] = new UnityEngine.GameObject();
		create_sprite(plate_spr[3], "plate_spr", "plate_exp", vec, 0);
		x_offset = -98 * SCREEN_SCALE;
		y_offset -= (n_offset + 1);
		for (i=0; i<DIGIT_MAX; i++)
		{
			vec.x = x_offset;
			vec.y = y_offset;
			exp_spr[i] = new UnityEngine.GameObject();
			create_sprite(exp_spr[i], "exp_spr"+i, "score_0", vec, 0);
			x_offset += n_offset;
		}

		y_offset -= n_offset + 20;
		vec.x = -123 * SCREEN_SCALE;
		vec.y = y_offset;
		plate_spr[4] = new UnityEngine.GameObject();
		create_sprite(plate_spr[4], "plate_spr", "plate_shield_bonus", vec, 0);
		x_offset = -98 * SCREEN_SCALE;
		y_offset -= (n_offset + 1);
		for (i=0; i<DIGIT_MAX; i++)
		{
			vec.x = x_offset;
			vec.y = y_offset;
			bonus_spr[i] = new UnityEngine.GameObject();
			create_sprite(bonus_spr[i], "bonus_spr"+i, "score_0", vec, 0);
			x_offset += n_offset;
		}

		y_offset -= n_offset + 20;
		vec.x = -114 * SCREEN_SCALE;
		vec.y = y_offset;
		plate_spr[5] = new UnityEngine.GameObject();
		create_sprite(plate_spr[5], "plate_spr", "plate_total", vec, 0);
		x_offset = -98 * SCREEN_SCALE;
		y_offset -= (n_offset + 1);
		for (i=0; i<DIGIT_MAX; i++)
		{
			vec.x = x_offset;
			vec.y = y_offset;
			total_spr[i] = new UnityEngine.GameObject();
			create_sprite(total_spr[i], "total_spr"+i, "score_0", vec, 0);
			x_offset += n_offset;
		}

		y_offset -= n_offset + 20;

		button_offset = 80;
		if(scroll_off_flg)
		{
			button_offset = 100;
		}
		if(retina_window_flg)
		{
			button_offset = 100;
		}

		// Slots 0 to 3 are created as bare objects with no sprite; only slot 4 receives a UISprite
		// and a collider.
		x_offset = 224;
		vec.x =  -x_offset;
		vec.y =  y_offset;
		button_spr[0] = new UnityEngine.GameObject();
		vec.x = x_offset - 224;
		vec.y = y_offset;
		button_spr[1] = new UnityEngine.GameObject();
		y_offset -= button_offset;
		vec.x = -x_offset;
		vec.y = y_offset;
		button_spr[2] = new UnityEngine.GameObject();
		vec.x = x_offset - 224;
		vec.y = y_offset;
		button_spr[3] = new UnityEngine.GameObject();
		y_offset -= button_offset;
		vec.x = x_offset - 248;
		vec.y = y_offset;
		button_spr[4] = new UnityEngine.GameObject();

		// Slot 4 is the BUTTON_TYPE.CREDIT index, so a hit on it sends update to the slide-out
		// state whichever label it shows.
		if(game_clear_flg)
			create_sprite(button_spr[4], "button_spr4", "button_nextstage", vec, 0);
		else
			create_sprite(button_spr[4], "button_spr4", "button_title", vec, 0);

		centering_sprite(button_spr[4]);
		Ngui_Lib.AddWidgetCollider(button_spr[4]);

		// Score, experience and bonus show their final values at once; total starts at zero and is
		// counted up by update.
		set_score(score_spr, val_score);
		set_score(exp_spr, val_exp);
		set_score(bonus_spr, val_bonus);
		set_score(total_spr, 0);

		credit_flg = false;
		delay = 0;

		seq = 0;

		// Dialog geometry uses a band 200 × SCREEN_SCALE high centred on y 0.
		y_offset = 200;
		y_offset *= SCREEN_SCALE;
		startY = 0;

		vec.x = 0;
		vec.y = 0;
		//背
		dialog_parts_spr[0] = new UnityEngine.GameObject();
		create_sprite_ajust_screen(dialog_parts_spr[0], "dialog_parts_spr[0]", "dialog_base", vec, 5);
		// The base is stretched to full screen width by the band height, overriding the size set
		// by create_sprite_ajust_screen.
		dialog_parts_spr[0].transform.localScale = new UnityEngine.Vector3(UnityEngine.Screen.width, y_offset, 0.0f);
		dialog_parts_spr[0].transform.localPosition = new UnityEngine.Vector3(0 , startY, 0.0f);

		//演出
		vec.x = 0;
		// Guide strips sit on the lower and upper band edges, at -100 and +100 when the scale is
		// 1.
		vec.y = -y_offset/2 + startY;
		dialog_parts_spr[1] = new UnityEngine.GameObject();
		create_sprite_ajust_screen(dialog_parts_spr[1], "dialog_parts_spr[1]", "dialog_guide", vec, 6);
		centering_sprite(dialog_parts_spr[1]);
		//説明
		vec.x = 0;
		vec.y = y_offset/2 + startY;
		dialog_parts_spr[2] = new UnityEngine.GameObject();
		create_sprite_ajust_screen(dialog_parts_spr[2], "dialog_parts_spr[2]", "dialog_guide", vec, 6);
		centering_sprite(dialog_parts_spr[2]);
		//メッセージ
		vec.x = 0;
		vec.y = y_offset/2 - 40*SCREEN_SCALE + startY;
		dialog_parts_spr[3] = new UnityEngine.GameObject();
		create_sprite(dialog_parts_spr[3], "dialog_parts_spr[3]", "twitter_success", vec, 6);
		centering_sprite(dialog_parts_spr[3]);
		//戻る
		vec.x = 0;
		// The back button lands at -100 + 100 = 0; it is slot 4, which dialog_update compares hits
		// against.
		vec.y = -y_offset/2 + 100*SCREEN_SCALE + startY;
		dialog_parts_spr[4] = new UnityEngine.GameObject();
		create_sprite(dialog_parts_spr[4], "message_window[4]", "button_back", vec, 6);
		centering_sprite(dialog_parts_spr[4]);
		Ngui_Lib.AddWidgetCollider(dialog_parts_spr[4]);

		// The dialog is built visible and hidden immediately; dialog_wakeup with a message mode
		// shows it later.
		dialog_wakeup(DIALOG.CLEAR);


		// twitterとfacebookの送信チェック
		UnityEngine.GameObject twitter = UnityEngine.GameObject.Find("TwitterAndroidManager");
		twitter_button_off = false;
		facebook_button_off = false;

		// 地面演出
		UnityEngine.GameObject light = UnityEngine.GameObject.Find("Directional light");
		// Dims the scene light while the result screen is up.
		light.GetComponent<UnityEngine.Light>().color = new UnityEngine.Color(0.2f, 0.2f, 0.2f);

		twiiterfacebook_message = string.Empty;

		// Panel starts 1000 units to the right; seq 0 slides it in and shows the title.
		offset_screen_x = OFFSET_SCREEN_OUT;

		title_spr.SetActiveRecursively(false);

		vec.x = offset_screen_x;
		vec.y = SCREEN_OFFSET_Y;
		vec.z = 0.0f;
		Panel_Object.transform.localPosition = vec;
	}


	///-------------------------------------------------------------------
	/// 座標転送
	//
	private static void centering_sprite(UnityEngine.GameObject obj)
	{
		UnityEngine.Vector3 vec;
		UISprite sp = (UISprite)obj.GetComponent("UISprite");
		float x =  m_atlas.GetSprite(sp.spriteName).outer.width;

		vec = obj.transform.localPosition;
		// x/2 - x/2 cancels to zero, so the sprite is placed at local x 0 while its y and z are
		// kept.
		vec.x = x/2 - x/2;
		obj.transform.localPosition = vec;
	}
	/// <summary>
	/// Attaches a UISprite using the shared atlas and parents it to the panel (the title goes under
	/// the top-left anchor). The object is scaled to the sprite's atlas size and vec is treated as
	/// its top-left corner: position = vec + (w/2, -h/2).
	/// </summary>
	private static void create_sprite(UnityEngine.GameObject obj,string name,string spr_name,UnityEngine.Vector3 vec,int depth)
	{
		UISprite sp;
		float w,h;

		obj.name = name;
		obj.AddComponent<UISprite>();
		if(obj.name=="title_spr")
		{
			obj.transform.parent = UnityEngine.GameObject.Find("EquipCamera/Anchor_TL/Panel_TL").transform;
		}
		else
		{
			obj.transform.parent = UnityEngine.GameObject.Find("EquipPanel").transform;
		}
		obj.layer = UnityEngine.LayerMask.NameToLayer("GUI");
		sp = (UISprite)obj.GetComponent("UISprite");
		sp.atlas = m_atlas;
		sp.spriteName = spr_name;
		sp.depth = depth;
		obj.transform.position = new UnityEngine.Vector3(0 , 0 , 0);

		h =  m_atlas.GetSprite(spr_name).outer.height;
		w =  m_atlas.GetSprite(spr_name).outer.width;
		obj.transform.localScale = new UnityEngine.Vector3(w , h , 0);

		vec.x += w/2;
		vec.y-= h/2;
		vec.z = 0;
		obj.transform.localPosition = vec;
	}
	/// <summary>
	/// Like create_sprite but width is Screen.width, x is forced to 0 and vec.y is used as the
	/// centre with no half-height shift.
	/// </summary>
	private static void create_sprite_ajust_screen(UnityEngine.GameObject obj,string name,string spr_name,UnityEngine.Vector3 vec,int depth)
	{
		UISprite sp;
		float h;

		obj.name = name;
		obj.AddComponent<UISprite>();
		obj.transform.parent = UnityEngine.GameObject.Find("EquipPanel").transform;

		obj.layer = UnityEngine.LayerMask.NameToLayer("GUI");
		sp = (UISprite)obj.GetComponent("UISprite");
		sp.atlas = m_atlas;
		sp.spriteName = spr_name;
		sp.depth = depth;
		obj.transform.position = new UnityEngine.Vector3(0 , 0 , 0);

		h =  m_atlas.GetSprite(spr_name).outer.height;
		obj.transform.localScale = new UnityEngine.Vector3(UnityEngine.Screen.width , h , 0);

		vec.x =  0;
		vec.z = 0;
		obj.transform.localPosition = vec;
	}
	/// <summary>
	/// Places the left edge about 10 units inside the screen's left edge; the width is enlarged by
	/// 1.2 × SCREEN_SCALE once per set flag.
	/// </summary>
	private static void aside_left_sprite(UnityEngine.GameObject obj)
	{
		UnityEngine.Vector3 vec;
		UISprite sp = (UISprite)obj.GetComponent("UISprite");
		float x =  m_atlas.GetSprite(sp.spriteName).outer.width;

		if(scroll_off_flg)
		{
			x *= SCREEN_SCALE * 1.2f;
		}
		if(retina_window_flg)
		{
			x *= SCREEN_SCALE * 1.2f;
		}

		vec = obj.transform.localPosition;
		vec.x = -(UnityEngine.Screen.width/2.0f) + x/2  + 10;
		obj.transform.localPosition = vec;
	}
	/// <summary>
	/// Maps a layout position to screen pixels: x is scaled and shifted by half the screen width
	/// (with scale 1 on a 640-wide screen, -98 becomes 222), y is shifted and scaled, and scale is
	/// halved into half extents.
	/// </summary>
	private static void Screen_Touch_Ajust(ref UnityEngine.Vector3 pos,ref UnityEngine.Vector3 scale)
	{
		//x座標位置調整
		pos.x *= SCREEN_SCALE;
		pos.x += (UnityEngine.Screen.width/2);

		//y座標位置調整

		pos.y -= TOUCH_OFFSET_POS;
		pos.y *= SCREEN_SCALE;

		scale.x *= SCREEN_SCALE;
		scale.y *= SCREEN_SCALE;

		scale.x = scale.x * 1.0f/2;
		scale.y = scale.y * 1.0f/2;


		if(scroll_off_flg)
		{
			pos.y -= 30;
		}
		if(retina_window_flg)
		{
			pos.y -= 30;
		}

	}

	/// 共通処理
	//
	private static bool check_touch_button(UnityEngine.GameObject obj)
	{
		// Reports no hit for any object.
		bool flg = false;
		return flg;

	}
	// twitter と facebook の状態
	private static void active_button()
	{
		// Full opacity means the button can post; 0.25 alpha marks one that was already used or is
		// waiting on a result.
		UISprite sp = (UISprite)button_spr[(int)BUTTON_TYPE.TWITTER].GetComponent("UISprite");
		if(!twitter_button_off)
		{
			sp.alpha = 1.0f;	// 不透明化
		}
		else
		{
			sp.alpha = 0.25f;	// 半透明化
		}

		sp = (UISprite)button_spr[(int)BUTTON_TYPE.FACEBOOK].GetComponent("UISprite");
		if(!facebook_button_off)
		{
			sp.alpha = 1.0f;	// 不透明化
		}
		else
		{
			sp.alpha = 0.25f;	// 半透明化
		}
	}


	/// <summary>
	/// Splits score into seven decimal digits by dividing by descending powers of ten and keeping
	/// the remainder; 1234 becomes 0,0,0,1,2,3,4. Scores of 10,000,000 or more leave a leading
	/// quotient above 9.
	/// </summary>
	static void set_score(UnityEngine.GameObject[] obj,int score)
	{
		int i;
		int scorebuf = score;
		int value;
		int[] table = {
			1000000,
			100000,
			10000 ,
			1000 ,
			100 ,
			10 ,
			1
		};

		for (i=0; i<7; i++)
		{
			value = scorebuf/table[i];
			scorebuf %= table[i];
			UISprite sp = (UISprite)obj[i].GetComponent("UISprite");
			sp.spriteName = ("score_"+value);
		}
	}
	/// <summary>
	/// Shows or hides the title, every plate, all five buttons, both stage digits and the four
	/// digit rows together.
	/// </summary>
	static void disp_plane(bool flg)
	{
		int i;

		title_spr.SetActiveRecursively(flg);


		for (i=0; i<6; i++)
		{
			plate_spr[i].SetActiveRecursively(flg);
		}
		for (i=0; i<5; i++)
		{
			button_spr[i].SetActiveRecursively(flg);
		}
		for (i=0; i<2; i++)
		{
			stage_no_spr[i].SetActiveRecursively(flg);
		}
		for (i=0; i<DIGIT_MAX; i++)
		{
			score_spr[i].SetActiveRecursively(flg);
		}
		for (i=0; i<DIGIT_MAX; i++)
		{
			exp_spr[i].SetActiveRecursively(flg);
		}
		for (i=0; i<DIGIT_MAX; i++)
		{
			bonus_spr[i].SetActiveRecursively(flg);
		}
		for (i=0; i<DIGIT_MAX; i++)
		{
			total_spr[i].SetActiveRecursively(flg);
		}
	}
	/// <summary>
	/// CLEAR hides all five dialog parts and returns; any other mode shows them, picks the message
	/// sprite and turns off the screen buttons' colliders so only the back button reacts.
	/// </summary>
	private static void dialog_wakeup(DIALOG mode)
	{
		int i;

		if(mode == DIALOG.CLEAR)
		{
			for (i=0; i<5; i++)
			{
				dialog_parts_spr[i].SetActiveRecursively(false);
			}
			dialog_active_flg = false;
			return;
		}

		for (i=0; i<5; i++)
		{
			dialog_parts_spr[i].SetActiveRecursively(true);
		}

		UISprite sp = (UISprite)dialog_parts_spr[3].GetComponent("UISprite");
		switch(mode)
		{
		case DIALOG.TWITTER_SUCCESS:
			sp.spriteName = ("twitter_success");
			break;
		case DIALOG.TWITTER_FAILED:
			sp.spriteName = ("twitter_failed");
			break;
		case DIALOG.FACEBOOK_SUCCESS:
			sp.spriteName = ("facebook_success");
			break;
		case DIALOG.FACEBOOK_FAILED:
			sp.spriteName = ("facebook_failed");
			break;
		}

		dialog_active_flg = true;
		button_BoxCollider_Active(false);
	}
	/// <summary>
	/// Only button objects that have a collider are toggled; the null check skips those that never
	/// received one.
	/// </summary>
	private static void button_BoxCollider_Active(bool flg)
	{
		int i;
		UnityEngine.BoxCollider bc;

		// ボタンの当たり判定を切り替える
		for (i=0; i<5; i++)
		{
			bc = (UnityEngine.BoxCollider)button_spr[i].GetComponent<UnityEngine.Collider>();
			if (bc != null)
			{
				bc.enabled = flg;
			}
		}
	}
	/// <summary>
	/// Returns true only on the frame the back button closes the dialog; otherwise does nothing and
	/// returns false.
	/// </summary>
	private static bool dialog_update()
	{
		bool flow;
		flow = false;

		if(!dialog_active_flg)
		{
			return flow;
		}
		string resultTag = Ngui_Lib.HitRayAndObject_Result();
		// CLEAR is 0, so this compares against slot 4, the back button.
		if (resultTag == dialog_parts_spr[(int)DIALOG.CLEAR+4].name)
		{
			// 決定Sound
			MySound.Play(MySound.SOUND_LIST.SE_SELECT, MySound.SOUND_MENU.ONCE);
			dialog_wakeup(DIALOG.CLEAR);
			flow = true;
			button_BoxCollider_Active(true);
			// Colliders are restored and 60 frames skipped so the closing touch does not also
			// press a screen button.
			delay = 60;
		}

		return flow;
	}


	/// <summary>
	/// Returns 0 when no popups are pending; otherwise clears the lowest set bit below WEAPON_MAX,
	/// shows that weapon's popup and returns 1. With flags 0b1010 the first call shows weapon 1 and
	/// leaves 0b1000.
	/// </summary>
	private static int check_open_weapon()
	{
		if(open_weapon_flg==0)
		{
			return 0;
		}
		UnityEngine.Debug.Log("open_weapon_flg "+open_weapon_flg);

		int i;
		for(i=0;i< ngui_equipment.WEAPON_MAX; i++)
		{
			if((open_weapon_flg & (1 << i)) != 0)
			{
				open_weapon_flg &= ~(1<<(i));
				dialog_weapon_wakeup(i);
				break;
			}
		}
		MySound.Play(MySound.SOUND_LIST.SE_SELECT, MySound.SOUND_MENU.ONCE);
		return 1;
	}


	/// <summary>
	/// Reuses the dialog parts with the message sprite "mess_weapon_" plus the weapon index, and
	/// disables the screen buttons like dialog_wakeup.
	/// </summary>
	private static void dialog_weapon_wakeup(int no)
	{
		int i;
		for (i=0; i<5; i++)
		{
			dialog_parts_spr[i].SetActiveRecursively(true);
		}

		UISprite sp = (UISprite)dialog_parts_spr[3].GetComponent("UISprite");
		sp.spriteName = ("mess_weapon_"+no);
		dialog_active_flg = true;
		button_BoxCollider_Active(false);
	}



	/// シーン終了要求チェック
	//
	public static bool exit_result()
	{
		// Polled by the caller; becomes true when the slide-out passes OFFSET_SCREEN_OUT.
		return exit_flg;
	}
	/// 更新
	//
	public static void update()
	{
		/// タッチ時座標記録
		touch_pos = UnityEngine.Input.mousePosition;
		// Mouse y is made relative to the screen's vertical centre.
		touch_pos.y -= UnityEngine.Screen.height/2;

		// クレジット画面表示中
		if(credit_flg)
		{
			// While the credit view runs it gets every frame; on its exit the result widgets
			// return and 120 frames are skipped.
			ngui_credit.update();
			if(ngui_credit.exit_result())
			{
				credit_flg = false;
				disp_plane(true);
				delay = 120;
			}
			return;
		}
		// Delay freezes every state, including the tally and slides.
		if(delay>0)
		{
			delay--;
			return;
		}

		UnityEngine.Vector3 vec;
		int ret;
		string resultTag;

		// Idle menu: hits are read each frame and, after handling, control falls through to the
		// switch, where case 2 does nothing.
		if(seq == 2)
		{
			resultTag = string.Empty;
			if (Ngui_Lib.HitRayAndObject("EquipCamera") == true)
			{
				resultTag = Ngui_Lib.HitRayAndObject_Result();
			}

            // An open dialog takes all input until its back button closes it.
            if (dialog_active_flg)
            {
                dialog_update();
                return;
            }

			// A post is requested once, the button is marked used and seq 4 waits for the result;
			// a failed post re-enables it there.
			if(!twitter_button_off && resultTag == button_spr[(int)BUTTON_TYPE.TWITTER].name)
			{
				string strMessage = PostMessage.CreateMessage(twiiterfacebook_level, twiiterfacebook_message);
				MonoSingleton<Stg2TwitterMan>.instance.RequestPostMesssage(strMessage);

				// twitter と facebook の状態
				active_button();
				delay = 60;
				seq = 4;
				twitter_button_off = true;
				return;
			}

			if(!facebook_button_off && resultTag == button_spr[(int)BUTTON_TYPE.FACEBOOK].name)
			{
				string strMessage = PostMessage.CreateMessage(twiiterfacebook_level, twiiterfacebook_message);
				MonoSingleton<Stg2FacebookMan>.instance.RequestPostDialog(strMessage);
				active_button();
				delay = 60;
				seq = 5;
				facebook_button_off = true;
				return;
			}

			// ゲームカタログボタンが押された時、カタログページを開く
			if (resultTag == button_spr[(int)BUTTON_TYPE.LANVIVIA_GAMES].name)
			{
				// 決定Sound
				MySound.Play(MySound.SOUND_LIST.SE_SELECT, MySound.SOUND_MENU.ONCE);

				string http = "http://catalog.gamestudio.example/";

				// Opens the external page in the system browser and skips 60 frames.
				UnityEngine.Application.OpenURL(http);
				delay = 60;
				return;
			}

			// GCボタンが押された時、リーダーボードを出す
			if (resultTag == button_spr[(int)BUTTON_TYPE.GAMECENTER].name)
			{
				GameCenterManagerAndroid manager =  GameCenterManagerAndroid.GetInstance();
				// The leaderboard shown is chosen by the current game level.
				manager.ShowLeaderBoard(GameManager.GetGameLevel());
				return;
			}

			// NEXTボタンが押された時、
			if (resultTag == button_spr[(int)BUTTON_TYPE.CREDIT].name)
			{
                // The bottom button starts the slide-out.
                seq = 3;
				return;
			}

		}

		// val_total val_scoreは総計match演出でつかう。
		int val_total_score = GameManager.GetTotalScore();
		// 60f = 1秒かけて総計をスコアに集計
		float set_total_score = val_total_score / 60;

		// The total is counted up in about 60 frames: 1230 adds 20 per frame and finishes after
		// 62. Totals under 60 add 1 per frame; a total of 0 finishes at once after clamping.
		if(val_total_score < 60)
		{
			set_total_score = 1;
		}



		switch(seq)
		{
		case 0:
			// 画面移動
			vec.x = offset_screen_x;
			vec.y = SCREEN_OFFSET_Y;
			vec.z = 0;
			Panel_Object.transform.localPosition = vec;
			// Each frame keeps 75% of the offset, so from 1000 it drops below 0.1 after 33 frames
			// and then snaps to 0.
			offset_screen_x *= 0.75f;
			if(offset_screen_x < 0.1f)
			{
				seq = 1;
				val_total = 0;
				offset_screen_x = 0.0f;
			}
			title_spr.SetActiveRecursively(true);
			// Other NGUI parts are scrolled by the same offset so they move with the panel.
			Ngui_Lib.scroll_ngui_parts(offset_screen_x);
			break;

		case 1:
			// 一定量加算
			val_total+=(int)set_total_score;
			// On reaching the target the total is clamped; weapon flags are computed before the
			// post message because that message reads open_weapon.
			if(val_total >= val_total_score)
			{
				val_total = val_total_score;
				seq = 100;
				check_weapon_open_message();
                check_twiiterfacebook_message();
 			}
			set_score(total_spr, val_total);
			break;

		case 100:
			// 新規武器チェック
			ret = check_open_weapon();
			// With no pending popups the menu becomes active; otherwise seq 102 waits for the
			// popup to close.
			if (ret == 0)
			{
				seq = 2;
			}
			else
			{
				seq = 102;
			}
			break;
		case 102:
			resultTag = string.Empty;
			if (Ngui_Lib.HitRayAndObject("EquipCamera") == true)
			{
				resultTag = Ngui_Lib.HitRayAndObject_Result();
			}

			// When the popup closes, the next frame returns to 100 after a 10-frame delay to show
			// the next weapon, until none remain.
			if(dialog_active_flg)
			{
				dialog_update();
				return;
			}

			dialog_wakeup(ngui_result.DIALOG.CLEAR);

			seq = 100;
			delay = 10;
			break;
		case 103:
            // Jumps straight to the idle menu.
            seq = 2;
            break;
		case 2:
			break;


		case 3:
			// 画面移動
			vec.x = offset_screen_x;
			vec.y = SCREEN_OFFSET_Y;
			vec.z = 0;
			Panel_Object.transform.localPosition = vec;
			// Adds 60 per frame, so from 0 the offset passes 1000 after 17 frames; then widgets
			// hide and exit is flagged.
			offset_screen_x+=60f;
			Ngui_Lib.scroll_ngui_parts(offset_screen_x);
			if(offset_screen_x > OFFSET_SCREEN_OUT)
			{
				exit_flg = true;
				disp_plane(false);
				UnityEngine.Object.Destroy(title_spr);
			}
			break;

		case 4:
			UnityEngine.Debug.Log("ngui_result Twitter Result Waiting.");
			// Polls the poster until it stops waiting, then shows success or failure, refreshes
			// button alpha and returns to the menu.
			if(!MonoSingleton<Stg2TwitterMan>.instance.IsWait())
			{
				if(!MonoSingleton<Stg2TwitterMan>.instance.IsResult())
				{
					twitter_button_off = false;
					dialog_wakeup(ngui_result.DIALOG.TWITTER_FAILED);
				}
				else
				{
					dialog_wakeup(ngui_result.DIALOG.TWITTER_SUCCESS);
				}
				active_button();
				seq = 2;
			}
			break;

		case 5:
			UnityEngine.Debug.Log("ngui_result Facebook Result Waiting.");
			if(!MonoSingleton<Stg2FacebookMan>.instance.IsWait())
			{
				if(!MonoSingleton<Stg2FacebookMan>.instance.IsResult())
				{
					facebook_button_off = false;
					dialog_wakeup(ngui_result.DIALOG.FACEBOOK_FAILED);
				}
				else
				{
					dialog_wakeup(ngui_result.DIALOG.FACEBOOK_SUCCESS);
				}
				active_button();
				seq = 2;
			}
			break;
		}
	}

	private static void check_weapon_open_message()
	{
		ngui_equipment.check_weapon_open();

		PlayerData pd;
		pd = PlayerData.GetInstance();

		// 購入した武器フラグと表示必要な武器フラグ取得
		int buy_weapon_flg = pd.Get((int)PlayerData.DATA_KEY.OPEN_WEAPON_KIND);
		// OPEN_WEAPON_KIND holds opened-weapon bits and WEAPON_GET the bits already announced;
		// removing announced bits leaves only new ones.
		int got_weapon_flg = pd.Get((int)PlayerData.DATA_KEY.WEAPON_GET);

		// 獲得した武器のフラグを外す
		buy_weapon_flg &= ~got_weapon_flg;
		// Popups cover only the low nine bits; for example bought 0b1010 with announced 0b0010
		// leaves 0b1000.
		open_weapon_flg = buy_weapon_flg & 0x1ff;

		open_weapon = 0;
		UnityEngine.Debug.Log("-------------------------------------------- ");
		UnityEngine.Debug.Log("check_weapon_open_message "+open_weapon_flg);
		int i;
		// Each new bit is marked announced and open_weapon ends at the highest new index (3 in
		// that example).
		for(i=0;i<20;i++)
		{
			if ((buy_weapon_flg & (1 << i)) != 0)
			{
				got_weapon_flg |= (1 << (i));
				open_weapon = i;//開放した武器Noを取得
			}
		}
		// Pending bits are cleared and the announced mask saved, so the same weapons are not
		// reported on the next result.
		pd.Set((int)PlayerData.DATA_KEY.OPEN_WEAPON_KIND,0);
		pd.Set((int)PlayerData.DATA_KEY.WEAPON_GET,got_weapon_flg);
		pd.Save();
	}

	private static void check_twiiterfacebook_message()
	{
		PlayerData pd;
		pd = PlayerData.GetInstance();

		// Level 5 is kept when no rule below matches.
		twiiterfacebook_level = 5;//初代武器開放
		twiiterfacebook_message = "hoge";

		// クリアしてない直接止めた場合はハイスコアまでに限る
		if(!game_clear_flg)
		{
			// An uncleared run can only report a new high score (level 2).
			if(GameManager.GetTotalScore() > GameManager.GetRecordHighScore())
			{
				twiiterfacebook_level = 2;//ハイスコア更新
				UnityEngine.Debug.Log("TWITTERFACEBOOK MESSAGE ----- RECORD HIGHSCORE");
			}
			return;
		}

		// コロニークリアチェック
		if (GameManager.GetRecordTotalExp() <= 2500 && pd.Get((int)PlayerData.DATA_KEY.TOTAL_EXP) >= 2500)
		{
			// Colony rules fire when the recorded total experience is at or below a threshold and
			// the saved total has reached it; the lowest crossed threshold wins.
			twiiterfacebook_level = 0;
			twiiterfacebook_message = "AMUSEMENT COLONY";
			return;
		}
		else if (GameManager.GetRecordTotalExp() <= 5000 && pd.Get((int)PlayerData.DATA_KEY.TOTAL_EXP) >= 5000)
		{
			twiiterfacebook_level = 0;
			twiiterfacebook_message = "OCEAN COLONY";
			return;
		}
		else if (GameManager.GetRecordTotalExp() <= 10000 && pd.Get((int)PlayerData.DATA_KEY.TOTAL_EXP) >= 10000)
		{
			twiiterfacebook_level = 0;
			twiiterfacebook_message = "MAGMA COLONY";
			return;
		}

		// 武器購入
		switch(open_weapon)
		{
		// Only indices 1 to 8 give a weapon-open message (level 1); index 0 or none leaves the
		// level unchanged.
		case 1:		  ///ニードル
			twiiterfacebook_level = 1;
			twiiterfacebook_message = "NEEDLE";
			break;
		case 2:		  ///リング
			twiiterfacebook_level = 1;
			twiiterfacebook_message = "RING";
			break;
		case 3:		  ///ローリング
			twiiterfacebook_level = 1;
			twiiterfacebook_message = "ROLLING";
			break;
		case 4:		  ///ブーメラン
			twiiterfacebook_level = 1;
			twiiterfacebook_message = "BOOMERANG";
			break;
		case 5:		  ///フリーズ
			twiiterfacebook_level = 1;
			twiiterfacebook_message = "FREEZE";
			break;
		case 6:		  ///ウェーブ
			twiiterfacebook_level = 1;
			twiiterfacebook_message = "WAVE";
			break;
		case 7:		  ///スプレッド
			twiiterfacebook_level = 1;
			twiiterfacebook_message = "SPRED";
			break;
		case 8:		  ///バンナー
			twiiterfacebook_level = 1;
			twiiterfacebook_message = "BUNNER";
			break;
		default:
			break;
		}
		if(twiiterfacebook_level == 1)
		{
            UnityEngine.Debug.Log("TWITTERFACEBOOK MESSAGE ----- OPEN WARPON "+twiiterfacebook_message);
			return;
		}

		// Stage progress is compared as stage + loop × 50: record stage 12 in loop 1 is 62, stage
		// 3 in loop 2 is 103, so level 3 is chosen.
		if (GameManager.GetLoopCount() >= GameManager.GetRecordLoopCount())
		{
			int record = GameManager.GetRecordStageNumber();
			int stage = GameManager.GetStageNumber();

			record += GameManager.GetRecordLoopCount() * 50;
			stage += GameManager.GetLoopCount() * 50;

			if(stage > record)
			{
				twiiterfacebook_level = 3;
				UnityEngine.Debug.Log("TWITTERFACEBOOK MESSAGE ----- RECORD NEW STAGE");
				return;
			}
		}

		// 武器レベルアップ
		if(ngui_equipment.get_weapon_levelup())
		{
            // The weapon name comes from ngui_equipment's list number; an unlisted number keeps
            // the earlier message with level 4.
            switch (ngui_equipment.get_weapon_listnumber())
			{
			case 0:		  ///サンダー
				twiiterfacebook_message = "THUNDER";
				break;
			case 1:		  ///ニードル
				twiiterfacebook_message = "NEEDLE";
				break;
			case 2:		  ///リング
				twiiterfacebook_message = "RING";
				break;
			case 3:		  ///ローリング
				twiiterfacebook_message = "ROLLING";
				break;
			case 4:		  ///ブーメラン
				twiiterfacebook_message = "BOOMERANG";
				break;
			case 5:		  ///フリーズ
				twiiterfacebook_message = "FREEZE";
				break;
			case 6:		  ///ウェーブ
				twiiterfacebook_message = "WAVE";
				break;
			case 7:		  ///スプレッド
				twiiterfacebook_message = "SPRED";
				break;
			case 8:		  ///バンナー
				twiiterfacebook_message = "BUNNER";
				break;
			default:
				break;
			}
			twiiterfacebook_level = 4;
            UnityEngine.Debug.Log("TWITTERFACEBOOK MESSAGE ----- RECORD LEVELUP WEAPON ");
			return;
		}


	}
}
