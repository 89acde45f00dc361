/*
 * Builds and runs a settings screen with NGUI sprites. init creates the sprites, loads the packed
 * settings from PlayerData and draws the current choices; update must then be called once per
 * frame. Each frame, update reads the pointer, lets the toggle, difficulty and volume checks react
 * to taps, and then scrolls the option panel with drag_scroll. All state is static, so init must
 * run before update and only one screen can be live at a time. Pressing back saves the settings,
 * and ten update calls later return_title starts returning true.
 */
using UnityEngine;
using System.Collections.Generic;

public class ngui_config : MonoBehaviour {

static private bool scroll_off_flg;
static private bool retina_window_flg;
static private bool retina_window2_flg; // 超広アスペクト機種

static private bool drag_flg;
/// <summary>
/// Vertical offset applied to ScrollPanel, kept between SCROLL_LIMIT_TOP and SCROLL_LIMIT_BOTTOM
/// while dragging.
/// </summary>
static private float	scroll_offset_y;
/// <summary>
/// Pointer y from the previous drag frame, so each frame scrolls by the change since then.
/// </summary>
static private float	drag_pos_y;
/// <summary>
/// Pointer y where the current press began; drag_scroll uses it to tell a tap from a drag.
/// </summary>
static private float	drag_start_y;
static private float	SCREEN_SCALE = 1.0f;
static private	float	SCREEN_OFFSET_Y = -(260.0f);
static private	float	SCROLL_WINDOW_RECT_HEIGHT = (620.0f);
static private	float	SCROLL_LIMIT_TOP = (-10.0f);
static private	float	SCROLL_LIMIT_BOTTOM = (200.0f);
static private	float	TOUCH_OFFSET_POS = (180.0f);

/// <summary>
/// Once true, update does nothing and return_title reports true.
/// </summary>
static private bool config_return_title;
/// <summary>
/// Set when back is pressed; update then only counts down config_return_check_delay until it
/// reaches zero.
/// </summary>
static private bool config_return_check_flg;
static private int  config_return_check_delay;

static private UIAtlas		m_atlas;
/// <summary>
/// Pointer position with y measured from the vertical centre of the screen; refreshed at the start
/// of each update.
/// </summary>
static private Vector3		touch_pos;
static private int			cnt;

static private int			difficulty;
static private int			sound_volume;
static private bool			flg_v_control;
static private bool			flg_button_display;
static private bool			flg_button_position;
/// <summary>
/// True while the current press has stayed within 20 units of where it began. check_other_setting
/// accepts a release only while this is true.
/// </summary>
static private bool			button_select_flg;

static private GameObject title_spr;
static private GameObject button_back;
static private GameObject[]	cursor_spr;
static private GameObject[] plate_spr;

static private GameObject[] button_difficulty; // for event
static private GameObject	sound_setting;
static private GameObject[] sound_tap;
static private GameObject[] sound_level_gauge;
static private GameObject[] v_control_setting;
static private GameObject[] display_setting;
static private GameObject[] position_setting;

static private Ngui_Lib ngui;
/// <summary>
/// Maps the difficulty button names to levels 0 to 4. It is built on first use and kept across
/// later init calls.
/// </summary>
static Dictionary<string, int> et = null;

public static void init()
{
int		i,j,n;
Vector3	oldPos;
	ngui = new Ngui_Lib();
	// The same atlas prefab is also instantiated below into m_atlas, which the local sprite
	// helpers and size lookups read.
	ngui.init("material/config_atlas");

	scroll_off_flg = false;
	// The starting scroll position is the top limit, so the panel opens at its first row.
	SCROLL_LIMIT_TOP = -24.0f;
	scroll_offset_y = SCROLL_LIMIT_TOP;

	GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("material/config_atlas", typeof(GameObject)));
	m_atlas = (UIAtlas)go.GetComponent("UIAtlas");

	float	w  = (float)(Screen.width)/2.0f;
	float	h  = (float)(Screen.height)/2.0f;
	float	mh = (float)(-Screen.height)/2.0f;
	plate_spr	= new GameObject[8];

	button_difficulty = new GameObject[5]; // for event
	cursor_spr = new GameObject[2];
	sound_level_gauge = new GameObject[10];
	v_control_setting = new GameObject[2];
	display_setting = new GameObject[2];
	position_setting = new GameObject[2];
	sound_tap = new GameObject[2];

	float		posx,posy,sprw,sprh;
	posy = -150.0f;
	posx = h;

	Vector3	dir;
	dir.x = 0.0f;
	dir.y = 0.0f;
	dir.z = 0.0f;
	title_spr	= new GameObject();
	// The title and back button go through Ngui_Lib onto the fixed panel, so they do not scroll
	// with the options.
	ngui.create_sprite( title_spr, "title_spr", "title", dir, 0, Ngui_Lib.POS.TL );

	dir.x = 0.0f;
	dir.y = 0.0f;
	dir.z = 0.0f;
	button_back = new GameObject();
	ngui.create_sprite(button_back, "back_button_spr", "button_back", dir, 0, Ngui_Lib.POS.TR );
	// The collider lets the hit test in update find "back_button_spr" by name.
	Ngui_Lib.AddWidgetCollider(button_back);

	// カーソル
	dir.x = 20.0f;
	dir.y = 300.0f;
	dir.z = 0.0f;
	cursor_spr[0]	= new GameObject();
	ngui.create_sprite(cursor_spr[0], "cursor_spr_0", "icon_up", dir, 0, Ngui_Lib.POS.R );
	sprh = m_atlas.GetSprite("icon_up").outer.height;
	sprw = m_atlas.GetSprite("icon_up").outer.width;
	// The cursor arrows are shown at half their atlas size.
	cursor_spr[0].transform.localScale = new Vector3( sprw * 0.5f, sprh * 0.5f, 0.0f );

	dir.x = 20.0f;
	dir.y = -320.0f;
	dir.z = 0.0f;
	cursor_spr[1]	= new GameObject();
	ngui.create_sprite(cursor_spr[1], "cursor_spr_1", "icon_down", dir, 0, Ngui_Lib.POS.R );
	sprh = m_atlas.GetSprite("icon_down").outer.height;
	sprw = m_atlas.GetSprite("icon_down").outer.width;
	cursor_spr[1].transform.localScale = new Vector3( sprw * 0.5f, sprh * 0.5f, 0.0f );


	// 難易度設定
	posy = 360.0f;
	// Layout for the scrolling panel: each y is the top edge of a row and goes down the list. The
	// difficulty plate and its buttons start at y 280; the buttons sit 40 apart, at 280, 240, 200,
	// 160 and 120.
	posy -= 80;
	oldPos.x = -220;
	oldPos.y = posy;
	oldPos.z = 0.0f;
	plate_spr[0] = new GameObject();
	// create_scroll_sprite treats oldPos as the sprite's top-left corner and parents it to
	// ScrollPanel.
	create_scroll_sprite( plate_spr[0], "plate_spr_" + 0, "plate_diffculty", oldPos, 0 );

	oldPos.x = 20.0f;
	button_difficulty[0] = new GameObject();
	// These object names are the keys of the et table in check_difficulty, so renaming one breaks
	// its selection.
	create_scroll_sprite( button_difficulty[0], "button_difficulty_spr" + 0, "button_veryeasy_off", oldPos, 0 );
	Ngui_Lib.AddWidgetCollider(button_difficulty[0]);

	oldPos.y -= 40;
	button_difficulty[1] = new GameObject();
	create_scroll_sprite( button_difficulty[1], "button_difficulty_spr" + 1, "button_easy_off", oldPos, 0 );
	Ngui_Lib.AddWidgetCollider(button_difficulty[1]);

	oldPos.y -= 40;
	button_difficulty[2] = new GameObject();
	create_scroll_sprite( button_difficulty[2], "button_difficulty_spr" + 2, "button_normal_off", oldPos, 0 );
	Ngui_Lib.AddWidgetCollider(button_difficulty[2]);

	oldPos.y -= 40;
	button_difficulty[3] = new GameObject();
	create_scroll_sprite( button_difficulty[3], "button_difficulty_spr" + 3, "button_hard_off", oldPos, 0 );
	Ngui_Lib.AddWidgetCollider(button_difficulty[3]);

	oldPos.y -= 40;
	button_difficulty[4] = new GameObject();
	create_scroll_sprite( button_difficulty[4], "button_difficulty_spr" + 4, "button_veryhard_off", oldPos, 0 );
	Ngui_Lib.AddWidgetCollider(button_difficulty[4]);

	oldPos.y -= 40;
	// After the last button oldPos.y is 80, so the next section starts at 60.
	posy = oldPos.y-20;

	// バーチャルパッド
	oldPos.x = -220;
	oldPos.y = posy;
	oldPos.z = 0.0f;
	plate_spr[1] = new GameObject();
	create_scroll_sprite( plate_spr[1], "plate_spr_" + 1, "plate_vcontrol", oldPos, 0 );

	dir.x = 20.0f;

	dir.x = 20.0f;
	dir.y = posy;
	dir.z = 0.0f;
	v_control_setting[0] = new GameObject();
	create_scroll_sprite( v_control_setting[0], "v_control_setting" + 0, "button_on_off", dir, 0 );
	Ngui_Lib.AddWidgetCollider(v_control_setting[0]);

	dir.y = posy - 32;
	dir.z = 0.0f;
	v_control_setting[1] = new GameObject();
	create_scroll_sprite( v_control_setting[1], "v_control_setting" + 1, "button_off_on", dir, 0 );
	Ngui_Lib.AddWidgetCollider(v_control_setting[1]);


	// The volume section starts 100 below, at -40.
	posy -= 100;


	// 音量
	oldPos.x = -220;
	oldPos.y = posy;
	oldPos.z = 0.0f;
	plate_spr[2] = new GameObject();
	create_scroll_sprite( plate_spr[2], "plate_spr_" + 2, "plate_sound", oldPos, 0 );

	dir.x = -20.0f;
	dir.y = posy;
	dir.z = 0.0f;
	sound_setting = new GameObject();
	// The gauge marks are positioned relative to this base plate in check_sound_volume.
	create_scroll_sprite( sound_setting, "sound_setting", "plate_sound_base", dir, 0 );

	dir.x = -76.0f;
	dir.y = posy;
	dir.z = 0.0f;
	sound_tap[0] = new GameObject();
	create_scroll_sprite( sound_tap[0], "sound_tap[0]", "plate_sound_base_down", dir, 0 );
	// The two tap objects are matched by the names "sound_tap[0]" and "sound_tap[1]" in
	// check_sound_volume.
	Ngui_Lib.AddWidgetCollider(sound_tap[0]);

	dir.x = 135.0f;
	dir.y = posy;
	dir.z = 0.0f;
	sound_tap[1] = new GameObject();
	create_scroll_sprite( sound_tap[1], "sound_tap[1]", "plate_sound_base_up", dir, 0 );
	Ngui_Lib.AddWidgetCollider(sound_tap[1]);

	// Every mark is created at the same spot here. Their final x positions are set by
	// check_sound_volume, which init calls with reset_flg 1.
	for( i = 0 ; i < 10 ; i++ )
	{
		dir.x = 40.0f;
		dir.y = posy-16.0f;
		dir.z = 0.0f;
		sound_level_gauge[i] = new GameObject();
		create_scroll_sprite( sound_level_gauge[i], "sound_level_gauge" + 1, "icon_sound_mark", dir, 0 );
		dir.x -= 8.0f;
	}

	posy -= 100;

	// プレイ環境設定
	oldPos.x = -220;
	oldPos.y = posy;
	oldPos.z = 0.0f;
	plate_spr[3] = new GameObject();
	create_scroll_sprite( plate_spr[3], "plate_spr_" + 3, "plate_fc_setting", oldPos, 0 );

	// The display row starts at -200 and the position row at -300.
	posy -= 60;


	oldPos.x = -160;
	oldPos.y = posy;
	oldPos.z = 0.0f;
	plate_spr[4] = new GameObject();
	create_scroll_sprite( plate_spr[4], "plate_spr_" + 4, "plate_display", oldPos, 0 );

	dir.x = 20.0f;
	dir.y = posy;
	dir.z = 0.0f;
	display_setting[0] = new GameObject();
	create_scroll_sprite( display_setting[0], "display_setting" + 0, "button_on_off", dir, 0 );
	Ngui_Lib.AddWidgetCollider(display_setting[0]);

	dir.x = 20.0f;
	dir.y = posy - 32;
	dir.z = 0.0f;
	display_setting[1] = new GameObject();
	create_scroll_sprite( display_setting[1], "display_setting" + 1, "button_off_on", dir, 0 );
	Ngui_Lib.AddWidgetCollider(display_setting[1]);

	posy -= 100;

	oldPos.x = -160;
	oldPos.y = posy;
	oldPos.z = 0.0f;
	plate_spr[5] = new GameObject();
	create_scroll_sprite( plate_spr[5], "plate_spr_" + 5, "plate_position", oldPos, 0 );

	dir.x = 20.0f;
	dir.y = posy;
	dir.z = 0.0f;
	position_setting[0] = new GameObject();
	create_scroll_sprite( position_setting[0], "position_setting" + 0, "button_right_on", dir, 0 );
	Ngui_Lib.AddWidgetCollider(position_setting[0]);

	dir.x = 20.0f;
	dir.y = posy - 32;
	dir.z = 0.0f;
	position_setting[1] = new GameObject();
	create_scroll_sprite( position_setting[1], "position_setting" + 1, "button_left_off", dir, 0 );
	Ngui_Lib.AddWidgetCollider(position_setting[1]);


	// スクロール位置
	dir.x = 20.0f;
	// With update 1, drag_scroll only applies the current offset to the panel and its clip range,
	// without reading input.
	drag_scroll(1);

	// 設定情報の読み込み
	PlayerData pdata = PlayerData.GetInstance();
	// CONFIG_PARAM packs the volume bits and three flag bits into one int; the back button in
	// update writes it back in the same layout.
	n = pdata.Get((int)PlayerData.DATA_KEY.CONFIG_PARAM);

	// 音量
	sound_volume = n & PlayerData.CONFIG_SOUND_LEVEL;

	// バーチャルパット H
	if((n & PlayerData.CONFIG_VIRTUAL_PAD_MASK) != 0) {
		flg_v_control = true;
	} else {
		flg_v_control = false;
	}

	// バーチャルパット H(TAP)
	if((n & PlayerData.CONFIG_BUTTON_DISP_MASK) != 0) {
		flg_button_display = true;
	} else {
		flg_button_display = false;
	}

	// バーチャルパット (右/左)
	if((n & PlayerData.CONFIG_PAD_POSITION_MASK) != 0) {
		flg_button_position = true;
	} else {
		flg_button_position = false;
	}

	// 難易度
	difficulty = pdata.Get((int)PlayerData.DATA_KEY.CONFIG_LEVEL);
	Debug.Log("difficulty: " + difficulty);

	// A reset_flg of 1 makes each check redraw its sprites from the loaded values even when
	// nothing was tapped.
	check_difficulty( 1 );
	check_sound_volume( 1 );
	check_other_setting( 1 );

	config_return_title = false;
	config_return_check_flg = false;
	config_return_check_delay = 0;
}


/// <summary>
/// Positions vec as the sprite's top-left corner, with the offset scaled by SCREEN_SCALE.
/// localScale is set to the sprite's atlas size in pixels. The sprite is parented to the fixed
/// "Panel" on the GUI layer.
/// </summary>
private static void create_sprite(GameObject obj, string name, string spr_name, Vector3 vec, int depth)
{
	obj.name = name;
	obj.AddComponent<UISprite>();
	obj.transform.parent = GameObject.Find("Panel").transform;
	obj.layer = LayerMask.NameToLayer("GUI");
	UISprite sp = (UISprite)obj.GetComponent("UISprite");
	sp.atlas = m_atlas;
	sp.spriteName = spr_name;
	sp.depth = depth;
	obj.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
	float sprh = m_atlas.GetSprite(spr_name).outer.height;
	float sprw = m_atlas.GetSprite(spr_name).outer.width;
	obj.transform.localScale = new Vector3(sprw, sprh, 0.0f);
	sprh *= SCREEN_SCALE;
	sprw *= SCREEN_SCALE;
	Vector3 dir = new Vector3(vec.x + (sprw/2), vec.y - (sprh/2), 0.0f);
	obj.transform.localPosition = dir;
}

/// <summary>
/// Same as create_sprite, except the sprite is parented to ScrollPanel on the SCROLL_GUI layer and
/// the offset is not scaled. For example, a 200×40 sprite given (-220, 280) gets its centre at
/// (-120, 260).
/// </summary>
private static void create_scroll_sprite(GameObject obj, string name, string spr_name, Vector3 vec, int depth)
{
	obj.name = name;
	obj.AddComponent<UISprite>();
	obj.transform.parent = GameObject.Find("ScrollPanel").transform;
	obj.layer = LayerMask.NameToLayer("SCROLL_GUI");
	UISprite sp = (UISprite)obj.GetComponent("UISprite");
	sp.atlas = m_atlas;
	sp.spriteName = spr_name;
	sp.depth = depth;
	obj.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
	float sprh = m_atlas.GetSprite(spr_name).outer.height;
	float sprw = m_atlas.GetSprite(spr_name).outer.width;
	obj.transform.localScale = new Vector3(sprw, sprh, 0.0f);

	Vector3 dir = new Vector3(vec.x + (sprw/2), vec.y - (sprh/2), 0.0f);
	obj.transform.localPosition = dir;
}

/// <summary>
/// Moves a sprite so its left edge lines up with the left edge of the screen, keeping its y. For
/// example, on a 640-wide screen a 100-wide sprite gets x = -320 + 50 = -270. When either flag is
/// set, the width is first enlarged by SCREEN_SCALE × 1.2.
/// </summary>
private static void aside_left_sprite(GameObject obj)
{
Vector3		dir;

	UISprite sp = (UISprite)obj.GetComponent("UISprite");
	float sprw = m_atlas.GetSprite(sp.spriteName).outer.width;
	if( scroll_off_flg == true ) {
		sprw *= SCREEN_SCALE * 1.2f;
	}
	if( retina_window_flg == true ) {
		sprw *= SCREEN_SCALE * 1.2f;
	}
	dir	= obj.transform.localPosition;
	dir.x = -(Screen.width/2.0f) + sprw/2;
	// 80GB対策
	if( Screen.width > 799 && Screen.width < 801 ) {
		dir.x += 10.0f;
	}
	obj.transform.localPosition = dir;
}


//-----------------------------------------------------------------------------
// タッチ位置を画面に合わせて調整する
//-----------------------------------------------------------------------------
private static void Screen_Touch_Ajust(ref Vector3 pos, ref Vector3 scale)
{
	// x is scaled and then moved by half the screen width; y takes the scroll offset and the fixed
	// touch offset, then is scaled. The scale is halved. With SCREEN_SCALE 1, width 640 and offset
	// -24, the pos (10, 50) becomes (330, -154). Screen.width/2 uses integer division.
	pos.x *= SCREEN_SCALE;
	pos.x += (Screen.width/2);
	pos.y += scroll_offset_y;
	pos.y -= TOUCH_OFFSET_POS;
	pos.y *= SCREEN_SCALE;
	scale.x *= SCREEN_SCALE;
	scale.y *= SCREEN_SCALE;
	scale.x *= 0.5f;
	scale.y *= 0.5f;
	if( scroll_off_flg == true ) {
		pos.y -= 30.0f;
	}
	if( retina_window_flg == true ) {
		pos.y -= 200.0f;
	}
}


/// <summary>
/// Starts from the current difficulty so the sprites are redrawn only when a tap changes it. A
/// reset_flg of 1 uses -1 as the old value to force a redraw.
/// </summary>
private static void	check_difficulty( int reset_flg )
{
int			old_difficulty = difficulty;
int			tmp;
if( reset_flg == 1 ) {
	old_difficulty = -1;
}

	// 選択された難易度をタッチで確認
	if (Input.GetMouseButtonDown(0)) {
		// 当たり判定
		if( Ngui_Lib.HitRayAndObject("ScrollCamera") == false ) {
			// Returning here also skips the sprite refresh below for this call, even when
			// reset_flg is 1.
			return;
		}
		int diff = -1;
		string result = Ngui_Lib.HitRayAndObject_Result();
		if( result != null ) {
			if( et == null ) {
				et = new Dictionary<string, int>(5);
				et.Add ( "button_difficulty_spr0", 0 );
				et.Add ( "button_difficulty_spr1", 1 );
				et.Add ( "button_difficulty_spr2", 2 );
				et.Add ( "button_difficulty_spr3", 3 );
				et.Add ( "button_difficulty_spr4", 4 );
			}
			// Any name that is not in the table leaves diff at -1, so taps on other objects do
			// nothing here.
			if( et.TryGetValue(result,out tmp) ) {
				switch(tmp) {
				case 0:
					diff=0;
					break;
				case 1:
					diff=1;
					break;
				case 2:
					diff=2;
					break;
				case 3:
					diff=3;
					break;
				case 4:
					diff=4;
					break;
				}
			}
		}
		if( diff != -1 ) {
			difficulty = diff;
			// A new choice goes to GameManager at once; PlayerData is written only when back is
			// pressed.
			GameManager.SetGameLevel(diff);
			MySound.Play(MySound.SOUND_LIST.SE_SELECT, MySound.SOUND_MENU.ONCE);
		}
	}

	if( old_difficulty != difficulty )
	{
		UISprite sp;
		sp = (UISprite)button_difficulty[0].GetComponent("UISprite");
		// All five buttons are first set to off and then only the selected one is set to on. A
		// difficulty outside 0 to 4 leaves all five off.
		sp.spriteName = "button_veryeasy_off";
		sp = (UISprite)button_difficulty[1].GetComponent("UISprite");
		sp.spriteName = "button_easy_off";
		sp = (UISprite)button_difficulty[2].GetComponent("UISprite");
		sp.spriteName = "button_normal_off";
		sp = (UISprite)button_difficulty[3].GetComponent("UISprite");
		sp.spriteName = "button_hard_off";
		sp = (UISprite)button_difficulty[4].GetComponent("UISprite");
		sp.spriteName = "button_veryhard_off";

		tmp = difficulty;
		switch(tmp) {
		case 0:
			sp = (UISprite)button_difficulty[0].GetComponent("UISprite");
			sp.spriteName = "button_veryeasy_on";
			break;
		case 1:
			sp = (UISprite)button_difficulty[1].GetComponent("UISprite");
			sp.spriteName = "button_easy_on";
			break;
		case 2:
			sp = (UISprite)button_difficulty[2].GetComponent("UISprite");
			sp.spriteName = "button_normal_on";
			break;
		case 3:
			sp = (UISprite)button_difficulty[3].GetComponent("UISprite");
			sp.spriteName = "button_hard_on";
			break;
		case 4:
			sp = (UISprite)button_difficulty[4].GetComponent("UISprite");
			sp.spriteName = "button_veryhard_on";
			break;
		}
	}
}

private static void	check_sound_volume( int reset_flg )
{
int			old_sound_volume = sound_volume;
if( reset_flg == 1 ) {
	old_sound_volume = -1;
}

	// 音量の増減をタッチで確認
	if (Input.GetMouseButtonDown(0)) {

		// No hit test is cast here. This reads the last result stored in Ngui_Lib, which update's
		// earlier check_difficulty call has just refreshed on the same press.
		string result = Ngui_Lib.HitRayAndObject_Result();
		if( result == "sound_tap[0]" ) {
			// Volume is kept between 0 and 10 inclusive. A tap at either end plays no sound and
			// does not re-apply the volume, because the value does not change.
			sound_volume--;
			if( sound_volume < 0 ) {
				sound_volume = 0;
			}
		}
		if( result == "sound_tap[1]" ) {
			sound_volume++;
			if( sound_volume > 10 ) {
				sound_volume = 10;
			}
		}
	}

	if( old_sound_volume != sound_volume )
	{
		// The marks are laid out from the base plate: start 88 left and 10 up, then step 16 right
		// before each one. That puts mark 0 at x-72 and mark 9 at x+72, and only the first
		// sound_volume marks are shown.
		Vector3 dir = sound_setting.transform.localPosition;
		dir.x -= 88.0f;
		dir.y += 10.0f;
		for( int i = 0 ; i < 10 ; i++ )
		{
			dir.x += 16.0f;
			sound_level_gauge[i].transform.localPosition = dir;
			if( i < sound_volume ) {
				sound_level_gauge[i].SetActiveRecursively(true);
			} else {
				sound_level_gauge[i].SetActiveRecursively(false);
			}
		}
		// 音量セット
		MySound.setVolume( sound_volume );
		// On the reset pass from init, the volume is applied silently.
		if( reset_flg == 0 ) MySound.Play(MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE);
	}
}



/// <summary>
/// Compares the stored hit name with obj's name and plays the select sound on a match. No ray is
/// cast here.
/// </summary>
private static bool check_touch_button( GameObject obj )
{
bool	ret = false;
	string result = Ngui_Lib.HitRayAndObject_Result();
	if( result == obj.name ) {
		ret = true;
		MySound.Play(MySound.SOUND_LIST.SE_SELECT, MySound.SOUND_MENU.ONCE);
	}
	return ret;
}

private static void	check_other_setting( int reset_flg )
{
bool	check_touch_flg = false;

	// 選択されたバーチャルパッド、ボタン表示の確認をタッチで確認
	if (Input.GetMouseButtonUp(0)) {

		// button_select_flg still holds the value from the previous frame's drag_scroll, because
		// update runs this check before drag_scroll clears it on release.
		if( button_select_flg == false ) {
			return;
		}
	
		if( check_touch_button(v_control_setting[0]) == true ) {
			flg_v_control = true;
			check_touch_flg = true;
			// The pad choice also goes to GameManager at once, as controller type 1 for on and 0
			// for off.
			GameManager.SetControllerType(1);
		}
		if( check_touch_button(v_control_setting[1]) == true ) {
			flg_v_control = false;
			check_touch_flg = true;
			GameManager.SetControllerType(0);
		}
		if( check_touch_button(display_setting[0]) == true ) {
			flg_button_display = true;
			check_touch_flg = true;
		}
		if( check_touch_button(display_setting[1]) == true ) {
			flg_button_display = false;
			check_touch_flg = true;
		}
		if( check_touch_button(position_setting[0]) == true ) {
			flg_button_position = true;
			check_touch_flg = true;
		}
		if( check_touch_button(position_setting[1]) == true ) {
			flg_button_position = false;
			check_touch_flg = true;
		}
	}

	if( reset_flg == 1 || check_touch_flg == true ) 
	{
		UISprite sp;

		// Each setting has two buttons whose sprites always show opposite states, one on and one
		// off.
		if( flg_v_control == true ) {
			sp = (UISprite)v_control_setting[0].GetComponent("UISprite");
			sp.spriteName = "button_on_on";
			sp = (UISprite)v_control_setting[1].GetComponent("UISprite");
			sp.spriteName = "button_off_off";
		} else {
			sp = (UISprite)v_control_setting[0].GetComponent("UISprite");
			sp.spriteName = "button_on_off";
			sp = (UISprite)v_control_setting[1].GetComponent("UISprite");
			sp.spriteName = "button_off_on";
		}

		if( flg_button_display == true ) {
			sp = (UISprite)display_setting[0].GetComponent("UISprite");
			sp.spriteName = "button_on_on";
			sp = (UISprite)display_setting[1].GetComponent("UISprite");
			sp.spriteName = "button_off_off";
		} else {
			sp = (UISprite)display_setting[0].GetComponent("UISprite");
			sp.spriteName = "button_on_off";
			sp = (UISprite)display_setting[1].GetComponent("UISprite");
			sp.spriteName = "button_off_on";
		}

		if( flg_button_position == true ) {
			sp = (UISprite)position_setting[0].GetComponent("UISprite");
			sp.spriteName = "button_right_on";
			sp = (UISprite)position_setting[1].GetComponent("UISprite");
			sp.spriteName = "button_left_off";
		} else {
			sp = (UISprite)position_setting[0].GetComponent("UISprite");
			sp.spriteName = "button_right_off";
			sp = (UISprite)position_setting[1].GetComponent("UISprite");
			sp.spriteName = "button_left_on";
		}
	}
}


//-----------------------------------------------------------------------------
// スクロールウィンドウをタッチでドラッグ
//-----------------------------------------------------------------------------
public static void drag_scroll( int update )
{
Vector3		dir;
UIPanel		pn;

	// スクロールウィンドウのパネル取得
	GameObject w_obj = GameObject.Find("ScrollPanel");
	pn = (UIPanel)w_obj.GetComponent("UIPanel");

	// Used by init to show the start position. The panel moves by the offset, and the clip centre
	// moves by the opposite amount, so the 620-high visible window stays in place on screen.
	if( update == 1 ) {
		dir.x = 0.0f;
		dir.y = scroll_offset_y;
		dir.z = 0.0f;
		w_obj.transform.localPosition = dir;
		pn.clipRange = new Vector4( 0.0f, -scroll_offset_y, 0.0f, SCROLL_WINDOW_RECT_HEIGHT );
		return;
	}

	// In these modes the panel does not scroll; only the tap-or-drag test runs. The test measures
	// from drag_pos_y, which is not updated afterwards and so stays at the press point.
	if( scroll_off_flg == true || retina_window_flg == true ) {
		if (Input.GetMouseButton(0)) {
			if (drag_flg == false) {
				drag_flg = true;
				drag_pos_y = touch_pos.y;
				button_select_flg = true;
			} else {
				if( Mathf.Abs(drag_pos_y - touch_pos.y) > 20.0f ) {
					button_select_flg = false;
				}
			}
		} else {
			drag_flg = false;
			button_select_flg = false;
		}

		return;
	}
    if (Input.GetMouseButton(0)) {
		if (drag_flg == false) {
			drag_flg = true;
			drag_pos_y = touch_pos.y;
			drag_start_y = touch_pos.y;
			button_select_flg = true;
		} else {
			// A press that moves more than 20 units from its start stops counting as a tap for the
			// rest of the press.
			if( Mathf.Abs(drag_start_y - touch_pos.y) > 20.0f ) {
				button_select_flg = false;
			}
			// Scrolls by the pointer's movement since the last frame. For example, moving from y
			// 100 to 130 adds 30 to the offset, which is then clamped to the range -24 to 200.
			scroll_offset_y -= drag_pos_y - touch_pos.y;
			if( scroll_offset_y > SCROLL_LIMIT_BOTTOM ) {
				scroll_offset_y = SCROLL_LIMIT_BOTTOM;
			}
			if( scroll_offset_y < SCROLL_LIMIT_TOP ) {
				scroll_offset_y = SCROLL_LIMIT_TOP;
			}
			drag_pos_y = touch_pos.y;
		}

		dir.x = 0.0f;
		dir.y = scroll_offset_y;
		dir.z = 0.0f;
		w_obj.transform.localPosition = dir;
		pn.clipRange = new Vector4( 0.0f, -scroll_offset_y, 0.0f, SCROLL_WINDOW_RECT_HEIGHT );
	} else {
		drag_flg = false;
		button_select_flg = false;
	}
}


//-----------------------------------------------------------------------------
//	リターン値：true == title
//-----------------------------------------------------------------------------
public static bool return_title() {
	// Checked by the caller to know when to leave the screen; stays false until the delay after
	// back ends.
	return( config_return_title );
}

//-----------------------------------------------------------------------------
//	Update!
//-----------------------------------------------------------------------------
public static void update()
{
	if( config_return_title == true ) {
		return;
	}

	if( config_return_check_flg == true ) {
		// Counts down one step per update, so it flips to true on the tenth call after back.
		// Because of the != 0 guard, a delay of zero would keep the screen waiting forever.
		if( config_return_check_delay != 0 ) {
			config_return_check_delay--;
			if( config_return_check_delay <= 0 ) {
				config_return_check_flg = false;
				config_return_title = true;
			}
		}
		return;
	}

	touch_pos = Input.mousePosition;
	// Subtracts half the screen height with integer division. For example, on a 960-high screen, a
	// mouse y of 700 becomes 220.
	touch_pos.y -= (Screen.height/2);

	// バーチャルパッド、ボタン表示
	check_other_setting(0);
	// 難易度表示
	check_difficulty(0);
	// 音量
	check_sound_volume(0);

	// スクロールのドラッグ
	drag_scroll(0);

	// 戻るボタン
	if (Input.GetMouseButtonDown(0) && Ngui_Lib.HitRayAndObject("Camera") == true ) {
		// 当たり判定
		string result = Ngui_Lib.HitRayAndObject_Result();
		// The back button is hit-tested with the fixed "Camera" because it lives on the
		// non-scrolling panel.
		if( result == "back_button_spr" )
		{
			// 設定情報の書き込み
			PlayerData pdata = PlayerData.GetInstance();

			int tmp = 0;

			// バーチャルパッド
			if(flg_v_control) {
				tmp |= PlayerData.CONFIG_VIRTUAL_PAD_MASK;
			}

			// バーチャルパッド(TAP)
			if(flg_button_display) {
				tmp |= PlayerData.CONFIG_BUTTON_DISP_MASK;
			}

			// バーチャルパッド (右/左)
			if(flg_button_position) {
				tmp |= PlayerData.CONFIG_PAD_POSITION_MASK;
			}

			// 音量
			tmp += sound_volume;

			// 記録する
			pdata.Set((int)PlayerData.DATA_KEY.CONFIG_PARAM, tmp);

			// 難易度
			pdata.Set((int)PlayerData.DATA_KEY.CONFIG_LEVEL, difficulty);

			pdata.Save();

			config_return_check_flg = true;
			// Once this is set, update stops handling input until config_return_title becomes
			// true.
			config_return_check_delay = 10;
		}
	}
}

}
