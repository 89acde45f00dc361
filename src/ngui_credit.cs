/*
 * Runs a credits screen that shows a title, a back button and eight text-line sprites from one
 * NGUI atlas, with the lines scrolling vertically by mouse drag. init loads the atlas, places the
 * title and button under "Panel" and the lines under "ScrollPanel", then applies the current
 * scroll offset once. Each frame, update stores the mouse position relative to the vertical screen
 * centre, checks for a back-button hit, then applies dragging. All state is static, and
 * scroll_offset_y is not reset by init, so the scroll position carries over to the next init.
 */
using UnityEngine;
using System;


using System.Xml.Serialization;

using System.Xml.Schema;


using jp.co.lanvivia.gg.ad;

public class ngui_credit : MonoBehaviour {

	static	bool		drag_flg=false;
	static	float	scroll_offset_y=0;			//スクロールの移動分
	static	float	drag_pos_y=0;
	static	float	scroll_offset_work=0;		//連動して移動するスプライトの移動分

	static	bool		scroll_off_flg=false;
	static	bool		retina_window_flg=false;
	static	bool		retina_window2_flg=false;

	static	UIAtlas		m_atlas;

	static	Vector3		touch_pos;

	static	float	TOUCH_OFFSET_POS=60;

	static	float	SCROLL_WINDOW_RECT_HEIGHT=620;

	static	float	SCREEN_SCALE=1;

	/// <summary>
	/// scroll_offset_y is clamped to [-10, 500]; the 510 difference also caps scroll_offset_work.
	/// </summary>
	static	float	SCROLL_LIMIT_TOP=-10;
	static	float	SCROLL_LIMIT_BOTTOM=500;

	static	float offset_screen_x;

	static	bool		exit_flg=false;

	static	int		page;
	static	int		page_max;
	static	GameObject		title_spr;

	static	GameObject		button_back;

	static	int	LINE_MAX=8;

	static	GameObject [] line_spr;

	static Ngui_Lib ngui;

	public	static	void init() {
		ngui = new Ngui_Lib ();
		ngui.init("material/credit_atlas");

		scroll_off_flg=false;

		SCREEN_SCALE=AdUtilityScript.GetScreenScale();

		TOUCH_OFFSET_POS=0;

		SCROLL_WINDOW_RECT_HEIGHT=650;

		Vector3	v;

		GameObject	m_atlas_obj;
		// The atlas is instantiated from the same resource path given to ngui.init and kept in
		// m_atlas for the local sprite builders and width lookups.
		m_atlas_obj=(GameObject)Instantiate(Resources.Load("material/credit_atlas", typeof(GameObject)));
		m_atlas=(UIAtlas)m_atlas_obj.GetComponent("UIAtlas");

		int	i;
		float	x,y;
		x=Screen.width/2f;
		y=Screen.height/2f;
		exit_flg=false;

		line_spr=new GameObject[LINE_MAX];

		if(scroll_off_flg==true) {
			y+=190;
		}

		y=y;
		v.x=0;
		v.y=0;
		v.z=0;
		title_spr=new GameObject();
		ngui.create_sprite(title_spr,"title_spr",	"title",	v,0,Ngui_Lib.POS.TL);

		v.x=0;
		v.y=0;
		v.z=0;
		button_back=new GameObject();
		ngui.create_sprite(button_back,"back_button_spr",	"back_button",	v,0,Ngui_Lib.POS.TR);
		// The collider lets the ray test in check_button find this object by its name
		// "back_button_spr".
		Ngui_Lib.AddWidgetCollider(button_back);

		// Line tops start at y=310, and each line is lowered by line_offset[i]: 310, 250, 150,
		// -40, -320, -460, -620, -780. The final 220 is subtracted but positions nothing.
		y=400;
		y-=90;

		float [] line_offset=new float[]{60,100,190,280,140,160,160,220};

		for(i=0;i<LINE_MAX;i++) {
			v.x=0;
			v.y=y;
			if(scroll_off_flg==true) {
				v.x=x-190;
				v.y=y-150;
			}
			if(retina_window_flg==true) {
				v.x=x-480;
				v.y=y-150;
				if(retina_window2_flg==true) {
					v.x+=140;
				}
			}

			line_spr[i]=new GameObject();
			create_scroll_sprite(line_spr[i],"line_spr"+i,	"string_"+i,	v,0);
			// centering_sprite overrides the x just computed, since width/2-width/2 is always 0.
			centering_sprite(line_spr[i]);

			y-=line_offset[i];
		}

		drag_scroll(1);
	}

	/// <summary>
	/// vec is treated as the sprite's top-left corner. Example: a 100x40 sprite at (0,310) ends up
	/// centred at (50,290), and its localScale is set to the atlas outer size.
	/// </summary>
	static void create_sprite(GameObject obj,String name,String spr_name,Vector3 vec,int depth) {

			obj.name= name;
			obj.AddComponent<UISprite>();
			obj.transform.parent = GameObject.Find("Panel").transform;
			obj.layer = LayerMask.NameToLayer("GUI");
			
			//sprite
			UISprite spr=(UISprite)obj.GetComponent("UISprite");
			spr.atlas=m_atlas;
			spr.spriteName=spr_name;
			spr.depth=depth;
			
			obj.transform.position = new Vector3(0,0,0);
			
			float	height=m_atlas.GetSprite(spr_name).outer.height;
			float	width=m_atlas.GetSprite(spr_name).outer.width;
			obj.transform.localScale = new Vector3(width,height,0);
			
			Vector3		vv=new Vector3(vec.x+width/2,vec.y-height/2,0);

			obj.transform.localPosition = vv;
	}

	/// <summary>
	/// Same placement as create_sprite, but parented to the scrolling panel and without setting the
	/// layer.
	/// </summary>
	static void create_scroll_sprite(GameObject obj,String name,String spr_name,Vector3 vec,int depth) {

			obj.name= name;
			obj.AddComponent<UISprite>();
			obj.transform.parent = GameObject.Find("ScrollPanel").transform;
			
			//sprite
			UISprite spr=(UISprite)obj.GetComponent("UISprite");
			spr.atlas=m_atlas;
			spr.spriteName=spr_name;
			spr.depth=depth;
			
			obj.transform.position = new Vector3(0,0,0);
			
			float	height=m_atlas.GetSprite(spr_name).outer.height;
			float	width=m_atlas.GetSprite(spr_name).outer.width;
			obj.transform.localScale = new Vector3(width,height,0);
			
			Vector3		vv=new Vector3(vec.x+width/2,vec.y-height/2,0);
			
			obj.transform.localPosition = vv;
	}

	static void centering_sprite(GameObject obj) {
		Vector3 v;
		UISprite spr=(UISprite)obj.GetComponent("UISprite");
		float width=m_atlas.GetSprite(spr.spriteName).outer.width;
		v=obj.transform.localPosition;
		v.x=width/2-width/2;
		obj.transform.localPosition=v;
	}

	/// <summary>
	/// Puts the left edge 10 px inside the screen's left edge. Example: Screen.width 640, width
	/// 100, scale 1 gives x = -320+50+10 = -260.
	/// </summary>
	static	void	aside_left_sprite(GameObject obj) {
		Vector3 v;
		UISprite spr=(UISprite)obj.GetComponent("UISprite");
		float width=m_atlas.GetSprite(spr.spriteName).outer.width;
		width*=SCREEN_SCALE;
		v=obj.transform.localPosition;
		v.x=-(Screen.width/2f)+width/2+10;
		obj.transform.localPosition=v;
	}

	/// <summary>
	/// Converts a local position into the space of touch_pos (x from the screen's left edge, y from
	/// its centre) and halves the scale into half-extents for the hit test.
	/// </summary>
	static	void	Screen_Touch_Ajust(ref Vector3 pos,ref Vector3 scale)
	{
		pos.x*=SCREEN_SCALE;	//relative
		pos.x+=Screen.width/2;
		pos.y-=TOUCH_OFFSET_POS;
		pos.y*=SCREEN_SCALE;	//relative


		scale.x*=SCREEN_SCALE;
		scale.y*=SCREEN_SCALE;

		scale.x*=0.5f;
		scale.y*=0.5f;
	}


	//----------------
	//ボタンがタッチされたかチェック
	static bool	check_touch_button(GameObject obj) {
		bool	hit;
		hit=false;

		Vector3		s=obj.transform.localScale;
		Vector3		p=obj.transform.localPosition;

		Screen_Touch_Ajust(ref p,ref s);

		// The bounds are strict, so a touch exactly on an edge is not a hit.
		if(touch_pos.x>(p.x-s.x) && touch_pos.x<(p.x+s.x) &&
		   touch_pos.y>(p.y-s.y) && touch_pos.y<(p.y+s.y)){	//スケールで調整
			hit=true;
		}

		return	hit;	
	}

	//--------------------------------------
	//ボタンのチェック
	static	void		check_button() {

		if(Input.GetMouseButtonDown(0)==true) {
			bool	hit;
			hit=Ngui_Lib.HitRayAndObject("Camera");
			if(hit==true) {
				string	result=Ngui_Lib.HitRayAndObject_Result();
				// On back, every sprite is hidden and exit_flg is raised for exit_result callers.
				if(result=="back_button_spr") {
					title_spr.SetActiveRecursively(false);
					button_back.SetActiveRecursively(false);

					for(int i=0;i<LINE_MAX;i++) {
						line_spr[i].SetActiveRecursively(false);
					}
					exit_flg=true;
				}
			}
		}
	}

	/// <summary>
	/// With update==1, only the stored offset is applied. Otherwise, the first held frame records
	/// the start, and later frames add the per-frame move, so dragging up 30 px raises the content
	/// by 30.
	/// </summary>
	public	static	void	drag_scroll(int update) {

		UIPanel p;
		GameObject obj;
		obj=GameObject.Find("ScrollPanel");
		p=(UIPanel)obj.GetComponent("UIPanel");

		if(update==1) {
			obj.transform.localPosition=new Vector3(0,scroll_offset_y,0);
			// The clip centre is the negated offset, so the visible window stays fixed on screen
			// while the content moves.
			p.clipRange = new Vector4(0, -scroll_offset_y, 0, SCROLL_WINDOW_RECT_HEIGHT);
		}
		else {
			if(Input.GetMouseButton(0)==true)
			{
				if(drag_flg==false) {
					drag_flg=true;
					drag_pos_y=touch_pos.y;
				}
				else
				{
					scroll_offset_y-=(drag_pos_y-touch_pos.y);
					scroll_offset_work-=(drag_pos_y-touch_pos.y);

					if(scroll_offset_work<0) {
						scroll_offset_work=0;
					}
					if(scroll_offset_work>(SCROLL_LIMIT_BOTTOM-SCROLL_LIMIT_TOP)) {
						scroll_offset_work=(SCROLL_LIMIT_BOTTOM-SCROLL_LIMIT_TOP);
					}

					if(scroll_offset_y>SCROLL_LIMIT_BOTTOM) {
						scroll_offset_y=SCROLL_LIMIT_BOTTOM;
					}
					if(scroll_offset_y<SCROLL_LIMIT_TOP) {
						scroll_offset_y=SCROLL_LIMIT_TOP;
					}
				}
				// Updating the anchor every frame makes each step a per-frame delta rather than a
				// distance from the press point.
				drag_pos_y=touch_pos.y;

				obj.transform.localPosition=new Vector3(0,scroll_offset_y,0);

				if(scroll_off_flg==true) {
					p.clipRange = new Vector4(0, -scroll_offset_y+scroll_offset_work*0.2f, 0, SCROLL_WINDOW_RECT_HEIGHT);
				}
				else	if(retina_window_flg==true) {
					p.clipRange = new Vector4(0, -scroll_offset_y-scroll_offset_work*0.02f, 0, SCROLL_WINDOW_RECT_HEIGHT);
				}
				else {
					// At the 510 cap, the clip window shifts by 12.75 extra units.
					p.clipRange = new Vector4(0, -scroll_offset_y-scroll_offset_work*0.025f, 0, SCROLL_WINDOW_RECT_HEIGHT);
				}
			}
			else {
				// Clearing the flag on release keeps the next press from jumping by the gap since
				// the last drag.
				drag_flg=false;
			}
		}
	}

	//--------------------
	public	static	bool	exit_result() {
		return	exit_flg;
	}

	//-------------
	public	static	void	update() {

		touch_pos=Input.mousePosition;
		// Only y is centred; x stays in raw screen pixels to match Screen_Touch_Ajust.
		touch_pos.y-=Screen.height/2;


		// touch_pos must be set before these calls, since both read it.
		check_button();

		drag_scroll(0);

	}
}
