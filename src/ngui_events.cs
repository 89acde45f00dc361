/*
 * Runs a scrolling stage-select screen for ten event stages, each with five level trophies, built
 * from NGUI sprites. init loads the atlas and calls check_event_open, which rebuilds the per-stage
 * bit words in event_list from saved PlayerData. init then creates fixed sprites on the "Panel"
 * object and a grid of plates and trophies on "ScrollPanel", hides the message window, and lets
 * set_param pick each sprite from its stage word. update runs once per frame: while a message
 * window is up it only polls that window's buttons, otherwise it drags the list, checks taps on
 * plates and trophies, and checks the back button. Callers read the outcome through the getters,
 * and set_clear_bit records a cleared level; all state is static, so init must run first.
 */
using UnityEngine;

public class ngui_events : MonoBehaviour {

	/// <summary>
	/// Bits of the saved OPEN_WEAPON_KIND value that check_event_open tests; WEAPON_KIND_COMPLETE
	/// has the nine low bits set and must match the whole value exactly.
	/// </summary>
	private static  int   WEAPON_KIND_BOOMERANG		   =0x0008;
	private static  int   WEAPON_KIND_WAVE			   =0x0010;
	private static  int   WEAPON_KIND_COMPLETE		   =0x01ff;

	/// <summary>
	/// init resets this to 1 and TOUCH_OFFSET_POS to 0, so after init the touch-adjust helpers
	/// leave x unscaled and y unshifted.
	/// </summary>
	private static  float SCREEN_SCALE				   =1.3f;
	/// <summary>
	/// SCROLL_WINDOW_RECT_HEIGHT is the height of the scroll panel's clip range; drag_scroll keeps
	/// scroll_offset_y between SCROLL_LIMIT_TOP and SCROLL_LIMIT_BOTTOM, so the list can move 1110
	/// units in all.
	/// </summary>
	private static  float SCROLL_WINDOW_RECT_HEIGHT      =600;
	private static  float SCROLL_LIMIT_TOP               =-10;
	private static  float SCROLL_LIMIT_BOTTOM            =1100;
	private static  float TOUCH_OFFSET_POS               =20;

	/// <summary>
	/// Layout of each event_list word: bit n marks level n cleared, matching set_clear_bit's
	/// 1&lt;&lt;level_no (level 0 is 0x0001, level 4 is 0x0010), and 0x0020 marks the stage as
	/// open.
	/// </summary>
	private static  int  EVENT_LIST_VERYEASY_CLEAR_BIT		 =0x0001;
	private static  int  EVENT_LIST_EASY_CLEAR_BIT			 =0x0002;
	private static  int  EVENT_LIST_NORMAL_CLEAR_BIT		 =0x0004;
	private static  int  EVENT_LIST_HARD_CLEAR_BIT			 =0x0008;
	private static  int  EVENT_LIST_VERYHARD_CLEAR_BIT	 =0x0010;
	private static  int  EVENT_LIST_OPEN_BIT				 =0x0020;

	/// <summary>
	/// True from the press frame until the mouse is released; drag_scroll uses it to tell the first
	/// frame of a press from the frames after it.
	/// </summary>
	private static bool drag_flg;

	private static float  scroll_offset_y;
	private static float  drag_pos_y;

	private static bool scroll_off_flg;
	/// <summary>
	/// Armed on a press only while delay is 0, and cleared once the pointer moves more than 20
	/// units from the press point or the button is up; a release counts as a tap only while it is
	/// still set.
	/// </summary>
	private static bool button_select_flg;

	private static bool	retina_window_flg;
	private static bool	retina_window2_flg;

	/// <summary>
	/// Once set, update returns at its start, so the screen stops reacting; in the code shown only
	/// init clears it.
	/// </summary>
	private static bool select_event_flg;
	private static bool events_return_title;

	private static bool message_window_flg;
	private static bool descriptive_flg;
	private static bool event_start_flg;
	private static bool buy_event_flg;

	private static int	descriptive_no;
   
   //Sprites
	private static UIAtlas m_atlas;

	private static Vector3 touch_pos;
			   
	/// <summary>
	/// Sizes of the arrays below: EVENT_NUM rows of plates and trophies, LEVEL_NUM trophies per row
	/// (the loops use a literal 5), and WINDOW_PARTS_NUM entries in message_window.
	/// </summary>
	private static int	EVENT_NUM		=10;
	private static int  LEVEL_NUM		=5;
	private static int WINDOW_PARTS_NUM	=7;

	private static float offset_screen_x;
	/// <summary>
	/// Set to 10 after a tap hits the scroll camera and counted down once per drag_scroll(0) call;
	/// a press that starts while it is nonzero cannot become a tap.
	/// </summary>
	private static int  delay;
	private static int  cnt;
	/// <summary>
	/// One bit word per stage, laid out as in the EVENT_LIST_ constants and indexed by stage number
	/// 0 to 9.
	/// </summary>
	private static int[]  event_list;

	private static int  event_no;
	private static int  level_no;
				  
	private static float drag_start_pos;

   // Resources
	private static GameObject title_spr;	
	private static GameObject back_button_spr;

	private static GameObject[]	   cursor_button_spr;
	/// <summary>
	/// [i,0] is the stage's name plate, which takes taps, and [i,1] is the title drawn on it;
	/// button_trophy[i,n] is level n of stage i.
	/// </summary>
	private static GameObject[,]	plate_event_name;
	private static GameObject[,]	button_trophy;

	/// <summary>
	/// Index 0 is the stretched base, 1 and 2 the guide bars, 3 the text, 4 and 5 the yes and no
	/// buttons, and 6 the back button; message_window_parts holds the four plane icons of the
	/// description view.
	/// </summary>
	private static GameObject[]	message_window;
	private static GameObject[]	message_window_parts;

	private static Ngui_Lib		 ngui;
   
    public static void init() {

		ngui=new Ngui_Lib();
		ngui.init("material/event_atlas");

		TOUCH_OFFSET_POS=0;

		SCREEN_SCALE=1;

		Vector3 vec;
		
		// The atlas prefab is instantiated so every create_ helper can read sprite sizes from
		// m_atlas; outside Japanese only the material is swapped, while sprite names and sizes
		// still come from the same atlas.
		GameObject atlas_obj=(GameObject)Instantiate(Resources.Load("material/event_atlas", typeof(GameObject)));
		m_atlas=(UIAtlas)atlas_obj.GetComponent("UIAtlas");
        if (Application.systemLanguage != SystemLanguage.Japanese)
        {
            m_atlas.spriteMaterial = (Material)Resources.Load("material/Event_mat_en");
        }

		float w_left,w_right,h_top,h_bottom;
		
		// Screen edges in panel coordinates, with the origin at the screen centre.
		w_left  =-Screen.width /2f;
		w_right =Screen.width /2f;
		h_top	=Screen.height/2f;
		h_bottom=-Screen.height/2f;
		

			
		// Must run before set_param and before the sprites below are named from stage data,
		// because it creates event_list.
		check_event_open();
		
	//Sprites
   		cursor_button_spr  =new GameObject[2];
		
		plate_event_name   =new GameObject[EVENT_NUM,2];
		button_trophy	   =new GameObject[EVENT_NUM,LEVEL_NUM];
		
		message_window		=new GameObject[WINDOW_PARTS_NUM];
		message_window_parts=new GameObject[4];

//Unscroll sprite

		vec.x=0;
		vec.y=0;
		vec.z=0;
		title_spr=new GameObject();
		ngui.create_sprite(title_spr,"title_spr","title",vec,0,Ngui_Lib.POS.TL);
		Ngui_Lib.AddWidgetCollider(title_spr);

		vec.x=0;
		vec.y=0;
		vec.z=0;
		back_button_spr=new GameObject();
		ngui.create_sprite(back_button_spr,"back_button_spr","back_button",vec,0,Ngui_Lib.POS.TR);
		Ngui_Lib.AddWidgetCollider(back_button_spr);

		

		vec.x=20;
		vec.y=300;
		vec.z=0;
		cursor_button_spr[0]=new GameObject();
		ngui.create_sprite(cursor_button_spr[0],"cursor_button_spr[0]","cursor_up",vec,0,Ngui_Lib.POS.R);

		float cursr_height1=m_atlas.GetSprite("cursor_up").outer.height;
		float cursr_width1=m_atlas.GetSprite("cursor_up").outer.width;
		// Overrides the full-size scale set by create_sprite, so the up arrow is drawn at half its
		// atlas size; the down arrow below gets the same treatment.
		cursor_button_spr[0].transform.localScale=new Vector3(cursr_width1*0.5f,cursr_height1*0.5f,0);

		vec.x=20;
		vec.y=-320;
		vec.z=0;
		cursor_button_spr[1]=new GameObject();
		ngui.create_sprite(cursor_button_spr[1],"cursor_button_spr[1]","cursor_down",vec,0,Ngui_Lib.POS.R);

		float cursr_height2=m_atlas.GetSprite("cursor_down").outer.height;
		float cursr_width2=m_atlas.GetSprite("cursor_down").outer.width;
		cursor_button_spr[1].transform.localScale=new Vector3(cursr_width2*0.5f,cursr_height2*0.5f,0);

//Scroll window

		float vec_y=400;
		// Row layout traced: the first plate's top edge is at y=300 and its title sits 14 right
		// and 20 lower. The trophies sit 70 lower at y=230, with left edges at x=-240, -147, -54,
		// 39 and 132. The next plate is 100 lower again, so each row is 170 units below the
		// previous one.
		float vec_x=-240;

		vec_y-=100;

		for(int i=0;i<EVENT_NUM;i++){
			
			plate_event_name[i,0]=new GameObject();
			vec.x=vec_x;
			vec.y=vec_y;
			vec.z=0;
			// Depths -1, 0 and 1 draw the plate behind its title and trophies.
			create_scroll_sprite(plate_event_name[i,0],"plate_event_name"+i,"window_eventname_open",vec,-1);
			Ngui_Lib.AddWidgetCollider(plate_event_name[i,0]);
			
			plate_event_name[i,1]=new GameObject();
			vec.x=vec_x+14;
			vec.y=vec_y-20;
			vec.z=0;
			create_scroll_sprite(plate_event_name[i,1],"plate_event_title","event_title_"+i,vec,0);
			
	//Ç®É§ÉçÉVÅ[

			vec.x=vec_x;
			vec_y-=70;
			for(int n=0;n<5;n++){
				button_trophy[i,n]=new GameObject();
				vec.y=vec_y;
				vec.z=0;
				// The name encodes stage and level as i*10+n, so stage 3 level 2 is
				// "button_trophy_32"; check_touch_button rebuilds the name with the same formula.
				// set_param later replaces the closed sprite for open stages.
				create_scroll_sprite(button_trophy[i,n],"button_trophy_"+(i*10+n),"trophy_close_"+n,vec,1);
				Ngui_Lib.AddWidgetCollider(button_trophy[i,n]);
				vec.x+=93;
			}	

			vec_y-=100;
		}
		
		vec_y=90;
				
//message windows

		vec.x=w_left;
		// Entries 0 to 2 use create_sprite_ajust_screen, so starting at the left edge they stretch
		// across the full screen width. Entries 0 to 3 share one name; the hit tests in this class
		// match only the names of entries 4 to 6.
		vec.y=vec_y;
		vec.z=0;
		message_window[0]=new GameObject();
		create_sprite_ajust_screen(message_window[0],"message_window0","window_message_base",vec,3);

		vec.x=w_left;
		vec.y=vec_y;
		vec.z=0;
		message_window[1]=new GameObject();
		create_sprite_ajust_screen(message_window[1],"message_window0","window_message_guide",vec,3);

		vec.x=w_left;
		vec.y=vec_y-120;
		vec.z=0;
		message_window[2]=new GameObject();
		create_sprite_ajust_screen(message_window[2],"message_window0","window_message_guide",vec,3);

		vec.x=w_left+8;
		vec.y=vec_y-8;
		vec.z=0;
		message_window[3]=new GameObject();
		create_sprite(message_window[3],"message_window0","descriptive_text_0",vec,4);

				
		// w_left is reused as a plain x offset, so the yes button's left edge lands at -160 and
		// the no button's at 40.
		w_left=-60;

		vec.x=w_left-100;
		vec.y=vec_y-40;
		vec.z=0;
		message_window[4]=new GameObject();
		create_sprite(message_window[4],"message_window4","button_yes",vec,4);
		Ngui_Lib.AddWidgetCollider(message_window[4]);
		
		vec.x=w_left+100;
		vec.y=vec_y-40;
		vec.z=0;
		message_window[5]=new GameObject();
		create_sprite(message_window[5],"message_window5","button_no",vec,4);
		Ngui_Lib.AddWidgetCollider(message_window[5]);
		
		vec.x=w_right-100;
		vec.y=vec_y-40;
		vec.z=0;
		message_window[6]=new GameObject();
		create_sprite(message_window[6],"message_window6","back_button",vec,4);
		Ngui_Lib.AddWidgetCollider(message_window[6]);
			
		
		// All four parts start at one spot; wakeup_descriptive_window moves each one and sets its
		// sprite before showing it.
		vec.x=w_right-100;
		vec.y=vec_y-40;

		message_window_parts[0]=new GameObject();
		create_sprite(message_window_parts[0],"message_window_parts_"+0,"plane_shield",vec,4);

		message_window_parts[1]=new GameObject();
		create_sprite(message_window_parts[1],"message_window_parts_"+1,"plane_no",vec,4);

		message_window_parts[2]=new GameObject();
		create_sprite(message_window_parts[2],"message_window_parts_"+2,"plane_powerup",vec,4);

		message_window_parts[3]=new GameObject();
		create_sprite(message_window_parts[3],"message_window_parts_"+3,"plane_num_5",vec,4);

		// Hides every window part and turns the scroll panel's colliders back on, so the list
		// starts tappable.
		close_message_window();

		set_param();
		
		// Starts the list at its top limit; drag_scroll(1) applies the offset and clip at once and
		// clears button_select_flg and delay.
		scroll_offset_y=SCROLL_LIMIT_TOP;
		drag_scroll(1);


		
		events_return_title=false;
		
		descriptive_flg=false;
		buy_event_flg=false;

		message_window_flg=false;
		event_start_flg=false;
		select_event_flg=false;
		events_return_title=false;
	}
	
	
	
    /// <summary>
    /// Creates a fixed UI sprite under the object named "Panel" on the GUI layer. vec is the
    /// sprite's top-left corner: localScale is set to the atlas pixel size and the centre is moved
    /// half a width right and half a height down. A 100x40 sprite at (20,300) therefore ends up
    /// centred at (70,280). GameObject.Find runs on every call, so "Panel" must exist before init.
    /// </summary>
    private static void create_sprite(GameObject obj,string name,string spr_name,Vector3 vec,int depth){
		
        obj.name=name;
		obj.AddComponent<UISprite>();
		obj.transform.parent=GameObject.Find("Panel").transform;
		obj.layer=LayerMask.NameToLayer("GUI");

		UISprite sprite=(UISprite)obj.GetComponent("UISprite");
		sprite.atlas=m_atlas;
		sprite.spriteName=spr_name;
		sprite.depth=depth;
		
		obj.transform.position=new Vector3(0,0,0);

		float height=m_atlas.GetSprite(spr_name).outer.height;
		float width=m_atlas.GetSprite(spr_name).outer.width;

		obj.transform.localScale=new Vector3(width,height,0);
        Vector3 other_pos=new Vector3(vec.x+(width/2),vec.y-(height/2),0);
        obj.transform.localPosition=other_pos;

	}

    /// <summary>
    /// Same placement as create_sprite, but under "ScrollPanel" on the SCROLL_GUI layer, so the
    /// sprite moves with drag_scroll, is clipped by that panel and is hit-tested through
    /// "ScrollCamera".
    /// </summary>
    private static void create_scroll_sprite(GameObject obj, string name, string spr_name, Vector3 vec, int depth)
    {
        obj.name = name;
        obj.AddComponent<UISprite>();
        obj.transform.parent = GameObject.Find("ScrollPanel").transform;
		obj.layer=LayerMask.NameToLayer("SCROLL_GUI");

        UISprite sprite = (UISprite)obj.GetComponent("UISprite");
        sprite.atlas = m_atlas;
        sprite.spriteName = spr_name;
        sprite.depth = depth;

        obj.transform.position = new Vector3(0, 0, 0);

        float height = m_atlas.GetSprite(spr_name).outer.height;
        float width = m_atlas.GetSprite(spr_name).outer.width;

        obj.transform.localScale = new Vector3(width, height, 0);
        Vector3 other_pos = new Vector3(vec.x + (width / 2), vec.y - (height / 2), 0);
        obj.transform.localPosition = other_pos;

    }
   	
	private static void centering_sprite(GameObject obj){
		Vector3 pos;
		
		UISprite sprite=(UISprite)obj.GetComponent("UISprite");	
		float width=m_atlas.GetSprite(sprite.spriteName).outer.width;
		
		pos=obj.transform.localPosition;
		
		pos.x=(width/2)-(width/2);
		
		obj.transform.localPosition=pos;
	}

  
    /// <summary>
    /// Like create_sprite, but the width is the screen width instead of the atlas width. With vec.x
    /// at -Screen.width/2 the centre lands at x=0 (for example -320+320 on a 640-wide screen), so
    /// the sprite spans the screen.
    /// </summary>
    private static void create_sprite_ajust_screen(GameObject obj,string name,string spr_name,Vector3 vec,int depth){

        obj.name=name;
		obj.AddComponent<UISprite>();
		obj.transform.parent=GameObject.Find("Panel").transform;
		obj.layer=LayerMask.NameToLayer("GUI");

		UISprite sprite=(UISprite)obj.GetComponent("UISprite");
		sprite.atlas=m_atlas;
		sprite.spriteName=spr_name;
		sprite.depth=depth;
		
		obj.transform.position=new Vector3(0,0,0);

		float height=m_atlas.GetSprite(spr_name).outer.height;
		float width=Screen.width;
		obj.transform.localScale=new Vector3(width,height,0);
        Vector3 other_pos=new Vector3(vec.x+(width/2),vec.y-(height/2),0);
        obj.transform.localPosition=other_pos;
	}
	
	
	/// <summary>
	/// Moves the sprite so its left edge sits 10 units in from the screen's left edge, keeping y;
	/// each set flag multiplies the width used by SCREEN_SCALE*1.2. A 100-wide sprite with no flag
	/// set on a 640-wide screen gets x=-320+50+10=-260.
	/// </summary>
	private static void aside_left_sprite(GameObject obj){
		Vector3 other_pos;
		
		UISprite sprite=(UISprite)obj.GetComponent("UISprite");
		float width=m_atlas.GetSprite(sprite.spriteName).outer.width;
		
		if(scroll_off_flg){
			width*=SCREEN_SCALE*1.2f;
		}
		if(retina_window_flg){
			width*=SCREEN_SCALE*1.2f;
		}
		other_pos=obj.transform.localPosition;
		other_pos.x=-(Screen.width/2f)+(width/2)+10;

		obj.transform.localPosition=other_pos;
	}
	
	
	
	
	
	
	
	/// <summary>
	/// Chooses sprite names from event_list, so it must run after check_event_open and again
	/// whenever a word changes. An open stage shows the open plate, its title and, per level, a
	/// normal or empty trophy from that level's clear bit. A closed stage hides the title and shows
	/// closed trophies. For example 0x25 is open with trophies 0 and 2 normal and 1, 3 and 4 empty.
	/// </summary>
	public static void set_param(){
		UISprite sprite;

        for (int i = 0; i < EVENT_NUM; i++){

			if((event_list[i]&EVENT_LIST_OPEN_BIT)!=0){
				GameObject obj;
				obj=plate_event_name[i,0];
				sprite=(UISprite)obj.GetComponent("UISprite");
				sprite.spriteName="window_eventname_open";
				plate_event_name[i,1].SetActiveRecursively(true);
				obj=button_trophy[i,0];
				sprite=(UISprite)obj.GetComponent("UISprite");
				if((event_list[i]&EVENT_LIST_VERYEASY_CLEAR_BIT)!=0){
					sprite.spriteName="trophy_normal_0";
				}else{
					sprite.spriteName="trophy_empty_0";
				}
				obj=button_trophy[i,1];
				sprite=(UISprite)obj.GetComponent("UISprite");
				if((event_list[i]&EVENT_LIST_EASY_CLEAR_BIT)!=0){
					sprite.spriteName="trophy_normal_1";
				}else{
					sprite.spriteName="trophy_empty_1";
				}
				obj=button_trophy[i,2];
				sprite=(UISprite)obj.GetComponent("UISprite");
				if((event_list[i]&EVENT_LIST_NORMAL_CLEAR_BIT)!=0){
					sprite.spriteName="trophy_normal_2";
				}else{
					sprite.spriteName="trophy_empty_2";
				}
				obj=button_trophy[i,3];
				sprite=(UISprite)obj.GetComponent("UISprite");
				if((event_list[i]&EVENT_LIST_HARD_CLEAR_BIT)!=0){
					sprite.spriteName="trophy_normal_3";
				}else{
					sprite.spriteName="trophy_empty_3";
				}
				obj=button_trophy[i,4];
				sprite=(UISprite)obj.GetComponent("UISprite");
				if((event_list[i]&EVENT_LIST_VERYHARD_CLEAR_BIT)!=0){
					sprite.spriteName="trophy_normal_4";
				}else{
					sprite.spriteName="trophy_empty_4";
				}
			}else{
				GameObject obj;
				obj=plate_event_name[i,0];
				sprite=(UISprite)obj.GetComponent("UISprite");
				sprite.spriteName="window_eventname_close";
				plate_event_name[i,1].SetActiveRecursively(false);
				for(int n=0;n<5;n++){
					obj=button_trophy[i,n];
					sprite=(UISprite)obj.GetComponent("UISprite");
					sprite.spriteName="trophy_close_"+n;
				}
			}

		}
	}
	
	
	
	
	/// <summary>
	/// Hides all seven window entries and the four parts, clears the three window flags and
	/// re-enables the scroll panel's colliders. event_start_flg is left as it is, since update
	/// reads it right after this call.
	/// </summary>
	private static void close_message_window(){
        for (int i = 0; i < WINDOW_PARTS_NUM; i++){
                
			message_window[i].SetActiveRecursively(false);
		}

        for (int i = 0; i < 4; i++){
                
			message_window_parts[i].SetActiveRecursively(false);
		}


		descriptive_flg=false;
		message_window_flg=false;
		buy_event_flg=false;
		Ngui_Lib.sprite_BoxCollider_Active("ScrollPanel",true);
	}
	
	/// <summary>
	/// Shows the stage description: entries 0 to 3 and the back button, without yes or no. The text
	/// sprite is "descriptive_text_" followed by event_no, so event_no must be set first. With a
	/// 300-high base the guide bars sit at y=178 and y=-122, the text at 138 and the back button at
	/// -70.
	/// </summary>
	private static void wakeup_descriptive_window(){
		descriptive_flg=true;
		
        for (int i = 0; i < 4; i++){
            message_window[i].SetActiveRecursively(true);
		}
		message_window[6].SetActiveRecursively(true);

        for (int i = 0; i < 4; i++){
			message_window_parts[i].SetActiveRecursively(true);
		}
	
		UISprite sprite=(UISprite)message_window[3].GetComponent("UISprite");
        sprite.spriteName = "descriptive_text_" + event_no;

		float w_left	=-Screen.width /2f;
		float w_right	=Screen.width /2f;
		float height	=300;

		message_window[0].transform.localScale=new Vector3(Screen.width,height,0);

        w_left = 0;

		message_window[2].transform.localPosition=new Vector3(w_left,(height/2)+28,0);
		message_window[1].transform.localPosition=new Vector3(w_left,-(height/2)+28,0);
        message_window[3].transform.localPosition = new Vector3(w_left+4, (height / 2) + 28-40, 0);

		message_window[6].transform.localPosition=new Vector3(0,-(height/2)+80,0);

		
		float x,y;
		
			x=0;
			y=0;
		// The four plane icons form a 2x2 grid at x=-100 or 100 and y=80 or 40; icon 3 shows
		// plane_num_1 for stage 3, plane_num_3 for stage 8 and plane_num_5 otherwise.
		for(int i=0;i<4;i++){
			sprite=(UISprite)message_window_parts[i].GetComponent("UISprite");

			switch(i){
				case 0:
					sprite.spriteName="plane_shield";
					x=-100;
					y=80;
					break;
				case 1:
					sprite.spriteName="plane_no";
					x=100;
					y=80;
					break;
				case 2:
					sprite.spriteName="plane_powerup";
					x=-100;
					y=40;
					break;
				case 3:
					if(event_no==3){
						sprite.spriteName="plane_num_1";
					}else
					if(event_no==8){
						sprite.spriteName="plane_num_3";
					}else{
						sprite.spriteName="plane_num_5";
					}
					x=100;
					y=40;
					break;
			}
			message_window_parts[i].transform.localPosition=new Vector3(x,y,0);
			
		}

		
		// With the scroll panel's colliders off, taps cannot reach the plates and trophies behind
		// the window until close_message_window turns them back on.
		Ngui_Lib.sprite_BoxCollider_Active("ScrollPanel",false);
	}
	
	
	/// <summary>
	/// Shows the yes/no window with the play-start text and sets message_window_flg, which update
	/// then polls. w_left ends at 0; with a 150-high base the guide bars sit at y=103 and y=-47 and
	/// the text at 73.
	/// </summary>
	private static void wakeup_start_window(){
		message_window_flg=true;
	
		message_window[0].SetActiveRecursively(true);
		message_window[1].SetActiveRecursively(true);
		message_window[2].SetActiveRecursively(true);
		message_window[3].SetActiveRecursively(true);
		message_window[4].SetActiveRecursively(true);
		message_window[5].SetActiveRecursively(true);

		UISprite sprite=(UISprite)message_window[3].GetComponent("UISprite");
		sprite.spriteName="message_play_start";

		float w_left=-Screen.width /2f;
		float height=150;

		message_window[0].transform.localScale=new Vector3(Screen.width,height,0);
		w_left+=Screen.width/2f;
		message_window[2].transform.localPosition=new Vector3(w_left,(height/2)+28,0);
		message_window[1].transform.localPosition=new Vector3(w_left,-(height/2)+28,0);
		message_window[3].transform.localPosition=new Vector3(w_left+4,(height/2)+28-30,0);

		Ngui_Lib.sprite_BoxCollider_Active("ScrollPanel",false);
	}

	/// <summary>
	/// Same layout as wakeup_start_window with the buy text; it sets buy_event_flg, and a yes
	/// answer makes update set the stage's open bit and save it.
	/// </summary>
	private static void wakeup_buyevent_window(){
		buy_event_flg=true;
	
		message_window[0].SetActiveRecursively(true);
		message_window[1].SetActiveRecursively(true);
		message_window[2].SetActiveRecursively(true);
		message_window[3].SetActiveRecursively(true);
		message_window[4].SetActiveRecursively(true);
		message_window[5].SetActiveRecursively(true);

		UISprite sprite=(UISprite)message_window[3].GetComponent("UISprite");
		sprite.spriteName="message_want_to_buy";

		float w_left=-Screen.width /2f;
		float height=150;

		message_window[0].transform.localScale=new Vector3(Screen.width,height,0);
		w_left+=Screen.width/2f;
		message_window[2].transform.localPosition=new Vector3(w_left,(height/2)+28,0);
		message_window[1].transform.localPosition=new Vector3(w_left,-(height/2)+28,0);
		message_window[3].transform.localPosition=new Vector3(w_left+4,(height/2)+28-30,0);

		Ngui_Lib.sprite_BoxCollider_Active("ScrollPanel",false);
	}
	
	
	/// <summary>
	/// Maps a widget position in panel units, with the origin at the centre, to screen pixels, and
	/// halves the scale to a half-extent. After init only x moves: pos.x=-100 on a 640-wide screen
	/// becomes 220. Screen.width/2 is integer division, so an odd width drops the half pixel.
	/// </summary>
	private static void Screen_Touch_Ajust_Button(ref Vector3 pos,ref Vector3 scale){
		
			pos.x=pos.x*SCREEN_SCALE;
			pos.x+=Screen.width/2;
			pos.y+=TOUCH_OFFSET_POS;

			pos.y=pos.y*SCREEN_SCALE;
		
			scale.x=scale.x*SCREEN_SCALE;
			scale.y=scale.y*SCREEN_SCALE;
		
			scale.x=scale.x*0.5f;
			scale.y=scale.y*0.5f;
	}
	
	
	
	
	/// <summary>
	/// Hit-tests through "Camera": yes sets event_start_flg and no clears it, and both return true
	/// so the caller closes the window. A miss or any other object returns false and leaves the
	/// flag as it was.
	/// </summary>
	private static bool check_start_window_button(){
		if(Ngui_Lib.HitRayAndObject("Camera")){
			Vector3 pos,scale;
			GameObject spr;
			string work_str=Ngui_Lib.HitRayAndObject_Result();

			if(work_str=="message_window4")	{
				Debug.Log("check_start_window_button YES");
				event_start_flg=true;
				MySound.Play(MySound.SOUND_LIST.SE_SELECT,MySound.SOUND_MENU.ONCE);
				return true;
			}else 
				if(work_str=="message_window5")	{
				event_start_flg=false;
				MySound.Play(MySound.SOUND_LIST.SE_CANCEL,MySound.SOUND_MENU.ONCE);
				return true;
			}

			
		}
		return false;
	}
	
	/// <summary>
	/// Returns true only when the description window's back button is hit.
	/// </summary>
	private static bool check_descriptive_button(){
		if(Ngui_Lib.HitRayAndObject("Camera")){
			Vector3 pos,scale;
			GameObject spr;
			string work_str=Ngui_Lib.HitRayAndObject_Result();

			if(work_str=="message_window6")	{
				Debug.Log("check_descriptive_button ");
				MySound.Play(MySound.SOUND_LIST.SE_SELECT,MySound.SOUND_MENU.ONCE);
				return true;
			}
		
		}
		return false;
	}
	
	
	/// <summary>
	/// Works as Screen_Touch_Ajust_Button, but y also gets scroll_offset_y, matching sprites that
	/// move with the scroll panel.
	/// </summary>
	private static void Screen_Touch_Ajust(ref Vector3 pos,ref Vector3 scale){
			pos.x=pos.x*SCREEN_SCALE;
			pos.x+=Screen.width/2;
			pos.y+=TOUCH_OFFSET_POS;
			pos.y+=scroll_offset_y;

			pos.y=pos.y*SCREEN_SCALE;
		
			scale.x=scale.x*SCREEN_SCALE;
			scale.y=scale.y*SCREEN_SCALE;
		
			scale.x=scale.x*0.5f;
			scale.y=scale.y*0.5f;

	}
	
	
	/// <summary>
	/// Acts only on the frame the mouse is released, and only if drag_scroll left button_select_flg
	/// set, so a drag is not read as a tap. Releases in the top or bottom eighth of the screen are
	/// ignored; on a 960-high screen only y from 120 to 840 counts, using integer division.
	/// </summary>
	private static void check_touch_button(){

		if(Input.GetMouseButtonUp(0)){
			if(!button_select_flg){
				return;
			}
			if(touch_pos.y>(Screen.height/8)*7){
				return;
			}
			if(touch_pos.y<(Screen.height/8)*1){
				return;
			}
			
			if(!Ngui_Lib.HitRayAndObject_UpTrigger("ScrollCamera",touch_pos)){
				return;
			}

			string work_str=Ngui_Lib.HitRayAndObject_Result();
			
			// delay is set only after a hit on the scroll camera, so for the next ten drag_scroll
			// calls a new press cannot arm a tap.
			delay=10;
			for(int i=0;i<EVENT_NUM;i++){
				
				GameObject obj=plate_event_name[i,0];
				UIWidget widget=(UIWidget)obj.GetComponent("UIWidget");	
				// Plates whose widget visibleFlag is 0 are not matched. A hit on a plate sets
				// event_no and, for an open stage, opens the description window; the search then
				// stops.
				if(widget.visibleFlag!=0 && work_str=="plate_event_name"+i){
					event_no=i;
					MySound.Play(MySound.SOUND_LIST.SE_SELECT,MySound.SOUND_MENU.ONCE);
					if((event_list[i]&EVENT_LIST_OPEN_BIT)==0){
						
					}else{
						wakeup_descriptive_window();
					}
					break;
				}
				// Trophies of closed stages are never matched, so only an open stage can set
				// select_event_flg. The inner break ends only the trophy loop; the outer loop goes
				// on but finds no second match, since names are unique.
				if((event_list[i]&EVENT_LIST_OPEN_BIT)==0){
					continue;
				}
					for(int n=0;n<5;n++){
						obj=button_trophy[i,n];
						widget=(UIWidget)obj.GetComponent("UISprite");
							
						if(widget.visibleFlag==0){
							continue;
						}
						
					if(work_str=="button_trophy_"+(i*10+n)){
						event_no=i;
						level_no=n;
						MySound.Play(MySound.SOUND_LIST.SE_SELECT,MySound.SOUND_MENU.ONCE);
						select_event_flg=true;
						break;
					}
					}
				
				
			}
			
			
        }
        // On the release frame the button is already up, so this clears the tap flag after the
        // check above has used it.
        if (!Input.GetMouseButton(0))
        {
			button_select_flg=false;
		}
	}
    
    
    
 
    /// <summary>
    /// update=1 only places the panel at scroll_offset_y and resets the tap state; any other value
    /// runs the per-frame drag. The clip centre is -scroll_offset_y, so while the panel moves, the
    /// 600-high clip window stays put on screen.
    /// </summary>
    public static void drag_scroll(int update)
    {
		UIPanel panel;
        GameObject obj=GameObject.Find("ScrollPanel");
		panel=(UIPanel)obj.GetComponent("UIPanel");
		if(update==1){
			obj.transform.localPosition=new Vector3(0,scroll_offset_y,0);
			panel.clipRange=new Vector4(0,-scroll_offset_y+0,0,SCROLL_WINDOW_RECT_HEIGHT);
			button_select_flg=false;
			delay=0;
			return;
		}

		if(delay!=0){
			delay--;
		}

		if(Input.GetMouseButton(0))
		{
			
		
			if(!drag_flg){
				drag_flg=true;
				drag_pos_y=touch_pos.y;
				drag_start_pos=touch_pos.y;
				if(delay==0){
					button_select_flg=true;
				}
			}
			else
			{
				if(Mathf.Abs(drag_start_pos-touch_pos.y)>20.0f){
					button_select_flg=false;
				}
				
				// Moving the pointer up raises the list: going from drag_pos_y=400 to
				// touch_pos.y=430 grows the offset by 30, which is then clamped to the scroll
				// limits.
				scroll_offset_y-=drag_pos_y-touch_pos.y;
				
				if(scroll_offset_y>SCROLL_LIMIT_BOTTOM){
					scroll_offset_y=SCROLL_LIMIT_BOTTOM;
				}
				if(scroll_offset_y<SCROLL_LIMIT_TOP){
					scroll_offset_y=SCROLL_LIMIT_TOP;
				}

				drag_pos_y=touch_pos.y;

			}
			obj.transform.localPosition=new Vector3(0,scroll_offset_y,0);
			panel.clipRange=new Vector4(0,-scroll_offset_y+0,0,SCROLL_WINDOW_RECT_HEIGHT);
			
		} else {
			drag_flg=false;
		}
			

		
	}

    /// <summary>
    /// These getters return state set by update and check_touch_button; get_event_no and get_level
    /// hold the last plate or trophy tapped.
    /// </summary>
    public static bool return_title(){
		return events_return_title;
	}
    public static bool select_event(){
		return select_event_flg;
	}
	
	
	public static int get_event_no(){
		return event_no;
	}
	
	public static int get_level(){
		return level_no;
	}

	
	/// <summary>
	/// Captures the pointer first, since drag_scroll and check_touch_button read touch_pos rather
	/// than Input.mousePosition.
	/// </summary>
	public static void update(){
		touch_pos=Input.mousePosition;

		if(select_event_flg){
			return;
		}
		
		// The non-short-circuit | gives the same result as || here. close_message_window clears
		// all three flags, so once one branch closes the window, the later branches in the same
		// call see their flags cleared and do nothing.
		if((descriptive_flg)|(message_window_flg)|(buy_event_flg)){
			if(descriptive_flg){
				if(check_descriptive_button()){
					close_message_window();
				}
			}
			if(buy_event_flg){
				if(check_start_window_button()){
					close_message_window();
					if(event_start_flg){
						// Only the open bit is added here; the clear bits already in the word are
						// kept and the whole word is saved back under EVENT_0+event_no.
						event_list[event_no]|=EVENT_LIST_OPEN_BIT;
						PlayerData data=PlayerData.GetInstance();
						data.Set((int)PlayerData.DATA_KEY.EVENT_0 + event_no,event_list[event_no]);
						data.Save();
						set_param();
					}
				}
			}
			if(message_window_flg){
				if(check_start_window_button()){
					close_message_window();
					// A yes on the start window sets select_event_flg, which freezes update and is
					// reported to the caller through select_event.
					if(event_start_flg){
						select_event_flg=true;
					}
				}
			}
		}else{
			drag_scroll(0);
			check_touch_button();

			// The back button is hit-tested through the fixed "Camera", in the same call as the
			// tap check above.
			if(Ngui_Lib.HitRayAndObject("Camera")){
				string work_str=Ngui_Lib.HitRayAndObject_Result();

				if(work_str=="back_button_spr"){
					events_return_title=true;
				}
			}
		}
	}

	/// <summary>
	/// Returns a stage's raw bit word; an id outside 0 to 9 throws IndexOutOfRangeException.
	/// </summary>
	public static int get_data(int id){
		return event_list[id];
	}
	/// <summary>
	/// Sets the clear bit of the last selected level: level_no&amp;0x1f keeps the shift within 0 to
	/// 31, and level 2 on a word of 0x21 gives 0x25. The whole word, open bit included, is saved at
	/// once.
	/// </summary>
	public static void set_clear_bit(){
			event_list[event_no]|=(1<<(level_no&0x1f));
			PlayerData data=PlayerData.GetInstance();
			// Progress for stage N is stored under EVENT_0+N, the same key check_event_open reads
			// back, so EVENT_0 to EVENT_9 hold the ten stage words.
			data.Set((int)PlayerData.DATA_KEY.EVENT_0 + event_no,event_list[event_no]);
			Debug.Log("No."+event_no+" level: "+level_no+"event_list: "+event_list[event_no]);

			data.Save();

	}
	
	
	
	/// <summary>
	/// Rebuilds event_list from the saved words, then opens more stages from progress data; stages
	/// already open in the save are skipped. Bits set here are kept only in memory, since this
	/// method does not call Save.
	/// </summary>
	public static void check_event_open(){
		int i,n;
		PlayerData data=PlayerData.GetInstance();
		int work_i,weapon_flg;

		weapon_flg=data.Get((int)PlayerData.DATA_KEY.OPEN_WEAPON_KIND);
		Debug.Log("EVENT --- weapon_flg "+weapon_flg);
			
		event_list=new int[EVENT_NUM];
		
		//ì¡î\ê´çÁ

		for(i=0;i<EVENT_NUM;i++){
			
			// The new array is all zero, so OR here acts as plain assignment.
			event_list[i]|=data.Get((int)PlayerData.DATA_KEY.EVENT_0 + i);

		}


        for (i = 0; i < EVENT_NUM; i++)
        {
            if ((event_list[i] & EVENT_LIST_OPEN_BIT) != 0)
            {
                continue;
            }

            switch (i)
            {

                case 0:     //Ç§Ç©ÇÒÇºÇ∫ÇÈÅ[Çﬂï
                    // Stage 0 is always open.
                    event_list[i] |= EVENT_LIST_OPEN_BIT;
                    break;
                case 1:     //Ç…Åªìú
                    // The loop reads the same key on every pass, so it acts as a single test:
                    // stage 1 opens whenever EVENT_02_FLAG is nonzero.
                    for (n = 0; n < 5; n++)
                    {
                        work_i = data.Get((int)PlayerData.DATA_KEY.EVENT_02_FLAG);
                        if (work_i != 0)
                        {
                            event_list[i] |= EVENT_LIST_OPEN_BIT;
                            break;
                        }
                    }
                    break;
                case 2:     //ÇøÇ·ÇÒÇ±ÇÎÇøÇ·ÇÒ
                    // Stages 2, 3 and 6 share one test on the STATUS_1, STATUS_2 and STATUS_3
                    // keys: a LOOP value above 1 or a STAGE value of at least 8. LOOP 1 with STAGE
                    // 7 keeps the stage closed.
                    work_i = data.Get((int)PlayerData.DATA_KEY.STATUS_1_LOOP);
                    if (work_i > 1)
                    {
                        event_list[i] |= EVENT_LIST_OPEN_BIT;
                    }
                    else
                    {
                        work_i = data.Get((int)PlayerData.DATA_KEY.STATUS_1_STAGE);
                        if (work_i >= 8)
                        {
                            event_list[i] |= EVENT_LIST_OPEN_BIT;
                        }
                        else
                        {
                            break;
                        }
                    }
                    break;
                case 3:     //ó`ï ñåê_Ç≤
                    work_i = data.Get((int)PlayerData.DATA_KEY.STATUS_2_LOOP);
                    if (work_i > 1)
                    {
                        event_list[i] |= EVENT_LIST_OPEN_BIT;
                    }
                    else
                    {
                        work_i = data.Get((int)PlayerData.DATA_KEY.STATUS_2_STAGE);
                        if (work_i >= 8)
                        {
                            event_list[i] |= EVENT_LIST_OPEN_BIT;
                        }
                        else
                        {
                            break;
                        }
                    }
                    break;
                case 4:     //ÉuÅ[ÉÅÉâÉìÉCÉxÉì
                    // Stages 4 and 5 each open on a single weapon bit, so a weapon_flg of 0x0018
                    // opens both.
                    if ((weapon_flg & WEAPON_KIND_BOOMERANG) != 0)
                    {
                        event_list[i] |= EVENT_LIST_OPEN_BIT;
                    }
                    break;
                case 5:     //Ç®ÇŸÇËÇ™ÇÒÉCÉxÉì
                    if ((weapon_flg & WEAPON_KIND_WAVE) != 0)
                    {
                        event_list[i] |= EVENT_LIST_OPEN_BIT;
                    }
                    break;
                case 6:     //1000îN
                    work_i = data.Get((int)PlayerData.DATA_KEY.STATUS_3_LOOP);
                    if (work_i > 1)
                    {
                        event_list[i] |= EVENT_LIST_OPEN_BIT;
                    }
                    else
                    {
                        work_i = data.Get((int)PlayerData.DATA_KEY.STATUS_3_STAGE);
                        if (work_i >= 8)
                        {
                            event_list[i] |= EVENT_LIST_OPEN_BIT;
                        }
                        else
                        {
                            break;
                        }
                    }
                    break;
                case 7:     //Ç»Ç©Ç‡Ç∆Ç«100
                    // Stage 7 opens when EVENT_08_FLAG is nonzero.
                    work_i = data.Get((int)PlayerData.DATA_KEY.EVENT_08_FLAG);
                    if (work_i != 0)
                    {
                        event_list[i] |= EVENT_LIST_OPEN_BIT;
                    }
                    else
                    {
                        break;
                    }
                    break;
                case 8:     //Ç®ÇmÇËÇ∑ÉCÉxÉì
                    // The test is exact equality, so 0x00ff keeps stage 8 closed, and so does a
                    // value with bits above 0x01ff set, such as 0x03ff.
                    if (weapon_flg == WEAPON_KIND_COMPLETE)
                    {
                        event_list[i] |= EVENT_LIST_OPEN_BIT;
                    }
                    break;
                case 9:     //éOò_ÉCÉxÉì
                    // Opens if any of STATUS_0_LOOP to STATUS_4_LOOP is above 1, or any of STATUS_0_STAGE to
                    // STATUS_4_STAGE is at least 8, the same pair of tests used for stages 2, 3 and 6 on
                    // single keys.
                    for (n = 0; n < 5; n++)
                    {
                        work_i = data.Get((int)PlayerData.DATA_KEY.STATUS_0_LOOP + n);
                        if (work_i > 1)
                        {
                            event_list[i] |= EVENT_LIST_OPEN_BIT;
                            break;
                        }
                        work_i = data.Get((int)PlayerData.DATA_KEY.STATUS_0_STAGE + n);
                        if (work_i >= 8)
                        {
                            event_list[i] |= EVENT_LIST_OPEN_BIT;
                            break;
                        }
                    }
                    break;

            }
        }

        //aviable check 
        int bit = 0;
        // Builds a mask for PlayerData.set_title_message with bit i+11 set for each open stage
        // from 1 to 9, so stage 1 is bit 12 and stage 9 is bit 20. Stage 0 is left out because the
        // loop starts at 1.
        for (i = 1; i < EVENT_NUM; i++)
        {
            if ((event_list[i] & EVENT_LIST_OPEN_BIT) != 0)
            {
                bit |= 1 << (((i + 12 - 1) & 0x1f));
            }

        }
        //event
        PlayerData.set_title_message(bit);
        
    }

}
