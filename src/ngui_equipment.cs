/*
 * Runs a static, frame-driven equipment screen built on NGUI. init builds every sprite from one
 * atlas, placing fixed parts under EquipPanel and list parts under a draggable ScrollPanel, and
 * reads points and weapon levels from PlayerData. update is then called once per frame to slide
 * the screen in, handle taps, drags and dialogs, and slide it out. Weapons are shown in list
 * order, which change_weapon_index maps to weapon kinds: levels, costs and unlock bits are kept by
 * kind, while row sprites are kept by list position. Tapping an open weapon selects it and ends
 * the screen, and tapping its level-up icon or a buy plate opens a yes/no dialog whose sequence
 * spends or adds points, runs a store purchase and calls Save. All state is static, so init must
 * run before update, and callers poll is_active, then get_weapon or get_return_title.
 */
using System;
using UnityEngine;

public class ngui_equipment : MonoBehaviour
{
    /// <summary>
    /// Selects the counter that set_score writes. EXP is the seven-digit total at the top;
    /// WEAPON_00 onward pick a weapon row by list position, because kind - WEAPON_00 indexes the
    /// first dimension of weapon_exp_score.
    /// </summary>
    public enum NUM_KIND
    {
        EXP, WEAPON_00, WEAPON_01, WEAPON_02,
        WEAPON_03, WEAPON_04, WEAPON_05, WEAPON_06, WEAPON_07, WEAPON_08, WEAPON_09,
    }

    /// <summary>
    /// Picks the digit sprite prefix in set_score, so that num_w_, num_g_ or num_y_ is followed by
    /// the digit 0 to 9.
    /// </summary>
    public enum FONT_TYPE
    {
        WHITE, GRAY, YELLOW,
    }

    /// <summary>
    /// NO_ACTIVE lets update handle list taps and scrolling; any other value routes input to
    /// dialog_sequence instead. CONF_LEVELUP is the OK-only follow-up shown once a LEVEL_UP dialog
    /// is answered yes.
    /// </summary>
    public enum DIALOG
    {
        NO_ACTIVE, LEVEL_UP, BUY_EXP, CONF_LEVELUP, CONF_RETURN_TITLE,
    }


    private static bool DEBUG_LEVELUP;
    /// <summary>
    /// drag_flg is true from the second frame of a held press; drag_pos_y is the touch y of the
    /// previous frame, used to get the per-frame drag delta.
    /// </summary>
    private static bool drag_flg = false;
    private static float drag_pos_y;
    /// <summary>
    /// Accumulated scroll distance, clamped while dragging to 0 through SCROLL_LIMIT_BOTTOM -
    /// SCROLL_LIMIT_TOP (680 after init); it only feeds the clip-range correction terms.
    /// </summary>
    private static float scroll_offset_work = 0;

    /// <summary>
    /// init overwrites these screen constants (scale 1, touch offsets 0), so these initial values
    /// only hold until it runs.
    /// </summary>
    private static float SCREEN_SCALE = 1.3f;
    private static float TOUCH_BUTTON_OFFSET_POS = 60f;
    private static float TOUCH_OFFSET_POS = 60f;
    private static float SCROLL_WINDOW_RECT_HEIGHT = 540f;

    /// <summary>
    /// init replaces these limits with 20 and 700, which bound scroll_offset_y while dragging.
    /// </summary>
    private static float SCROLL_LIMIT_TOP = -10f;
    private static float SCROLL_LIMIT_BOTTOM = 1100f;
    /// <summary>
    /// Vertical offset of ScrollPanel. init does not reset it, so the list keeps its scroll
    /// position the next time the screen is built.
    /// </summary>
    private static float scroll_offset_y = 20f;

    /// <summary>
    /// Levels run from 1 to WEAPON_LEVEL_MAX in memory. Levelling up from level n costs (1 &lt;&lt;
    /// (n - 1)) * LEVELUP_EXP_RATE points, which gives 100, 200, 400, 800 and 1600 for levels 1 to
    /// 5.
    /// </summary>
    private static int WEAPON_LEVEL_MAX = 6;
    private static int LEVELUP_EXP_RATE = 100;

    /// <summary>
    /// Sizes every per-weapon array. init and Save each read or write exactly nine SUB_LEVEL keys,
    /// so this count and those keys have to agree.
    /// </summary>
    public static int WEAPON_MAX = 9;
    public static int WEAPON_OPEN_COUNT = 3;

    /// <summary>
    /// Points and prices of the two buy rows. set_buy_exp_score draws each point value with four
    /// digits and each price with three, so the values have to stay within those widths.
    /// </summary>
    private static int BUY_EXP1_POINT = 100;
    private static int BUY_EXP1_PRICE = 120;
    private static int BUY_EXP2_POINT = 3000;
    private static int BUY_EXP2_PRICE = 480;
    private static UIAtlas m_atlas;

    private static GameObject Panel_Object;
    private static GameObject Scroll_Object;

    private static bool equip_menu = false;
    private static bool ready_flg = false;
    private static bool return_flg = false;
    private static bool screen_wide = false;
    private static bool button_select_flg = false;
    private static bool exit_flg = false;

    private static GameObject title_spr;
    private static GameObject button_back_spr;

    /// <summary>
    /// Sprite holders filled by init. plane_weapon_spr, lvup_weapon_spr, level_spr and
    /// weapon_exp_score are indexed by list position, and the last three stay null for closed
    /// weapons.
    /// </summary>
    private static GameObject[] cursor_spr;
    private static GameObject exp_plate_spr;
    private static GameObject[] exp_score_spr;
    private static GameObject[] plane_weapon_spr;
    private static GameObject[] lvup_weapon_spr;
    private static GameObject[] level_spr;
    private static GameObject[,] weapon_exp_score;
    private static GameObject[] button_yesno_spr;

    private static GameObject[] icon_buy_plane;
    private static GameObject dialog_spr;
    private static GameObject dialog_bg_spr;
    private static GameObject[] dialog_guide_spr;
    private static GameObject dlg_weapon_name_spr;

    /// <summary>
    /// Buy rows indexed by [row, part]: 0 is the tappable plate, 1 a label, 2 to 5 the point
    /// digits, 6 a second label, 7 to 9 the price digits and 10 the currency sign. Every part is
    /// named plate_buyexp plus the row, but only part 0 gets a collider.
    /// </summary>
    private static GameObject[,] order_plane;

    /// <summary>
    /// active_dialog is the dialog on screen. select_dialog_type is the flow being followed, and it
    /// stays LEVEL_UP while active_dialog moves on to CONF_LEVELUP.
    /// </summary>
    private static DIALOG active_dialog = DIALOG.NO_ACTIVE;
    private static int dialog_seq = 0;

    private static DIALOG select_dialog_type;

    private static int DIGIT_MAX = 7;

    /// <summary>
    /// keep_total_exp only grows through purchases. total_exp holds the spendable points that
    /// level-ups consume; both are capped at 9999999 when points are added.
    /// </summary>
    private static int keep_total_exp = 0;
    private static int total_exp = 0;
    /// <summary>
    /// Indexed by weapon kind, with values from 1 to WEAPON_LEVEL_MAX.
    /// </summary>
    private static int[] weapon_level;
    /// <summary>
    /// By weapon kind: true when a level-up is both affordable and below the maximum. Only
    /// update_score refreshes it, and check_equip_menu reads it to accept icon taps.
    /// </summary>
    private static bool[] weapon_levelup_plate;
    /// <summary>
    /// Levels by kind as read at init, so get_weapon_levelup can tell whether the chosen weapon
    /// gained a level during this visit.
    /// </summary>
    private static int[] record_weapon_level;

    /// <summary>
    /// menu_seq 0 slides the panels in from offset_screen_x, 1 handles input, and 2 slides them out
    /// until equip_menu becomes true.
    /// </summary>
    private static int menu_seq = 0;
    private static float offset_screen_x;
    private static float OFFSET_SCREEN_OUT = 1000;

    /// <summary>
    /// return_flg marks a confirmed return-to-title inside the dialog. return_title_flg is the
    /// result exposed to callers after Save.
    /// </summary>
    private static bool return_title_flg = false;
    /// <summary>
    /// Bitmask with bit k set when weapon kind k is open; rows test it through change_weapon_index.
    /// </summary>
    private static int weapon_open_flg = 0;
    /// <summary>
    /// Frames during which list taps are ignored after a dialog closes.
    /// </summary>
    private static int tap_delay = 0;
    private static int delay = 0;

    /// <summary>
    /// Mouse position captured once per frame in menu_seq 1, in screen pixels with y measured from
    /// the bottom edge, as Unity's Input.mousePosition gives it.
    /// </summary>
    private static Vector3 touch_pos;
    private static Vector3 drag_start_pos;

    /// <summary>
    /// select_weapon is a list position; get_weapon converts it to a kind. select_exp is buy row 0
    /// or 1 and is passed to Purchase.
    /// </summary>
    private static int select_weapon;
    private static int select_exp;
    private static int cnt = 0;


    private static bool retina_window_flg = false;
    private static bool retina_window2_flg = false;

    private static bool m_IosStore_init;
    private static int weapon_no;
    private static float scroll_window_offse_pos_y;
    private static Ngui_Lib ngui;

    public ngui_equipment()
    {
    }

    //すべてのオブジェクトの静的モニタオブジェクトを生成
    public static void init()
    {
        // GameObject.Find returns null for a missing name, so the scene must contain EquipUI,
        // EquipPanel, ScrollPanel, the top-left anchor panel and the directional light before init
        // runs.
        GameObject EquipUI = GameObject.Find("EquipUI");
        NGUIUtilScalableUIRoot nguiUtilScalableUIRoot = EquipUI.GetComponent<NGUIUtilScalableUIRoot>();
        nguiUtilScalableUIRoot.gameObject.SetActive(true);

        ngui = new Ngui_Lib();
        ngui.init("material/equipment_atlas");

        Panel_Object = GameObject.Find("EquipPanel");
        Scroll_Object = GameObject.Find("ScrollPanel");

        offset_screen_x = OFFSET_SCREEN_OUT;

        screen_wide = false;
        scroll_window_offse_pos_y = 0f;

        // Layout values for a single screen size replace the field initializers.
        SCREEN_SCALE = 1.0f;
        TOUCH_OFFSET_POS = 0f;
        TOUCH_BUTTON_OFFSET_POS = 0f;
        SCROLL_LIMIT_TOP = 20f;
        SCROLL_LIMIT_BOTTOM = 700f;

        scroll_offset_work = 0;
        return_title_flg = false;

        menu_seq = 0;

        total_exp = 10000;

        total_exp = PlayerData.GetInstance().Get((int)PlayerData.DATA_KEY.EXP);
        keep_total_exp = PlayerData.GetInstance().Get((int)PlayerData.DATA_KEY.TOTAL_EXP);

        weapon_level = new int[WEAPON_MAX];

        // Saved levels are zero-based; adding one gives the 1 to 6 range used for level_N sprite
        // names and for the cost shift.
        weapon_level[0] = PlayerData.GetInstance().Get((int)PlayerData.DATA_KEY.SUB_LEVEL_0) + 1;
        weapon_level[1] = PlayerData.GetInstance().Get((int)PlayerData.DATA_KEY.SUB_LEVEL_1) + 1;
        weapon_level[2] = PlayerData.GetInstance().Get((int)PlayerData.DATA_KEY.SUB_LEVEL_2) + 1;
        weapon_level[3] = PlayerData.GetInstance().Get((int)PlayerData.DATA_KEY.SUB_LEVEL_3) + 1;
        weapon_level[4] = PlayerData.GetInstance().Get((int)PlayerData.DATA_KEY.SUB_LEVEL_4) + 1;
        weapon_level[5] = PlayerData.GetInstance().Get((int)PlayerData.DATA_KEY.SUB_LEVEL_5) + 1;
        weapon_level[6] = PlayerData.GetInstance().Get((int)PlayerData.DATA_KEY.SUB_LEVEL_6) + 1;
        weapon_level[7] = PlayerData.GetInstance().Get((int)PlayerData.DATA_KEY.SUB_LEVEL_7) + 1;
        weapon_level[8] = PlayerData.GetInstance().Get((int)PlayerData.DATA_KEY.SUB_LEVEL_8) + 1;

        // Snapshot that get_weapon_levelup compares against after the player spends points.
        record_weapon_level = new int[WEAPON_MAX];
        for (int i = 0; i < WEAPON_MAX; i++)
        {
            record_weapon_level[i] = weapon_level[i];
        }

        // Must run before the weapon rows are built, because each row chooses open or closed
        // sprites from weapon_open_flg.
        check_weapon_open();

        weapon_levelup_plate = new bool[WEAPON_MAX];
        weapon_levelup_plate[0] = false;
        weapon_levelup_plate[1] = false;
        weapon_levelup_plate[2] = false;
        weapon_levelup_plate[3] = false;
        weapon_levelup_plate[4] = false;
        weapon_levelup_plate[5] = false;
        weapon_levelup_plate[6] = false;
        weapon_levelup_plate[7] = false;
        weapon_levelup_plate[8] = false;


        GameObject gameObject_UI;

        // The atlas prefab is instantiated here; every sprite below reads its sizes and sprite
        // names from m_atlas.
        gameObject_UI = (GameObject)Instantiate(Resources.Load("material/equipment_atlas", typeof(GameObject)));
        m_atlas = (UIAtlas)gameObject_UI.GetComponent("UIAtlas");

        //10-Mar-2013 Language Change
        if (Application.systemLanguage != SystemLanguage.Japanese)
        {
            // On non-Japanese systems the same atlas draws through another material, so sprite
            // names stay the same while the texture they come from changes.
            m_atlas.spriteMaterial = (Material)Resources.Load("material/equipment_mat_en");
        }

        int i_, j_;
        float x, y, px;

        float cx = -Screen.width / 2f;
        float sx = Screen.width / 2f;
        float cy = Screen.height / 2f;
        float sy = -Screen.height / 2f;

        select_weapon = 0;
        equip_menu = false;

        exp_score_spr = new GameObject[DIGIT_MAX];
        plane_weapon_spr = new GameObject[WEAPON_MAX];
        lvup_weapon_spr = new GameObject[WEAPON_MAX];
        level_spr = new GameObject[WEAPON_MAX];
        weapon_exp_score = new GameObject[WEAPON_MAX, DIGIT_MAX];
        button_yesno_spr = new GameObject[3];
        cursor_spr = new GameObject[2];

        dialog_guide_spr = new GameObject[2];


        order_plane = new GameObject[2, 11];

        icon_buy_plane = new GameObject[2];

        x = cx;
        y = cy;

        Vector3 Touch_Vec;
        Touch_Vec.x = 0.0f;
        Touch_Vec.y = 0.0f;
        Touch_Vec.z = 0.0f;

        // create_sprite puts only the object named title_spr under the top-left anchor panel, so
        // the title does not move with EquipPanel.
        title_spr = new GameObject();
        create_sprite(title_spr, "title_spr", "title", Touch_Vec, 0);
        Ngui_Lib.AddWidgetCollider(title_spr);

        Touch_Vec.x = 0.0f;
        Touch_Vec.y = 0.0f;
        Touch_Vec.z = 0.0f;

        button_back_spr = new GameObject();
        ngui.create_sprite(button_back_spr, "button_back_spr", "button_back", Touch_Vec, 0, Ngui_Lib.POS.TR);
        Ngui_Lib.AddWidgetCollider(button_back_spr);

        Touch_Vec.x = 20.0f;
        Touch_Vec.y = 300.0f;
        Touch_Vec.z = 0.0f;

        // create_sprite sets localScale to the sprite's pixel size, so halving it draws the cursor
        // at half size.
        cursor_spr[0] = new GameObject();
        ngui.create_sprite(cursor_spr[0], "cursor_spr[0]", "cursor_up", Touch_Vec, 0, Ngui_Lib.POS.R);
        float sprWidth;
        float sprHeight = m_atlas.GetSprite("cursor_up").outer.height;
        sprWidth = m_atlas.GetSprite("cursor_up").outer.width;
        cursor_spr[0].transform.localScale = new Vector3(sprWidth * 0.5f, sprHeight * 0.5f, 0);

        Touch_Vec.x = 20.0f;
        Touch_Vec.y = -320.0f;
        Touch_Vec.z = 0.0f;

        cursor_spr[1] = new GameObject();
        ngui.create_sprite(cursor_spr[1], "cursor_spr[1]", "cursor_down", Touch_Vec, 0, Ngui_Lib.POS.R);
        sprHeight = m_atlas.GetSprite("cursor_down").outer.height;
        sprWidth = m_atlas.GetSprite("cursor_down").outer.width;
        cursor_spr[1].transform.localScale = new Vector3(sprWidth * 0.5f, sprHeight * 0.5f, 0);

        float sprite_offset_y = 90f;

        // Layout runs top-down from y = 320: the exp plate, then two buy rows and nine weapon
        // rows, each 90 px tall.
        y = 390f;
        y -= 70;
        Touch_Vec.x = -220f;
        Touch_Vec.y = y;
        exp_plate_spr = new GameObject();
        create_sprite(exp_plate_spr, "plane_exp_spr", "plane_exp", Touch_Vec, 0);
        Touch_Vec.x = -38f;
        Touch_Vec.y = y - 17;
        // Seven digit sprites are placed 24 px apart from x = -38, matching DIGIT_MAX so set_score
        // can fill each position.
        for (i_ = 0; i_ < DIGIT_MAX; i_++)
        {
            exp_score_spr[i_] = new GameObject();
            create_sprite(exp_score_spr[i_], "exp_score_spr_" + i_, "num_w_0", Touch_Vec, 2);
            Touch_Vec.x += 24.0f;
        }
        set_score(NUM_KIND.EXP, FONT_TYPE.WHITE, 0);

        y -= sprite_offset_y;
        x = -10;
        if (screen_wide) x = 0;
        if (retina_window_flg) x = 0;

        // Each buy row moves y down by 16 + 30 + 44 = 90, the same step as sprite_offset_y. With x
        // = -10 the parts land at px -200 (label), -100 (icon), -20 to 52 (point digits) and 80
        // (second label).
        for (i_ = 0; i_ < 2; i_++)
        {
            Touch_Vec.x = x - 220f;
            Touch_Vec.y = y;
            order_plane[i_, 0] = new GameObject();
            create_scroll_sprite(order_plane[i_, 0], "plate_buyexp" + i_, "plate_buyexp", Touch_Vec, 0);
            Ngui_Lib.AddWidgetCollider(order_plane[i_, 0]);

            px = x - 190f;
            y -= 16.0f;
            Touch_Vec.x = px;
            Touch_Vec.y = y;
            order_plane[i_, 1] = new GameObject();
            create_scroll_sprite(order_plane[i_, 1], "plate_buyexp" + i_, "plate_buy", Touch_Vec, 2);

            px += 100f;
            Touch_Vec.x = px;
            Touch_Vec.y = y;
            icon_buy_plane[i_] = new GameObject();
            create_scroll_sprite(icon_buy_plane[i_], "icon_buy_plane" + i_, "icon_money_" + i_, Touch_Vec, 2);

            px += 80.0f;
            Touch_Vec.x = px;
            Touch_Vec.y = y;
            order_plane[i_, 2] = new GameObject();
            create_scroll_sprite(order_plane[i_, 2], "plate_buyexp" + i_, "num_y_0", Touch_Vec, 2);

            Touch_Vec.x = px + 24.0f;
            Touch_Vec.y = y;
            order_plane[i_, 3] = new GameObject();
            create_scroll_sprite(order_plane[i_, 3], "plate_buyexp" + i_, "num_y_0", Touch_Vec, 2);

            Touch_Vec.x = px + 48.0f;
            Touch_Vec.y = y;
            order_plane[i_, 4] = new GameObject();
            create_scroll_sprite(order_plane[i_, 4], "plate_buyexp" + i_, "num_y_0", Touch_Vec, 2);

            Touch_Vec.x = px + 72.0f;
            Touch_Vec.y = y;
            order_plane[i_, 5] = new GameObject();
            create_scroll_sprite(order_plane[i_, 5], "plate_buyexp" + i_, "num_y_0", Touch_Vec, 2);

            px += 100.0f;
            Touch_Vec.x = px;
            Touch_Vec.y = y;
            order_plane[i_, 6] = new GameObject();
            create_scroll_sprite(order_plane[i_, 6], "plate_buyexp" + i_, "plate_exp", Touch_Vec, 2);

            // make money definition
            px = 70f;
            if (screen_wide) px = 30f;
            if (retina_window_flg) px = 30f;

            // The price digits sit 30 px below the point digits at fixed x 70, so their x does not
            // follow the plate offset x.
            y -= 30.0f;
            Touch_Vec.x = px;
            Touch_Vec.y = y;
            order_plane[i_, 7] = new GameObject();
            create_scroll_sprite(order_plane[i_, 7], "plate_buyexp" + i_, "num_w_0", Touch_Vec, 2);

            Touch_Vec.x = px + 24.0f;
            Touch_Vec.y = y;
            order_plane[i_, 8] = new GameObject();
            create_scroll_sprite(order_plane[i_, 8], "plate_buyexp" + i_, "num_w_0", Touch_Vec, 2);

            Touch_Vec.x = px + 48.0f;
            Touch_Vec.y = y;
            order_plane[i_, 9] = new GameObject();
            create_scroll_sprite(order_plane[i_, 9], "plate_buyexp" + i_, "num_w_0", Touch_Vec, 2);

            // An extra 10 px gap separates the currency sign from the last price digit.
            Touch_Vec.x = px + 72.0f + 10.0f;
            Touch_Vec.y = y;
            order_plane[i_, 10] = new GameObject();
            create_scroll_sprite(order_plane[i_, 10], "plate_buyexp" + i_, "yen", Touch_Vec, 2);


            y -= 44.0f;
        }

        x = -10;
        if (screen_wide) x = 0;
        if (retina_window_flg) x = 0;

        // Closed weapons get only a plate with no collider, leaving their icon, level and digit
        // slots null. Open weapons always form a prefix of the list, so update_score stops at the
        // first closed row.
        for (i_ = 0; i_ < WEAPON_MAX; i_++)
        {
            int kind = change_weapon_index(i_);
            if ((weapon_open_flg >> kind & 0x01) == 0)
            {
                Touch_Vec.x = x - 220f;
                Touch_Vec.y = y;
                plane_weapon_spr[i_] = new GameObject();
                create_scroll_sprite(plane_weapon_spr[i_], "plane_weapon_" + i_, "plate_closewindow", Touch_Vec, 0);
            }
            else
            {
                // An open plate starts 78 px right of a closed one, so the level-up icon at x -
                // 216 fits at its left.
                Touch_Vec.x = x - 142f;
                Touch_Vec.y = y;
                plane_weapon_spr[i_] = new GameObject();
                create_scroll_sprite(plane_weapon_spr[i_], "plane_weapon_" + i_, "plane_weapon_" + kind, Touch_Vec, 0);
                Ngui_Lib.AddWidgetCollider(plane_weapon_spr[i_]);

                px = x - 216f;
                Touch_Vec.x = px;
                Touch_Vec.y = y - 10;
                lvup_weapon_spr[i_] = new GameObject();
                create_scroll_sprite(lvup_weapon_spr[i_], "icon_lvup_on_" + i_, "icon_lvup_on", Touch_Vec, 2);
                Ngui_Lib.AddWidgetCollider(lvup_weapon_spr[i_]);


                px = x + 110f;
                Touch_Vec.x = px;
                Touch_Vec.y = y - 17;
                level_spr[i_] = new GameObject();
                create_scroll_sprite(level_spr[i_], "level_spr_" + i_, "level_1", Touch_Vec, 2);

                px = x + 50.0f;
                Touch_Vec.x = px;
                Touch_Vec.y = y - 49.0f;
                for (j_ = 0; j_ < DIGIT_MAX; j_++)
                {
                    weapon_exp_score[i_, j_] = new GameObject();
                    create_scroll_sprite(weapon_exp_score[i_, j_], "weapon_exp_score_spr" + i_ + j_, "num_w_0", Touch_Vec, 2);
                    Touch_Vec.x += 24.0f;
                }
            }

            y -= sprite_offset_y;
        }


        // The dialog is built once and then hidden. dialog_wakeup shows it with a new frame sprite
        // and button set, and dialog_sequence hides it again.
        float dialog_height = 200f;
        float ofs_y = 60f;
        x = -10;
        if (screen_wide) x = -40;
        if (screen_wide) dialog_height = 300f;

        y = 100.0f;

        Touch_Vec.x = -320;
        Touch_Vec.y = y;
        dialog_bg_spr = new GameObject();
        // create_sprite_ajust_screen ignores Touch_Vec and centres the background at the origin,
        // so it is rescaled here to full screen width by dialog_height.
        create_sprite_ajust_screen(dialog_bg_spr, "dialog_spr", "dialog_bg", Touch_Vec, 3);
        dialog_bg_spr.transform.localScale = new Vector3(Screen.width, dialog_height, 0);

        Touch_Vec.x = 0;
        // The two guide strips are moved onto the lower and upper edges of the background, at
        // -dialog_height / 2 and +dialog_height / 2.
        Touch_Vec.y = -dialog_height / 2;
        dialog_guide_spr[0] = new GameObject();
        create_sprite_ajust_screen(dialog_guide_spr[0], "dialog_guide_spr[0]", "dialog_guide", Touch_Vec, 3);
        dialog_guide_spr[0].transform.localPosition = new Vector3(Touch_Vec.x, Touch_Vec.y, 0);

        Touch_Vec.x = 0;
        Touch_Vec.y = dialog_height / 2;
        dialog_guide_spr[1] = new GameObject();
        create_sprite_ajust_screen(dialog_guide_spr[1], "dialog_guide_spr[1]", "dialog_guide", Touch_Vec, 3);
        dialog_guide_spr[1].transform.localPosition = new Vector3(Touch_Vec.x, Touch_Vec.y, 0);

        Touch_Vec.x = -70;
        Touch_Vec.y = dialog_height / 2 - 20f;
        if (screen_wide) Touch_Vec.y = dialog_height / 2 - 40f;
        if (retina_window_flg) Touch_Vec.y = dialog_height / 2 - 30f;
        dlg_weapon_name_spr = new GameObject();
        create_sprite(dlg_weapon_name_spr, "button_yesno_spr_ok", "weapon_name_0", Touch_Vec, 4);
        // centering_sprite moves the sprite's local x to 0, so the -70 set above only decides its
        // starting position, not where it ends up.
        centering_sprite(dlg_weapon_name_spr);

        Touch_Vec.x = x - 180f;
        Touch_Vec.y = dialog_height / 2 - ofs_y;
        if (screen_wide) Touch_Vec.y = dialog_height / 2 - ofs_y * 2f;
        if (retina_window_flg) Touch_Vec.y = dialog_height / 2 - ofs_y - 20f;
        dialog_spr = new GameObject();
        create_sprite(dialog_spr, "dialog_spr", "frame_buyexp", Touch_Vec, 4);
        centering_sprite(dialog_spr);

        y = 100f;
        if (screen_wide) y = 200f;
        if (retina_window_flg) y = 110f;

        px = x - 180f;
        if (screen_wide) px = x - 130f;
        if (retina_window_flg) px = x - 190f;

        Touch_Vec.x = px;
        Touch_Vec.y = dialog_height / 2 - y;
        button_yesno_spr[0] = new GameObject();
        create_sprite(button_yesno_spr[0], "button_yesno_spr_yes", "button_yes", Touch_Vec, 4);
        Ngui_Lib.AddWidgetCollider(button_yesno_spr[0]);

        px = x + 80f;
        if (screen_wide) px = x + 120f;
        if (retina_window_flg) px = x + 120f;

        Touch_Vec.x = px;
        Touch_Vec.y = dialog_height / 2 - y;
        button_yesno_spr[1] = new GameObject();
        create_sprite(button_yesno_spr[1], "button_yesno_spr_no", "button_no", Touch_Vec, 4);
        Ngui_Lib.AddWidgetCollider(button_yesno_spr[1]);

        // sx is half the screen width, but centering_sprite then moves this OK button to x = 0, so
        // only its y from this position is kept.
        Touch_Vec.x = sx - 70;
        Touch_Vec.y = dialog_height / 2 - y;
        button_yesno_spr[2] = new GameObject();
        create_sprite(button_yesno_spr[2], "button_yesno_spr_ok", "button_back", Touch_Vec, 4);
        centering_sprite(button_yesno_spr[2]);
        Ngui_Lib.AddWidgetCollider(button_yesno_spr[2]);

        // Every dialog part starts hidden and is shown only by dialog_wakeup.
        dialog_bg_spr.SetActiveRecursively(false);
        dialog_guide_spr[0].SetActiveRecursively(false);
        dialog_guide_spr[1].SetActiveRecursively(false);
        dialog_spr.SetActiveRecursively(false);
        button_yesno_spr[0].SetActiveRecursively(false);
        button_yesno_spr[1].SetActiveRecursively(false);
        button_yesno_spr[2].SetActiveRecursively(false);

        dlg_weapon_name_spr.SetActiveRecursively(false);

        // From stage 2 on the back button is hidden, and check_equip_menu also ignores it there.
        if (GameManager.GetStageNumber() >= 2)
        {
            button_back_spr.SetActiveRecursively(false);
        }

        active_dialog = DIALOG.NO_ACTIVE;
        dialog_seq = 0;
        equip_menu = false;
        ready_flg = false;
        exit_flg = false;
        button_select_flg = false;
        return_flg = false;

        m_IosStore_init = false;
        tap_delay = 0;
        // The buy digits are fixed and filled once. update_score sets the totals, levels and
        // icons, and drag_scroll(1) places ScrollPanel and its clip window at the current scroll
        // offset.
        set_buy_exp_score();
        update_score();
        drag_scroll(1);

        // Both panels start OFFSET_SCREEN_OUT px to the right; menu_seq 0 in update slides them
        // in.
        Touch_Vec.x = offset_screen_x;
        Touch_Vec.y = 0;
        Touch_Vec.z = 0;
        Panel_Object.transform.localPosition = Touch_Vec;

        Scroll_Object.transform.localPosition = Touch_Vec;

        Ngui_Lib.scroll_ngui_parts(offset_screen_x);

        GameObject Light = GameObject.Find("Directional light");
        Light.GetComponent<Light>().color = new Color(0.2f, 0.2f, 0.2f);

        delay = 0;
    }

    /// <summary>
    /// Treats vec as the sprite's top-left corner and sets the centre to (vec.x + w/2, vec.y -
    /// h/2), with localScale equal to the pixel size. For example, a 40 by 20 sprite at (-220, 320)
    /// is centred at (-200, 310).
    /// </summary>
    private static void create_sprite(GameObject obj, string name, string spr_name, Vector3 vec, int depth)
    {
        obj.name = name;
        obj.AddComponent<UISprite>();
        if (obj.name == "title_spr")
        {
            obj.transform.parent = GameObject.Find("EquipCamera/Anchor_TL/Panel_TL").transform;
        }
        else
        {
            obj.transform.parent = GameObject.Find("EquipPanel").transform;
        }
        obj.layer = LayerMask.NameToLayer("GUI");

        UISprite uispr = (UISprite)obj.GetComponent("UISprite");
        uispr.atlas = m_atlas;
        uispr.spriteName = spr_name;
        uispr.depth = depth;

        obj.transform.position = new Vector3(0, 0, 0);

        float sprHeight = m_atlas.GetSprite(spr_name).outer.height;
        float sprWidth = m_atlas.GetSprite(spr_name).outer.width;
        obj.transform.localScale = new Vector3(sprWidth, sprHeight, 0);
        Vector3 p = new Vector3(vec.x + sprWidth / 2, vec.y - sprHeight / 2, 0);
        obj.transform.localPosition = p;
    }
    /// <summary>
    /// Unlike create_sprite, this ignores vec and uses Screen.width as the width, placing the
    /// sprite at the panel origin; callers set the final scale and position afterwards.
    /// </summary>
    private static void create_sprite_ajust_screen(GameObject obj, string name, string spr_name, Vector3 vec, int depth)
    {
        obj.name = name;
        obj.AddComponent<UISprite>();

        obj.transform.parent = GameObject.Find("EquipPanel").transform;
        obj.layer = LayerMask.NameToLayer("GUI");


        UISprite uispr = (UISprite)obj.GetComponent("UISprite");



        uispr.atlas = m_atlas;
        uispr.spriteName = spr_name;
        uispr.depth = depth;

        obj.transform.position = new Vector3(0, 0, 0);

        float sprHeight = m_atlas.GetSprite(spr_name).outer.height;
        float sprWidth = Screen.width;

        obj.transform.localScale = new Vector3(sprWidth, sprHeight, 0);
        Vector3 p = new Vector3(0, 0, 0);
        obj.transform.localPosition = p;
    }

    /// <summary>
    /// Computes width / 2 - width / 2, which is 0, so the sprite is centred horizontally on
    /// EquipPanel while keeping its y.
    /// </summary>
    private static void centering_sprite(GameObject obj)
    {
        Vector3 p;

        UISprite uispr = (UISprite)obj.GetComponent("UISprite");
        float sprWidth = m_atlas.GetSprite(uispr.spriteName).outer.width;
        p = obj.transform.localPosition;
        p.x = sprWidth / 2 - sprWidth / 2;
        obj.transform.localPosition = p;
    }

    /// <summary>
    /// Places the sprite's left edge on the left screen edge: x = -Screen.width / 2 + width / 2.
    /// For example, with a 640 px screen and a 100 px sprite, x is -270. On wide or retina flags
    /// the width is first multiplied by SCREEN_SCALE * 1.2.
    /// </summary>
    private static void aside_left_sprite(GameObject obj)
    {
        Vector3 p;
        UISprite uispr = (UISprite)obj.GetComponent("UISprite");
        float sprWidth = m_atlas.GetSprite(uispr.spriteName).outer.width;
        if (screen_wide) sprWidth *= SCREEN_SCALE * 1.2f;
        if (retina_window_flg) sprWidth *= SCREEN_SCALE * 1.2f;

        p = obj.transform.localPosition;
        p.x = -(Screen.width / 2f) + sprWidth / 2;
        obj.transform.localPosition = p;
    }

    /// <summary>
    /// Uses the same top-left placement as create_sprite, but parents to ScrollPanel on layer
    /// SCROLL_GUI, which is what the ScrollCamera raycast in check_equip_menu hits.
    /// </summary>
    private static void create_scroll_sprite(GameObject obj, string name, string spr_name, Vector3 vec, int depth)
    {
        obj.name = name;
        obj.AddComponent<UISprite>();

        obj.transform.parent = GameObject.Find("ScrollPanel").transform;
        obj.layer = LayerMask.NameToLayer("SCROLL_GUI");

        UISprite uispr = (UISprite)obj.GetComponent("UISprite");
        uispr.atlas = m_atlas;
        uispr.spriteName = spr_name;
        uispr.depth = depth;

        obj.transform.position = new Vector3(0, 0, 0);

        float sprHeight = m_atlas.GetSprite(spr_name).outer.height;
        float sprWidth = m_atlas.GetSprite(spr_name).outer.width;
        obj.transform.localScale = new Vector3(sprWidth, sprHeight, 0);

        Vector3 p = new Vector3(vec.x + sprWidth / 2, vec.y - sprHeight / 2, 0);
        obj.transform.localPosition = p;
    }

    //数字管理
    public static void set_score(NUM_KIND kind, FONT_TYPE type, int score)
    {

        // Splits the score into seven digits, most significant first, and keeps leading zeros. For
        // example, 1234 gives 0,0,0,1,2,3,4, drawn as num_w_0 through num_w_4.
        int[] DIGIT = new int[7] { 1000000, 100000, 10000, 1000, 100, 10, 1, };
        UISprite uispr;
        int i_;
        int number = score;
        int num;
        string numkind = String.Empty;

        switch (type)
        {
            case FONT_TYPE.WHITE: numkind = "num_w_"; break;
            case FONT_TYPE.GRAY: numkind = "num_g_"; break;
            case FONT_TYPE.YELLOW: numkind = "num_y_"; break;
        }

        string spr_no;
        if (kind == NUM_KIND.EXP)
        {
            for (i_ = 0; i_ < DIGIT_MAX; i_++)
            {
                num = number / DIGIT[i_];
                number = number % DIGIT[i_];
                uispr = (UISprite)exp_score_spr[i_].GetComponent("UISprite");
                spr_no = String.Empty + num;
                uispr.spriteName = numkind + spr_no;
            }
        }
        else
        {
            // Weapon counters write to the row at kind - WEAPON_00, which is a list position, not
            // a weapon kind.
            for (i_ = 0; i_ < DIGIT_MAX; i_++)
            {
                num = number / DIGIT[i_];
                number = number % DIGIT[i_];
                uispr = (UISprite)weapon_exp_score[kind - NUM_KIND.WEAPON_00, i_].GetComponent("UISprite");
                spr_no = String.Empty + num;
                uispr.spriteName = numkind + spr_no;
            }
        }
    }

    public static void set_buy_exp_score()
    {
        // Reuses the seven-entry divisor table from the middle. For points, idx starts at 3, so
        // the divisors are 1000, 100, 10, 1 and 100 becomes 0,1,0,0. For prices, idx starts at 4,
        // so 120 becomes 1,2,0.
        int[] DIGIT = new int[7] { 1000000, 100000, 10000, 1000, 100, 10, 1, };
        UISprite uispr;
        int i_;
        int number = BUY_EXP1_POINT;
        int idx = 3;
        int num;
        string spr_no;

        for (i_ = 0; i_ < 4; i_++)
        {
            num = number / DIGIT[idx];
            number = number % DIGIT[idx];
            uispr = (UISprite)order_plane[0, 2 + i_].GetComponent("UISprite");
            spr_no = String.Empty + num;
            uispr.spriteName = "num_y_" + spr_no;
            idx++;
        }

        number = BUY_EXP1_PRICE;
        idx = 4;
        for (i_ = 0; i_ < 3; i_++)
        {
            num = number / DIGIT[idx];
            number = number % DIGIT[idx];
            uispr = (UISprite)order_plane[0, 7 + i_].GetComponent("UISprite");
            spr_no = String.Empty + num;
            uispr.spriteName = "num_w_" + spr_no;
            idx++;
        }

        // Same split for the second row: 3000 gives 3,0,0,0 and 480 gives 4,8,0.
        number = BUY_EXP2_POINT;
        idx = 3;
        for (i_ = 0; i_ < 4; i_++)
        {
            num = number / DIGIT[idx];
            number = number % DIGIT[idx];
            uispr = (UISprite)order_plane[1, 2 + i_].GetComponent("UISprite");
            spr_no = String.Empty + num;
            uispr.spriteName = "num_y_" + spr_no;
            idx++;
        }

        number = BUY_EXP2_PRICE;
        idx = 4;
        for (i_ = 0; i_ < 3; i_++)
        {
            num = number / DIGIT[idx];
            number = number % DIGIT[idx];
            uispr = (UISprite)order_plane[1, 7 + i_].GetComponent("UISprite");
            spr_no = String.Empty + num;
            uispr.spriteName = "num_w_" + spr_no;
            idx++;
        }
    }

    /// <summary>
    /// Maps a centre-origin position to screen space. x is scaled and shifted by half the screen
    /// width; y gets the touch and scroll offsets minus a flag-dependent share of
    /// scroll_offset_work, then is scaled; the scale is scaled and halved. With init's values,
    /// SCREEN_SCALE is 1 and the touch offsets are 0.
    /// </summary>
    private static void Screen_Touch_Ajust(ref Vector3 pos, ref Vector3 scale)
    {
        pos.x *= SCREEN_SCALE;
        pos.x += (Screen.width / 2);
        pos.y += TOUCH_OFFSET_POS;
        pos.y += scroll_offset_y;
        if (retina_window_flg)
        {
            if (retina_window2_flg)
            {
                pos.y -= scroll_offset_work * 0.48f;
            }
            else
            {
                pos.y -= scroll_offset_work * 0.48f;
            }
        }
        else
        {
            // This band matches a screen exactly 960 px tall.
            if (Screen.height > 959.0f && Screen.height < 961.0f)
            {
                pos.y -= scroll_offset_work * 0f;

            }
            else
            {
                if (screen_wide)
                {
                    pos.y -= scroll_offset_work * 0.2f;
                }
                else
                {
                    pos.y -= scroll_offset_work * 0f;
                }
            }
        }

        pos.y *= SCREEN_SCALE;
        scale.x *= SCREEN_SCALE;
        scale.y *= SCREEN_SCALE;
        scale.x *= 0.5f;
        scale.y *= 0.5f;
    }


    private static void check_equip_menu()
    {
        // Counts down one per frame, and no tap is handled until it reaches 0; dialog_sequence
        // sets it to 10 when a dialog closes.
        if (tap_delay != 0)
        {
            tap_delay--;
            if (tap_delay < 0.0f) tap_delay = 0;
            return;
        }


        // Acts on release, and only when drag_scroll marked the press as a tap and no exit is
        // pending.
        if (Input.GetMouseButtonUp(0))
        {

            if (!button_select_flg) return;
            if (exit_flg) return;

            int i_;

            // The back button is tested through EquipCamera first, so it works outside the scroll
            // area.
            if (Ngui_Lib.HitRayAndObject_UpTrigger("EquipCamera", touch_pos))
            {

                string name;
                name = Ngui_Lib.HitRayAndObject_Result();
                if (GameManager.GetStageNumber() < 2)
                {
                    if (name == "button_back_spr")
                    {
                        dialog_wakeup(DIALOG.CONF_RETURN_TITLE);
                        return;
                    }
                }
            }
            // Integer arithmetic is used: a 960 px screen gives 960 / 6 * 5 = 800. Releases in the
            // top sixth are ignored for the list, since y counts from the bottom.
            if (touch_pos.y > Screen.height / 6 * 5) return;

            if (!Ngui_Lib.HitRayAndObject_UpTrigger("ScrollCamera", touch_pos)) return;

            string str;
            str = Ngui_Lib.HitRayAndObject_Result();

            // Closed weapons are skipped. Tapping a plate picks that weapon and ends the screen
            // through ready_flg, while the level-up icon opens a dialog only when the weapon's
            // flag says it is affordable.
            for (i_ = 0; i_ < WEAPON_MAX; i_++)
            {
                int kind = change_weapon_index(i_);
                if ((weapon_open_flg >> kind & 0x01) == 0)
                {
                    continue;
                }
                if (str == "plane_weapon_" + i_)
                {
                    select_weapon = i_;
                    Debug.Log("PRESS SELECT_WEAPON " + i_);
                    ready_flg = true;
                    exit_flg = true;
                    break;
                }

                if (weapon_levelup_plate[kind])
                {
                    if (str == "icon_lvup_on_" + i_)
                    {
                        select_weapon = i_;
                        Debug.Log("PRESS LEVELUP_WEAPON " + i_);
                        dialog_wakeup(DIALOG.LEVEL_UP);
                        MySound.Play(MySound.SOUND_LIST.SE_SELECT, MySound.SOUND_MENU.ONCE);
                        break;
                    }
                }
            }
            // The name check matches part 0 of a buy row, the only part with a collider.
            for (i_ = 0; i_ < 2; i_++)
            {
                if (str == "plate_buyexp" + i_)
                {
                    select_exp = i_;
                    Debug.Log("PRESS ODER PANEL " + i_);
                    dialog_wakeup(DIALOG.BUY_EXP);
                    MySound.Play(MySound.SOUND_LIST.SE_SELECT, MySound.SOUND_MENU.ONCE);
                    break;
                }
            }
        }
    }


    public static int get_weapon()
    {
        // Converts the chosen list position to a weapon kind, which is the index used for levels.
        return change_weapon_index(select_weapon);
    }

    public static int get_weapon_listnumber()
    {
        return select_weapon;
    }

    public static bool get_weapon_levelup()
    {
        int s_weapon;

        s_weapon = get_weapon();
        // Both arrays are indexed by kind, so this is true exactly when points were spent on the
        // chosen weapon during this visit.
        if (record_weapon_level[s_weapon] < weapon_level[s_weapon])
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool is_active()
    {
        return equip_menu;
    }

    public static void set_active(bool flg)
    {
        equip_menu = flg;
    }

    public static bool get_return_title()
    {
        return return_title_flg;
    }

    /// <summary>
    /// Turns off the ScrollPanel colliders so the list cannot be hit while a dialog is up, shows
    /// the frame and buttons for the kind, and resets dialog_seq to 0.
    /// </summary>
    private static void dialog_wakeup(DIALOG kind)
    {
        UISprite uispr = null;

        active_dialog = kind;

        Vector3 vec = new Vector3(0, 0, 0);
        vec.z = 0.0f;
        Ngui_Lib.sprite_BoxCollider_Active("ScrollPanel", false);

        dialog_bg_spr.SetActiveRecursively(true);
        dialog_guide_spr[0].SetActiveRecursively(true);
        dialog_guide_spr[1].SetActiveRecursively(true);
        dialog_spr.SetActiveRecursively(true);

        switch (kind)
        {
            case DIALOG.LEVEL_UP:			
                button_yesno_spr[0].SetActiveRecursively(true);
                button_yesno_spr[1].SetActiveRecursively(true);
                button_yesno_spr[2].SetActiveRecursively(false);
                dlg_weapon_name_spr.SetActiveRecursively(true);
                uispr = (UISprite)dialog_spr.GetComponent("UISprite");
                uispr.spriteName = "frame_levelup_ok";
                uispr = (UISprite)dlg_weapon_name_spr.GetComponent("UISprite");
                int kind_ = change_weapon_index(select_weapon);
                uispr.spriteName = "weapon_name_" + kind_;
                select_dialog_type = kind;
                break;
            case DIALOG.BUY_EXP:
                button_yesno_spr[0].SetActiveRecursively(true);
                button_yesno_spr[1].SetActiveRecursively(true);
                button_yesno_spr[2].SetActiveRecursively(false);
                dlg_weapon_name_spr.SetActiveRecursively(false);
                uispr = (UISprite)dialog_spr.GetComponent("UISprite");
                uispr.spriteName = "frame_buyexp";
                select_dialog_type = kind;
                break;
            // select_dialog_type is left unchanged here, so dialog_sequence keeps following the
            // LEVEL_UP branch while only the OK button is shown.
            case DIALOG.CONF_LEVELUP:
                button_yesno_spr[0].SetActiveRecursively(false);
                button_yesno_spr[1].SetActiveRecursively(false);
                button_yesno_spr[2].SetActiveRecursively(true);
                dlg_weapon_name_spr.SetActiveRecursively(true);
                uispr = (UISprite)dialog_spr.GetComponent("UISprite");
                uispr.spriteName = "frame_levelup";
                break;
            case DIALOG.CONF_RETURN_TITLE:
                button_yesno_spr[0].SetActiveRecursively(true);
                button_yesno_spr[1].SetActiveRecursively(true);
                button_yesno_spr[2].SetActiveRecursively(false);
                uispr = (UISprite)dialog_spr.GetComponent("UISprite");
                uispr.spriteName = "frame_return_title";
                select_dialog_type = kind;
                // exit_flg blocks list taps; in this flow only a "no" answer in dialog_check_yesno
                // clears it.
                exit_flg = true;
                return_flg = false;
                break;
        }
        dialog_seq = 0;
    }

    /// <summary>
    /// Returns 0 for yes, 1 for no and -1 when nothing was hit. It reacts on press, whereas list
    /// taps react on release.
    /// </summary>
    private static int dialog_check_yesno()
    {
        int ret = -1;

        if (Input.GetMouseButtonDown(0))
        {
            if (!Ngui_Lib.HitRayAndObject("EquipCamera")) return ret;

            string name;
            name = Ngui_Lib.HitRayAndObject_Result();
            if (name == "button_yesno_spr_yes")
            {
                ret = 0;
                Debug.Log("CHECK_YES");
                MySound.Play(MySound.SOUND_LIST.SE_SELECT, MySound.SOUND_MENU.ONCE);
                return ret;
            }
            if (name == "button_yesno_spr_no")
            {
                ret = 1;
                Debug.Log("CHECK_NO");
                MySound.Play(MySound.SOUND_LIST.SE_CANCEL, MySound.SOUND_MENU.ONCE);
                exit_flg = false;
                return ret;
            }
        }
        return ret;
    }

    /// <summary>
    /// Returns 0 only on a press that hits the OK button, and -1 otherwise.
    /// </summary>
    private static int dialog_check_ok()
    {
        int ret = -1;

        if (Input.GetMouseButtonDown(0))
        {
            if (!Ngui_Lib.HitRayAndObject("EquipCamera")) return ret;

            string name;
            name = Ngui_Lib.HitRayAndObject_Result();

            if (name == "button_yesno_spr_ok")
            {
                ret = 0;
                Debug.Log("CHECK_YES");
                MySound.Play(MySound.SOUND_LIST.SE_SELECT, MySound.SOUND_MENU.ONCE);
            }
        }

        return ret;
    }

    /// <summary>
    /// State machine run every frame while a dialog is active: 0 waits for yes or no, 1 applies the
    /// change and saves, 2 closes the dialog, 3 starts a purchase, and 4 waits for the store. The
    /// store reports back into 1 on success and 2 otherwise.
    /// </summary>
    private static void dialog_sequence()
    {
        int chak = -1;

        // Because select_dialog_type stays LEVEL_UP during CONF_LEVELUP, yes/no input is still
        // polled then; with those buttons hidden it returns -1.
        if (active_dialog == DIALOG.BUY_EXP || active_dialog == DIALOG.CONF_RETURN_TITLE || select_dialog_type == DIALOG.LEVEL_UP)
            chak = dialog_check_yesno();

        switch (dialog_seq)
        {
            case 0:
                if (chak == -1) break;
                if (select_dialog_type == DIALOG.BUY_EXP)
                {
                    if (chak == 1)
                    {
                        dialog_seq = 2;
                    }
                    else if (chak == 0)
                    {
                        dialog_seq = 3;
                    }
                    else
                    {
                    }
                }
                else if (select_dialog_type == DIALOG.CONF_RETURN_TITLE)
                {
                    if (chak == 1)
                    {
                        dialog_seq = 2;
                    }
                    else if (chak == 0)
                    {
                        dialog_seq = 2;
                        return_flg = true;
                    }
                    else
                    {
                    }
                }
                else if (select_dialog_type == DIALOG.LEVEL_UP)
                {
                    if (chak == 1)
                    {
                        dialog_seq = 2;
                    }
                    else if (chak == 0)
                    {
                        // dialog_wakeup resets dialog_seq to 0, so state 1 has to be set after the
                        // call.
                        dialog_wakeup(DIALOG.CONF_LEVELUP);
                        dialog_seq = 1;
                    }
                    else
                    {
                    }
                }
                else
                {
                    // Any other flow goes straight to state 1, which then only saves, refreshes
                    // and closes.
                    dialog_seq = 1;
                    break;
                }
                break;
            case 1:
                if (select_dialog_type == DIALOG.LEVEL_UP)
                {
                    // The level-up is applied only once the OK press arrives. For example, at
                    // level 3 it costs (1 << 2) * 100 = 400 points, total_exp is clamped at 0, and
                    // the level is capped at 6.
                    if (dialog_check_ok() == -1) break;
                    int kind_;
                    kind_ = change_weapon_index(select_weapon);
                    total_exp -= (1 << (weapon_level[kind_] - 1)) * LEVELUP_EXP_RATE;
                    if (total_exp < 0) total_exp = 0;
                    weapon_level[kind_]++;

                    if (weapon_level[kind_] >= WEAPON_LEVEL_MAX)
                    {
                        weapon_level[kind_] = WEAPON_LEVEL_MAX;
                    }
                }
                // BUY_EXP reaches this state only from state 4 after a successful purchase, so
                // points are added without a further tap.
                if (select_dialog_type == DIALOG.BUY_EXP)
                {
                    if (select_exp == 0)
                    {
                        total_exp += BUY_EXP1_POINT;
                        keep_total_exp += BUY_EXP1_POINT;
                    }
                    if (select_exp == 1)
                    {
                        total_exp += BUY_EXP2_POINT;
                        keep_total_exp += BUY_EXP2_POINT;
                    }
                    // 9999999 is the largest value the seven digit sprites can show.
                    if (total_exp >= 9999999) total_exp = 9999999;
                    if (keep_total_exp >= 9999999) keep_total_exp = 9999999;
                }

                Save();
                update_score();
                dialog_seq = 2;

                break;
            // Closes every dialog part, re-enables list colliders and blocks taps for 10 frames,
            // so the closing press is not read as a list tap.
            case 2:
                dialog_spr.SetActiveRecursively(false);
                button_yesno_spr[0].SetActiveRecursively(false);
                button_yesno_spr[1].SetActiveRecursively(false);
                button_yesno_spr[2].SetActiveRecursively(false);
                dlg_weapon_name_spr.SetActiveRecursively(false);
                dialog_bg_spr.SetActiveRecursively(false);
                dialog_guide_spr[0].SetActiveRecursively(false);
                dialog_guide_spr[1].SetActiveRecursively(false);
                dialog_spr.SetActiveRecursively(false);

                active_dialog = DIALOG.NO_ACTIVE;
                dialog_seq = 0;

                tap_delay = 10;
                Ngui_Lib.sprite_BoxCollider_Active("ScrollPanel", true);
                break;
            // The dialog is hidden, but active_dialog stays BUY_EXP, so list input stays blocked
            // while the store works; the buy row number is passed as the product choice.
            case 3:
                dialog_spr.SetActiveRecursively(false);
                button_yesno_spr[0].SetActiveRecursively(false);
                button_yesno_spr[1].SetActiveRecursively(false);
                button_yesno_spr[2].SetActiveRecursively(false);
                dlg_weapon_name_spr.SetActiveRecursively(false);
                dialog_bg_spr.SetActiveRecursively(false);
                dialog_guide_spr[0].SetActiveRecursively(false);
                dialog_guide_spr[1].SetActiveRecursively(false);
                dialog_spr.SetActiveRecursively(false);
                MonoSingleton<Stg2StoreMan>.instance.Purchase(select_exp);

                dialog_seq = 4;
                break;
            // Polls each frame until the store is no longer waiting; IsResult then decides whether
            // the points are granted.
            case 4:
                if (!MonoSingleton<Stg2StoreMan>.instance.IsWait())
                {
                    if (MonoSingleton<Stg2StoreMan>.instance.IsResult())
                    {
                        dialog_seq = 1;
                    }
                    else
                    {
                        dialog_seq = 2;
                    }
                }
                break;
        }
    }



    /// <summary>
    /// Refreshes the top total and every open row in list order: the level sprite, the level-up
    /// icon and the cost digits, white when affordable and gray otherwise.
    /// </summary>
    public static void update_score()
    {

        UISprite uispr = null;

        set_score(NUM_KIND.EXP, FONT_TYPE.WHITE, total_exp);

        for (int i_ = 0; i_ < WEAPON_MAX; i_++)
        {
            int kind = change_weapon_index(i_);

            // Open weapons form a prefix of the list, so the first closed row ends the loop before
            // any null sprite slot is reached.
            if ((weapon_open_flg >> kind & 0x01) == 0)
            {
                break;
            }

            // The flag is false at the maximum level or when the next cost, (1 << (level - 1)) *
            // 100, exceeds total_exp. For example, at level 4 with 700 points the cost is 800, so
            // the flag is false.
            if (weapon_level[kind] >= WEAPON_LEVEL_MAX)
            {
                weapon_levelup_plate[kind] = false;
            }
            else if (((1 << weapon_level[kind] - 1) * LEVELUP_EXP_RATE) > total_exp)
            {
                weapon_levelup_plate[kind] = false;
            }
            else
            {
                weapon_levelup_plate[kind] = true;
            }
            uispr = (UISprite)level_spr[i_].GetComponent("UISprite");
            uispr.spriteName = "level_" + weapon_level[kind];
            uispr = (UISprite)lvup_weapon_spr[i_].GetComponent("UISprite");
            if (weapon_levelup_plate[kind])
            {
                uispr.spriteName = "icon_lvup_on";
            }
            else
            {
                uispr.spriteName = "icon_lvup_off";
            }

            if (weapon_levelup_plate[kind])
            {
                set_score(NUM_KIND.WEAPON_00 + i_, FONT_TYPE.WHITE, (1 << (weapon_level[kind] - 1)) * LEVELUP_EXP_RATE);
            }
            else
            {
                // At the maximum the gray cost is shown as zero, since no further level-up
                // exists.
                if (weapon_level[kind] >= WEAPON_LEVEL_MAX)
                {
                    set_score(NUM_KIND.WEAPON_00 + i_, FONT_TYPE.GRAY, 0);
                }
                else
                {
                    set_score(NUM_KIND.WEAPON_00 + i_, FONT_TYPE.GRAY, (1 << (weapon_level[kind] - 1)) * LEVELUP_EXP_RATE);
                }
            }

        }
    }

    /// <summary>
    /// SUB_LEVEL_0 to SUB_LEVEL_8 hold the levels by weapon kind, minus one; EXP holds the
    /// spendable points and TOTAL_EXP the bought total.
    /// </summary>
    private static void Save()
    {
        PlayerData.GetInstance().Set((int)PlayerData.DATA_KEY.EXP, total_exp);
        PlayerData.GetInstance().Set((int)PlayerData.DATA_KEY.TOTAL_EXP, keep_total_exp);

        PlayerData.GetInstance().Set((int)PlayerData.DATA_KEY.SUB_LEVEL_0, weapon_level[0] - 1);
        PlayerData.GetInstance().Set((int)PlayerData.DATA_KEY.SUB_LEVEL_1, weapon_level[1] - 1);
        PlayerData.GetInstance().Set((int)PlayerData.DATA_KEY.SUB_LEVEL_2, weapon_level[2] - 1);
        PlayerData.GetInstance().Set((int)PlayerData.DATA_KEY.SUB_LEVEL_3, weapon_level[3] - 1);
        PlayerData.GetInstance().Set((int)PlayerData.DATA_KEY.SUB_LEVEL_4, weapon_level[4] - 1);
        PlayerData.GetInstance().Set((int)PlayerData.DATA_KEY.SUB_LEVEL_5, weapon_level[5] - 1);
        PlayerData.GetInstance().Set((int)PlayerData.DATA_KEY.SUB_LEVEL_6, weapon_level[6] - 1);
        PlayerData.GetInstance().Set((int)PlayerData.DATA_KEY.SUB_LEVEL_7, weapon_level[7] - 1);
        PlayerData.GetInstance().Set((int)PlayerData.DATA_KEY.SUB_LEVEL_8, weapon_level[8] - 1);

        Debug.Log("SAVE WEAPON LEVEL [0] " + (weapon_level[0] - 1));
        Debug.Log("SAVE WEAPON LEVEL [1] " + (weapon_level[1] - 1));
        Debug.Log("SAVE WEAPON LEVEL [2] " + (weapon_level[2] - 1));
        Debug.Log("SAVE WEAPON LEVEL [3] " + (weapon_level[3] - 1));
        Debug.Log("SAVE WEAPON LEVEL [4] " + (weapon_level[4] - 1));
        Debug.Log("SAVE WEAPON LEVEL [5] " + (weapon_level[5] - 1));
        Debug.Log("SAVE WEAPON LEVEL [6] " + (weapon_level[6] - 1));
        Debug.Log("SAVE WEAPON LEVEL [7] " + (weapon_level[7] - 1));
        Debug.Log("SAVE WEAPON LEVEL [8] " + (weapon_level[8] - 1));

        PlayerData.GetInstance().Save();
    }

    /// <summary>
    /// With update == 1, it only places ScrollPanel and the clip window and clears the tap mark.
    /// Otherwise it tracks a held press: the first frame marks a possible tap, later frames scroll
    /// by the vertical delta and drop the tap mark after 20 px of movement.
    /// </summary>
    public static void drag_scroll(int update)
    {
        UIPanel pan;
        GameObject ScrollObject = GameObject.Find("ScrollPanel");
        pan = (UIPanel)ScrollObject.GetComponent("UIPanel");

        if (update == 1)
        {

            ScrollObject.transform.localPosition = new Vector3(0.0f, scroll_offset_y + scroll_window_offse_pos_y, 0.0f);
            // The clip centre at -scroll_offset_y cancels the panel's own offset, so the visible
            // window stays fixed on screen while the content moves.
            pan.clipRange = new Vector4(0.0f, -scroll_offset_y, 0.0f, SCROLL_WINDOW_RECT_HEIGHT);
            button_select_flg = false;
            return;
        }

        // Decremented only while nonzero. A press is marked as a tap only when it starts at 0.
        if (delay != 0) delay--;

        if (Input.GetMouseButton(0))
        {
            if (!drag_flg)
            {
                drag_flg = true;
                drag_pos_y = touch_pos.y;
                drag_start_pos = touch_pos;
                if (delay == 0)
                {
                    button_select_flg = true;
                }

            }
            else
            {
                // Movement of more than 20 px from where the press began turns the tap into a
                // drag, so check_equip_menu ignores the release.
                if (Mathf.Abs(drag_start_pos.y - touch_pos.y) > 20)
                {
                    button_select_flg = false;
                }
                // If the finger goes from y 300 to 340, drag_pos_y - touch_pos.y is -40, so both
                // offsets grow by 40 and the content moves up with the finger.
                scroll_offset_y -= (drag_pos_y - touch_pos.y);
                scroll_offset_work -= (drag_pos_y - touch_pos.y);

                if (scroll_offset_work < 0) scroll_offset_work = 0;

                if (scroll_offset_work > (SCROLL_LIMIT_BOTTOM - SCROLL_LIMIT_TOP))
                {
                    scroll_offset_work = SCROLL_LIMIT_BOTTOM - SCROLL_LIMIT_TOP;
                }

                // The clamps are applied after the update, so a fast drag stops exactly at a
                // limit.
                if (scroll_offset_y > SCROLL_LIMIT_BOTTOM)
                {
                    scroll_offset_y = SCROLL_LIMIT_BOTTOM;
                }
                if (scroll_offset_y < SCROLL_LIMIT_TOP)
                {
                    scroll_offset_y = SCROLL_LIMIT_TOP;
                }

                drag_pos_y = touch_pos.y;
            }
            ScrollObject.transform.localPosition = new Vector3(0.0f, scroll_offset_y + scroll_window_offse_pos_y, 0.0f);
            // The clip centre gets a flag-dependent share of scroll_offset_work: 0.42 on retina,
            // -0.025 otherwise, and 0.20 on a wide screen.
            if (screen_wide == false)
            {
                if (retina_window_flg)
                {
                    pan.clipRange = new Vector4(0.0f, -scroll_offset_y + scroll_offset_work * 0.42f, 0.0f, SCROLL_WINDOW_RECT_HEIGHT);
                }
                else
                {
                    if (Screen.height > 959.0f && Screen.height < 961.0f)
                    {
                        pan.clipRange = new Vector4(0.0f, -scroll_offset_y - scroll_offset_work * 0.025f, 0.0f, SCROLL_WINDOW_RECT_HEIGHT);

                    }
                    else
                    {
                        pan.clipRange = new Vector4(0.0f, -scroll_offset_y - scroll_offset_work * 0.025f, 0.0f, SCROLL_WINDOW_RECT_HEIGHT);
                    }
                }
            }
            else
            {
                pan.clipRange = new Vector4(0.0f, -scroll_offset_y + scroll_offset_work * 0.20f, 0.0f, SCROLL_WINDOW_RECT_HEIGHT);
            }

        }
        else
        {
            // Releasing resets the press, so the next press starts a new drag and tap check.
            drag_flg = false;
        }
    }

    public static void update()
    {
        switch (menu_seq)
        {
            case 0:
                // Eases in by multiplying by 0.75 each frame. From 1000, it takes 33 frames to
                // fall below 0.1, after which it snaps to 0 and input begins.
                offset_screen_x *= 0.75f;
                if (offset_screen_x < 0.1f)
                {
                    offset_screen_x = 0;
                    menu_seq++;
                    ready_flg = false;
                }
                // The panels are looked up again each frame before being moved.
                Panel_Object = GameObject.Find("EquipPanel");
                Scroll_Object = GameObject.Find("ScrollPanel");
                return_title_flg = false;

                Vector3 Touch_Vec;
                Touch_Vec.x = offset_screen_x;
                Touch_Vec.y = 0;
                Touch_Vec.z = 0;
                Panel_Object.transform.localPosition = Touch_Vec;
                Touch_Vec.y = scroll_offset_y;
                Scroll_Object.transform.localPosition = Touch_Vec;


                Ngui_Lib.scroll_ngui_parts(offset_screen_x);

                break;
            case 1:
                touch_pos = Input.mousePosition;

                // Each frame handles either list input or the dialog, never both. A weapon pick
                // ends the interactive state before any scrolling.
                if (active_dialog == DIALOG.NO_ACTIVE)
                {
                    check_equip_menu();
                    if (ready_flg)
                    {
                        menu_seq = 2;
                        break;
                    }
                    else
                    {
                        drag_scroll(0);
                    }
                }
                else
                {
                    dialog_sequence();
                }
                // return_flg is read only after the dialog has closed, so Save runs once and the
                // screen then slides out.
                if (active_dialog == DIALOG.NO_ACTIVE)
                {
                    if (return_flg)
                    {
                        Save();
                        return_title_flg = true;
                        menu_seq = 2;
                    }
                }
                break;
            case 2:

                // The position is applied before adding 60, so the drawn offset lags one step.
                // Starting from 0, the 17th call reaches 1020, which passes OFFSET_SCREEN_OUT.
                Touch_Vec.x = offset_screen_x;
                Touch_Vec.y = 0;
                Touch_Vec.z = 0;
                Panel_Object.transform.localPosition = Touch_Vec;
                Touch_Vec.y = scroll_offset_y;
                Scroll_Object.transform.localPosition = Touch_Vec;


                offset_screen_x += 60;

                Ngui_Lib.scroll_ngui_parts(offset_screen_x);
                if (offset_screen_x > OFFSET_SCREEN_OUT)
                {
                    // Once set, is_active reports true; callers then read get_weapon or
                    // get_return_title to know why the screen ended.
                    equip_menu = true;
                }
                break;
        }
    }

    /// <summary>
    /// Takes a weapon kind and returns the zero-based level that Save stores.
    /// </summary>
    public static int get_weapon_level(int type)
    {
        return weapon_level[type] - 1;
    }
    /// <summary>
    /// Derives which weapons are unlocked from the sum of five saved counters, and also stores the
    /// unlock bitmask (OPEN_WEAPON_KIND) and the title bitmask.
    /// </summary>
    public static void check_weapon_open()
    {
        int i_;
        int count = 0;
        int flg = 0;

        weapon_open_flg = 0;

        count += PlayerData.GetInstance().Get((int)PlayerData.DATA_KEY.STATUS_0_HOURS);
        count += PlayerData.GetInstance().Get((int)PlayerData.DATA_KEY.STATUS_1_HOURS);
        count += PlayerData.GetInstance().Get((int)PlayerData.DATA_KEY.STATUS_2_HOURS);
        count += PlayerData.GetInstance().Get((int)PlayerData.DATA_KEY.STATUS_3_HOURS);
        count += PlayerData.GetInstance().Get((int)PlayerData.DATA_KEY.STATUS_4_HOURS);

        // Thresholds by list position. flg becomes the last position whose threshold count
        // reaches; for example, a count of 75 passes 0, 30 and 60, so flg = 2.
        int[] kill_boss_counts = new int[] { 0, 30, 60, 90, 120, 150, 180, 210, 240, 999999 };

        if (kill_boss_counts[WEAPON_MAX - 1] <= count)
        {
            //最終ステージをクリアしていればフラグ全開
            flg = WEAPON_MAX - 1;
        }
        else
        {

            for (i_ = 0; i_ < WEAPON_MAX; i_++)
            {
                if (count >= kill_boss_counts[i_])
                {
                    flg = i_;
                }
            }

        }

        Debug.Log("Count " + count + ":" + flg);


        int titles = 0;
        int no;
        // Sets title bits 1 through flg: for flg = 2 that is 2 + 4 = 6. Bit 0 is never set here.
        for (no = 1; no <= flg; no++)
        {
            titles |= (1 << no);
        }

        PlayerData.set_title_message(titles);



        //実際に持たせている武器
        int weapons = 0;
        // Opens list positions 0 through flg by their kinds. For flg = 2 those are kinds 5, 8 and
        // 2, so weapons = 32 + 256 + 4 = 292.
        for (no = 0; no <= flg; no++)
        {
            int kind = change_weapon_index(no);
            weapons |= (1 << kind);
        }
        PlayerData.GetInstance().Set((int)PlayerData.DATA_KEY.OPEN_WEAPON_KIND, weapons);
        weapon_open_flg = weapons;

        // Keeps the kind of list position 0 open in the in-memory mask.
        weapon_no = change_weapon_index(0);
        weapon_open_flg |= 1 << weapon_no;
    }

    /// <summary>
    /// Maps a list position to a weapon kind. Positions 0 to 8 give 5, 8, 2, 6, 3, 7, 4, 0 and 1,
    /// each kind once; any other input gives 0.
    /// </summary>
    public static int change_weapon_index(int no)
    {
        int kind = 0;
        switch (no)
        {
            case 0:
                kind = 5;
                break;
            case 1:
                kind = 8;
                break;
            case 2:
                kind = 2;
                break;
            case 3:
                kind = 6;
                break;
            case 4:
                kind = 3;
                break;
            case 5:
                kind = 7;
                break;
            case 6:
                kind = 4;
                break;
            case 7:
                kind = 0;
                break;
            case 8:
                kind = 1;
                break;
        }
        return kind;
    }
}
