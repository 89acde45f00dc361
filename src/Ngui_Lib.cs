/*
 * Builds NGUI sprites from one atlas that init loads, either placed against a named anchor panel
 * or stretched to the screen, and tests taps against colliders near the touched point. init must
 * run first, because it sets the atlas that every sprite method reads and the touch buffer that
 * the multi-touch checks write into. Every hit check clears one shared static string and then
 * fills it with the last collider name found; HitRayAndObject_Result reads it back. Other helpers
 * set digit sprite names for a score, shift three anchors' offsets together, and toggle child box
 * colliders.
 */
using UnityEngine;

public class Ngui_Lib : MonoBehaviour  {
    // 生成位置
    public enum POS {
        CC,		// 画面中央
        TL,		// 左上
        TR,		// 右上
        BL,		// 左下
        BR,		// 右下
        R,		// 右
        L,		// 左
        TOP,	// 上

    }
    
   // 画像サイズ補正
    public enum AJUST{
        FULL,	// フルスクリーンに合わせる
        WIDTH,	// 横幅にあわせる
        HEIGHT	// 縦幅に合わせる
    }
    
    /// <summary>
    /// Set only by init; both sprite builders read it for the atlas and the sprite sizes.
    /// </summary>
    private UIAtlas m_atlas;
    
    // Use this for initialization
    void Start () {
    }
    
    // Update is called once per frame
    void Update () {}
    
    public void init( string atlas_name )
    {
        // Instantiates a copy of the prefab loaded from Resources under atlas_name and keeps its
        // UIAtlas component.
        GameObject tempAtlasObj =(GameObject)Instantiate(Resources.Load(atlas_name, typeof(GameObject)));
        m_atlas = tempAtlasObj.GetComponent("UIAtlas") as UIAtlas;
        
        // The two-slot buffer is static even though it is created here, so all instances share it
        // and the multi-touch checks need init to have run once.
        m_mouse_pos = new Vector3[2];
    }
    
    #region ゲームオブジェクト Sprite 生成関数
    public void create_sprite( GameObject obj, string name, string spr_name, Vector3 vec , int depth, POS type )
	{
        obj.name = name;
        obj.AddComponent<UISprite>();
        obj.layer = LayerMask.NameToLayer("GUI");
        UISprite sprite = obj.GetComponent("UISprite") as UISprite;
        sprite.atlas = m_atlas;
        sprite.spriteName = spr_name;
        sprite.depth = depth;
        // The outer rect gives the sprite's pixel size, which becomes the transform scale, because
        // sizing here is done through localScale.
        float height = m_atlas.GetSprite(spr_name).outer.height;
        float width = m_atlas.GetSprite(spr_name).outer.width;
        
        Vector3 vec3, pos_tmp;
        // The anchored cases shift by half the sprite size, so vec places the sprite's edge rather
        // than its center at the panel's corner or side. For example, TL with a 100x40 sprite and
        // vec (10,-5) gives localPosition (60,-25).
        switch( type ){
            case POS.CC:
            default:	
                // Each case reparents the object under a panel found by name, so that panel must
                // exist in the scene.
                obj.transform.parent = GameObject.Find("Panel").transform;
                pos_tmp.x = 0;
                pos_tmp.y = 0;			
                break;
            case POS.TL:
                obj.transform.parent = GameObject.Find("Panel_TL").transform;
                pos_tmp.x = width/2;
                pos_tmp.y = -height/2;			
                break;
            case POS.TR:
                obj.transform.parent = GameObject.Find("Panel_TR").transform;
                pos_tmp.x = -width/2;
                pos_tmp.y = -height/2;			
                break;
            case POS.BL:
                obj.transform.parent = GameObject.Find("Panel_BL").transform;
                pos_tmp.x = width/2;
                pos_tmp.y = height/2;			
                break;
            case POS.BR:
                obj.transform.parent = GameObject.Find("Panel_BR").transform;
                pos_tmp.x = -width/2;
                pos_tmp.y = height/2;			
                break;
            case POS.R:
                obj.transform.parent = GameObject.Find("Panel_R").transform;
                pos_tmp.x = -width/2;
                pos_tmp.y = 0;			
                break;
            case POS.L:
                obj.transform.parent = GameObject.Find("Panel_L").transform;
                pos_tmp.x = width/2;
                pos_tmp.y = 0;			
                break;	
            case POS.TOP:
                obj.transform.parent = GameObject.Find("Panel_TOP").transform;
                pos_tmp.x = 0;
                pos_tmp.y = -height/2;			
                break;				
        }
        
        obj.transform.position = new Vector3(0f, 0f, 0f);
        obj.transform.localScale = new Vector3(width,height,0);
        // Z is forced to 0 whatever vec.z holds.
        vec3 = new Vector3( vec.x+pos_tmp.x, vec.y+pos_tmp.y, 0 );
        obj.transform.localPosition = vec3;  
    }
    
    // 画像比に合わせて拡大、縮小
    // type = [FULL|WIDTH|HEIGHT]
    public void create_sprite_screen_ajust( GameObject obj, string name, string spr_name, Vector3 vec , int depth, AJUST type )
	{  
        obj.name = name;
        obj.AddComponent<UISprite>();
        obj.layer = LayerMask.NameToLayer("GUI");
        UISprite sprite = obj.GetComponent("UISprite") as UISprite;
        sprite.atlas = m_atlas;
        sprite.spriteName = spr_name;
        sprite.depth = depth;
        float height = m_atlas.GetSprite(spr_name).outer.height;
        float width = m_atlas.GetSprite(spr_name).outer.width;
        
        Vector3 vec3, pos_tmp;
		pos_tmp.x = 0;
		pos_tmp.y = 0;
        
        obj.transform.position = new Vector3(0f, 0f, 0f);
        obj.transform.parent = GameObject.Find("Panel").transform;
        // FULL stretches to both screen dimensions, while WIDTH and HEIGHT replace only one and
        // keep the atlas size for the other. For example, a 512x256 sprite with WIDTH on a
        // 1280-wide screen scales to (1280,256), so the aspect ratio is not kept.
        switch( type ){
	        case AJUST.FULL:
	        default:
				width = Screen.width;
				height = Screen.height;
	        	break;        
        	case AJUST.WIDTH:
				width = Screen.width;
				break;
			 case AJUST.HEIGHT:
			 	height = Screen.height;
			 	break;
		}
        
        obj.transform.localScale = new Vector3(width,height,0);
		// Unlike create_sprite, no half-size offset is added: vec is the sprite's center relative
		// to Panel.
		vec3 = new Vector3( vec.x, vec.y, 0 );
		obj.transform.localPosition = vec3;  
	}
    
    public static BoxCollider AddWidgetCollider (GameObject obj)
	{
		if (obj == null) {
			return null;
      }
		
      Collider col = obj.GetComponent<Collider>();
	  BoxCollider box = col as BoxCollider;

		if (box == null)
		{
         // Any collider that is not a box is removed and replaced. Destroy is used in play mode
         // and DestroyImmediate in edit mode, where Unity does not allow deferred destruction.
         if (col != null) {
			if (Application.isPlaying) {
				Destroy(col);
			} else {
				DestroyImmediate(col);
			}
		}
		box = obj.AddComponent<BoxCollider>();
	  }

		box.center = new Vector3(0f, 0f, 0f);
		// A unit box matches the widget because its pixel size lives in localScale; zero depth
		// keeps the box flat, and as a trigger it serves only for hit tests.
		box.size = new Vector3(1f, 1f, 0f);
		box.isTrigger = true;
		return box;
	}
    #endregion
    
    // drawNum
	public void draw_num( int score, int digit, GameObject[] game_obj ){
		
		int i;
		int j;
		int k;
		int q = score;
		int surplus;
		int scale = 0;
		float x = (0);
		float z = (0);
		int[] score_num = {1000000,100000,10000,1000,100,10,1};
		
		UISprite _sprite;
		
		
		k = 0;
		// Only the last digit entries of score_num are used, so digit must be 1 to 7, and game_obj
		// needs at least digit objects that carry a UISprite. For example, score 345 with digit 4
		// uses 1000, 100, 10 and 1, and sets num_0, num_3, num_4 and num_5, so leading places are
		// filled with zeros.
		scale = 7 - digit;
		j = 0;
		k = 0;
		for( i = scale; i < 7; i++ ){
			// Integer division takes the digit for the current place, and the remainder carries on
			// to the next place; score must fit in digit places for each result to be a single
			// digit.
			surplus = q / score_num[i];
			q = q % score_num[i];
			_sprite = game_obj[j].GetComponent("UISprite") as UISprite;
			_sprite.spriteName = "num_" + surplus;
			j++;
		}
	}
	
    // 背景をスクロール
    public static void scroll_ngui_parts(float x)
    {
        GameObject obj;
        UIAnchor anchor;
        // All three anchors get the same relativeOffset.x of x times 0.05, so x = 2 gives 0.1; y
        // is reset to 0 on every call.
        float offset = 0.05f;
        
        obj = GameObject.Find("Anchor_R");
        anchor = obj.GetComponent<UIAnchor>();
        anchor.relativeOffset.x = x*offset;
        anchor.relativeOffset.y = 0;

        obj = GameObject.Find("Anchor_TL");
        anchor = obj.GetComponent<UIAnchor>();
        anchor.relativeOffset.x = x*offset;
        anchor.relativeOffset.y = 0;

        obj = GameObject.Find("Anchor_TR");
        anchor = obj.GetComponent<UIAnchor>();
        anchor.relativeOffset.x = x*offset;
        anchor.relativeOffset.y = 0;

    }
    
    #region タッチ判定
    /// <summary>
    /// Every hit check shares this field and clears it first, so it holds the name from the latest
    /// call, or is empty after a miss.
    /// </summary>
    private static string m_result_string;
    
    // 文字列を取る
    public static string HitRayAndObject_Result()
    {
        return m_result_string;
    }
    public static bool HitRayAndObject( string cam_name )
    {
        bool result = false;
        RaycastHit hit;
        GameObject obj = null;
        GameObject cam = GameObject.Find(cam_name);
        Camera uicam = cam.GetComponent<Camera>();
        Vector3 temp_pos;
        
        m_result_string = string.Empty;
		// Reacts to exactly one touch or a left-click press in this frame, and probes from the
		// mouse position in either case.
		if (Input.touchCount == 1 || Input.GetMouseButtonDown(0)) {

			temp_pos = uicam.ScreenToWorldPoint(Input.mousePosition);

			// A sphere of 0.05 world units around the point catches colliders; when several
			// overlap, the last one in the array sets the name.
			var colls = Physics.OverlapSphere(temp_pos, 0.05f);
			foreach (var coll in colls)
			{
				m_result_string = coll.name;
				result = true;
			}
			return result;
		}
		return result;
    }
    
    /// <summary>
    /// Hold up to two touch positions from the latest frame that had touches. The count changes
    /// only when touches exist, so with no touches it keeps its earlier value.
    /// </summary>
    static Vector3[] m_mouse_pos;
    static int m_mouse_touch_cnt;

    /// <summary>
    /// Only HitRayAndObject_MultiTouch_Down writes this, storing the screen position of the last
    /// hit.
    /// </summary>
    public static Vector3 m_touch_pos;
    public static Vector3 HitRayAndObject_getPos()
    {
        return m_touch_pos;
    }

    // 同時押し判定有り
    
    public static bool HitRayAndObject_MultiTouch_Down( string cam_name)
    {
        bool result = false;
        RaycastHit hit;
        GameObject obj = null;
        GameObject cam = GameObject.Find(cam_name);
        Camera uicam = cam.GetComponent<Camera>();
        Vector3 temp_pos;
        
        m_result_string = string.Empty;
        
        for( int i=0;i<Input.touchCount;i++ )
        {
            m_mouse_pos[i] = Input.touches[i].position;
            m_mouse_touch_cnt = i+1;
            
            // Stops after the second touch to fit the two-slot buffer.
            if( i>= 1 ) break;
        }

		// While either mouse button is held, each stored touch position is probed, and a hit at
		// any of them returns true.
		if (Input.GetMouseButton(0)|| Input.GetMouseButton(1)) {
            
            for( int i=0;i<m_mouse_touch_cnt; i++ )
            {
                Vector3 ps = m_mouse_pos[i];
                temp_pos = uicam.ScreenToWorldPoint(ps);
    			var colls = Physics.OverlapSphere(temp_pos, 0.05f);
    			foreach (var coll in colls)
    			{
    				m_result_string = coll.name;
                    m_touch_pos=ps;
    				result = true;
    			}
            }
		}
        return result;
    }
    // 同時押し判定有り
    
    public static bool HitRayAndObject_MultiTouch( string cam_name)
    {
        bool result = false;
        RaycastHit hit;
        GameObject obj = null;
        GameObject cam = GameObject.Find(cam_name);
        Camera uicam = cam.GetComponent<Camera>();
        Vector3 temp_pos;
        
        m_result_string = string.Empty;
        
        for( int i=0;i<Input.touchCount;i++ )
        {
            m_mouse_pos[i] = Input.touches[i].position;
            m_mouse_touch_cnt = i+1;
            
            if( i>= 1 ) break;
        }

		// Probes the same way as the Down variant, but only in a frame where a mouse button is
		// released, and it leaves m_touch_pos unchanged.
		if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1)) {
            
            for( int i=0;i<m_mouse_touch_cnt; i++ )
            {
                Vector3 ps = m_mouse_pos[i];
                temp_pos = uicam.ScreenToWorldPoint(ps);
    			var colls = Physics.OverlapSphere(temp_pos, 0.05f);
    			foreach (var coll in colls)
    			{
    				m_result_string = coll.name;
    				result = true;
    			}
            }
		}
        return result;
    }
    
    //その他にタッチした場合の判定
    public static bool HitRayAndObject_UpTrigger( string cam_name, Vector3 pos)
    {
        bool result = false;

        RaycastHit hit;
        GameObject obj = null;
        GameObject cam = GameObject.Find(cam_name);
        Camera uicam = cam.GetComponent<Camera>();
        Vector3 temp_pos;
        
        m_result_string = string.Empty;

        // Probes a screen position given by the caller instead of reading input, such as one saved
        // through HitRayAndObject_getPos.
        temp_pos = uicam.ScreenToWorldPoint(pos);
        
        var colls = Physics.OverlapSphere(temp_pos, 0.05f);
        foreach (var coll in colls)
        {
            m_result_string = coll.name;
            result = true;
        }
        return result;
    }
    #endregion
    
    //親を指定して、全ての子スプライトのコライダーの有無
    public static void sprite_BoxCollider_Active(string parent_name, bool flg){
    	
    	GameObject source = GameObject.Find(parent_name);
    	// Only direct children are visited; inactive ones are skipped, and children without a
    	// collider are left as they are.
    	for ( int i = 0, imax = source.transform.childCount ; i < imax ; i++ ) {
    		
    		GameObject obj;
    		Transform child = source.transform.GetChild(i);
    		obj = child.gameObject;
    		
    		if (!obj.active) continue;
    		
      		Collider col = obj.GetComponent<Collider>();
    		
			if( col != null ){
		 		BoxCollider box = col as BoxCollider;
				box.enabled = flg;
			}
		}
    }
   
}
